// Stage skins and the road piece built in code (standing in for the prefab files under Resources/Prefabs): a stage
// holds its RoadManager and the first road; the road is a straight CurvySpline along +z on the pipe axis.
using FluffyUnderware.Curvy;
using UnityEngine;
using static BuildUtil;

public static class StagePrefabs {
    [ResourceBuilder("Prefabs/Stages/StageDefault")]
    static GameObject StageDefault() { return Stage("StageDefault"); }

    [ResourceBuilder("Prefabs/Stages/StageNight")]
    static GameObject StageNight() { return Stage("StageNight"); }

    [ResourceBuilder("Prefabs/Stages/StageDesert")]
    static GameObject StageDesert() { return Stage("StageDesert"); }

    [ResourceBuilder("Prefabs/Stages/StageSnow")]
    static GameObject StageSnow() { return Stage("StageSnow"); }

    [ResourceBuilder("Prefabs/Stages/StageSpace")]
    static GameObject StageSpace() { return Stage("StageSpace"); }

    /// <summary>The piece RoadManager copies to make the endless road.</summary>
    [ResourceBuilder("Prefabs/Roads/PipeRoad")]
    static GameObject PipeRoad() { return Road("PipeRoad", null); }

    static GameObject Stage(string name) {
        GameObject root = NewObject(name, null, typeof(Stage));
        RoadManager roads = root.AddComponent<RoadManager>();
        roads.roadPrefab = Resources.Load<GameObject>("Prefabs/Roads/PipeRoad");
        Road("Road", root.transform);
        return root;
    }

    /// <summary>100 units long, a control point every 25.</summary>
    static GameObject Road(string name, Transform parent) {
        GameObject road = NewObject(name, parent, typeof(CurvySpline));
        for (int i = 0; i <= 4; i++) {
            NewObject("CP" + i, road.transform, typeof(CurvySplineSegment)).transform.localPosition = new Vector3(0, 0, i * 25);
        }
        road.AddComponent<PipeRoadSpline>();
        return road;
    }
}
