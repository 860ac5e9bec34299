/*
 * Unity component that fits a native web view to the game's camera viewport and loads pages into
 * it. Start initialises the view hidden and recomputes margins whenever an AspectFitableCamera
 * reports a new rect, or once for the full screen when none exists. LoadURL opens http addresses
 * directly and copies other paths from StreamingAssets to persistent data before loading them as
 * file URLs.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UniRx;

[RequireComponent(typeof(WebViewObject))]
public class WebView : MonoBehaviour
{
    [SerializeField]
    int topMargin;
    [SerializeField]
    int leftMargin;
    [SerializeField]
    int rightMargin;
    [SerializeField]
    int bottomMargin;
    [SerializeField]
    bool isTransparent;

    [SerializeField]
    WebViewObject webViewObject;

    AspectFitableCamera aspectFitableCamera;
    Rect currentCameraRect;

    public void Show ()
    {
        webViewObject.SetVisibility (true);
    }

    public void Hide ()
    {
        webViewObject.SetVisibility (false);
    }

    public void LoadURL(string url)
    {
        StartCoroutine("LoadURLCoroutine", url);
    }

    public void UpdateMargins(int top = 0, int left = 0, int bottom = 0, int right = 0)
    {
        topMargin = top;
        leftMargin = left;
        rightMargin = right;
        bottomMargin = bottom;
        // Applies the new margins at once against the rect from the last update.
        UpdateVebViewMargin(currentCameraRect);
    }

	void Start () {
        webViewObject.Init (null, isTransparent, string.Empty, null, null, true);
        webViewObject.SetVisibility (false);

        aspectFitableCamera = FindObjectOfType<AspectFitableCamera> ();
        if (aspectFitableCamera != null)
        {
            aspectFitableCamera.OnCameraRectChanged.Subscribe(rect => {
                UpdateVebViewMargin(rect);
            });
        }
        else
        {
            UpdateVebViewMargin(new Rect(Vector2.zero, new Vector2(1,1)));
        }
    }

    void UpdateVebViewMargin(Rect cameraRect)
    {
        currentCameraRect = cameraRect;
        // Half the unused height and width form the letterbox bands; Screen.height 2000 with rect
        // height 0.9 gives 100 px.
        int horizontalMargin = (int)(Screen.height * (1 - cameraRect.height) * 0.5f);
        int verticalMargin = (int)(Screen.width * (1 - cameraRect.width) * 0.5f);
        // These convert UI units to viewport pixels: a 1080 px wide viewport over a UI width of
        // 540 gives 2, so leftMargin 20 adds 40 px.
        float horizontalRate = Screen.width * cameraRect.width / UISettings.width;
        float verticalRate = Screen.height * cameraRect.height / UISettings.height;
        webViewObject.SetMargins(verticalMargin + (int)(leftMargin * horizontalRate), horizontalMargin + (int)(topMargin * verticalRate), verticalMargin + (int)(rightMargin * horizontalRate), horizontalMargin +  (int)(bottomMargin * verticalRate));
    }

    IEnumerator LoadURLCoroutine(string url)
    {
        // Matches https too; spaces are percent-encoded before loading.
        if (url.StartsWith("http"))
        {
            webViewObject.LoadURL(url.Replace(" ", "%20"));
        }
        else
        {
            var src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
            var dst = System.IO.Path.Combine(Application.persistentDataPath, url);
            byte[] result = null;
            // Where StreamingAssets sits inside a package, as on Android, the path carries a
            // scheme and must be read through WWW; elsewhere it is a plain file.
            if (src.Contains("://"))
            {
                using (var www = new WWW(src))
                {
                    yield return www;
                    // A failed read is reported and nothing is written or loaded.
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.LogError(www.error);
                        yield break;
                    }
                    result = www.bytes;
                }
            }
            else
            {
                result = System.IO.File.ReadAllBytes(src);
            }
            // Each load overwrites the earlier copy in persistent data.
            System.IO.File.WriteAllBytes(dst, result);
            webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
        }
        yield break;
    }
}
