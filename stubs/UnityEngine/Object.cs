// Stand-in for the Unity engine (not Unity's code): the base object, its null rules, cloning and destroying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public enum Space
    {
        World,
        Self
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = string.Empty;
        [NonSerialized] readonly int m_instanceID = ++s_lastID;
        static int s_lastID;

        public HideFlags hideFlags;

        public virtual string name
        {
            // Reading the name of a destroyed object still returns the stored name in this stub,
            // whereas Unity throws a MissingReferenceException.
            get { return m_name; }
            set { m_name = value; }
        }

        // 被销毁的对象与 null 相等，且转为 bool 时为 false
        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return m_destroyed;
            }
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_instanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- 创建 ----
        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Clone(original, null);
            Transform t = TransformOf(o);
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        /// <summary>
        /// This stub has no Instantiate overloads taking a world-space flag or a generic position
        /// and rotation, which Unity provides.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        static Transform TransformOf(Object o)
        {
            if (o is GameObject)
            {
                return ((GameObject)o).transform;
            }
            if (o is Component)
            {
                return ((Component)o).transform;
            }
            return null;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            PlayerLoop.BeginBuild(false);
            GameObject root;
            try
            {
                root = CloneHierarchy(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                root.name = source.name + "(Clone)";
                if (parent != null)
                {
                    root.transform.SetParent(parent, false);
                }
                else
                {
                    // 没有父节点时，副本在原对象的世界位置与朝向
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
            }
            finally
            {
                PlayerLoop.EndBuild();
            }
            EngineHost.Echo("[shown] ", root);
            PlayerLoop.Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.SetActiveQuiet(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform) && !c.m_destroyed)
                {
                    map[c] = copy.AddComponentQuiet(c.GetType());
                }
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CloneHierarchy(source.transform.GetChild(i).gameObject, map);
                child.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // 按 Unity 的序列化规则复制字段：公有或 [SerializeField] 的字段，引用层级内对象时指向副本
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value == null && (f.FieldType == typeof(string) || typeof(IList).IsAssignableFrom(f.FieldType)))
                    {
                        // 序列化过的字符串、数组与列表不为 null
                        value = f.FieldType == typeof(string) ? string.Empty : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType);
                    }
                    if (!f.FieldType.IsValueType && value != null && !(value is string) && !(value is Object)
                        && !(value is IList) && !f.FieldType.IsDefined(typeof(SerializableAttribute), false))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(value, map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value != null && !(value is string) && !value.GetType().IsPrimitive && !value.GetType().IsEnum
                && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType());
                // Nested [Serializable] values get only their public fields copied here, while
                // Unity also copies their private [SerializeField] fields.
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }

        // 资源（材质、贴图等）被 Instantiate 时的复制
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            typeof(Object).GetField("m_instanceID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, ++s_lastID);
            return copy;
        }

        // ---- 销毁 ----
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                EngineHost.Echo("[closed] ", obj as GameObject);
                PlayerLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                EngineHost.Echo("[closed] ", obj as GameObject);
                // Assets are destroyed here like any other object, whereas Unity's
                // DestroyImmediate refuses assets and logs an error unless allowDestroyingAssets
                // is passed, an overload this stub lacks.
                PlayerLoop.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                // Given a child, this stub moves the whole root hierarchy to the DontDestroyOnLoad
                // scene, whereas Unity only accepts root GameObjects or components on them and
                // warns otherwise.
                go.transform.root.gameObject.m_scene = PlayerLoop.s_dontDestroyScene;
            }
        }
    }

    // ---- 编辑器用的特性，在运行时没有作用 ----
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// Unity derives HeaderAttribute and RangeAttribute from PropertyAttribute, not directly from
    /// Attribute as here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Unity also offers constructors taking two or three required types, filling m_Type1 and
        /// m_Type2; only the one-type form exists here.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        /// <summary>
        /// The old name is discarded here, whereas Unity keeps it in the oldName property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
