/*
 * Builds editable polygon blocks from world-space vertices. The mesh factory instantiates the
 * block prefab, the vertices are converted to grid points and stored on the block's
 * MeshMetaOnGrid, and then an outline is generated. CreateCircle approximates a circle and sends
 * its vertices down the same path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EditBlockFactory : MonoBehaviour {

    [SerializeField]
    private DynamicMeshObjectFactory meshFactory;

    [SerializeField]
    private GameObject editBlockPrefab;

    public GameObject Create(Vector2[] vertices) {
        var mesh = meshFactory.Create(vertices, editBlockPrefab);
        var gridVertices = vertices.Select(GridSystem.PositionToGridPoint).ToArray();
        mesh.GetComponent<MeshMetaOnGrid>().SetVerticeOnGrid(gridVertices);
        mesh.GetComponent<Outline>().CreateOutline();
        return mesh;
    }

    public GameObject CreateCircle(Vector2 centerPoint, float radius) {
        var sides = 100;
        // 360 / 100 = 3.6 degrees per step.
        var degrees = 360.0f / sides;
        var vectors = new List<Vector2>();
        var direction = new Vector3(0, radius, 0);
        var quaternion = Quaternion.Euler(0, 0, degrees);
        // Each step rotates the radius vector before adding it, so the first vertex sits 3.6
        // degrees past straight up and the hundredth lands back on the top point.
        for (var i = 0; i < sides; i++) {
            direction = quaternion * direction;
            vectors.Add((Vector2)direction + centerPoint);
        }
        return Create(vectors.ToArray());
    }
}
