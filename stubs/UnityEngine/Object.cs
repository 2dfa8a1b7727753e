// Stands in for the Unity engine API: UnityEngine.Object (names, Instantiate as a deep copy with the
// references inside the copied tree remapped, Destroy, Unity's "destroyed equals null" comparison).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;
        internal bool keepOnLoad;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && ReferenceEquals(o, null))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyObject(Object obj, float t)
        {
            Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // No level is ever loaded here; the mark is kept for completeness of the object model.
            target.keepOnLoad = true;
        }

        // ---- Instantiate: a deep copy of a GameObject tree ----

        private static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component srcComponent = original as Component;
            GameObject src = srcComponent != null ? srcComponent.gameObject : original as GameObject;
            if (src == null)
            {
                // A GameObject-less original is copied here with MemberwiseClone, which is
                // shallow, so arrays, lists and plain objects held in its fields stay shared
                // between the original and the copy; Unity instead copies the object's serialized
                // data, so the copy gets its own.
                Object asset = (Object)original.MemberwiseClone();
                asset.destroyed = false;
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = CopyTree(src, null, map, sources);
            copy.name = src.name + "(Clone)";
            foreach (Component c in sources)
            {
                CopyFields(c, map[c], map);
            }
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Engine.EnterScene(copy);
            if (copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return srcComponent != null ? map[srcComponent] : copy;
        }

        private static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, true);
            go.activeSelfField = src.activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            Transform st = src.transform;
            Transform t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (parent != null)
            {
                t.Attach(parent.transform);
            }
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                sources.Add(c);
            }
            for (int i = 0; i < st.childCount; i++)
            {
                CopyTree(st.GetChild(i).gameObject, go, map, sources);
            }
            return go;
        }

        // Unity's serialization rules: public non-static non-readonly fields not marked
        // [NonSerialized], and non-public fields marked [SerializeField], of a serializable type.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || !IsSerializable(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null array, list or plain serializable class value stays null in the copy here;
            // Unity's serializer never keeps such a null, so a Unity clone gets an empty array or
            // list, or a new instance of the class.
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string))
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            object plain = NewPlain(t);
            CopyFields(value, plain, map);
            return plain;
        }

        internal static object NewPlain(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType
                || (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.", StringComparison.Ordinal))))
            {
                return false;
            }
            bool marked = t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsValueType ? t.Namespace == "UnityEngine" || marked : marked;
        }

        private static bool IsElement(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
        }
    }
}
