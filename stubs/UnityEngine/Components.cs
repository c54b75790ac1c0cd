// Stand-in for the Unity engine (not Unity's code): cameras, colliders and raycasts, renderers and meshes, animation, audio,
// materials and textures, and GL drawing recorded instead of rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // 标签为 MainCamera 的第一个启用的相机
        public static Camera main
        {
            get
            {
                foreach (Behaviour b in PlayerLoop.LiveBehaviours())
                {
                    if (b is Camera && b.isActiveAndEnabled && b.gameObject.CompareTag("MainCamera"))
                    {
                        return (Camera)b;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Read-only here and always the screen ratio, for example 1920 by 1080 gives about 1.78,
        /// whereas Unity lets scripts set a camera's aspect.
        /// </summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        Matrix4x4 cameraToWorld
        {
            get { return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one); }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * cameraToWorld.inverse; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
        }

        // z 为沿视线方向到相机的距离
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector4 clip = projectionMatrix * (worldToCameraMatrix * new Vector4(position.x, position.y, position.z, 1f));
            float depth = cameraToWorld.inverse.MultiplyPoint3x4(position).z;
            float w = orthographic ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, depth);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return cameraToWorld.MultiplyPoint3x4(local);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        // 射线从近裁剪面出发
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// The base collider never reports a hit, so only BoxCollider, which overrides this, can be
        /// struck by Physics.Raycast in this stub. In Unity other collider shapes take part in
        /// raycasts too.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            return false;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // 在碰撞体的局部空间里做射线与盒子的求交
        internal override bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 origin = toLocal.MultiplyPoint3x4(ray.origin);
            Vector3 dir = toLocal.MultiplyVector(ray.direction);
            float distance;
            if (!new Bounds(center, size).IntersectRay(new Ray(origin, dir), out distance))
            {
                return false;
            }
            Vector3 local = origin + dir.normalized * distance;
            hit.point = transform.TransformPoint(local);
            hit.distance = Vector3.Distance(ray.origin, hit.point);
            hit.collider = this;
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        // 只与激活、启用且在层遮罩内的碰撞体求交，取最近的一个
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject root in PlayerLoop.Roots())
            {
                foreach (Collider c in root.GetComponentsInChildren<Collider>())
                {
                    RaycastHit hit;
                    if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit)
                        && hit.distance <= maxDistance && (!found || hit.distance < hitInfo.distance))
                    {
                        hitInfo = hit;
                        found = true;
                    }
                }
            }
            return found;
        }
    }

    public static class GeometryUtility
    {
        // 从投影与视图矩阵取出六个面：左、右、下、上、近、远，法线朝内
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
            Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
            Vector4[] rows = { r3 + r0, r3 - r0, r3 + r1, r3 - r1, r3 + r2, r3 - r2 };
            Plane[] planes = new Plane[6];
            for (int i = 0; i < 6; i++)
            {
                Vector3 n = new Vector3(rows[i].x, rows[i].y, rows[i].z);
                float len = n.magnitude;
                planes[i] = new Plane(n / len, rows[i].w / len);
            }
            return planes;
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                Vector3 far = new Vector3(n.x >= 0 ? bounds.max.x : bounds.min.x, n.y >= 0 ? bounds.max.y : bounds.min.y, n.z >= 0 ? bounds.max.z : bounds.min.z);
                if (p.GetDistanceToPoint(far) < 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Bounds m_bounds;

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set
            {
                m_vertices = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Bounds bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }

        public void RecalculateBounds()
        {
            m_bounds = new Bounds(m_vertices.Length > 0 ? m_vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in m_vertices)
            {
                m_bounds.Encapsulate(v);
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>
        /// Unity's mesh getter gives the filter its own copy of the shared mesh on first access.
        /// Here mesh and sharedMesh are the same object, so an edit through either reaches every
        /// filter that shares it.
        /// </summary>
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // 网格的包围盒经变换后的世界包围盒；对象未激活时如 Unity 一样是空盒
        public Bounds bounds
        {
            get
            {
                if (!gameObject.activeInHierarchy)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = filter.sharedMesh.bounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds world = new Bounds(m.MultiplyPoint3x4(local.min), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
                    world.Encapsulate(m.MultiplyPoint3x4(corner));
                }
                return world;
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class AnimationClip : Object
    {
        // 替身中片段长度由场景内容直接给出
        public float length { get; set; }
    }

    // 播放片段，持续片段的长度
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        List<AnimationClip> m_clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip m_playing;
        [NonSerialized] float m_playStart;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            m_clips.Add(clip);
        }

        public AnimationClip GetClip(string name)
        {
            if (clip != null && clip.name == name)
            {
                return clip;
            }
            return m_clips.Find(c => c.name == name);
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            m_playing = GetClip(animation);
            m_playStart = Time.time;
            return m_playing != null;
        }

        /// <summary>
        /// Wrap modes are not modelled, so a clip counts as playing only until its length has
        /// passed since Play. For example, a 3-second clip started at time 10 is playing until 13,
        /// even where Unity would loop it.
        /// </summary>
        public bool IsPlaying(string name)
        {
            return m_playing != null && m_playing.name == name && Time.time < m_playStart + m_playing.length;
        }

        void OnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Only name and length are kept, and channels, stream and the sample data Unity holds are
        /// dropped. 88200 samples at 44100 Hz give a 2-second clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] float m_playStart = float.NegativeInfinity;

        // 替身把播放的片段名打印出来
        public void Play()
        {
            m_playStart = Time.time;
            if (clip != null && EngineHost.echo)
            {
                Console.WriteLine("[audio] " + clip.name);
            }
        }

        public bool isPlaying
        {
            // There is no Stop or loop, so isPlaying is true for exactly the clip's length after
            // each Play, whereas Unity also reports a looping source as playing.
            get { return clip != null && Time.time < m_playStart + clip.length; }
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, so the lookup never fails, whereas Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        public bool isSupported
        {
            // Always true here, whereas Unity answers by what the graphics hardware supports.
            get { return true; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            m_ints = new Dictionary<string, int>(source.m_ints);
        }

        public Shader shader { get; set; }

        public void SetInt(string name, int value)
        {
            m_ints[name] = value;
        }

        public int GetInt(string name)
        {
            int v;
            return m_ints.TryGetValue(name, out v) ? v : 0;
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }
    }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        public int width
        {
            get { return m_width; }
        }

        public int height
        {
            get { return m_height; }
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        // 替身只读出 PNG 与 JPEG 的宽高
        public bool LoadImage(byte[] data)
        {
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    int marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        m_height = (data[i + 5] << 8) | data[i + 6];
                        m_width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            m_width = 8;
            m_height = 8;
            return false;
        }
    }

    public sealed class Sprite : Object
    {
    }

    // 不渲染，只记录画下的顶点
    public static class GL
    {
        public const int LINES = 1;
        static readonly Stack<Matrix4x4> s_stack = new Stack<Matrix4x4>();
        static Matrix4x4 s_matrix = Matrix4x4.identity;
        internal static readonly List<Vector3> s_vertices = new List<Vector3>();

        public static void PushMatrix()
        {
            s_stack.Push(s_matrix);
        }

        public static void PopMatrix()
        {
            s_matrix = s_stack.Count > 0 ? s_stack.Pop() : Matrix4x4.identity;
        }

        /// <summary>
        /// This multiplies m into the current matrix, whereas Unity's GL.MultMatrix sets the model
        /// matrix to m.
        /// </summary>
        public static void MultMatrix(Matrix4x4 m)
        {
            s_matrix = s_matrix * m;
        }

        /// <summary>
        /// The mode is ignored, so vertices from every Begin and End pair go into one list as plain
        /// points rather than being drawn as the primitive Unity would draw.
        /// </summary>
        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        /// <summary>
        /// The colour is dropped here, whereas Unity applies it to the vertices that follow.
        /// </summary>
        public static void Color(UnityEngine.Color c)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
            s_vertices.Add(s_matrix.MultiplyPoint3x4(new Vector3(x, y, z)));
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero,
        One,
        DstColor,
        SrcColor,
        OneMinusDstColor,
        SrcAlpha,
        OneMinusSrcColor,
        DstAlpha,
        OneMinusDstAlpha,
        SrcAlphaSaturate,
        OneMinusSrcAlpha
    }

    public enum CullMode
    {
        Off,
        Front,
        Back
    }
}
