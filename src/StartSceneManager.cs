/*
 * Starts the app: it activates the Cyz.Fox tracker, records the install and session, then moves to
 * stage select, first passing license authorization when IsSmartPassApp is true.
 */
using UnityEngine;

public class StartSceneManager : BaseSceneManager
{
  static readonly int ALML_TIMEOUT_SEC = 60;

	/// <summary>
	/// Awake runs before Start, so activation comes before the tracking calls; debug builds also
	/// set isDebug.
	/// </summary>
	void Awake() {
    var conf = new Cyz.FoxConfig();
    conf.iOSAppId = 0;
    conf.iOSAppKey = "YOUR_IOS_APP_KEY";
    conf.iOSAppSalt = "YOUR_IOS_APP_SALT";
    if (SmartPassUtil.IsSmartPassApp())
    {
      conf.androidAppId = 0;
      conf.androidAppKey = "YOUR_ANDROID_SMARTPASS_APP_KEY";
      conf.androidAppSalt = "YOUR_ANDROID_SMARTPASS_APP_SALT";
    }
    else
    {
      conf.androidAppId = 0;
      conf.androidAppKey = "YOUR_ANDROID_APP_KEY";
      conf.androidAppSalt = "YOUR_ANDROID_APP_SALT";
    }
    if (Debug.isDebugBuild) {
      conf.isDebug = true;
    }
    Cyz.Fox.activate(conf);
	}

  void Start() {
    // Install tracking runs only until the tracker reports the conversion complete, while session
    // tracking runs on every start.
    if (!Cyz.Fox.isConversionCompleted()) {
      var trackOption = new Cyz.FoxTrackOption();
      trackOption.onTrackComplete += this.HandleFoxTrackComplete;
      Cyz.Fox.trackInstall(trackOption);
    }
    Cyz.Fox.trackSession();

    SingletonMonoBehaviour<BannerAdLoader>.Instance.ShowFooterBanner();
    SingletonMonoBehaviour<MovieAdLoader>.Instance.Preload();
    if (SmartPassUtil.IsSmartPassApp()) AutholizeALML(MoveToStageSelectScene);
    else MoveToStageSelectScene();
  }

  public void HandleFoxTrackComplete(object sender, System.EventArgs args) {
	}

  void MoveToStageSelectScene()
  {
    TransitionManager.Instance.MoveTo(TransitionManager.Scene.StageSelectScene);
  }

  void AutholizeALML(UnityEngine.Events.UnityAction onSuccess)
  {
    // Waits up to 60 seconds. A failure shows the error message and result code, and choosing
    // retry calls this method again with the same callback, with no limit on attempts.
    AlmlManager.AuthorizeLicense(ALML_TIMEOUT_SEC, () =>
    {
      onSuccess?.Invoke();
    }
    , (AlmlError error) =>
    {
      DialogManager.Instance.SetLabel("", "", "リトライ");
      DialogManager.Instance.ShowSubmitDialog(error.GetMessage() + "[" + AlmlManager.ResultCode + "]",false, (bool result) =>
      {
        if (result) AutholizeALML(onSuccess);
      });
    });
  }
}
