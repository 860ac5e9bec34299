/*
 * Draws a line from the marker back to its parent's center and reports the marker's grid offset
 * from that parent. The line is redrawn on every drag step of the marker's DraggableOnGrid.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(DraggableOnGrid))]
[RequireComponent(typeof(LineRenderer))]
public class MoveMarker : MonoBehaviour
{

	[SerializeField] private DraggableOnGrid draggable;
	[SerializeField] private LineRenderer lineRenderer;

	public Vector2 MoveGridBy
	{
		get { return CalcDiffGridFromParentCenter(); }
	}

	private void Start()
	{
		draggable.OnDiffGridPoint
			.Subscribe(diffGridPoint =>
			{
				ReDrawLine();
			})
			.AddTo(gameObject);
		InitLineProperty();
		ReDrawLine();
	}

	private Vector2 CalcDiffGridFromParentCenter()
	{
		if (transform.parent == null)
		{
			return Vector2.zero;
		}

		var diff = GridSystem.PositionToGridPoint(transform.position) - GridSystem.PositionToGridPoint(transform.parent.position);
		return diff;
	}

	private void ReDrawLine()
	{
		// The start point is the parent's origin in this object's local space, dividing by the x
		// scale only. For example, localPosition (0, 5, 0) at scale 2 gives (0, -2.5, 0).
		lineRenderer.SetPosition(0, -(transform.localPosition / transform.localScale.x));
		lineRenderer.SetPosition(1, Vector3.zero);
	}

	private void InitLineProperty()
	{
		lineRenderer.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
		lineRenderer.material.color = Color.gray;
		lineRenderer.useWorldSpace = false;
	}
}
