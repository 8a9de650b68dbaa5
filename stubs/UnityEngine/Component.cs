// Stand-in for UnityEngine.Component and Behaviour: the part of a GameObject, and the enabled switch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go != null ? go.transform : null; } }
        /// <summary>
        /// With no GameObject the name stays on the component itself; in Unity every component sits
        /// on a GameObject and reads and writes that object's name.
        /// </summary>
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }

        public Collider collider { get { return go.collider; } }
        public AudioSource audio { get { return go.audio; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool enableCalled;
        internal bool started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (go == null || !awoken || !go.activeInHierarchy) return;
                if (value) Engine.WakeComponent(this); else Engine.DisableComponent(this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && go != null && !destroyed && go.activeInHierarchy; } }
    }
}
