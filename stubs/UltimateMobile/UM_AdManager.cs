// Stand-in for Ultimate Mobile's ads (UM_AdManager, GADBannerSize): interstitials load and close unseen; banners are only marked shown or hidden.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialLoadFail;
	public static event Action OnInterstitialClosed;

	static readonly List<bool> bannersShown = new List<bool>();	// banner id = index + 1
	bool inited;

	public static void Init()
	{
		Instance.inited = true;
	}

	public static void ResetActions()
	{
		OnInterstitialLoaded = null;
		OnInterstitialLoadFail = null;
		OnInterstitialClosed = null;
	}

	// Loading fails until Init has run.
	public static void LoadInterstitialAd()
	{
		UM_AdManager ads = Instance;
		ads.Later(() =>
		{
			Action answer = ads.inited ? OnInterstitialLoaded : OnInterstitialLoadFail;
			if (answer != null) answer();
		});
	}

	public static void ShowInterstitialAd()
	{
		Debug.Log("Ads: interstitial shown and closed");
		Instance.Later(() =>
		{
			if (OnInterstitialClosed != null) OnInterstitialClosed();
		});
	}

	/// <summary>
	/// Anchor and size are ignored here and nothing is drawn, whereas the real UM_AdManager creates
	/// a banner of that size at that screen anchor.
	/// </summary>
	public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		bannersShown.Add(true);
		Debug.Log("Ads: banner " + bannersShown.Count + " shown");
		return bannersShown.Count;
	}

	public static void ShowBanner(int id) { MarkBanner(id, true); }

	public static void HideBanner(int id) { MarkBanner(id, false); }

	static void MarkBanner(int id, bool shown)
	{
		bannersShown[id - 1] = shown;
		Debug.Log("Ads: banner " + id + (shown ? " shown" : " hidden"));
	}
}
