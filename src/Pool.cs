/*
 * Shared GameObject pool keyed by object name. Getting an object derives the name from the last
 * path segment, reuses a pooled object or instantiates the prefab from Resources, then parents and
 * activates it. Recycling deactivates the object and files it under its current name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按名称回收，按路径取出(池中没有时从Resources实例化)
/// </summary>
public class Pool
{
    private static Pool _instance = new Pool();
    public static Pool instance
    {
        get
        {
            return _instance;
        }
    }

    public static bool isQuitting = false;   //程序正在退出

    private Dictionary<string, List<GameObject>> dic_pool = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 取出对象，名称为路径的最后一段；路径不存在时返回null
    /// </summary>
    public GameObject GET_PARA_name(string _path, Transform _parent, bool _worldPositionStays)
    {
        // "UI/Cube" gives "Cube". For a path without '/', LastIndexOf returns -1, so the whole
        // path is used.
        string _name = _path.Substring(_path.LastIndexOf('/') + 1);
        GameObject obj = null;
        List<GameObject> list;
        if (dic_pool.TryGetValue(_name, out list))
        {
            // Unity's == treats destroyed objects as null, so pooled objects destroyed elsewhere
            // are dropped here.
            list.RemoveAll(o => o == null);
            if (list.Count > 0)
            {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null)
        {
            GameObject prefab = Resources.Load(_path) as GameObject;
            if (prefab == null)
            {
                return null;
            }
            obj = Object.Instantiate(prefab);
            // Naming the clone after the key lets Recycle file it back under the same list.
            obj.name = _name;
        }
        if (_parent != null)
        {
            obj.transform.SetParent(_parent, _worldPositionStays);
        }
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// 回收：隐藏后放回池中
    /// </summary>
    public void Recycle(GameObject _obj)
    {
        _obj.SetActive(false);
        if (!dic_pool.ContainsKey(_obj.name))
        {
            dic_pool.Add(_obj.name, new List<GameObject>());
        }
        dic_pool[_obj.name].Add(_obj);
    }
}
