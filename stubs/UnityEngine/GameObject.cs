// Stand-in for UnityEngine.GameObject: components, activation, lookup by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        /// Stands for a prefab whose asset is missing: it carries whatever component is asked of it.
        internal bool blank;
        readonly Transform tr;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.gameObject = this;
            components.Add(tr);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }

        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentField)
                    if (!t.gameObject.activeSelfField) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was != now) { if (now) Engine.Wake(this); else Engine.Sleep(this); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            if (type == typeof(Transform)) return tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            if (Engine.suspend == 0 && activeInHierarchy) Engine.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() { Component c = GetComponent(typeof(T)); return c is T t ? t : default(T); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // Unity returns null when no component matches. In this stub, a blank object instead
            // creates a component of the type asked for. It runs Engine.FillPlaceholders on it
            // while Engine.suspend holds off waking. Afterwards it calls Engine.WakeComponent if
            // the object is active in the hierarchy.
            if (!blank || !typeof(Component).IsAssignableFrom(type)) return null;
            // An abstract type is carried as its first concrete type by name.
            if (type.IsAbstract) type = Array.Find(Array.FindAll(type.Assembly.GetTypes(), t => type.IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).OrderBy(t => t.Name).ToArray(), t => true);
            if (type == null) return null;
            Component added;
            Engine.suspend++;
            try { added = AddComponent(type); Engine.FillPlaceholders(added, 3); }
            finally { Engine.suspend--; }
            if (activeInHierarchy) Engine.WakeComponent(added);
            return added;
        }
        public T[] GetComponents<T>() { return Comps<T>(false, false, true).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive) { List<T> l = Comps<T>(true, includeInactive, false); return l.Count > 0 ? l[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Comps<T>(true, includeInactive, true).ToArray(); }

        internal List<T> Comps<T>(bool children, bool includeInactive, bool all, Type type = null)
        {
            List<T> res = new List<T>();
            Collect(this, children, includeInactive, all, type ?? typeof(T), res);
            return res;
        }
        static bool Collect<T>(GameObject go, bool children, bool includeInactive, bool all, Type type, List<T> res)
        {
            if (children && !includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
            {
                if (c.destroyed || !type.IsInstanceOfType(c) || !(c is T tc)) continue;
                res.Add(tc);
                if (!all) return true;
            }
            if (!children) return false;
            foreach (Transform ch in go.tr.children.ToArray())
                if (!ch.gameObject.destroyed && Collect(ch.gameObject, true, includeInactive, all, type, res)) return true;
            return false;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c is MonoBehaviour) any |= Engine.SendMessage(c, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }
}
