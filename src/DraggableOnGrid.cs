/*
 * Drags an object with the left button in whole grid steps and reports the step offset through
 * three streams. Press records the pointer's world position and the object's position. Each drag
 * update, and the release, recomputes the offset from that origin, moves the object to the
 * original position plus offset times GridSize, and emits the offset. Release also shifts the
 * MeshMetaOnGrid vertices by the final offset, so the vertex data changes only once per drag.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(MeshMetaOnGrid))]
public class DraggableOnGrid : MonoBehaviour
{
	[SerializeField] private MeshMetaOnGrid meshMeta;
	[SerializeField] private ObservableEventTrigger eventTrigger;

	private Vector3 dragOrigin;
	private Vector3 originalPosition;
	private Subject<Vector2> draggingSubject = new Subject<Vector2>();
	private Subject<Vector2> draggedSubject = new Subject<Vector2>();
	private Subject<Vector2> dragBeginSubject = new Subject<Vector2>();
	private static readonly PointerEventData.InputButton catchableInputType = PointerEventData.InputButton.Left;

	public IObservable<Vector2> OnDiffGridPoint => draggingSubject;
	public IObservable<Vector2> OnDragEnd => draggedSubject;
	public IObservable<Vector2> OnDragBegin => dragBeginSubject;

	private void Start()
	{
		eventTrigger.OnPointerDownAsObservable()
			.Where(e => e.button == catchableInputType)
			.Subscribe(e => StartDragging(e.position))
			.AddTo(gameObject);
		eventTrigger.OnPointerUpAsObservable()
			.Where(e => e.button == catchableInputType)
			.Subscribe(e => EndDragging(e.position))
			.AddTo(gameObject);
		eventTrigger.OnDragAsObservable()
			.Where(e => e.button == catchableInputType)
			.Subscribe(e => UpdateObjectPosition(e.position))
			.AddTo(gameObject);
	}

	private void StartDragging(Vector3 startPosition)
	{
		dragOrigin = PointerUtil.GetMousePositionOnWordPoint(0);
		originalPosition = transform.position;
		// Emits the press position taken from the event, not a grid value.
		dragBeginSubject.OnNext(startPosition);
	}

	private void EndDragging(Vector3 endPosition)
	{
		UpdateObjectPosition(endPosition);
		var currentMeshPoints = meshMeta.GetVerticeOnGrid();
		var diff = CalcDiffGrid(endPosition);
		var newMeshPoints = GridSystem.CalcDiffGridPoints(currentMeshPoints, diff);
		meshMeta.SetVerticeOnGrid(newMeshPoints);
		draggedSubject.OnNext(diff);
	}

	private void UpdateObjectPosition(Vector3 position)
	{
		Vector2 gridPos = CalcDiffGrid(position);
		var diff = new Vector3(
			gridPos.x * GridSystem.GridSize,
			gridPos.y * GridSystem.GridSize
		);
		transform.position = originalPosition + diff;
		var diffGridPoint = CalcDiffGrid(position);
		draggingSubject.OnNext(diffGridPoint);
	}

	private Vector2 CalcDiffGrid(Vector3 position)
	{
		// The position argument is not used; the offset is computed from the current pointer
		// position instead.
		var screenPosOnWorld = PointerUtil.GetMousePositionOnWordPoint(0);
		var diff = screenPosOnWorld - dragOrigin;
		// Both sides are cast to int before dividing, so partial cells truncate toward zero. With
		// GridSize 2, a move of 5.7 gives 5 / 2 = 2 cells, and a move of -5.7 gives -2.
		var diffGridPoint = new Vector2(
			(int)diff.x / (int)GridSystem.GridSize,
			(int)diff.y / (int)GridSystem.GridSize
		);
		return diffGridPoint;
	}
}
