/*
 * Runs the menu screen. Start shows the footer banner, moves the buttons when needed, and wires
 * each button to a scene change, the mail composer or an external link. Help, terms, privacy
 * policy and license each open the web view scene with a title and a page name. Home and the
 * Escape key go back to stage select. Web pages slide in to the right and the return slides to the
 * left, both with the light sweeper.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class MenuSceneManager : BaseSceneManager {
    [SerializeField]
    private Button homeButton = null;

    [SerializeField]
    private Button helpButton = null;

    [SerializeField]
    private Button termsButton = null;

    [SerializeField]
    private Button privacyPolicyButton = null;

    [SerializeField]
    private Button licenseButton = null;

    [SerializeField]
    private Button contactButton = null;

    [SerializeField]
    private Button adBanner1 = null;

    [SerializeField]
    private Button adBanner2 = null;

    [SerializeField]
    private RectTransform buttonGroup = null;

    /// <summary>
    /// The Escape listener is set up only here, not in Start, so it exists only once
    /// OnTransitionDone has been called. ThrottleFirst passes the first press and drops any others
    /// within the next 1000 ms.
    /// </summary>
    public override void OnTransitionDone() {
        // Androidのバックボタンでひとつ戻る処理
        this.UpdateAsObservable()
            .Where(_ => Input.GetKeyDown(KeyCode.Escape))
            .ThrottleFirst(TimeSpan.FromMilliseconds(1000)) // 押しっぱなし防止
            .Subscribe(_ => { BackToHome(); });
    }

    void Start() {
        SingletonMonoBehaviour<BannerAdLoader>.Instance.ShowFooterBanner();
        AdjustLayoutForAdIfNeeded();
        // Read once here; the help button then picks one of two help pages from it.
        bool isSmartPass = SmartPassUtil.IsSmartPassApp();

        homeButton.OnClickAsObservable().Subscribe(_ => { BackToHome(); });
        helpButton.OnClickAsObservable().Subscribe(_ => {
            MoveToWebViewScene(new WebViewSceneDataPacker("ヘルプ", isSmartPass ? "help_for_au.html" : "help.html"));
        });
        termsButton.OnClickAsObservable().Subscribe(_ => {
            MoveToWebViewScene(new WebViewSceneDataPacker("利用規約", "terms.html"));
        });
        privacyPolicyButton.OnClickAsObservable().Subscribe(_ => {
            MoveToWebViewScene(new WebViewSceneDataPacker("プライバシーポリシー", "privacypolicy.html"));
        });
        licenseButton.OnClickAsObservable().Subscribe(_ => {
            MoveToWebViewScene(new WebViewSceneDataPacker("ライセンス", "license.html"));
        });
        contactButton.OnClickAsObservable().Subscribe(_ => { MailUtil.Open(); });

        adBanner1.OnClickAsObservable().Subscribe(_ => { Application.OpenURL(AppCmSetting.famchattyBanner); });
        adBanner2.OnClickAsObservable().Subscribe(_ => { Application.OpenURL(AppCmSetting.onomaBanner); });
    }

    public void BackToHome() {
        SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(
            TransitionManager.Scene.StageSelectScene,
            Sweeper.Direction.toLeft,
            Sweeper.Color.light
        );
    }


    /// <summary>
    /// WebView表示までのアニメーションとかを内部でやってくれる
    /// </summary>
    /// <param name="data"></param>
    void MoveToWebViewScene(WebViewSceneDataPacker data) {
        SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(
            TransitionManager.Scene.WebViewScene,
            Sweeper.Direction.toRight,
            Sweeper.Color.light,
            data
        );
    }

    /// <summary>
    /// 広告分だけレイアウトを調整する（スマパス4VIPのみスルー）
    /// </summary>
    private void AdjustLayoutForAdIfNeeded() {
        if (SmartPassUtil.IsSmartPassApp()) {
            return;
        }

        // The whole button group is shifted along y in world space by the lift AdArrangementUtil
        // derives from 30.
        float lift = AdArrangementUtil.GetTrueLiftValue(30f);
        buttonGroup.position = buttonGroup.position.OffsetBy(0, lift, 0);
    }
}
