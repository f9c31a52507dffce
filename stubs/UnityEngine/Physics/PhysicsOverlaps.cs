// Stand-in for Unity's physics step (UnityEngine): after each fixed step, overlaps of enabled colliders on
// active objects send OnTriggerEnter/Exit (either is a trigger) or OnCollisionEnter/Exit to both objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsOverlaps
    {
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
        static int nextId;

        internal static int Register(Collider c)
        {
            if (nextId == 0) Engine.FixedStepHook += Step;
            colliders.Add(c);
            return ++nextId;
        }

        static bool Live(Collider c)
        {
            return c != null && c.enabled && !c._go._asset && !c._go._dormant && c._go.activeInHierarchy;
        }

        static void Step()
        {
            colliders.RemoveAll(c => c == null);
            var live = colliders.FindAll(Live);
            var shapes = new (Vector3 min, Vector3 max, Vector3 center, float radius)[live.Count];
            for (int i = 0; i < live.Count; i++)
                live[i].GetWorldShape(out shapes[i].min, out shapes[i].max, out shapes[i].center, out shapes[i].radius);

            var now = new HashSet<(Collider, Collider)>();
            // Any two live colliders on different objects are tested with no Rigidbody needed,
            // whereas Unity sends these messages only when at least one side has a Rigidbody.
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].gameObject != live[j].gameObject && Overlap(shapes[i], shapes[j]))
                        now.Add(live[i].id < live[j].id ? (live[i], live[j]) : (live[j], live[i]));

            // Pairs that ended (apart, disabled or inactive) send Exit; none is sent when a side was destroyed.
            var ended = new List<(Collider, Collider)>();
            foreach (var pair in touching.Keys)
                if (!now.Contains(pair)) ended.Add(pair);
            foreach (var pair in ended)
            {
                bool trigger = touching[pair];
                touching.Remove(pair);
                if (pair.Item1 != null && pair.Item2 != null) Send(pair, trigger, "Exit");
            }
            foreach (var pair in now)
            {
                if (touching.ContainsKey(pair) || !Live(pair.Item1) || !Live(pair.Item2)) continue;
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                touching[pair] = trigger;
                Send(pair, trigger, "Enter");
            }
        }

        static void Send((Collider a, Collider b) pair, bool trigger, string phase)
        {
            SendTo(pair.a, pair.b, trigger, phase);
            SendTo(pair.b, pair.a, trigger, phase);
        }

        static void SendTo(Collider self, Collider other, bool trigger, string phase)
        {
            if (self == null) return;
            if (trigger) self.gameObject.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
            else self.gameObject.SendMessage("OnCollision" + phase, new Collision(other), SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Each box is widened to the axis-aligned box around its rotated corners, so a rotated box
        /// reports overlaps in its corners' empty space, where Unity tests the rotated box itself.
        /// </summary>
        static bool Overlap((Vector3 min, Vector3 max, Vector3 center, float radius) a, (Vector3 min, Vector3 max, Vector3 center, float radius) b)
        {
            if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z)
                return false;
            if (a.radius >= 0f && b.radius >= 0f)
                return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
            if (b.radius >= 0f) { var t = a; a = b; b = t; }
            if (a.radius < 0f) return true;
            // Sphere a against box b: the box point closest to the sphere's centre.
            Vector3 c = a.center;
            Vector3 p = new Vector3(Math.Clamp(c.x, b.min.x, b.max.x), Math.Clamp(c.y, b.min.y, b.max.y), Math.Clamp(c.z, b.min.z, b.max.z));
            return (p - c).sqrMagnitude <= a.radius * a.radius;
        }
    }
}
