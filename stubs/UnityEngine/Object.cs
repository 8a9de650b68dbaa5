// Stand-in for UnityEngine.Object: names, destroyed-equals-null, Destroy, Instantiate (tree copy with re-pointed references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objName = "";
        internal bool destroyed;
        internal bool dontDestroy;

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return instanceId; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true; else target.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
        internal void ResetId() { instanceId = ++nextId; }
    }


    /// Copies objects as Unity's Instantiate does: a GameObject tree with new components whose fields are copied and
    /// whose references into the original tree are re-pointed to the copies.
    static class Cloner
    {
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object that is neither a GameObject nor a component is copied memberwise
                // here, so reference fields such as lists stay shared with the original. Unity
                // instead builds the copy from the original's serialized data.
                Object copy = original.ShallowCopy();
                copy.ResetId();
                copy.destroyed = false;
                copy.dontDestroy = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            GameObject root;
            Engine.suspend++;
            try
            {
                root = CopyTree(srcGo, map, made);
                root.name = srcGo.name + "(Clone)";
                foreach (Component c in made) RepointFields(c, map);
                Transform t = root.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
                foreach (Component c in made) Engine.FillPlaceholders(c, 1);
            }
            finally { Engine.suspend--; }
            Engine.Wake(root);
            if (original is GameObject) return root;
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject go = new GameObject(src.name);
            go.activeSelfField = src.activeSelfField;
            go.blank = src.blank;
            go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform, gt = go.transform;
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            map[st] = gt;
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                CopyFields(c, nc);
                nc.gameObject = go;
                if (nc is Behaviour b) b.enabledField = ((Behaviour)c).enabledField;
                go.components.Add(nc);
                Engine.Register(nc);
                map[c] = nc;
                made.Add(nc);
            }
            foreach (Transform child in st.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map, made);
                cc.transform.parentField = gt;
                gt.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance)) yield return f;
        }

        // Fields are copied memberwise, except delegates and [NonSerialized] ones (Unity does not keep those);
        // collections are copied so the copy does not share them with the original.
        static void CopyFields(object src, object dst)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                // Private fields without [SerializeField] are copied as well. Unity's Instantiate
                // carries over only serialized fields and leaves the rest at their initial values.
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src)));
            }
        }

        static object CopyValue(object v)
        {
            if (v == null || v is string || v is Object || v.GetType().IsValueType) return v;
            if (v is Array a) return a.Clone();
            Type t = v.GetType();
            if (t.IsGenericType && t.Namespace == "System.Collections.Generic" && v is IEnumerable)
            {
                try { return Activator.CreateInstance(t, v); } catch { return v; }
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System")
            {
                MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
                return mc.Invoke(v, null);
            }
            return v;
        }

        static void RepointFields(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.IsInitOnly || f.IsLiteral) continue;
                object v = f.GetValue(c);
                if (v is Object o) { if (map.TryGetValue(o, out Object n)) f.SetValue(c, n); }
                else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) is Object e && map.TryGetValue(e, out Object n)) arr.SetValue(n, i);
                }
                else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                {
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] is Object e && map.TryGetValue(e, out Object n)) list[i] = n;
                }
            }
        }
    }
}
