/*
 * Routes ad requests to one of two ad singletons, UnityAds and GoogleAds, and keeps a NoAds flag
 * saved in PlayerPrefs. Show records the requested type, picks a provider, logs the view through
 * FlurryLogic and leaves the result to onAdWatched. Both providers call onAdWatched when their ad
 * ends. Start must run after both provider singletons exist, because it reparents them under this
 * object and subscribes to their callbacks. OnAdWatchedReward fires only for a finished ad that
 * was shown as AT_REWARD.
 */
using UnityEngine;
using UnionAssets.FLE;

public class AdsManager : MonoBehaviour {

    public enum ADS_TYPE : int
    {
        AT_INTERSTITIAL,
        AT_REWARD,
    }

    /// <summary>
    /// Per-type view counters passed to the analytics log; the post-increment means the first
    /// logged view carries 0.
    /// </summary>
    private int watchAdsCount;
    private int watchAdsRewardCount;

    private static AdsManager _Instance = null;
    public static AdsManager Instance
    {
        get
        {
            return _Instance;  
        }
    }

    /// <summary>
    /// True after Unity showed an ad, so the next interstitial goes to Google if it is ready; while
    /// both stay ready the order runs Unity, Google, Unity.
    /// </summary>
    private bool lastGoogleAds = false;
    /// <summary>
    /// Type of the ad in flight; onAdWatched reads it and then resets it to AT_INTERSTITIAL.
    /// </summary>
    private ADS_TYPE type;

    public System.Action OnAdWatchedReward;
    private bool NoAds;

    void Awake()
    {
        // A second copy from a reloaded scene destroys itself, so the first instance keeps the
        // provider callbacks.
        if (Instance == null)
        {
            _Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
        LoadNoAds();
      
    }

    // Use this for initialization
    void Start()
    {
        UnityAds.Instance.gameObject.transform.parent = this.gameObject.transform; 
        UnityAds.Instance.OnAdWatched += onAdWatched; 

        GoogleAds.Instance.gameObject.transform.parent = this.gameObject.transform;    
        GoogleAds.Instance.OnAdWatched += onAdWatched;
    }
	/// <summary>
	/// A missing key is written as "0"; any stored value other than "1" reads as false.
	/// </summary>
	public void LoadNoAds()
	{
		NoAds = false;
		if (PlayerPrefs.HasKey("NoAds")) {
			if (PlayerPrefs.GetString ("NoAds").Equals ("1")) {
				NoAds = true;
			}
            Debug.Log("NOADS parse= " + PlayerPrefs.GetString("NoAds"));
		} else {
            PlayerPrefs.SetString("NoAds", "0");
			NoAds = false;
		}  
        Debug.Log("LOAD NOADS = " + NoAds);
	}
	public bool GetNoAds() {
		return NoAds;
	}
	public void SetNoAds(bool noads = true) 
	{
        NoAds = noads;

		if (noads)
        {
            PlayerPrefs.SetString ("NoAds", "1");
        }
		else
        {
            PlayerPrefs.SetString("NoAds", "0");
        }
        Debug.Log("SetNoAds NOADS = " + NoAds);
    }

    public void ShowBanner(bool show = true)
    {
    }
    public void Show(ADS_TYPE type = ADS_TYPE.AT_INTERSTITIAL, string rewardPlace = "EndTurn")
    {
	    this.type = type;

        // Rewarded requests always try Unity first by clearing the alternation flag.
        if (this.type == ADS_TYPE.AT_REWARD) {
			lastGoogleAds = false;
		}

        // UnityAds.IsReady() checks its default zone here, even for rewarded requests.
        if(UnityAds.Instance.IsReady() && !lastGoogleAds) {
            lastGoogleAds = true;
            if(type == ADS_TYPE.AT_INTERSTITIAL) {
                UnityAds.Instance.Show("defaultZone");
                FlurryLogic.Instance.LogWatchAds(rewardPlace, type, "Unity", watchAdsCount++);
            }
			else {
				UnityAds.Instance.Show("rewardedVideoZone");
				FlurryLogic.Instance.LogWatchAds(rewardPlace, type, "Unity", watchAdsRewardCount++);
			}
        }
        else if (GoogleAds.Instance.IsReady())
        {
            lastGoogleAds = false;
            GoogleAds.Instance.Show();
            FlurryLogic.Instance.LogWatchAds(rewardPlace, type, "AdMob", watchAdsCount++);
        }
    }

    [System.Obsolete("Please use IsRewardedAdReady or IsNonRewardedAdReady")]
    public bool IsReady()
    {
        return UnityAds.Instance.IsReady() || GoogleAds.Instance.IsReady();
    }

    public bool IsRewardedAdReady
    {
        get
        {
            Debug.Log("IsRewardedAdReady: " + UnityAds.Instance.IsReady("rewardedVideoZone"));
            return UnityAds.Instance.IsReady("rewardedVideoZone");
        }
    }

    public bool IsNonRewardedAdReady
    {
        get
        {
            Debug.Log("IsNonRewardedAdReady: " + (UnityAds.Instance.IsReady("defaultZone") || GoogleAds.Instance.IsReady()));
            return UnityAds.Instance.IsReady("defaultZone") || GoogleAds.Instance.IsReady();
        }
    }

    /// <summary>
    /// Google reports true on every close, while Unity reports true only when the ad finished.
    /// </summary>
    void onAdWatched(bool watched)
    {
        if (watched && type == ADS_TYPE.AT_REWARD) {
			OnAdWatchedReward();
		}
        type = ADS_TYPE.AT_INTERSTITIAL;
    }
}
