// Stand-in for Unity's Object, Component, Behaviour and MonoBehaviour (UnityEngine); no engine here.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string _name = "";
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] internal int _id = ++nextId;
        internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o._id = ++nextId; return o; }
        static int nextId;

        [JsonIgnore] public virtual string name { get => _name; set => _name = value; }
        /// <summary>
        /// The type is shown by its short name here, as in "Player (GameObject)", whereas Unity
        /// prints the full name with its namespace, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) && IsNull(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is null ? _destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => _id;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, false, position, rotation);

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._scene = SceneManagement.SceneManager.DontDestroyScene;
        }
        public static T FindObjectOfType<T>() where T : Object { foreach (T t in FindObjectsOfType<T>()) return t; return null; }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go._components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;
        [NonSerialized] internal bool _awoken, _enabledSent, _started;

        [JsonIgnore] public GameObject gameObject => _go;
        [JsonIgnore] public Transform transform => _go?.transform;
        [JsonIgnore] public override string name { get => _go?.name; set { if (_go != null) _go.name = value; } }
        [JsonIgnore] public string tag { get => _go.tag; set => _go.tag = value; }
        public bool CompareTag(string t) => _go.CompareTag(t);
        public T GetComponent<T>() => _go.GetComponent<T>();
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _go.GetComponentInParent<T>(includeInactive);
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _go.SendMessage(method, value, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _go.BroadcastMessage(method, value, options);
        public void BroadcastMessage(string method, SendMessageOptions options) => _go.BroadcastMessage(method, null, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        [JsonIgnore]
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (_go != null) Engine.Refresh(this); }
        }
        [JsonIgnore] public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal List<IEnumerator> stack = new List<IEnumerator>();
        internal object waitFor;
        internal float waitUntil;
        internal int lastFrame;
        internal bool stopped, done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
