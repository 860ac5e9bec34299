using System.Linq;
using UnityEngine;

/// <summary>
/// Traces the block's polygon with a closed line on a child named "Outline"; block types that
/// need it show and hide that child by name.
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class Outline : MonoBehaviour
{
    [SerializeField]
    Color color = Color.gray;
    [SerializeField]
    float width = 1f;

    /// <summary>
    /// The child starts hidden, as a block starts as a normal one.
    /// </summary>
    public void CreateOutline()
    {
        var outlineObj = new GameObject("Outline");
        outlineObj.layer = gameObject.layer;
        outlineObj.transform.parent = transform;
        outlineObj.transform.localPosition = Vector3.zero;
        outlineObj.transform.localRotation = Quaternion.identity;
        outlineObj.transform.localScale = Vector3.one;

        var points = GetComponent<PolygonCollider2D>().points;
        var lineRenderer = outlineObj.AddComponent<LineRenderer>();
        lineRenderer.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
        lineRenderer.material.color = color;
        lineRenderer.useWorldSpace = false;
        lineRenderer.loop = true;
        lineRenderer.startWidth = width;
        lineRenderer.endWidth = width;
        lineRenderer.positionCount = points.Length;
        lineRenderer.SetPositions(points.Select(point => (Vector3)point).ToArray());

        outlineObj.SetActive(false);
    }
}
