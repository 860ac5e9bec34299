/*
 * Runs one play stage. Start reads the stage passed from the previous scene, themes the view,
 * builds the blocks and wires pointer input on the background to placing and shooting the ball and
 * to the hidden menu. OnTransitionDone plays either the monster picture or the stage-number sweep,
 * then PlayStart opens the tutorials for stages 1 and 2. A ball is placed on pointer down or drag
 * where no block is near and shot on pointer up, and each of its collisions leads to a clear check
 * a frame later. Destroying the ball resets the blocks unless all are cleared; a clear saves
 * progress, fades the blocks and opens the result scene.
 */
using DG.Tweening;
using Smartphonegame.SmartPassCoopration;
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class PlaySceneManager : BaseSceneManager, ITutorialDelegate {
    [SerializeField] GameObject              ballPrefab                     = null;
    [SerializeField] ObservableEventTrigger  background                     = null;
    [SerializeField] Image                   backgroundImage                = null;
    [SerializeField] RawImage                backgroundColor                = null;
    [SerializeField] BlockFactory            blockFactory                   = null;
    [SerializeField] GameObject              hintViewPrefab                 = null;
    [SerializeField] MonsterPictureCanvas    monsterPictureCanvas           = null;
    [SerializeField] StageNumberCanvas       stageNumberCanvas              = null;
    [SerializeField] InGameButtonCanvas      inGameButtonCanvas             = null;
    [SerializeField] GameObject              tutorialForStage1CanvasPrefab  = null;
    [SerializeField] GameObject              tutorialForStage2CanvasPrefab  = null;

    /// <summary>
    /// Exposed through OnSwitchTutorialVisibility: false when a ball is placed or the menu opens,
    /// true after a ball is destroyed while the menu is hidden.
    /// </summary>
    Subject<bool> tutorialVisibilitySubject = new Subject<bool>();
    int currentStageNo = 1; GameObject ball; GameObject hintView;
    StageData stageData; int hintUseCount; int trialCount;
    Vector2 lastShootOrigin; Vector2 lastShootDirection;
    /// <summary>
    /// Set on pointer down and cleared once the menu opens, so a single press opens the menu at
    /// most once.
    /// </summary>
    bool shoulShowHiddenMenuOnPointerUp = true;
    bool isStageFinished;

    /// <summary>
    /// Shots counted in trialCount; reaching this many while fewer than two hints are used prompts
    /// the hint button and restarts the count.
    /// </summary>
    static readonly int hintAttensionThrethold = 10;
    /// <summary>
    /// Non-looping fields use the light look; the same flag picks the outer lane mode and the sweep
    /// colour on leaving.
    /// </summary>
    bool isLightColorStage {
        get { return !stageData.isLoopingField; }
    }

    // MARK: - Lifecycle
    public override void OnTransitionDone() {
        // Escape is throttled to one return home per second.
        this.UpdateAsObservable().Where(_ => Input.GetKeyDown(KeyCode.Escape)).ThrottleFirst(TimeSpan.FromMilliseconds(1000)).Subscribe(_ => BackToHome());

        var dataPacker = this.CatchDataFromPreviousScene<PlaySceneDataPacker>();
        // With no data from the previous scene the stage-number sweep is used.
        var showMonsterPicture = dataPacker != null && dataPacker.showMonsterPictureOnStart;
        if (showMonsterPicture) {
            monsterPictureCanvas.OnClickBack.Subscribe(_ => BackToHome());
            // Take(1) lets play start once, after the picture's hide animation completes.
            monsterPictureCanvas.OnClickPlayStage.Take(1).SelectMany(_ => monsterPictureCanvas.PlayHideAnimation()).Subscribe(_ => PlayStart())
                .AddTo(gameObject);
        }
        else {
            Observable.Timer(TimeSpan.FromSeconds(0.3f)).SelectMany(_ => stageNumberCanvas.PlaySweepAnimation()).Subscribe(_ => PlayStart());
        }
        if (showMonsterPicture) {
            SingletonMonoBehaviour<BannerAdLoader>.Instance.ShowFooterBanner();
        }
    }

    // MARK: - Lifecycle
    private void Awake() {
        SingletonMonoBehaviour<SoundPlayer>.Instance.PreLoadAll();
    }
    private void Start() {
        SingletonMonoBehaviour<BannerAdLoader>.Instance.HideFooterBanner();
        var dataPacker = this.CatchDataFromPreviousScene<PlaySceneDataPacker>();
        // Falls back to a default StageData, so later code never sees a null stage.
        stageData = dataPacker != null ? dataPacker.stageData : new StageData();
        currentStageNo = stageData.stageNo;
        var showMonsterPicture = dataPacker != null && dataPacker.showMonsterPictureOnStart;
        monsterPictureCanvas.gameObject.SetActive(showMonsterPicture);
        stageNumberCanvas.gameObject.SetActive(!showMonsterPicture);
        stageNumberCanvas.SetStageNumber(currentStageNo);
        inGameButtonCanvas.SwitchMenu(false, false);

        // The theme is applied first; ConstructStage then sets the outer lane mode before creating
        // the blocks.
        PrepareStageView();
        ConstructStage();

        // ThrottleFirstFrame(60) drops repeat taps for 60 frames after the first.
        inGameButtonCanvas.OnClickHome .ThrottleFirstFrame(60).Subscribe(_ => BackToHome()).AddTo(gameObject);
        inGameButtonCanvas.OnClickHint .ThrottleFirstFrame(60).Subscribe(_ => RequestToShowHint()).AddTo(gameObject);

        background.OnPointerDownAsObservable().Subscribe(shouldShowMenu => {
            // Decides at press time whether the release may open the menu: only when no ball is
            // out and the menu is not already shown.
            shoulShowHiddenMenuOnPointerUp = DetermineToShowMenuOnNextPointerUp();
            inGameButtonCanvas.SwitchMenu(false, true);
        }).AddTo(gameObject);

        // The release opens the menu only if the press allowed it and the ball is not ready to
        // shoot.
        background.OnPointerUpAsObservable().Where(_ => shoulShowHiddenMenuOnPointerUp && !CanShootBall()).Subscribe(_ => {
            shoulShowHiddenMenuOnPointerUp = false;
            inGameButtonCanvas.SwitchMenu(true, true);
            tutorialVisibilitySubject.OnNext(false);
        }).AddTo(gameObject);

        // A press places a ball where no block is near and hides the tutorial.
        background.OnPointerDownAsObservable().Where(_ => CanPlaceBall()).Do(_ => tutorialVisibilitySubject.OnNext(false)).Subscribe(_ => PutBall())
            .AddTo(gameObject);
        // Dragging places a ball only while none exists, so a press starting too near a block can
        // still place one once the pointer reaches free space.
        background.OnDragAsObservable().Where(_ => ball == null).Where(_ => CanPlaceBall()).Subscribe(_ => PutBall()).AddTo(gameObject);
        // Each release tries to shoot; ShootBall returns early when no ball exists.
        background.OnPointerUpAsObservable().Subscribe(_ => ShootBall()).AddTo(gameObject);
    }
    void PlayStart() {
        SingletonMonoBehaviour<BannerAdLoader>.Instance.HideFooterBanner();
        monsterPictureCanvas.gameObject.SetActive(false);
        stageNumberCanvas.gameObject.SetActive(false);
        if (currentStageNo == 1) {
            var tutorialCanvas = this.InstantiateInMyScene(tutorialForStage1CanvasPrefab);
            tutorialCanvas.GetComponent<TutorialCanvasForStage1>().SetDelegate(this);
            tutorialCanvas.GetComponent<TutorialCanvasForStage1>().StartTutorial();
        }
        if (currentStageNo == 2) {
            var tutorialCanvas = this.InstantiateInMyScene(tutorialForStage2CanvasPrefab);
            tutorialCanvas.GetComponent<TutorialCanvasForStage2>().SetDelegate(this);
            tutorialCanvas.GetComponent<TutorialCanvasForStage2>().StartTutorial();
        }
    }

    // MARK: - Ball
    void PutBall() {
        // Keeps a single ball; destroying the old one fires its destroy subscription below, which
        // resets the blocks.
        if (ball != null) {
            Destroy(ball);
        }

        var position = PointerUtil.GetMousePositionOnWordPoint(0);
        ball = this.InstantiateInMyScene(ballPrefab);
        ball.transform.position = position;
        ball.GetComponent<Ball>().SetOrigin(position);
        ball.GetComponent<Ball>().SetTheme(stageData.colorTheme);
        ball.OnDestroyAsObservable().Subscribe(_ => ResetAll()).AddTo(gameObject);
        // The clear check runs one frame after each collision.
        ball.OnCollisionEnter2DAsObservable().DelayFrame(1).Subscribe(_ => JudgeClear()).AddTo(gameObject);
        // Example: the tenth shot with hintUseCount 0 or 1 sets trialCount to 0 and prompts; after
        // two hints the prompt never shows again.
        ball.GetComponent<Ball>().OnBallShoot.Subscribe(direction => {
            lastShootDirection = direction;
            trialCount += 1;
            if (trialCount >= hintAttensionThrethold && hintUseCount < 2) {
                trialCount = 0;
                ShowHintAttension();
            }
        });
        lastShootOrigin = position;
    }
    void ShootBall() {
        if (ball == null) {
            return;
        }
        ball.GetComponent<Ball>().Shoot();
    }
    bool CanShootBall() {
        if (ball == null) {
            return false;
        }
        return ball.GetComponent<Ball>().CanShoot;
    }
    void ShowHintAttension() {
        // The prompt is skipped while the menu is open, though the shot count has already been
        // reset; setting the flag lets the next release open the menu.
        if (!inGameButtonCanvas.IsDisplayedMenu) {
            inGameButtonCanvas.ShowHintAttension();
            shoulShowHiddenMenuOnPointerUp = true;
        }
    }

    // MARK: - Stage
    void SwitchLoopingMode(bool isLoopingMode) {
        // Every OuterLane in the scene follows the stage's looping setting.
        foreach (var outerLane in GameObject.FindObjectsOfType<OuterLane>()) {
            outerLane.IsLoopingMode = isLoopingMode;
        }
    }
    void ConstructStage() {
        var isLoopingMode = !isLightColorStage;
        SwitchLoopingMode(isLoopingMode);
        stageData.blocks.ToList().ForEach(data => {
            // Each block calls back when its sound should play, and the sound is chosen from that
            // block's data and the stage number.
            blockFactory.Create(data, currentStageNo).GetComponent<Block>().OnReadyForPlaySE.Subscribe(_ => PlaySEByBlockType(data));
        });
    }
    void PrepareStageView() {
        var theme = stageData.colorTheme;
        backgroundColor.color = UISettings.InGameBgColor(theme);
        backgroundImage.sprite = Resources.Load<Sprite>(UISettings.InGameBgResName(theme));
        stageNumberCanvas   .UpdateViewForTheme(theme);
        monsterPictureCanvas.UpdateViewForTheme(theme);
        inGameButtonCanvas  .UpdateViewForTheme(theme);

        monsterPictureCanvas.SetStageNumber(stageData.stageNo);
        // The monster image is looked up by stage number.
        monsterPictureCanvas.SetMonsterInfo(stageData.monsterName, stageData.monsterDescription, ResourceSetting.MonsterImage(stageData.stageNo));
    }
    void ResetAll() {
        // A cleared stage is left alone so fading blocks are not restored.
        if (IsStageCleared()) {
            return;
        }

        // The tutorial comes back only while the menu is hidden.
        if (!inGameButtonCanvas.IsDisplayedMenu) {
            tutorialVisibilitySubject.OnNext(true);
        }
        var blocks = SceneUtil.FindObjectsOfInterface<Block>().ToList();
        blocks.ForEach(block => {
            block.ResetStatus();
        });
    }
    bool DetermineToShowMenuOnNextPointerUp() {
        var ballDoesNotExist = ball == null;
        return ballDoesNotExist && !inGameButtonCanvas.IsDisplayedMenu;
    }
    void BackToHome() {
        var dataPacker = this.CatchDataFromPreviousScene<PlaySceneDataPacker>();
        // A preview returns to the edit scene with the same stage data; otherwise stage select is
        // shown, sweeping right in the stage's light or dark colour.
        if (dataPacker != null && dataPacker.isPreview) {
            SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(TransitionManager.Scene.EditScene, new EditSceneDataPacker(stageData));
            return;
        }
        var data = new StageSelectSceneDataPacker(currentStageNo);
        var sweepColor = isLightColorStage ? Sweeper.Color.light : Sweeper.Color.dark;
        SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(TransitionManager.Scene.StageSelectScene, Sweeper.Direction.toRight, sweepColor, data);
    }
    void MoveToResult() {
        var data = new PlayResultSceneDataPacker(currentStageNo, stageData.stageCost, stageData.monsterName, stageData.monsterMotion, stageData.colorTheme);
        SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(TransitionManager.Scene.PlayResultScene, data);
    }
    void RequestToShowHint() {
        // SmartPass apps show the hint at once; otherwise it appears from the movie ad's callback.
        if (SmartPassUtil.IsSmartPassApp()) {
            ShowHint();
            return;
        }
        SingletonMonoBehaviour<MovieAdLoader>.Instance.Show(() => {
            ShowHint();
        });
    }
    void ShowHint() {
        inGameButtonCanvas.SwitchMenu(false, true);
        // The first use creates the hint view at the stage's hint grid point; the second reuses it
        // to show the direction. Later calls only raise the count, spending no ticket.
        if (hintUseCount == 0) {
            HintTicketManager.UseTicket();
            hintView = this.InstantiateInMyScene(hintViewPrefab);
            hintView.transform.position = GridSystem.GridPointToPosition(stageData.hintPosition);
            hintView.GetComponent<HintView>().ShowFirstHint();
            inGameButtonCanvas.ToggleHintButton();
            SendHintEventLogToFox(currentStageNo, 1);
        }

        if (hintUseCount == 1) {
            HintTicketManager.UseTicket();
            hintView.GetComponent<HintView>().ShowSecondHint(stageData.hintDirection);
            inGameButtonCanvas.ToggleHintButton();
            SendHintEventLogToFox(currentStageNo, 2);
        }

        hintUseCount += 1;
    }
    void FinishStage() {
        isStageFinished = true;
        inGameButtonCanvas.SwitchMenu(false, true);
        // Progress only moves forward: clearing stage 3 with progress 5 leaves 5.
        if (currentStageNo > UserData.StageProgress) {
            UserData.StageProgress = currentStageNo;
        }
        var blocks = SceneUtil.FindObjectsOfInterface<Block>().ToList();
        blocks.ForEach(block => {
            // Disabling colliders stops further contacts while the blocks fade over 1 s; the
            // result scene opens once the fade's 1 s has passed.
            block.GetComponent<PolygonCollider2D>().enabled = false;
            block.GetComponent<MeshRenderer>().material.DOFade(0, 1);
        });
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
            MoveToResult();
        });
    }
    void JudgeClear() {
        // A contact after the clear (during the fade) must not finish the stage again.
        if (!isStageFinished && IsStageCleared()) {
            FinishStage();
        }
    }
    bool IsStageCleared() {
        var blocks = SceneUtil.FindObjectsOfInterface<Block>().ToList();
        // An empty stage never counts as cleared, so it cannot finish by itself.
        var isValidNumberOfBlocksExist = blocks.Count > 0;
        var isAllClear = isValidNumberOfBlocksExist && blocks.All(block => block.IsCleared());
        return isAllClear;
    }
    bool CanPlaceBall() {
        var blockSize = 0.5f;
        // Radius is half the prefab's X scale; with scale 1 the cast radius is 0.5 + 0.5 = 1.0.
        var ballRaio = ballPrefab.transform.localScale.x * 0.5f;
        var position = PointerUtil.GetMousePositionOnWordPoint(0);
        var offset = Vector2.zero;
        // A zero direction makes the cast a plain overlap test around the pointer; only the
        // collider it reports is checked for a Block.
        var hit = Physics2D.CircleCast(position, ballRaio + blockSize, offset);
        var existsCollider = hit.collider != null;
        if (existsCollider) {
            var isBlock = hit.collider.gameObject.GetComponent<Block>();
            return !isBlock;
        }
        return true;

    }
    void PlaySEByBlockType(BlockData data) {
        switch (data.type) {
            case BlockData.BlockType.Normal:
            case BlockData.BlockType.DoubleThrough:
                var blocks = SceneUtil.FindObjectsOfInterface<Block>().ToList();
                var remains = blocks.Count(block => !block.IsCleared());
                // Example: three blocks with two cleared leaves remains 1, so the last-block sound
                // plays. Types not listed play nothing.
                var isLast = remains == 1;
                var audioType = isLast ? MonsterSEResolver.resolveLast(data, currentStageNo) : MonsterSEResolver.resolve(data, currentStageNo);
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(audioType);
                break;
            case BlockData.BlockType.Bound:
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(SoundPlayer.AudioType.SEBound);
                break;
            case BlockData.BlockType.Hole:
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(SoundPlayer.AudioType.SEHole);
                break;
        }
    }
    /// <summary>
    /// Logs a "hint" event with the stage and hint number as strings.
    /// </summary>
    void SendHintEventLogToFox(int stageNo, int hintNo) {
        var foxEvent = new Cyz.FoxEvent("hint");
        foxEvent.addParam("stageNo", stageNo.ToString());
        foxEvent.addParam("hintNo", hintNo.ToString());
        Cyz.Fox.trackEvent(foxEvent);
    }

    // MARK: - ITutorialDelegate
    public IObservable<bool> OnSwitchTutorialVisibility {
        get {
            return tutorialVisibilitySubject;
        }
    }
}
