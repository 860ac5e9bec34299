/*
 * Gathers a block's editing components. While the pointer is over the block, the M key toggles its
 * move marker and the R key steps its rotate marker. Serialize copies the current type, move
 * offset, rotation type, rotation degree and grid vertices into a BlockData.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class EditBlock : MonoBehaviour
{
	[SerializeField] private MeshMetaOnGrid meshMeta;
	[SerializeField] private AutoMovableOnGrid autoMovable;
	[SerializeField] private AutoRotatableOnGrid autoRotatable;
	[SerializeField] private BlockTypeChangeable blockTypeChangeable;
	[SerializeField] private RotatableOnGrid rotatableOnGrid;
	[SerializeField] private ObservableEventTrigger eventTrigger;

	private bool isTypeChangeable = false;
	private int blockNo;

	public int BlockNo
	{
		get { return blockNo; }
		set
		{
			blockNo = value;
			// HasNumber becomes true on the first assignment, whatever the value, and nothing here
			// sets it back to false.
			HasNumber = true;
		}
	}

	public bool HasNumber { get; private set; }

	private void Start()
	{
		eventTrigger.OnPointerEnterAsObservable()
			.Subscribe(_ =>
			{
				isTypeChangeable = true;
			})
			.AddTo(gameObject);
		eventTrigger.OnPointerExitAsObservable()
			.Subscribe(_ =>
			{
				isTypeChangeable = false;
			})
			.AddTo(gameObject);
		eventTrigger.UpdateAsObservable()
			.Where(_ => Input.GetKeyDown(KeyCode.M))
			.Where(_ => isTypeChangeable)
			.Subscribe(_ =>
			{
				autoMovable.ToggleMarker();
			})
			.AddTo(gameObject);
		eventTrigger.UpdateAsObservable()
			.Where(_ => Input.GetKeyDown(KeyCode.R))
			.Where(_ => isTypeChangeable)
			.Subscribe(_ =>
			{
				autoRotatable.ToggleMarker();
			})
			.AddTo(gameObject);
	}

	public BlockData Serialize(int no)
	{
		// Uses the number passed in rather than BlockNo. verticesOnGrid shares the array held by
		// MeshMetaOnGrid rather than a copy of it.
		return new BlockData
		{
			blockNo = no,
			type = blockTypeChangeable.CurrentBlockType,
			moveToOnGrid = autoMovable.MoveGridBy,
			rotatingType = autoRotatable.RotateType,
			rotatedDegree = rotatableOnGrid.eulerZRotataion,
			verticesOnGrid = meshMeta.GetVerticeOnGrid()
		};
	}
}
