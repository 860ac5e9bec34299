// Stand-ins for the ad plugins' loaders BannerAdLoader and MovieAdLoader (game singletons, created
// on first use by SingletonMonoBehaviour.Instance): they show no ad, they report each call, and an
// interstitial or movie "closes" on the next frame, when its callback runs.
using System;
using UnityEngine;

public class BannerAdLoader : SingletonMonoBehaviour<BannerAdLoader>
{
	public void ShowFooterBanner()
	{
		Engine.Report("[ads] ShowFooterBanner");
	}

	public void HideFooterBanner()
	{
		Engine.Report("[ads] HideFooterBanner");
	}

	public void ShowInterstitial(Action onClosed)
	{
		Engine.Report("[ads] ShowInterstitial");
		CloseNextFrame("interstitial", onClosed);
	}

	internal static void CloseNextFrame(string ad, Action onClosed)
	{
		NativePluginHost.Later(() =>
		{
			Engine.Report("[ads] " + ad + " closed");
			if (onClosed != null) onClosed();
		});
	}
}

public class MovieAdLoader : SingletonMonoBehaviour<MovieAdLoader>
{
	public void Preload()
	{
		Engine.Report("[ads] Preload movie");
	}

	public void Show(Action onClosed)
	{
		Engine.Report("[ads] Show movie");
		BannerAdLoader.CloseNextFrame("movie", onClosed);
	}
}
