/*
 * Deletes a block that is dragged outside the grid bounds. While dragging, the vertices shifted by
 * the current offset are tested; an outside result fades the block and arms deletion. On release,
 * the block is destroyed if deletion is still armed.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(MeshMetaOnGrid))]
[RequireComponent(typeof(DraggableOnGrid))]
public class RemovableOnGrid : MonoBehaviour
{
	[SerializeField] private MeshMetaOnGrid meshMeta;
	[SerializeField] private DraggableOnGrid draggable;
	[SerializeField] private MeshRenderer meshRenderer;
	private bool isReadyForDelete = false;
	private Color originalColor;

	private void Start()
	{
		originalColor = meshRenderer.material.color;
		draggable.OnDiffGridPoint
			.Subscribe(diffGridPoint =>
			{
				UpdateObjectStatus(diffGridPoint);
			})
			.AddTo(gameObject);
		draggable.OnDragBegin
			.Subscribe(_ =>
			{
				// The color is re-read at each drag start, so any color change made since Start is
				// what gets restored.
				originalColor = meshRenderer.material.color;
			})
			.AddTo(gameObject);
		draggable.OnDragEnd
			.Subscribe(diffGridPoint =>
			{
				ConfirmToRemoveSelf(diffGridPoint);
			})
			.AddTo(gameObject);
		UpdateObjectStatus(Vector2.zero);
		// Runs the check once at start, so a block placed out of bounds is removed immediately.
		ConfirmToRemoveSelf(Vector2.zero);
	}

	private void ConfirmToRemoveSelf(Vector2 diffGridPoint)
	{
		if (isReadyForDelete)
		{
			Destroy(this.gameObject);
		}
	}

	private void UpdateObjectStatus(Vector2 diffGridPoint)
	{
		var currentPoints = meshMeta.GetVerticeOnGrid();
		var newPoints = GridSystem.CalcDiffGridPoints(currentPoints, diffGridPoint);
		if (GridSystem.IsInnerOfBounds(newPoints))
		{
			meshRenderer.material.color = originalColor;
			isReadyForDelete = false;
		}
		else
		{
			// The alpha passed is 0.3 times the original alpha; an original alpha of 1 gives 0.3.
			meshRenderer.material.color = meshRenderer.material.color.ChangeAlpha(originalColor.a * 0.3f);
			isReadyForDelete = true;
		}
	}
}
