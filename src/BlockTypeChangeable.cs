/*
 * Turns a left click on a block into a change of block type, cycling Normal, Bound, DoubleThrough
 * and Hole, and restyles the mesh color and a child Outline object to match. A press arms the
 * change, any drag disarms it, and release applies it only if it is still armed, so dragging a
 * block never changes its type. UpdateBlockForm also serves as the entry point for setting a type
 * from outside.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockTypeChangeable : MonoBehaviour
{
	[SerializeField] private MeshRenderer meshRenderer;
	[SerializeField] private ObservableEventTrigger eventTrigger;

	private static readonly PointerEventData.InputButton catchableInputType = PointerEventData.InputButton.Left;
	
	/// <summary>
	/// Set on press, cleared on any drag, and read on release.
	/// </summary>
	private bool shouldChangeBlockType = false;

	public BlockData.BlockType CurrentBlockType { get; private set; }

	private void Start()
	{
		eventTrigger.OnPointerDownAsObservable()
			.Where(e => e.button == catchableInputType)
			.Subscribe(e =>
			{
				shouldChangeBlockType = true;
			})
			.AddTo(gameObject);
		eventTrigger.OnPointerUpAsObservable()
			.Where(e => e.button == catchableInputType)
			.Where(e => shouldChangeBlockType)
			.Subscribe(e =>
			{
				ToggleBlockType();
			})
			.AddTo(gameObject);
		eventTrigger.OnDragAsObservable()
			.Where(e => e.button == catchableInputType)
			.Subscribe(e =>
			{
				shouldChangeBlockType = false;
			})
			.AddTo(gameObject);
	}

	public void UpdateBlockForm(BlockData.BlockType type)
	{
		CurrentBlockType = type;
		switch (type)
		{
			case BlockData.BlockType.Normal:
				TransformToNormal();
				break;
			case BlockData.BlockType.Bound:
				TransformToBound();
				break;
			case BlockData.BlockType.DoubleThrough:
				TransformToDoubleThrough();
				break;
			case BlockData.BlockType.Hole:
				TransformToHole();
				break;
		}
	}

	private void ToggleBlockType()
	{
		var types = new[]
		{
			BlockData.BlockType.Normal,
			BlockData.BlockType.Bound,
			BlockData.BlockType.DoubleThrough,
			BlockData.BlockType.Hole,
		};
		// Example: from Hole at index 3, (3 + 1) % 4 gives 0, which wraps back to Normal. A type
		// missing from the array has index -1 and also lands on Normal.
		var nextIndex = (System.Array.IndexOf(types, CurrentBlockType) + 1) % types.Length;
		CurrentBlockType = types[nextIndex];
		UpdateBlockForm(CurrentBlockType);
	}

	private void TransformToNormal()
	{
		meshRenderer.material.color = Color.white;
		meshRenderer.enabled = true;
		SetOutlineVisible(false);
	}

	private void TransformToBound()
	{
		meshRenderer.material.color = Color.black;
		meshRenderer.enabled = true;
		SetOutlineVisible(false);
	}

	private void TransformToDoubleThrough()
	{
		meshRenderer.material.color = Color.white.ChangeAlpha(0.5f);
		meshRenderer.enabled = true;
		SetOutlineVisible(false);
	}

	private void TransformToHole()
	{
		// Hole leaves the renderer's enabled state as it was, hides the block through zero alpha,
		// and shows the outline instead.
		meshRenderer.material.color = Color.white.ChangeAlpha(0);
		SetOutlineVisible(true);
	}

	private void SetOutlineVisible(bool isVisible)
	{
		// Requires a direct child named Outline.
		var outlineObj = gameObject.transform.Find("Outline").gameObject;
		outlineObj.SetActive(isVisible);
	}
}
