/*
 * Wraps UM_AdManager interstitials and banners in a persistent singleton. Start subscribes the
 * event handlers and requests the first interstitial, and the load handler marks it ready. The
 * close and fail handlers clear the flag, re-subscribe through InitializeActions and request the
 * next ad, so a new load is started after each show or failure. AdsManager listens to OnAdWatched.
 */
using UnityEngine;
using UnionAssets.FLE;

public class GoogleAds : MonoBehaviour {
	
	private static GoogleAds _Instance = null;
	public static GoogleAds Instance
	{
		get
		{
			return _Instance;  
		}
	}

    public System.Action<bool> OnAdWatched = null;

	private bool IsLoaded = false;

    /// <summary>
    /// 0 means no banner has been created yet; otherwise it holds the id from CreateAdBanner.
    /// </summary>
    private int bannerId = 0;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            _Instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    void Start()
    {
        InitializeActions();
        UM_AdManager.Init();
		UM_AdManager.LoadInterstitialAd();


    }

    void InitializeActions()
    {
        // Handlers are re-added after each reset, so this runs before every reload.
        UM_AdManager.ResetActions();
        UM_AdManager.OnInterstitialLoaded += HandleOnInterstitialLoaded;
        UM_AdManager.OnInterstitialLoadFail += HandleOnInterstitialLoadFail;
        UM_AdManager.OnInterstitialClosed += HandleOnInterstitialClosed;
    }

    public bool IsReady()
    {
        return IsLoaded;
    }

	public void ShowBanner(bool show = true) {
        if(show) {
            // The first show creates the banner; later calls only re-show it.
            if (bannerId == 0)
            {
                Debug.Log("SHOW BANNER: CREATE");
                bannerId = UM_AdManager.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            }
            else
            {
                Debug.Log("SHOW BANNER: TRUE");
                UM_AdManager.ShowBanner(bannerId);
            }
        }
        else
        {
            Debug.Log("SHOW BANNER: FALSE");
            if(bannerId != 0)
                UM_AdManager.HideBanner(bannerId);
        }
    }

    public void Show()
    {
        // Does nothing when no interstitial is loaded.
        if (IsLoaded)
        {
            UM_AdManager.ShowInterstitialAd();
        }
    }

    #region Events
    void HandleOnInterstitialClosed()
    {
        if(OnAdWatched != null) {
            // Every close counts as watched; no finished or skipped result is told apart here.
            OnAdWatched(true);
        }
        IsLoaded = false;

        UM_AdManager.OnInterstitialClosed -= HandleOnInterstitialClosed;

        InitializeActions();
        UM_AdManager.LoadInterstitialAd();
    }

    void HandleOnInterstitialLoadFail()
    {
        IsLoaded = false;

        UM_AdManager.OnInterstitialLoaded -= HandleOnInterstitialLoaded;
        UM_AdManager.OnInterstitialLoadFail -= HandleOnInterstitialLoadFail;
        UM_AdManager.OnInterstitialClosed -= HandleOnInterstitialClosed;
        InitializeActions();
        UM_AdManager.LoadInterstitialAd();
    }

    void HandleOnInterstitialLoaded()
    {
        IsLoaded = true;

        // Closed stays subscribed so that the shown ad's close is still handled.
        UM_AdManager.OnInterstitialLoaded -= HandleOnInterstitialLoaded;
        UM_AdManager.OnInterstitialLoadFail -= HandleOnInterstitialLoadFail;
    }
    #endregion
}
