/*
 * Inserts each entry of the shared CellDataList into a stage cell list, wrapped in a
 * StageListCellData at that entry's own indexToInsert. It also holds two banner link strings.
 */
using System.Collections.Generic;
using System.Linq;

public class AppCmSetting {

	public static readonly List<AppCmCellData> CellDataList = new List<AppCmCellData>();
	public static List<StageListCellData> InsertCmData(List<StageListCellData> originalStageCellList) {
		// This is the same list object as the argument, so the caller's list is changed in place
		// and also returned.
		var cmInsertedList = originalStageCellList;
		CellDataList
			.Select(appCmData => new StageListCellData { appCmCellData = appCmData })
			.ToList()
			.ForEach(stageCellData => {
				var indexToInsert = stageCellData.appCmCellData.indexToInsert;
				// Entries go in CellDataList order, and each insert shifts later items. An index
				// above the current count makes List.Insert throw.
				cmInsertedList.Insert (
					indexToInsert, stageCellData
				);
			});
		return cmInsertedList;
	}
	public static readonly string famchattyBanner = "http://links.example/v1/banner-famchatty";
	public static readonly string onomaBanner = "http://links.example/v1/banner-onoma";
}
