/*
 * Shows a web page with a title and URL passed in from the previous scene; Escape or the back
 * button returns to the menu. The web view stays hidden until the transition is done. A help title
 * adds a movie button that hides the view while a full-screen movie plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;
using System;

public class WebViewSceneManager : BaseSceneManager
{
  [SerializeField] Button backButton = null;
  [SerializeField] WebViewTitle webViewTitle = null;
  [SerializeField] Image helpMoviePlayButton = null;
  [SerializeField] WebView webView = null;
  IDisposable helpMovieTimer;

  public override void OnTransitionDone()
  {
    webView.Show();
    this.UpdateAsObservable().
        Where(_ => Input.GetKeyDown(KeyCode.Escape)).
        ThrottleFirst(System.TimeSpan.FromMilliseconds(1000)).
        Subscribe(_ => BackToMenu()).AddTo(gameObject);
  }

  void Start()
  {
    SingletonMonoBehaviour<BannerAdLoader>.Instance.HideFooterBanner();
    backButton.OnClickAsObservable().Subscribe(_ => BackToMenu()).AddTo(gameObject);

    webView.Hide();
    helpMoviePlayButton.gameObject.SetActive(false);

    WebViewSceneDataPacker data = CatchDataFromPreviousScene<WebViewSceneDataPacker>();
    if (data != null)
    {
      // The title and URL are applied one frame later through TimerFrame(1).
      Observable.
          TimerFrame(1).
          Subscribe(_ =>
          {
            webViewTitle.SetText(data.title);
            webView.LoadURL(data.url);
          });

      // The help layout is chosen by an exact match on the title string.
      if (data.title == "ヘルプ")
      {
        SwitchToHelpPageView();
      }
    }
  }

  void BackToMenu()
  {
    // A help movie's pending reshow would put the web view back over the transition.
    if (helpMovieTimer != null) helpMovieTimer.Dispose();
    webView.Hide();
    SingletonMonoBehaviour<TransitionManager>.Instance.MoveTo(TransitionManager.Scene.MenuScene, Sweeper.Direction.toLeft, Sweeper.Color.light);
  }

  void SwitchToHelpPageView()
  {
    helpMoviePlayButton.gameObject.SetActive(true);
    webView.UpdateMargins(230, 0, 0, 0);
    helpMoviePlayButton.OnPointerClickAsObservable().Subscribe(_ => PlayHelpMovie());
  }

  void PlayHelpMovie()
  {
    webView.Hide();
    Handheld.PlayFullScreenMovie("HelpMovie.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    // The view reappears 30 frames after the movie call, and BackToMenu disposes this timer.
    helpMovieTimer = Observable.
        TimerFrame(30).
        Subscribe(_ => webView.Show());
  }
}
