// Stand-in for Unity's Animator (UnityEngine); no animation, but a builder can give it animation events:
// AddEvent(method, time) sends the message `time` seconds after the object is enabled, AddEvent(method, time,
// trigger) `time` seconds after SetTrigger(trigger).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, where SetTrigger only sets a trigger parameter for the state machine, this
    /// stub schedules the events that were added under that trigger name.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        class AnimationEvent
        {
            public string methodName;
            public float time;
            public string onTrigger;
        }

        List<AnimationEvent> m_Events = new List<AnimationEvent>();
        [NonSerialized] List<(string method, float due)> m_Pending = new List<(string, float)>();
        [NonSerialized] float m_Clock;

        public void AddEvent(string methodName, float time, string onTrigger = null)
        {
            m_Events.Add(new AnimationEvent { methodName = methodName, time = time, onTrigger = onTrigger });
        }

        public void SetTrigger(string name) { Schedule(name); }

        void Schedule(string trigger)
        {
            foreach (AnimationEvent e in m_Events)
                if (e.onTrigger == trigger) m_Pending.Add((e.methodName, m_Clock + e.time));
        }

        void OnEnable() { Schedule(null); }

        void OnDisable() { m_Pending.Clear(); }

        void Update()
        {
            m_Clock += Time.deltaTime;
            while (m_Pending.Count > 0 && isActiveAndEnabled)
            {
                int next = 0;
                for (int i = 1; i < m_Pending.Count; i++)
                    if (m_Pending[i].due < m_Pending[next].due) next = i;
                if (m_Pending[next].due > m_Clock) break;
                string method = m_Pending[next].method;
                m_Pending.RemoveAt(next);
                gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
