/*
 * Drives the stage editor scene. On Start it either rebuilds a stage handed back from another
 * scene or loads stage 1 from disk, then wires buttons, input fields and dropdowns with UniRx so
 * that edits are written into currentStageData. Each stage is stored as JSON in its own numbered
 * folder, with an optional monster.png, and ConstructStageFromData clears the scene and rebuilds
 * the blocks and UI from that data. blockList tracks live blocks, and MakeBlocksData turns it into
 * numbered BlockData for both saving and moving to the play scene. Saving also takes a screenshot
 * with block-number labels, then silently reloads the stage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class EditSceneManager : BaseSceneManager {

    /// <summary>
    /// Stage files go to basePath/data/stage{n}/meta.json and screenshots to
    /// basePath/screenshots/stage{n}.png.
    /// </summary>
    public static readonly string basePath = $"{Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)}/caracas-stages";


    [SerializeField]
    private EditGrid editGrid;

    [SerializeField]
    private RawImage backGround;

    [SerializeField]
    private EditBlockFactory blockFactory;

    [SerializeField]
    private GameObject blockNoPrefab;

    [SerializeField]
    private GameObject canvas;

    [SerializeField]
    private InputField stageNoInputField;

    [SerializeField]
    private Button saveButton;

    [SerializeField]
    private Button loadButton;

    [SerializeField]
    private Button prevButton;

    [SerializeField]
    private Button nextButton;

    [SerializeField]
    private Button bgChangeButton;

    [SerializeField]
    private Button metaEditButton;

    [SerializeField]
    private Button playButton;

    [SerializeField]
    private Text message;

    // metaDataCanvas
    [SerializeField]
    private GameObject metaDataCanvas;

    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Dropdown stageCost;

    [SerializeField]
    private Dropdown monsterMove;

    // 怪獣の画像を表示するイメージコンポーネント
    [SerializeField]
    private Image monsterImage;

    [SerializeField]
    private InputField monsterName;

    [SerializeField]
    private InputField monsterDescription;

    /// <summary>
    /// The stage being edited. UI handlers write into whatever object this field holds, so
    /// replacing it on load redirects them without resubscribing.
    /// </summary>
    private StageData currentStageData = new StageData();

    /// <summary>
    /// Blocks present in the scene. AddBlock removes an entry once its object is destroyed.
    /// </summary>
    private List<EditBlock> blockList = new List<EditBlock>();

    /// <summary>
    /// Hint values are mirrored into currentStageData by subscriptions made at the end of Start.
    /// </summary>
    private ReactiveProperty<Vector2> hintPosition = new ReactiveProperty<Vector2>();

    private ReactiveProperty<Vector2> hintDirection = new ReactiveProperty<Vector2>();

    void Awake(){
        return;
    }


    void Start() {

        this.metaDataCanvas.SetActive(false);

        var dataPacker = this.CatchDataFromPreviousScene<EditSceneDataPacker>();

        if (dataPacker != null) { // エディット画面側から戻ってきた時
            this.currentStageData = dataPacker.stageData;
            this.stageNoInputField.text = this.currentStageData.stageNo.ToString();
            this.ConstructStageFromData(this.currentStageData);
        } else { // 起動時
            // The subscriptions are made after this point, so setting the field text here does not
            // run the stage-number handler.
            this.stageNoInputField.text = "1";
            this.LoadStageFromJson(1);
        }

        this.UpdateAsObservable()
            .Where(_ => Input.GetKeyDown(KeyCode.P))
            .Subscribe(_ => this.MoveToPlayScene())
            .AddTo(this.gameObject);

        this.editGrid.OnCreatedBlock
            .Subscribe(block => this.AddBlock(block))
            .AddTo(this.gameObject);

        // Each text change writes the parsed number into the stage data. Text that does not parse
        // leaves the number as it was.
        this.stageNoInputField.OnValueChangedAsObservable()
            .Select(_ => this.GetStageNumberFromField())
            .Subscribe(stageNo => {
                this.currentStageData.stageNo = stageNo;
            })
            .AddTo(this.gameObject);

        this.saveButton.OnClickAsObservable()
            .Select(_ => this.GetStageNumberFromField())
            .Subscribe(stageNo => {
                this.SaveStageToJson(stageNo);
            })
            .AddTo(this.gameObject);

        this.loadButton.OnClickAsObservable()
            .Select(_ => this.GetStageNumberFromField())
            .Subscribe(stageNo => {
                this.LoadStageFromJson(stageNo);
            })
            .AddTo(this.gameObject);

       // Prev and next use the field's number plus or minus one. For example, with "1" in the
       // field, prev asks for stage 0. If that file is missing, the field keeps its old text,
       // because LoadStageFromJson only updates it on success.
       this.prevButton.OnClickAsObservable()
            .Select(_ => this.GetStageNumberFromField() - 1)
            .Subscribe(stageNo => {
                this.LoadStageFromJson(stageNo);
            })
            .AddTo(this.gameObject);

        this.nextButton.OnClickAsObservable()
            .Select(_ => this.GetStageNumberFromField() + 1)
            .Subscribe(stageNo => {
                this.LoadStageFromJson(stageNo);
            })
            .AddTo(this.gameObject);

        // Negates the current flag; UpdateThemeColor both stores it and recolours the background.
        this.bgChangeButton.OnClickAsObservable()
            .Select(_ => !this.currentStageData.isLoopingField)
            .Subscribe(isLoopingField => {
                this.UpdateThemeColor(isLoopingField);
            })
            .AddTo(this.gameObject);

        this.metaEditButton.OnClickAsObservable()
            .Subscribe(_ => metaDataCanvas.SetActive(true))
            .AddTo(this.gameObject);

        this.playButton.OnClickAsObservable()
            .Subscribe(_ => this.MoveToPlayScene())
            .AddTo(this.gameObject);

        this.backButton.OnClickAsObservable()
            .Subscribe(_ => metaDataCanvas.SetActive(false))
            .AddTo(this.gameObject);

        // The dropdowns are 0-based and the stored values are 1-based. For example, index 2 is
        // stored as cost 3, and ConstructStageFromData sets the index back to 3 - 1 = 2.
        // ObserveEveryValueChanged polls the value every frame, so changes made from code are
        // caught as well.
        this.stageCost.ObserveEveryValueChanged(e => e.value)
            .Subscribe(index => {
                this.currentStageData.stageCost = index + 1;
            })
            .AddTo(this.gameObject);

        this.monsterMove.ObserveEveryValueChanged(e => e.value)
            .Subscribe(index => {
                this.currentStageData.monsterMotionType = index + 1;
                // The animation type is cast from the raw 0-based index, not from the stored
                // value.
                var type = (MonsterMotion.Type)Enum.ToObject(typeof(MonsterMotion.Type), index);
                this.monsterImage.GetComponent<MonsterMotion>().Play(type);
            })
            .AddTo(this.gameObject);

        this.monsterName.OnValueChangedAsObservable()
            .Subscribe(name => {
                this.currentStageData.monsterName = name;
            })
            .AddTo(this.gameObject);

        this.monsterDescription.OnValueChangedAsObservable()
            .Subscribe(description => {
                this.currentStageData.monsterDescription = description;
            })
            .AddTo(this.gameObject);

        hintPosition.Subscribe(value => {
            this.currentStageData.hintPosition = value;
        });

        hintDirection.Subscribe(value => {
            this.currentStageData.hintDirection = value;
        });
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so each block's OnDestroy handler runs after
    /// the list has already been cleared.
    /// </summary>
    private void Clear() {
        this.blockList.ForEach(block => {
            Destroy(block.gameObject);
        });
        this.blockList.Clear();
        this.editGrid.Clear();
    }

    // -- file --
    private void LoadStageFromJson(int stageNo, bool showMessage = true) {
        var path = $"{EditSceneManager.basePath}/data/stage{stageNo}/meta.json";
        if (!File.Exists(path)) {
            if(showMessage) this.ShowMessage("ロード失敗");
            return;
        }
        if (showMessage) this.ShowMessage("ロード成功");
        this.stageNoInputField.text = stageNo.ToString();
        var json = File.ReadAllText(path);
        var stageData = JsonUtility.FromJson<StageData>(json);
        // The parsed object replaces the stage data entirely, including values that were edited
        // but never saved.
        this.currentStageData = stageData;
        this.ConstructStageFromData(stageData);
    }

    private void SaveStageToJson(int stageNo) {
        var basePath = $"{EditSceneManager.basePath}/data/stage{stageNo}";
        if (!Directory.Exists(basePath)) {
            Directory.CreateDirectory(basePath);
        }
        // The block data is rebuilt from the live blocks just before writing, so the JSON matches
        // the scene at this moment.
        this.currentStageData.blocks = this.MakeBlocksData(this.blockList);
        var gson = JsonUtility.ToJson(this.currentStageData, true);
        File.WriteAllText($"{basePath}/meta.json", gson);
        // The screenshot resets block rotations, so it must run after the JSON holding those
        // rotations has been written.
        this.CaptureCurrentStatus(stageNo);
        this.ShowMessage("セーブ完了");
    }

    /// <summary>
    /// Clear runs first so blocks from the previous stage are not mixed in. Each block's grid
    /// vertices are converted back to world positions before it is created.
    /// </summary>
    private void ConstructStageFromData(StageData stageData) {
        this.Clear();
        this.UpdateThemeColor(stageData.isLoopingField);
        stageData.blocks.ToList().ForEach(block => {
            var vertices = block.verticesOnGrid.Select(GridSystem.GridPointToPosition).ToArray();

            var gameObject = this.blockFactory.Create(vertices);
            this.AddBlock(gameObject.GetComponent<EditBlock>());
            
            gameObject.transform.position = gameObject.transform.position.OffsetBy(0, 0, -1);
            gameObject.transform.Rotate(new Vector3(0, 0, block.rotatedDegree));
            gameObject.GetComponent<BlockTypeChangeable>().UpdateBlockForm(block.type);
            gameObject.GetComponent<AutoMovableOnGrid>().MakeMoveMarker(block.moveToOnGrid);
            gameObject.GetComponent<AutoRotatableOnGrid>().MakeRotateMarker(block.rotatingType);
            // Restoring the number lets MakeBlocksData keep it on the next save instead of handing
            // out a new one.
            gameObject.GetComponent<EditBlock>().BlockNo = block.blockNo;
        });

        var path = $"{EditSceneManager.basePath}/data/stage{stageData.stageNo}/monster.png";
        if (File.Exists(path)) {

            var fileData = File.ReadAllBytes(path);
            // The 2×2 size is only a starting size; LoadImage resizes the texture to match the
            // PNG.
            var texture2D = new Texture2D(2, 2);
            texture2D.LoadImage(fileData);
            // Pivot Vector2.zero anchors the sprite at its bottom-left corner.
            this.monsterImage.sprite = Sprite.Create(texture2D, new Rect(0.0f, 0.0f, texture2D.width, texture2D.height), Vector2.zero);
        }
        this.monsterName.text = stageData.monsterName;
        this.monsterDescription.text = stageData.monsterDescription;
        this.hintPosition.Value = stageData.hintPosition;
        this.hintDirection.Value = stageData.hintDirection;

        this.stageCost.value = stageData.stageCost - 1;
        this.monsterMove.value = stageData.monsterMotionType - 1;
    }

    public void UpdateThemeColor(bool isLoopingFiled) {
        this.currentStageData.isLoopingField = isLoopingFiled;
        // Chooses one of two background colours depending on whether the field loops.
        var color = this.currentStageData.isLoopingField ? UISettings.HexToColor(0x47516fff) : UISettings.HexToColor(0xdbdbdbff);
        this.backGround.color = color;
    }

    private void AddBlock(EditBlock block) {
        this.blockList.Add(block);
        // The subscription is tied to this manager's lifetime. Removing a destroyed block keeps it
        // out of later saves and screenshots.
        block.OnDestroyAsObservable()
            .Subscribe(_ => this.blockList.Remove(block))
            .AddTo(this.gameObject);
    }

    private int GetStageNumberFromField() {
        var text = this.stageNoInputField.text;
        try {
            // Zero and negative numbers parse successfully and are passed through unchanged.
            return int.Parse(text);
        } catch (Exception e) when (e is FormatException || e is OverflowException) {
            // An empty or non-numeric field keeps the current stage number.
            return this.currentStageData.stageNo;
        }
    }

    /// <summary>
    /// Numbers come from a pool of 0–99. Numbers already held by numbered blocks are removed from
    /// the pool, and each unnumbered block takes the lowest free number in list order. The result
    /// is sorted by number. For example, with numbered blocks 0 and 2 and two unnumbered blocks,
    /// the unnumbered ones get 1 and 3, giving the order 0, 1, 2, 3. Given the same list and the
    /// same numbered blocks, a second call produces the same numbers.
    /// </summary>
    private BlockData[] MakeBlocksData(List<EditBlock> blocks) {
        var availabelNo = Enumerable.Range(0, 100).ToList();
        var usedNo = blocks.Where(block => block.HasNumber).Select(block => block.BlockNo).ToList();
        availabelNo = availabelNo.Except(usedNo).ToList();

        var alreadyNumberedBlocks = blocks.Where(block => block.HasNumber).Select(block => block.Serialize(block.BlockNo));
        var blocksWithNoNo = blocks.Where(block => !block.HasNumber).Select(block => {
            var nextNo = availabelNo[0];
            availabelNo.RemoveAt(0);
            return block.Serialize(nextNo);
        });
        return alreadyNumberedBlocks.Concat(blocksWithNoNo).OrderBy(block => block.blockNo).ToArray();
    }

    private void CaptureCurrentStatus(int stageNo) {
        var basePath = $"{EditSceneManager.basePath}/screenshots";
        if (!Directory.Exists(basePath)) {
            Directory.CreateDirectory(basePath);
        }
        // Rotations are cleared so the screenshot shows the blocks unrotated. The silent reload
        // afterwards restores them from the saved JSON.
        this.blockList.ForEach(block => {
            block.transform.rotation = Quaternion.identity;
        });
        // 数字表示GameObject
        var blockNumbers = new List<GameObject>();
        // Adds one label per block, parented to the canvas and placed at the average of its
        // vertices, showing the same numbers that were just saved.
        this.MakeBlocksData(this.blockList).ToList().ForEach(block => {
            var go = this.InstantiateInMyScene(this.blockNoPrefab);
            var vertices = block.verticesOnGrid.ToList().Select(GridSystem.GridPointToPosition).ToArray();
            go.transform.Find("Text").GetComponent<Text>().text = block.blockNo.ToString();
            go.transform.parent = canvas.transform;
            go.transform.position = this.CalcCenterOfGravity(vertices);
            blockNumbers.Add(go);
        });

        // Once the capture's callback runs, the labels are removed after one second, and the stage
        // is reloaded from the file just written.
        StartCoroutine(ScreenshotCaptor.Capture($"{basePath}/stage{stageNo}.png", () => {
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
                blockNumbers.ForEach(no => Destroy(no));
            });
            this.LoadStageFromJson(stageNo, false);
        }));
    }

    // 重心
    private Vector3 CalcCenterOfGravity(Vector2[] points) {
        var total = Vector2.zero;
        foreach (var point in points) {
            total += point;
        }
        return total / points.Length;
    }

    private void ShowMessage(string text) {
        message.text = text;
        // Any running fade is finished first so that a new message always restarts at full
        // opacity, stays for one second and then fades over 0.3 seconds.
        message.DOComplete();
        message.color = message.color.ChangeAlpha(1.0f);
        message
            .DOFade(0.0f, 0.3f)
            .SetDelay(1.0f);
    }

    private void MoveToPlayScene() {
        // Block data is only built on demand, so it is refreshed here before the stage data is
        // handed to the play scene.
        this.currentStageData.blocks = this.MakeBlocksData(this.blockList);

        // edit scene から来た事を通知する
        var packer = new PlaySceneDataPacker(this.currentStageData, showMonsterPictureOnStart: true, isPreview: true);
        TransitionManager.Instance.MoveTo(TransitionManager.Scene.PlayScene, packer);
    }
}
