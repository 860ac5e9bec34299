/*
 * Drives an EnhancedScroller over the stage list by packing numberOfCellsPerRow stages into each
 * scroller row. Awake reads the row height and row width from the prefab and registers itself as
 * the scroller delegate. SetData then swaps the list, reloads and jumps to a stage. Row clicks
 * come back through OnCellClickedDelegate and, when the cell qualifies, go out on OnCellClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UniRx;

public class StageListController : MonoBehaviour, EnhancedUI.EnhancedScroller.IEnhancedScrollerDelegate {

	[SerializeField]
	private			  EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
	[SerializeField]
	private			  StageListCellView 	    					stageListCellViewPrefab;

	private			  float							cellViewSize;
    private readonly  Subject<StageListCellData>    onCellClickedSubject = new Subject<StageListCellData>();

	// elements
	///
	/// 表示するデータを保持するインスタンス
	///
	private List<StageListCellData> data = new List<StageListCellData> ();

	private int numberOfCellsPerRow = 1;


	#region ### props ###

	public IObservable<StageListCellData> OnCellClicked => onCellClickedSubject;

	#endregion ### props ###


	void Awake () {

		// Every row reports this one height, so all rows must share the prefab's size.
		this.cellViewSize = this.stageListCellViewPrefab.GetComponent<RectTransform>().rect.height; // cell size will be the smallest for landscape..
		// The prefab must have at least one row cell view, because this value divides the data
		// count and stage indices below.
		this.numberOfCellsPerRow = this.stageListCellViewPrefab.numberOfCellsPerRow;
		this.scroller.Delegate = this;

	}

	// update the data on the fly
	public void SetData(List<StageListCellData> data, int focusStageNo) {

		// The list is assigned before ReloadData because the reload asks GetNumberOfCells for the
		// new count.
		this.data = data;
		this.scroller.ReloadData ();
        // Jumping after the reload lets the row index refer to the new rows.
        this.FocusToStageCell(focusStageNo);
	}

	/// ------ collection view implements ------

	public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller) {

		// Counts rows, not stages: 10 stages at 3 per row gives ceil(3.33) = 4 rows, and the last
		// row fills one slot.
		return Mathf.CeilToInt((float)this.data.Count / (float)this.numberOfCellsPerRow);
	}

	public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex) {

		return this.cellViewSize;
	}

	public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex) {

        var cellView = scroller.GetCellView(this.stageListCellViewPrefab) as StageListCellView;

        // For row 2 at 3 per row, this names the view "Cell 6 to 8".
        cellView.name = "Cell " + (dataIndex * this.numberOfCellsPerRow).ToString() + " to " + (dataIndex * this.numberOfCellsPerRow + this.numberOfCellsPerRow - 1).ToString();

		cellView.SetData(ref data, dataIndex * this.numberOfCellsPerRow);
		// Views are recycled by the scroller, so the delegate is set again on every fetch.
		cellView.cellClickedDelegate = this.OnCellClickedDelegate;

        return cellView;
	}

    private void FocusToStageCell(int stageNo)
    {
        // Stage numbers start at 1. Stage 7 at 3 per row becomes index 6, and 6 / 3 puts it in row
        // 2.
        var aStageNo = stageNo - 1;
        var cellIndex = aStageNo / this.numberOfCellsPerRow;
        this.scroller.JumpToDataIndex(cellIndex, 0.5f, 0.5f, true);
    }

	#region ---- delegate Methdos ----

	///---- response methods ----

	private void OnCellClickedDelegate(StageListCellData cellData) {

		// cell可視状態に関わらずデータのみでチェックを行ったほうが記述効率がいいと思う
		if (cellData.isOpened || cellData.isEdge || cellData.isCmCell) {
			// Only opened, edge or CM cells get here, so clicks on locked stages never reach
			// OnCellClicked subscribers.
			this.onCellClickedSubject.OnNext (cellData);
		}
	}

	#endregion ---- delegate Methods ----
}
