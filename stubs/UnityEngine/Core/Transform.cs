// Stand-in for Unity's Transform (UnityEngine); no engine here.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();
        [NonSerialized] internal Vector3 _lp, _ls = Vector3.one;
        [NonSerialized] internal Quaternion _lr = Quaternion.identity;

        [JsonIgnore] public Transform parent { get => _parent; set => SetParent(value, true); }
        [JsonIgnore] public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        [JsonIgnore] public int childCount => _children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, whereas Unity
        /// throws a UnityException about the child being out of bounds.
        /// </summary>
        public Transform GetChild(int index) => _children[index];
        /// <summary>
        /// This loops over a copy of the child list, so reparenting children inside a foreach skips
        /// none of them, as can happen when iterating live children in Unity.
        /// </summary>
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur._children) if (c._go._name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasActive = _go.activeInHierarchy;
            var scene = root._go._scene;
            _parent?._children.Remove(this);
            _parent = p;
            _go._scene = scene;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                _lp = p == null ? wp : p.InverseTransformPoint(wp);
                _lr = p == null ? wr : Quaternion.Inverse(p.rotation) * wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (wasActive != _go.activeInHierarchy) Engine.RefreshTree(_go);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        [JsonIgnore] public Vector3 localPosition { get => _lp; set => _lp = value; }
        [JsonIgnore] public Quaternion localRotation { get => _lr; set => _lr = value.Norm(); }
        [JsonIgnore] public Vector3 localScale { get => _ls; set => _ls = value; }
        [JsonIgnore] public Vector3 localEulerAngles { get => _lr.eulerAngles; set => _lr = Quaternion.Euler(value); }
        [JsonIgnore] public Vector3 position { get => _parent == null ? _lp : _parent.TransformPoint(_lp); set => _lp = _parent == null ? value : _parent.InverseTransformPoint(value); }
        [JsonIgnore] public Quaternion rotation { get => _parent == null ? _lr : (_parent.rotation * _lr).Norm(); set => _lr = _parent == null ? value.Norm() : (Quaternion.Inverse(_parent.rotation) * value).Norm(); }
        [JsonIgnore] public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        [JsonIgnore] public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = _lp + _lr * Vector3.Scale(_ls, p);
            return _parent == null ? v : _parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(_lr) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - _lp);
            return new Vector3(Div(v.x, _ls.x), Div(v.y, _ls.y), Div(v.z, _ls.z));
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = _lr * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
