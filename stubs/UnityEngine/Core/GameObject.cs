// Stand-in for Unity's GameObject (UnityEngine); no engine here.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> _components = new List<Component>();
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal bool _active = true, _dormant, _asset;
        [NonSerialized] internal string _tag = "Untagged";
        [NonSerialized] internal int _layer;
        [NonSerialized] internal SceneData _scene;

        public GameObject(string name, params Type[] components)
        {
            _name = name;
            Engine.Register(this);
            _transform = (Transform)Engine.CreateComponent(this, typeof(Transform));
            foreach (Type t in components) if (t != typeof(Transform)) AddComponent(t);
        }

        [JsonIgnore] public Transform transform => _transform;
        [JsonIgnore] public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored here, whether or not it is a defined tag. Unity throws when a tag
        /// missing from the project's tag list is assigned, and this stub keeps no such list.
        /// </summary>
        [JsonIgnore] public string tag { get => _tag; set => _tag = value; }
        /// <summary>
        /// Any int is stored, including negatives and values above 31. Unity accepts only layers 0
        /// to 31 and reports an error for other values.
        /// </summary>
        [JsonIgnore] public int layer { get => _layer; set => _layer = value; }
        [JsonIgnore] public bool activeSelf => _active;
        [JsonIgnore] public bool activeInHierarchy => _active && (_transform._parent == null || _transform._parent._go.activeInHierarchy);
        [JsonIgnore] public Scene scene => new Scene(_transform.root._go._scene);
        public bool CompareTag(string t) => _tag == t;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            Component c = Engine.CreateComponent(this, type);
            Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in _components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (Component c in _components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in _components) if (c is T t) l.Add(t); return l.ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform ch in _transform._children) { T t = ch._go.GetComponentInChildren<T>(includeInactive); if (t != null) return t; }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
        void Collect<T>(List<T> l, bool inactive)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (Component c in _components) if (c is T t) l.Add(t);
            foreach (Transform ch in _transform._children) ch._go.Collect(l, inactive);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = _transform; t != null; t = t._parent)
                if (includeInactive || t._go.activeInHierarchy) { T c = t._go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        { if (!Engine.Send(this, method, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!"); }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        { if (!Broadcast(method, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + method + " has no receiver!"); }
        public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);
        bool Broadcast(string method, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = Engine.Send(this, method, value);
            foreach (Transform ch in _transform._children.ToArray()) any |= ch._go.Broadcast(method, value);
            return any;
        }
    }
}
