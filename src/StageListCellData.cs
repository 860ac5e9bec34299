/*
 * Holds the data for one stage list cell and derives its colors and resource paths from the view
 * type, stage number and planet type. A cell counts as a CM cell whenever appCmCellData is set,
 * whatever its stage fields hold.
 */
using UnityEngine;
using System;

///
/// 1行分のセルのデータを格納するクラス
///
public class StageListCellData {

	// ステージ番号 ------
	public 			 int 				 	stageNumber;
	public 			 StageListViewType 	 	viewType;
	public 			 PlanetType			planetType;
	public 			 bool			 	 	isOpened;
	public 			 bool				 	isEdge;

    public AppCmCellData appCmCellData;

    // Cmセルだったら true, AppCmCellData が入っていなければ false
    public bool isCmCell {
        get { return appCmCellData != null; }
    }

	/// <summary>
	/// Light view types take the light palette; every other view type falls through to the dark
	/// one, and the two color properties below follow the same rule.
	/// </summary>
	public Color ThumbBackColor {

		get {
			var color = (viewType == StageListViewType.Light) ? UISettings.lightThumbBackColor : UISettings.darkThumbBackColor;
			return color;
		}
	}

	public Color LockedLayerColor {

		get {
			var color = (viewType == StageListViewType.Light) ? UISettings.lightLockedLayerColor : UISettings.darkLockedLayerColor;
			return color;
		}
	}

	public Color StageNumberColor {

		get {
			var color = (viewType == StageListViewType.Light) ? UISettings.lightStageNumberColor : UISettings.darkStageNumberColor;
			return color;
		}
	}

	/// <summary>
	/// Stage number 12 gives "Stages/stage12/monster_thumb".
	/// </summary>
	public string ThumbResPath {

		get {
            var path = "Stages/" + "stage" + this.stageNumber + "/monster_thumb" ;
			return path;
		}
	}

	/// <summary>
	/// The view type name is lower-cased and the planet type is written as its integer value; a
	/// Light view with planet value 3 gives "Textures/Planet/planet_light_3".
	/// </summary>
	public string PlanetResPath {

		get {
			var typeString = this.viewType.ToString().ToLower();
            var path = "Textures/Planet/planet_" + typeString + "_" + ((int)this.planetType);
			return path;
		}
	}
}
