// Stand-in for the native web view plugin's WebViewObject: draws nothing; it reports each call.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string message);

	public void Init(Callback cb, bool transparent, string ua, Callback err, Callback ld, bool enableWKWebView)
	{
		Engine.Report("[webview] Init transparent=" + transparent);
	}

	public void SetVisibility(bool v)
	{
		Engine.Report("[webview] SetVisibility " + v);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Engine.Report("[webview] SetMargins left=" + left + " top=" + top + " right=" + right + " bottom=" + bottom);
	}

	public void LoadURL(string url)
	{
		Engine.Report("[webview] LoadURL " + url);
	}
}
