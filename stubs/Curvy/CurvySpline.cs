// Stand-in for Curvy (FluffyUnderware.Curvy): a spline is the polyline through the CurvySplineSegment control
// points on its child objects, in child order; no curve interpolation here.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public enum ConnectionHeadingEnum { Minus = -1, Sharp = 0, Plus = 1, Auto = 2 }

    public class CurvySpline : MonoBehaviour
    {
        public List<CurvySplineSegment> ControlPoints
        {
            get
            {
                var list = new List<CurvySplineSegment>();
                foreach (Transform child in transform)
                {
                    var cp = child.GetComponent<CurvySplineSegment>();
                    if (cp != null) list.Add(cp);
                }
                return list;
            }
        }

        public CurvySplineSegment FirstVisibleControlPoint { get { var l = ControlPoints; return l.Count > 0 ? l[0] : null; } }

        public CurvySplineSegment LastVisibleControlPoint { get { var l = ControlPoints; return l.Count > 0 ? l[l.Count - 1] : null; } }
    }

    public class CurvySplineSegment : MonoBehaviour
    {
        [SerializeField] CurvySplineSegment followUp;
        [SerializeField] ConnectionHeadingEnum followUpHeading = ConnectionHeadingEnum.Auto;

        public CurvySpline Spline { get { return transform.parent == null ? null : transform.parent.GetComponent<CurvySpline>(); } }

        public CurvySplineSegment NextControlPoint { get { return Neighbour(1); } }

        /// <summary>The control point (usually another spline's first) that a controller continues on from here.</summary>
        public CurvySplineSegment FollowUp { get { return followUp; } }

        public ConnectionHeadingEnum FollowUpHeading { get { return followUpHeading; } }

        public void SetFollowUp(CurvySplineSegment target, ConnectionHeadingEnum heading = ConnectionHeadingEnum.Auto)
        {
            followUp = target;
            followUpHeading = heading;
        }

        CurvySplineSegment Neighbour(int step)
        {
            var spline = Spline;
            if (spline == null) return null;
            var l = spline.ControlPoints;
            int i = l.IndexOf(this) + step;
            // Past either end this gives null. The stub has no Closed setting, while Curvy's
            // NextControlPoint wraps a closed spline from its last control point back to its
            // first.
            return i >= 0 && i < l.Count ? l[i] : null;
        }
    }
}
