using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// A road piece beside its CurvySpline. The roads of the scene form one chain in track order; the
/// road left behind at the front is moved to the end, so a few pieces make an endless road.
/// </summary>
public class PipeRoadSpline : MonoBehaviour {
    private static readonly List<PipeRoadSpline> roadChain = new List<PipeRoadSpline>();

    public PipeRoadSpline PrevRoadSpline { get; private set; }
    public PipeRoadSpline NextRoadSpline { get; private set; }

    public CurvySplineSegment FirstControlPoint {
        get { return Spline.FirstVisibleControlPoint; }
    }

    private CurvySpline Spline {
        get { return GetComponent<CurvySpline>(); }
    }

    void Start() {
        // Roads of an unloaded scene are gone from the chain.
        roadChain.RemoveAll(road => road == null);
        AppendToChain();
    }

    void OnDestroy() {
        roadChain.Remove(this);
    }

    /// <summary>
    /// Only the road at the front of the chain is moved; any other call does nothing.
    /// </summary>
    public void ReuseSpline() {
        if (roadChain.Count < 2 || roadChain[0] != this) {
            return;
        }
        roadChain.RemoveAt(0);
        roadChain[0].PrevRoadSpline = null;
        NextRoadSpline = null;
        AppendToChain();
    }

    /// <summary>
    /// Moves this road so that its first control point sits on the last road's end control point,
    /// which then follows up onto it.
    /// </summary>
    private void AppendToChain() {
        PrevRoadSpline = roadChain.Count > 0 ? roadChain[roadChain.Count - 1] : null;
        Spline.LastVisibleControlPoint.SetFollowUp(null);
        if (PrevRoadSpline != null) {
            CurvySplineSegment end = PrevRoadSpline.Spline.LastVisibleControlPoint;
            transform.position += end.transform.position - FirstControlPoint.transform.position;
            end.SetFollowUp(FirstControlPoint, ConnectionHeadingEnum.Plus);
            PrevRoadSpline.NextRoadSpline = this;
        }
        roadChain.Add(this);
    }
}
