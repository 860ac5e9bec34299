// Stand-in for the native web view plugin's WebViewObject: draws nothing; it reports each call and
// keeps the page, margins and visibility in public fields for the screen print.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string message);

	public bool initialized;
	public bool transparent;
	public bool visible;
	public string url;
	public int marginLeft;
	public int marginTop;
	public int marginRight;
	public int marginBottom;

	public void Init(Callback cb, bool transparent, string ua, Callback err, Callback ld, bool enableWKWebView)
	{
		initialized = true;
		this.transparent = transparent;
		Engine.Report("[webview] Init transparent=" + transparent);
	}

	public void SetVisibility(bool v)
	{
		visible = v;
		Engine.Report("[webview] SetVisibility " + v);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
		Engine.Report("[webview] SetMargins left=" + left + " top=" + top + " right=" + right + " bottom=" + bottom);
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Engine.Report("[webview] LoadURL " + url);
	}
}
