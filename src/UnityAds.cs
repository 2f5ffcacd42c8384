/*
 * Thin persistent wrapper over Unity Advertisement that starts the SDK lazily and reports each
 * result through OnAdWatched.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {

    public System.Action<bool> OnAdWatched;

    private static UnityAds _Instance = null;
    public static UnityAds Instance
    {
        get
        {
            return _Instance;  
        }
    }

    private bool init = false;

    void Awake()
    {
        if (Instance == null)
        {
			DontDestroyOnLoad (this.gameObject);
            _Instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        IsReady();
    }

    public void Show(string zoneID)
    {
        // Reports true only for ShowResult.Finished; skipped or failed ads report false.
        Advertisement.Show(zoneID, new ShowOptions { resultCallback = result => {
                if(OnAdWatched != null) {
                    OnAdWatched(result == ShowResult.Finished);
                }
            }});
    }

	public bool IsReady(string zoneID = "defaultZone")
    {
        // Starts the SDK once an internet connection is seen. That call still returns false, so
        // readiness can show only from the next check.
        if (!init)
        {
            if(iOSBasicPlugin.IsInternet())
            {
                init = true;
                Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
            }
            return false;
        }
        return Advertisement.IsReady(zoneID);
    }

    
    
}
