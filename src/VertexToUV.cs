/*
 * Gives each point a UV from its x and y position within the points' bounding box, so the extremes
 * map to 0 and 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class VertexToUV
{
    public static Vector2[] Convert(Vector3[] points)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = points;
        mesh.RecalculateBounds();

        float minX = mesh.bounds.center.x - mesh.bounds.extents.x;
        float maxX = mesh.bounds.center.x + mesh.bounds.extents.x;
        float minZ = mesh.bounds.center.y - mesh.bounds.extents.y;
        float maxZ = mesh.bounds.center.y + mesh.bounds.extents.y;
        // The mesh only served to read the bounds.
        Object.Destroy(mesh);

        List<Vector2> uvs = new List<Vector2>();

        foreach (Vector3 vertex in points)
        {
            // For x from -2 to 2, a vertex at x = 1 gets u = 0.75; if all x are equal the division
            // is 0/0 and u is NaN.
            float u = (vertex.x - minX) / (maxX - minX);
            float v = (vertex.y - minZ) / (maxZ - minZ);
            uvs.Add(new Vector2(u, v));
        }

        return uvs.ToArray();
    }
}
