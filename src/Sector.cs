/*
 * Draws a flat slice of a ring in the local XZ plane and rebuilds its mesh every frame from the
 * public fields. CreateMesh lays out outer and inner vertex pairs from angleDegree down to zero.
 * It joins each pair of neighbouring pairs with two triangles and maps UVs so that the outer
 * radius reaches the texture's edges.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class Sector : MonoBehaviour
{
    private MeshFilter meshFilter;
    public float Radius = 6f;
    public float innerRadius = 3f;
    public float angleDegree = 360f;
    public int Segments = 60;

    void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
    }

    void Update()
    {
        // A new mesh is built every frame, so field changes show on the next frame. The previous
        // frame's mesh is destroyed.
        Destroy(meshFilter.mesh);
        meshFilter.mesh = CreateMesh(Radius, innerRadius, angleDegree, Segments);
    }

    Mesh CreateMesh(float radius, float innerradius, float angledegree, int segments)
    {
        // One outer and inner pair per segment boundary: 60 segments give 61 pairs, which is 122
        // vertices.
        int vertexCount = segments * 2 + 2;
        Vector3[] vertices = new Vector3[vertexCount];
        float angleRad = angledegree * Mathf.Deg2Rad;
        // Angles step down from angleDegree to 0; for example, 90 degrees over 3 segments visits
        // 90, 60, 30 and 0.
        float currentAngle = angleRad;
        float angleStep = angleRad / segments;
        for (int i = 0; i < vertexCount; i += 2)
        {
            float cos = Mathf.Cos(currentAngle);
            float sin = Mathf.Sin(currentAngle);
            vertices[i] = new Vector3(radius * cos, 0f, radius * sin);
            vertices[i + 1] = new Vector3(innerradius * cos, 0f, innerradius * sin);
            currentAngle -= angleStep;
        }
        // Each segment's quad of outer v, inner v+1, outer v+2 and inner v+3 is split into two
        // triangles of three indices each.
        int[] triangles = new int[segments * 2 * 3];
        int triangleIndex = 0;
        int vertexIndex = 0;
        while (triangleIndex < triangles.Length)
        {
            triangles[triangleIndex] = vertexIndex;
            triangles[triangleIndex + 1] = vertexIndex + 3;
            triangles[triangleIndex + 2] = vertexIndex + 1;
            triangles[triangleIndex + 3] = vertexIndex + 2;
            triangles[triangleIndex + 4] = vertexIndex + 3;
            triangles[triangleIndex + 5] = vertexIndex;
            triangleIndex += 6;
            vertexIndex += 2;
        }
        Vector2[] uv = new Vector2[vertexCount];
        for (int j = 0; j < vertexCount; j++)
        {
            // UVs are scaled by the outer radius around the centre (0.5, 0.5), so the outer vertex
            // (radius, 0, 0) maps to (1, 0.5).
            uv[j] = new Vector2(vertices[j].x / radius / 2f + 0.5f, vertices[j].z / radius / 2f + 0.5f);
        }
        return new Mesh
        {
            vertices = vertices,
            triangles = triangles,
            uv = uv
        };
    }
}
