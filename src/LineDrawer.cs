/*
 * Draws black two-point line segments as child objects and remembers them so ClearLines can remove
 * all of them at once.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

public class LineDrawer : MonoBehaviour {
    public GameObject linePrefab;
    private List<GameObject> lines = new List<GameObject>();

    public void DrawLine(Vector2 start, Vector2 end) {
        GameObject lineObject = this.InstantiateInMyScene(linePrefab);
        lineObject.transform.parent = transform;
        lines.Add(lineObject);
        LineRenderer lineRenderer = lineObject.GetComponent<LineRenderer>();
        // A new material is created per line; ClearLines destroys it with the line.
        lineRenderer.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
        lineRenderer.material.color = Color.black;
        // The Vector2 ends become Vector3 with z set to 0, so lines lie on the z = 0 plane
        // whatever the depth of the cells they join.
        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
    }

    public void ClearLines() {
        (from line in lines select line).ToList().ForEach(line => {
            Destroy(line.GetComponent<LineRenderer>().material);
            Destroy(line.gameObject);
        });
        lines.Clear();
    }

}
