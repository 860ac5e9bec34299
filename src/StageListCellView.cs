/*
 * One scroller row that spreads consecutive entries of the shared data list across its fixed row
 * cell views and forwards button clicks through cellClickedDelegate. The number of row cell views
 * sets how many stages a row shows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class StageListCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView {

	public delegate void CellClickedDelegate (StageListCellData cellData);
	public CellClickedDelegate cellClickedDelegate;
	public			  StageListRowCellView[] rowCellViews;


	public int numberOfCellsPerRow {

		get {
			return rowCellViews.Length;
		}
	}

	// Use this for initialization
	void Start () {

		// One subscription per button, made once; the delegate is checked at click time, so it can
		// be assigned after Start.
		rowCellViews.ToList().ForEach((cell)=>{
			cell.GetComponent<UnityEngine.UI.Button>()
				.OnClickAsObservable()
				.Where(_ => cellClickedDelegate != null)
				.Subscribe(_ =>{
                // cellData is read when the click happens, so it is whatever the row cell last
                // stored.
                cellClickedDelegate(cell.cellData);
			});
		});

    }

	// set the cell view data.
	public void SetData(ref List<StageListCellData> data, int startingIndex) {

		for (int i = 0; i < this.numberOfCellsPerRow; i++) {

			// With 10 entries, startingIndex 9 and three cells per row, slot 0 gets data[9] and
			// slots 1 and 2 get null, which hides them.
			var dataToSet = (startingIndex + i < data.Count) ? data[startingIndex + i] : null;
			this.rowCellViews[i].SetData(dataToSet);
		}
	}
}
