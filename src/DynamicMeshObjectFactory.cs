using System.Linq;
using UnityEngine;

public class DynamicMeshObjectFactory : MonoBehaviour
{
    /// <summary>
    /// Builds the prefab's mesh and collider from a world-space outline. The object is placed at
    /// the outline's centre with its vertices relative to it, so rotating the transform turns the
    /// polygon about its own centre.
    /// </summary>
    public GameObject Create(Vector2[] vertices, GameObject prefab)
    {
        var obj = this.InstantiateInMyScene(prefab);
        var center = CalcCenter(vertices);
        var localVertices = vertices.Select(vertex => vertex - center).ToArray();
        var points = localVertices.Select(vertex => (Vector3)vertex).ToArray();

        var mesh = new Mesh();
        mesh.vertices = points;
        mesh.triangles = new Triangulator(points).Triangulate();
        mesh.uv = VertexToUV.Convert(points);
        mesh.RecalculateBounds();
        obj.GetComponent<MeshFilter>().mesh = mesh;
        obj.GetComponent<PolygonCollider2D>().points = localVertices;

        obj.transform.position = new Vector3(center.x, center.y, obj.transform.position.z);
        return obj;
    }

    /// <summary>
    /// Centre of the bounding box.
    /// </summary>
    static Vector2 CalcCenter(Vector2[] vertices)
    {
        var min = new Vector2(vertices.Min(v => v.x), vertices.Min(v => v.y));
        var max = new Vector2(vertices.Max(v => v.x), vertices.Max(v => v.y));
        return (min + max) * 0.5f;
    }
}
