/*
 * Runs the result screen shown after a stage is cleared. Start reads the packet handed over from
 * the play scene, applies its theme and monster to both canvases, wires the buttons and maybe
 * shows an interstitial ad. It then plays the clear animation and, after a delay, a tap or the
 * tutorial, the photo animation. The isPlayedPhotoAnimation flag is shared by every input path:
 * the buttons stay inert until it is set, and the photo animation runs at most once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using SocialConnector;
using Cyz;

public class PlayResultSceneManager : BaseSceneManager
{
    [SerializeField] private ClearCanvas clearCanvas;
    [SerializeField] private ShareCanvas shareCanvas;
    [SerializeField] private FlashCanvas flashCanvas;

    [SerializeField] private Button homeButton;
    [SerializeField] private Button shareButton;
    [SerializeField] private Button playNextButton;
    [SerializeField] private Text playNextText;

    [SerializeField] private GameObjectCapture objectCapture;
    [SerializeField] private GameObject photoFrame;

    [SerializeField] private RawImage backgroundColor;
    [SerializeField] private Image backgroundImage;

    [SerializeField] private GameObject tutorialCanvasForPlayResultStage1Prefab;

    /// <summary>
    /// Set as soon as the photo animation starts; it gates the three buttons and keeps
    /// PlayPhotoAnimation from running twice.
    /// </summary>
    private bool isPlayedPhotoAnimation = false;
    private int stageNo;
    private MonsterMotion.Type monsterMotionType;

    /// <summary>
    /// ThrottleFirst drops further Escape presses for one second after the first, so a held or
    /// repeated key starts only one transition home.
    /// </summary>
    public override void OnTransitionDone ()
    {
        // Android Only
        this.UpdateAsObservable()
            .Where(_ => Input.GetKeyDown(KeyCode.Escape))
            .ThrottleFirst(TimeSpan.FromMilliseconds(1000))
            .Subscribe(_ => {
                BackToHome();
            });
    }

    private void Start()
    {
        SingletonMonoBehaviour<BannerAdLoader>.Instance.ShowFooterBanner();
        AdjustLayoutForAdIfNeeded();

        // A null packet, for instance when the scene is opened on its own, falls back to stage 1,
        // Pattern1, the Light theme, an empty name and a cost of 1.
        var data = this.CatchDataFromPreviousScene<PlayResultSceneDataPacker>();
        stageNo = (data != null) ? data.stageNo : 1;
        monsterMotionType = (data != null) ? data.monsterMotionType : MonsterMotion.Type.Pattern1;

        SendStageClearEventLogToFox(stageNo);

        // With no data for the next stage, the share card shows its last-stage state, whose
        // play-next button can't be clicked, so MoveToNextStage is never asked for a stage that
        // doesn't exist.
        if (SingletonMonoBehaviour<StageListDataLoader>.Instance.GetStageData(stageNo + 1) == null)
        {
            shareCanvas.SwitchToLastView();
        }

        var theme = (data != null) ? data.colorTheme : UISettings.ColorTheme.Light;
        UpdateViewForTheme(theme);

        var monsterName = (data != null) ? data.monsterName : string.Empty;

        // Stageから直接渡すのではなく、stageNoから生成する
        var monsterRes = ResourceSetting.MonsterImage(stageNo);

        // Viewをセットアップ
        SetMonsterInfo(monsterRes, monsterName);

        // コールバックをセット
        homeButton.OnClickAsObservable().Where(_ => isPlayedPhotoAnimation).Subscribe(_ => {
            BackToHome();
        });
        shareButton.OnClickAsObservable().Where(_ => isPlayedPhotoAnimation).Subscribe(_ => {
            ShareMonsterPhoto();
        });
        playNextButton.OnClickAsObservable().Where(_ => isPlayedPhotoAnimation).Subscribe(_ => {
            MoveToNextStage();
        });
        // Outside stage 1, any tap skips the three-second wait after the clear animation; on stage
        // 1 the tutorial decides when the photo appears.
        this.UpdateAsObservable()
            .Where(_ => !RequireToPlayTutorial())
            .Where(_ => Input.GetMouseButtonDown(0))
            .Subscribe(_ => {
                PlayPhotoAnimation();
            });

        // 広告表示
        var pastCost = (data != null) ? data.stageCost : 1;
        // Costs add up across results; for example, with a threshold of 10, a sum of 8 plus a cost
        // of 2 reaches it and triggers the ad.
        UserData.StageCostSum += pastCost;

        var isSmartPassApp = SmartPassUtil.IsSmartPassApp();
        if (!isSmartPassApp && UserData.StageCostSum >= StageCostSetting.AdDisplayThreshold)
        {
            // The sum is reset and the clear animation started only inside the callback, so
            // nothing on screen animates until the interstitial returns.
            SingletonMonoBehaviour<BannerAdLoader>.Instance.ShowInterstitial(() => {
                UserData.StageCostSum = 0;
                PlayClearAnimation();
            });
        }
        else
        {
            PlayClearAnimation();
        }
    }

    private void PlayClearAnimation()
    {
        // On stage 1 the tutorial starts once the clear animation ends, and its finish event
        // brings up the photo and then destroys the tutorial; AddTo ties that subscription to this
        // object's lifetime.
        if (RequireToPlayTutorial())
        {
            var tutorial = this.InstantiateInMyScene(tutorialCanvasForPlayResultStage1Prefab).GetComponent<TutorialCanvasForPlayResultStage1>();
            DOTween.Sequence()
                .Append(clearCanvas.Animation(monsterMotionType))
                .AppendCallback(() => {
                    tutorial.StartTutorial();
                })
                .Play();
            tutorial.OnFinishTutorial.Subscribe(_ => {
                PlayPhotoAnimation();
                Destroy(tutorial.gameObject);
            }).AddTo(this.gameObject);
        }
        else
        {
            // A tap during these three seconds may already have started the photo animation; the
            // later call then returns at once.
            DOTween.Sequence()
                .Append(clearCanvas.Animation(monsterMotionType))
                .AppendInterval(3f)
                .AppendCallback(() => {
                    PlayPhotoAnimation();
                })
                .Play();
        }
    }

    private void PlayPhotoAnimation()
    {
        if (isPlayedPhotoAnimation)
        {
            return;
        }

        // Set before the tween so the buttons work from the first frame of the flash.
        isPlayedPhotoAnimation = true;

        DOTween.Sequence()
            .Append(flashCanvas.FlashInAnimation(0.1f))
            .AppendCallback(() => {
                // The canvases are swapped while the flash covers the screen, then the share card
                // animates in as the flash fades.
                clearCanvas.gameObject.SetActive(false);
                shareCanvas.gameObject.SetActive(true);
            })
            .Append(shareCanvas.Animation(0.25f))
            .Join(flashCanvas.FlashOutAnimation(0.2f))
            .Play();
    }

    private void UpdateViewForTheme(UISettings.ColorTheme theme)
    {
        backgroundColor.color = UISettings.InGameBgColor(theme);
        backgroundImage.sprite = Resources.Load<Sprite>(UISettings.ClearBgResName(theme));
        clearCanvas.UpdateViewForTheme(theme);
        shareCanvas.UpdateViewForTheme(theme);
    }

    private void SetMonsterInfo(string monsterRes, string monsterName)
    {
        clearCanvas.SetMonsterRes(monsterRes);
        shareCanvas.SetMonsterInfo(monsterRes, monsterName);
    }

    private void BackToHome()
    {
        SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(
            TransitionManager.Scene.StageSelectScene,
            Sweeper.Direction.toRight,
            Sweeper.Color.light,
            null
        );
    }

    private void ShareMonsterPhoto()
    {
        // The photo frame is captured into a texture and written as PNG to a fixed name in the
        // temporary cache, so each share replaces the previous file.
        var data = objectCapture.Capture(photoFrame, true);
        string imagePath = Application.temporaryCachePath + "/share.png";
        System.IO.File.WriteAllBytes(imagePath, data.EncodeToPNG());
        SocialConnector.SocialConnector.Share(ShareMessageSetting.message, ShareMessageSetting.url, imagePath);
        SendShareEventLogToFox();
    }

    private void MoveToNextStage()
    {
        var nextStageNo = this.stageNo + 1;
        var stage = LoadStageData(nextStageNo);
        var data = new PlaySceneDataPacker(stage, false);
        SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(
            TransitionManager.Scene.PlayScene,
            Sweeper.Direction.toLeft,
            Sweeper.Color.light,
            data
        );
    }

    private StageData LoadStageData(int stageNo)
    {
        // Stage 3 leads here with 4, so the path is "Stages/stage4/meta"; Resources.Load returns
        // null when no such asset exists.
        var metaFile = Resources.Load<TextAsset>("Stages/stage" + stageNo.ToString() + "/meta");
        return JsonUtility.FromJson<StageData>(metaFile.text);
    }

    private bool RequireToPlayTutorial()
    {
        // Only stage 1 counts, and UserData.IsTutorialPassed is not consulted, so the tutorial
        // runs every time stage 1 is cleared.
        return (stageNo == 1);
    }

    private void SendStageClearEventLogToFox(int stageNo)
    {
        FoxEvent evt = new FoxEvent("stage");
        evt.addParam("stage_no", stageNo.ToString());
        Fox.trackEvent(evt);
    }

    private void SendShareEventLogToFox()
    {
        FoxEvent evt = new FoxEvent("share_monster");
        Fox.trackEvent(evt);
    }

    private void AdjustLayoutForAdIfNeeded()
    {
        // The ad layout shift is applied only when IsSmartPassApp is false.
        if (SmartPassUtil.IsSmartPassApp())
        {
            return;
        }

        clearCanvas.AdjustLayoutForAdIfNeeded();
        shareCanvas.AdjustLayoutForAdIfNeeded();
    }
}
