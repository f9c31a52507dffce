/*
 * Fills a road array with the scene's existing PipeRoadSpline in slot 0 and InitRoadCount minus
 * one fresh prefab instances.
 */
using UnityEngine;

public class RoadManager : MonoBehaviour
{
    public GameObject roadPrefab;
    public int InitRoadCount = 3;
    private Transform[] roads;

    void Start()
    {
        roads = new Transform[InitRoadCount];
        roads[0] = FindObjectOfType<PipeRoadSpline>().transform;
        for(int i = 1; i < roads.Length; ++i)
        {
            roads[i] = Instantiate(roadPrefab).transform;
        }
    }
}
