// Stand-in for Unity's engine (UnityEngine.Object): names, Unity's null for destroyed objects,
// Destroy, DontDestroyOnLoad, Instantiate and FindObjectOfType. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Gives the bare name here, while Unity's Object.ToString also appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>
        /// Destroys a GameObject at the end of the frame, children included.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        /// <summary>
        /// Marks the root of the object's hierarchy as kept even when target is a child, while
        /// Unity applies DontDestroyOnLoad only to root objects and only warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && c) return t;
            return null;
        }

        /// <summary>
        /// Deep copy of the object, its children and components under parent. Public fields are
        /// copied; references into the original point at their copies, others stay.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, parent, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : typeof(Transform));
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Only public instance fields are copied here, while Unity's Instantiate also copies
            // private fields marked SerializeField.
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && Serialized(f.FieldType))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static bool Serialized(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object) return map.TryGetValue(value, out object copied) ? copied : value;
            if (value is IList list)
            {
                IList result = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (result is Array) result[i] = Remap(list[i], map);
                    else result.Add(Remap(list[i], map));
                }
                return result;
            }
            object copy = Activator.CreateInstance(value.GetType());
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
