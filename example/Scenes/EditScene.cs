using System.Collections.Generic;
using System.Linq;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The desktop stage editor: the grid with its background trigger, the block factory and the
	// prefabs it builds (edit block, markers, grid cell, line, block number label), the editor's
	// buttons along the top and bottom edges, and the meta panel.
	static void EditScene()
	{
		int layer = LayerDefine.EditScene;
		Common(layer);

		// Behind the blocks: the theme colour, which also takes the presses that draw on the grid.
		RectTransform bg = Canvas("BackgroundCanvas", layer);
		bg.position = new Vector3(0, 0, 100f);
		RawImage backGround = Fill(EditUi<RawImage>("BackGround", bg, 0, 0, 0, 0));
		backGround.color = new Color32(0xdb, 0xdb, 0xdb, 0xff);
		ObservableEventTrigger background = backGround.gameObject.AddComponent<ObservableEventTrigger>();

		// The block: a polygon mesh with its collider; drag moves, right-drag rotates, click cycles
		// the type, M and R toggle its markers.
		GameObject moveMarker = Engine.NewPrefab("MoveMarker", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ObservableEventTrigger), typeof(MeshMetaOnGrid), typeof(DraggableOnGrid), typeof(LineRenderer), typeof(MoveMarker));
		moveMarker.GetComponent<CircleCollider2D>().radius = GridSystem.GridSize * 0.5f;
		GameObject rotateMarker = Engine.NewPrefab("RotateMarker", typeof(SpriteRenderer));
		GameObject block = Engine.NewPrefab("EditBlock", typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D), typeof(ObservableEventTrigger), typeof(MeshMetaOnGrid),
			typeof(EditBlock), typeof(DraggableOnGrid), typeof(RemovableOnGrid), typeof(BlockTypeChangeable), typeof(RotatableOnGrid), typeof(AutoMovableOnGrid), typeof(AutoRotatableOnGrid), typeof(Outline));
		foreach (MonoBehaviour script in moveMarker.GetComponents<MonoBehaviour>().Concat(block.GetComponents<MonoBehaviour>()))
			Wiring.Wire(script, "moveMarkerPrefab", moveMarker, "rotateMarkerPrefab", rotateMarker);

		var factory = new GameObject("EditBlockFactory", typeof(DynamicMeshObjectFactory)) { layer = layer };
		EditBlockFactory blockFactory = Wiring.Add<EditBlockFactory>(factory, "editBlockPrefab", block);
		LineDrawer lineDrawer = Wiring.Make<LineDrawer>("LineDrawer", null, "linePrefab", Engine.NewPrefab("Line", typeof(LineRenderer)));
		lineDrawer.gameObject.layer = layer;
		EditGrid editGrid = Wiring.Make<EditGrid>("EditGrid", null, "lineDrawer", lineDrawer, "editBlockFactory", blockFactory,
			"editGridCellPrefab", Wiring.Prefab<EditGridCell>("EditGridCell").gameObject, "background", background);
		editGrid.gameObject.layer = layer;

		// The block numbers put on the screenshot, at each block's centre.
		RectTransform numbers = Canvas("BlockNoCanvas", layer);
		GameObject blockNo = Engine.NewPrefab("BlockNo", typeof(RectTransform));
		((RectTransform)blockNo.transform).sizeDelta = new Vector2(30, 20);
		Fill(EditText("Text", blockNo.transform, 0, 0, "")).raycastTarget = false;

		// The editor's controls, over everything else.
		RectTransform ui = Canvas("EditCanvas", layer);
		ui.position = new Vector3(0, 0, -50f);
		InputField stageNo = EditUi<InputField>("StageNoInputField", ui, -130, 272, 50, 20);
		stageNo.gameObject.AddComponent<Image>();
		Text message = EditText("Message", ui, 60, -272, "");
		message.raycastTarget = false;

		RectTransform meta = Canvas("MetaDataCanvas", layer);
		meta.position = new Vector3(0, 0, -60f);
		Fill(EditUi<Image>("Panel", meta, 0, 0, 0, 0));
		Image monsterImage = EditUi<Image>("MonsterImage", meta, 0, 120, 240, 240);
		Wiring.Add<MonsterMotion>(monsterImage.gameObject, "rect", monsterImage.rectTransform);
		Dropdown stageCost = EditUi<Dropdown>("StageCost", meta, -60, -60, 100, 24);
		stageCost.AddOptions(new List<string> { "1", "2", "3", "4", "5" });
		Dropdown monsterMove = EditUi<Dropdown>("MonsterMove", meta, 60, -60, 100, 24);
		monsterMove.AddOptions(System.Enum.GetNames(typeof(MonsterMotion.Type)).ToList());
		InputField monsterName = EditUi<InputField>("MonsterName", meta, 0, -100, 240, 24);
		InputField monsterDescription = EditUi<InputField>("MonsterDescription", meta, 0, -160, 240, 80);

		Wiring.Make<EditSceneManager>("EditSceneManager", null,
			"editGrid", editGrid, "backGround", backGround, "blockFactory", blockFactory, "blockNoPrefab", blockNo, "canvas", numbers.gameObject,
			"stageNoInputField", stageNo,
			"prevButton", EditButton("PrevButton", ui, -80, 272, "<"),
			"nextButton", EditButton("NextButton", ui, -40, 272, ">"),
			"loadButton", EditButton("LoadButton", ui, 20, 272, "Load"),
			"saveButton", EditButton("SaveButton", ui, 80, 272, "Save"),
			"bgChangeButton", EditButton("BgChangeButton", ui, -130, -272, "BG"),
			"metaEditButton", EditButton("MetaEditButton", ui, -80, -272, "Meta"),
			"playButton", EditButton("PlayButton", ui, -30, -272, "Play"),
			"message", message, "metaDataCanvas", meta.gameObject,
			"backButton", EditButton("BackButton", meta, -130, 260, "Back"),
			"stageCost", stageCost, "monsterMove", monsterMove, "monsterImage", monsterImage,
			"monsterName", monsterName, "monsterDescription", monsterDescription).gameObject.layer = layer;
	}

	// A UI object of size w x h at (x, y) from its parent's centre, on the parent's layer.
	static T EditUi<T>(string name, Transform parent, float x, float y, float w, float h) where T : Component
	{
		T c = Widget<T>(name, parent, x, y, w, h);
		c.gameObject.layer = parent.gameObject.layer;
		return c;
	}

	static Text EditText(string name, Transform parent, float x, float y, string text)
	{
		Text label = EditUi<Text>(name, parent, x, y, 120, 20);
		label.text = text;
		return label;
	}

	static Button EditButton(string name, Transform parent, float x, float y, string label)
	{
		Button button = EditUi<Button>(name, parent, x, y, 44, 20);
		button.gameObject.AddComponent<Image>();
		EditText("Text", button.transform, 0, 0, label).raycastTarget = false;
		return button;
	}
}
