/*
 * Web page screen with a title and back button; Show sets the title and one frame later shows the
 * web view and loads the URL.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class WebViewCanvas : MonoBehaviour
{
    [SerializeField]
    private Button backButton;
    [SerializeField]
    private WebView webView; 
    [SerializeField]
    private Text titleText;

    Subject<Unit> backButtonSubject = new Subject<Unit>();
    public IObservable<Unit> OnbackButtonClicked
    {
        get
        {
            return backButtonSubject;
        }
    }

    void Start()
    {
        // The first click emits once, completes the stream and destroys the canvas;
        // ThrottleFirstFrame drops further clicks in that frame.
        backButton.OnClickAsObservable().ThrottleFirstFrame(1).Subscribe(_ => {
            backButtonSubject.OnNext(Unit.Default);
            backButtonSubject.OnCompleted();
            Destroy(gameObject);
        });
    }

    public void Show(string url, string title)
    {
        titleText.text = title;
        Observable.TimerFrame(1).Subscribe(_ =>
        {
            webView.Show();
            webView.LoadURL(url);
        });
    }
}
