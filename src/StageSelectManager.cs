/*
 * Runs the stage select screen. It shows the footer banner and shifts the list to make room for
 * it, offers the terms and login bonus dialogs when they are due, and fills the list scrolled to a
 * chosen stage. Cell clicks split into two streams: stage cells load stage metadata and move to
 * the play scene, and the other cells open their URL. Escape opens a quit confirmation, but only
 * once the scene transition is done.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class StageSelectManager : BaseSceneManager
{
  [SerializeField] GameObject termDialogPrefab = null;
  [SerializeField] GameObject loginBonusDialogPrefab = null;
  [SerializeField] StageListController listController = null;
  [SerializeField] RectTransform stageList = null;
  [SerializeField] Button menuButton = null;

  public override void OnTransitionDone()
  {
    // ThrottleFirst keeps the first Escape press and ignores any others within one second, so a
    // burst of presses opens only one dialog.
    this.UpdateAsObservable().
        Where(_ => Input.GetKeyDown(KeyCode.Escape)).
        ThrottleFirst(System.TimeSpan.FromMilliseconds(1000)).
        Subscribe(_ => OpenDialogToConfirmToCloseApp()).AddTo(gameObject);
  }

  void Start()
  {
    SingletonMonoBehaviour<BannerAdLoader>.Instance.ShowFooterBanner();
    AdjustLayoutForAdIfNeeded();

    ShowTermsDialogIfNeeded();
    ShowBonusTicketDialogIfNeeded();

    menuButton.OnClickAsObservable().Subscribe(_ => MoveToMenuScene()).AddTo(gameObject);

    listController.OnCellClicked.
        Where(cellData => !cellData.isCmCell).
        Select(cellData => MakePlaySceneData(cellData)).
        Subscribe(playSceneDataPacker => MoveToPlayScene(playSceneDataPacker)).
        AddTo(gameObject);

    listController.OnCellClicked.
        Where(cellData => cellData.isCmCell).
        Select(cellData => cellData.appCmCellData).
        Subscribe(appCmCellData => Application.OpenURL(appCmCellData.url)).
        AddTo(gameObject);

    int progress = UserData.StageProgress;
    var cellDataList = SingletonMonoBehaviour<StageListDataLoader>.Instance.MakeData(progress);

    var stageSelectSceneDataPacker = CatchDataFromPreviousScene<StageSelectSceneDataPacker>();
    // Scrolls to the stage after the current progress. For example, progress 3 with 20 cells gives
    // 4, while progress 20 with 20 cells gives 0.
    int nextStageNo = UserData.StageProgress >= cellDataList.Count ? 0 : UserData.StageProgress + 1;
    // A scroll target handed over by the previous scene takes priority over the computed one.
    int scrollToStageNo = stageSelectSceneDataPacker != null ? stageSelectSceneDataPacker.scrollToStageNo : nextStageNo;
    listController.SetData(cellDataList, scrollToStageNo);
  }

  PlaySceneDataPacker MakePlaySceneData(StageListCellData cellData)
  {
    StageData stageData = LoadStageData(cellData.stageNumber);
    var dataPacker = new PlaySceneDataPacker(stageData, cellData.isOpened);
    return dataPacker;
  }

  StageData LoadStageData(int stageNo)
  {
    // Reads the meta text asset under Resources and parses it as JSON into StageData; for example,
    // stage 1 loads "Stages/stage1/meta".
    var asset = Resources.Load<TextAsset>("Stages/stage" + stageNo.ToString() + "/meta");
    return JsonUtility.FromJson<StageData>(asset.text);
  }

  void MoveToPlayScene(PlaySceneDataPacker dataPacker)
  {
    SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(TransitionManager.Scene.PlayScene, Sweeper.Direction.toLeft, Sweeper.Color.light, dataPacker);
  }

  void MoveToMenuScene()
  {
    SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(TransitionManager.Scene.MenuScene, Sweeper.Direction.toRight, Sweeper.Color.light);
  }

  void OpenDialogToConfirmToCloseApp()
  {
    DialogManager.Instance.SetLabel("はい", "いいえ", "とじる");
    DialogManager.Instance.ShowSelectDialog("アプリを終了しますか？", true, (bool result) => {
      if (result)
      {
        Application.Quit(); // Quit App
      }
    });
  }

  void ShowTermsDialogIfNeeded()
  {
    // When the player agrees, the flag is set and they go straight to stage 1, with false passed
    // as the opened flag.
    if (UserData.IsAgreedTerms) return;

    var termDialog = this.InstantiateInMyScene(termDialogPrefab).GetComponent<TermDialog>();
    termDialog.OnAgreeTerms.Subscribe(_ =>
    {
      UserData.IsAgreedTerms = true;
      MoveToPlayScene(new PlaySceneDataPacker(LoadStageData(1), false));
    }).AddTo(gameObject);
  }

  void ShowBonusTicketDialogIfNeeded()
  {
    // The bonus dialog appears only when IsSmartPassApp is true and HintTicketManager says a bonus
    // is due; receiving it grants the ticket and then closes the dialog.
    if (!SmartPassUtil.IsSmartPassApp()) return;
    if (HintTicketManager.ShouldShowLoginBonus())
    {
      var dialog = this.InstantiateInMyScene(loginBonusDialogPrefab).GetComponent<LoginBonusDialog>();
      dialog.OnRecieveBonus.Subscribe(_ =>
      {
        HintTicketManager.GiveTicketAsLoginBonus();
        dialog.Close();
      }).AddTo(gameObject);
    }
  }

  void AdjustLayoutForAdIfNeeded()
  {
    if (SmartPassUtil.IsSmartPassApp())
    {
      return;
    }

    // Outside that app, the list moves up by the lift computed from 50 and loses the same amount
    // of height.
    float lift = AdArrangementUtil.GetTrueLiftValue(50);
    stageList.position = stageList.position.OffsetBy(0f, lift, 0f);
    stageList.sizeDelta = stageList.sizeDelta.OffsetBy(0f, -lift);
  }
}
