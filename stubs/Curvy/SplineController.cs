// Stand-in for Curvy's SplineController (FluffyUnderware.Curvy.Controllers): moves its transform along the
// control-point polyline at Speed units/s, raising OnControlPointReached / OnEndReached; a handler's Follow
// hands it over to a follow-up spline (always moving towards that spline's end).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineMoveEventArgs : EventArgs
    {
        public MonoBehaviour Sender;
        public CurvySpline Spline;
        public CurvySplineSegment ControlPoint;
        internal bool followed;

        public CurvySplineMoveEventArgs(MonoBehaviour sender, CurvySpline spline, CurvySplineSegment cp)
        {
            Sender = sender; Spline = spline; ControlPoint = cp;
        }

        /// <summary>Continue on followUp's spline from followUp (ignored when null).</summary>
        public void Follow(CurvySplineSegment followUp, ConnectionHeadingEnum headingDirection = ConnectionHeadingEnum.Auto)
        {
            // headingDirection is never read here, whereas in Curvy it chooses which way the
            // controller moves on the new spline.
            if (followUp == null || followUp.Spline == null) return;
            ControlPoint = followUp;
            Spline = followUp.Spline;
            followed = true;
        }
    }

    [Serializable]
    public class CurvySplineMoveEvent : UnityEvent<CurvySplineMoveEventArgs> { }
}

namespace FluffyUnderware.Curvy.Controllers
{
    public class SplineController : MonoBehaviour
    {
        [SerializeField] CurvySpline spline;
        public float Speed { get; set; }
        public CurvySplineMoveEvent OnControlPointReached = new CurvySplineMoveEvent();
        public CurvySplineMoveEvent OnEndReached = new CurvySplineMoveEvent();
        int index;      // moving from control point index to index + 1
        float segDist;  // distance covered on that segment

        /// <summary>Setting another spline restarts at its first control point.</summary>
        public CurvySpline Spline
        {
            get { return spline; }
            set { if (value != spline) { spline = value; index = 0; segDist = 0; } }
        }

        void Update()
        {
            if (spline == null) return;
            float d = Speed * Time.deltaTime;
            for (int guard = 0; guard < 100; guard++)
            {
                var cps = spline.ControlPoints;
                if (cps.Count < 2) return;
                if (index >= cps.Count - 1)
                {
                    if (d <= 0) break;
                    var args = new CurvySplineMoveEventArgs(this, spline, cps[cps.Count - 1]);
                    OnEndReached.Invoke(args);
                    if (!args.followed) break;
                    spline = args.Spline;
                    index = spline.ControlPoints.IndexOf(args.ControlPoint);
                    segDist = 0;
                    continue;
                }
                float len = Vector3.Distance(cps[index].transform.position, cps[index + 1].transform.position);
                if (segDist + d < len) { segDist += d; break; }
                d -= len - segDist;
                index++;
                segDist = 0;
                OnControlPointReached.Invoke(new CurvySplineMoveEventArgs(this, spline, cps[index]));
            }
            Place();
        }

        void Place()
        {
            var cps = spline.ControlPoints;
            if (cps.Count == 0) return;
            int i = Mathf.Min(index, cps.Count - 1);
            Vector3 a = cps[i].transform.position;
            if (i + 1 >= cps.Count) { transform.position = a; return; }
            Vector3 b = cps[i + 1].transform.position, dir = b - a;
            float len = dir.magnitude;
            transform.position = len > 0 ? Vector3.Lerp(a, b, segDist / len) : a;
            if (len > 0) transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
