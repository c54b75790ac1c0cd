using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// !!!!!------注意：模型Mesh的 vertices数量有限制，也就是夸张了的顶点 是不能用mesh的--------!!!!!!!!!!!
/// </summary>
public class BoundsTool
{
    private static BoundsTool _instance;
    private BoundsTool() { }
    /// <summary>
    /// The static constructor makes the single instance when the type is first used; the private
    /// constructor prevents others.
    /// </summary>
    static BoundsTool()
    {
        _instance = new BoundsTool();
    }
    public static BoundsTool Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// 获取单影片的 模型原始坐标包围盒&&
    ///  -- Bounds框 始终在世界中--(世界坐标中的包围盒) --  变换后 没有影响
    /// </summary>
    public Bounds GetModelExBounds_origin_mesh(Mesh _mesh,float _exPand)
    {
        Bounds _bounds = _mesh.bounds;
        // The box is scaled about its own centre, so it grows or shrinks in place.
        Vector3 _exMin = _bounds.center - _bounds.extents * _exPand;
        Vector3 _exMax = _bounds.center + _bounds.extents * _exPand;
        _bounds.SetMinMax(_exMin,_exMax);
        return _bounds;
    }

    /// <summary>
    /// 获取单影片的 模型原始坐标包围盒&&
    ///  -- Bounds框 始终在世界中--(世界坐标中的包围盒) --  变换后 没有影响
    /// </summary>
    public Bounds GetModelExBounds_origin_meshes(MeshFilter[] _meshFilter, float _exPand)
    {
        List<Vector3> li_range = new List<Vector3>();
        foreach (MeshFilter item in _meshFilter)
        {
            // A clone is made so localScale can be reset without changing the scene object; each
            // clone is destroyed afterwards.
            Transform _transform = MonoBehaviour.Instantiate(item.transform);
            _transform.localScale = Vector3.one;
            // Uses the clone's renderer centre with the unscaled mesh size, so the object's own
            // scale is left out of the size. It is read before the clone is hidden, since an
            // inactive renderer reports empty bounds.
            Bounds _bounds = new Bounds(_transform.GetComponent<Renderer>().bounds.center,item.sharedMesh.bounds.size);
            _transform.gameObject.SetActive(false);

            li_range.Add(_bounds.min);
            li_range.Add(_bounds.max);

            MonoBehaviour.Destroy(_transform.gameObject);
        }
        
        // All corner points are merged into one box, then it is scaled by _exPand about its centre.
        Bounds _allBounds = _BoundsExtensions.GetBounds(li_range);
        Vector3 _exMin = _allBounds.center - _allBounds.extents * _exPand;
        Vector3 _exMax = _allBounds.center + _allBounds.extents * _exPand;
        
        _allBounds.SetMinMax(_exMin, _exMax);
        return _allBounds;
    }

    /// <summary>
    /// 获取单影片的 模型原始坐标包围盒&&
    ///  -- Bounds框 会随着模型的旋转而移动--(局部坐标中的包围盒)
    /// </summary>
    public Bounds GetModelExBounds_regular_actual(Transform fullObjTra, float _exPand)
    {
        List<Vector3> li_range = new List<Vector3>();
        Transform _transform = MonoBehaviour.Instantiate(fullObjTra);   
        // Rotation is reset on the clone so the merged renderer box is measured in unrotated
        // orientation.
        _transform.eulerAngles = Vector3.zero;
        Renderer[] _renderers = _transform.GetComponentsInChildren<Renderer>();

        foreach (Renderer item in _renderers)
        {
            li_range.Add(item.bounds.min);
            li_range.Add(item.bounds.max);
        }
        // Hidden only after its renderers are read, since an inactive renderer reports empty
        // bounds.
        _transform.gameObject.SetActive(false);

        Bounds _allBounds = _BoundsExtensions.GetBounds(li_range);
        Vector3 _exMin = _allBounds.center - _allBounds.extents * _exPand;
        Vector3 _exMax = _allBounds.center + _allBounds.extents * _exPand;
        _allBounds.SetMinMax(_exMin, _exMax);

        // Destroy is deferred to the end of the frame, so the clone exists briefly but is
        // inactive.
        MonoBehaviour.Destroy(_transform.gameObject);
        return _allBounds;
    }

    /// <summary>
    ///  获取单个对象的 -- Bounds框 会随着模型的旋转而移动--(局部坐标中的包围盒)
    /// </summary>
    public Bounds GetModelExBounds_world_render(Renderer _renderer, float _exPand)
    {
        Bounds _bounds = _renderer.bounds;
        // Scaling is about the box's centre, so a box far from the origin stays where it is.
        Vector3 _exMin = _bounds.center - _bounds.extents * _exPand;
        Vector3 _exMax = _bounds.center + _bounds.extents * _exPand;
        _bounds.SetMinMax(_exMin, _exMax);
        return _bounds;
    }
    /// <summary>
    ///  获取多个对象的 -- Bounds框 会随着模型的旋转而移动--(局部坐标中的包围盒)
    /// </summary>
    public Bounds GetModelExBounds_world_renders(Renderer[] _arrRenderer, float _exPand)
    {
        List<Vector3> li_vec = new List<Vector3>();

        foreach (Renderer item in _arrRenderer)
        {
            li_vec.Add(item.bounds.min);
            li_vec.Add(item.bounds.max);
        }

        // An empty renderer array gives an empty point list to GetBounds.
        Bounds _border = _BoundsExtensions.GetBounds(li_vec);
        Vector3 _exMin = _border.center - _border.extents * _exPand;
        Vector3 _exMax = _border.center + _border.extents * _exPand;
        _border.SetMinMax(_exMin, _exMax);
        return _border;
    }

}
