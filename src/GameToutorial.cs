/*
 * Shows each tutorial overlay once, tracked by a PlayerPrefs key. Update polls every frame: for
 * each overlay whose key is missing, and for the five city overlays whose screen is also active,
 * it activates the overlay, logs the step through FlurryLogic and writes the key. OnHelpClik
 * reopens overlays on demand without logging. OnBackButtonClick hides them all. The hardware back
 * button is subscribed when overlays are shown and unsubscribed when they close.
 */
using UnityEngine;

public class GameToutorial : MonoBehaviourSingleton<GameToutorial>
{
    /// <summary>
    /// Each Screen field is a watched panel, and the matching Toutorial field is its overlay;
    /// WarToutorial, MapToutorial and MainToutorial have no screen and open as soon as they are
    /// assigned.
    /// </summary>
    public GameObject WarToutorial, MapToutorial, MainToutorial,
        SummaryScreen, SummaryToutorial,
        ManageScreen, ManageToutorial,
        ScienceScreen, ScienceToutorial,
        GamblingScreen, GamblingToutorial,
        WondereScreen, WonderToutorial;

    // Use this for initialization
    private void Awake()
    {
        // Hides every overlay at startup, so overlays left active in the scene stay hidden until
        // Update decides which to show.
        OnBackButtonClick();
	}

	// Use this for initialization
	private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Set when any overlay opens this frame, so the listener is registered once after all
        // checks.
        bool isAddListener = false;

        // Only the key's presence counts; its value is never read. Example: on a first run with
        // SummaryScreen active, SummaryToutorial shows and the key is set, so this block is
        // skipped on the next frame.
        if (!PlayerPrefs.HasKey("EM_TUT_CITY_1"))
        {
            if (SummaryScreen != null)
            {
                if (SummaryScreen.activeSelf)
                {
                    FlurryLogic.Instance.LogTutorial("CapitalSummary Screen");
                    SummaryToutorial.SetActive(true);
                    // Writing the key in the same frame keeps the overlay and its analytics event
                    // from repeating.
                    PlayerPrefs.SetString("EM_TUT_CITY_1", "1");
                    isAddListener = true;
				}
            }
        }

        if (!PlayerPrefs.HasKey("EM_TUT_CITY_2"))
        {
            if (ManageScreen != null)
            {
                if (ManageScreen.activeSelf)
                {
                    FlurryLogic.Instance.LogTutorial("Manage Screen");

                    ManageToutorial.SetActive(true);
                    PlayerPrefs.SetString("EM_TUT_CITY_2", "1");
                    isAddListener = true;
                }
            }
        }

        if (!PlayerPrefs.HasKey("EM_TUT_CITY_3"))
        {
            if (ScienceScreen != null)
            {
                if (ScienceScreen.activeSelf)
                {
                    FlurryLogic.Instance.LogTutorial("Science Screen");

                    ScienceToutorial.SetActive(true);
                    PlayerPrefs.SetString("EM_TUT_CITY_3", "1");
                    isAddListener = true;
                }
            }
        }

        if (!PlayerPrefs.HasKey("EM_TUT_CITY_4"))
        {
            if (GamblingScreen != null)
            {
                if (GamblingScreen.activeSelf)
                {
                    FlurryLogic.Instance.LogTutorial("Gambling Screen");

                    GamblingToutorial.SetActive(true);
                    PlayerPrefs.SetString("EM_TUT_CITY_4", "1");
                    isAddListener = true;
                }
            }
        }

        if (!PlayerPrefs.HasKey("EM_TUT_CITY_5"))
        {
            if (WondereScreen != null)
            {
                if (WondereScreen.activeSelf)
                {
                    FlurryLogic.Instance.LogTutorial("Wondere Screen");

                    WonderToutorial.SetActive(true);
                    PlayerPrefs.SetString("EM_TUT_CITY_5", "1");
                    isAddListener = true;
                }
            }
        }

        // No screen gate here, so the map, main and war overlays can all open on the same first
        // frame they are assigned.
        if (!PlayerPrefs.HasKey("EM_TUT_MAP_1"))
        {
            if (MapToutorial != null)
            {
                FlurryLogic.Instance.LogTutorial("Map Screen");

                MapToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_MAP_1", "1");
                isAddListener = true;
            }
        }

        if (!PlayerPrefs.HasKey("EM_TUT_MAIN_1"))
        {
            if (MainToutorial != null)
            {
                FlurryLogic.Instance.LogTutorial("Main Screen");

                MainToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_MAIN_1", "1");
                isAddListener = true;
            }
        }

        if (!PlayerPrefs.HasKey("EM_TUT_WAR_1"))
        {
            if (WarToutorial != null)
            {
                FlurryLogic.Instance.LogTutorial("War Screen");

                WarToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_WAR_1", "1");
                isAddListener = true;
            }
        }

        // Pressing back then runs OnBackButtonClick, which removes this listener again.
        if (isAddListener)
        {
            HardwareButtonService.AddListener(OnBackButtonClick);
        }
    }

    /// <summary>
    /// Hides everything first, then shows each assigned map, main and war overlay and each city
    /// overlay whose screen is active, marking their keys as seen so Update won't reopen them.
    /// </summary>
    public void OnHelpClik()
    {
        OnBackButtonClick();

        if (WarToutorial != null)
        {
            WarToutorial.SetActive(true);
            PlayerPrefs.SetString("EM_TUT_WAR_1", "1");
        }

        if (MapToutorial != null)
        {
            MapToutorial.SetActive(true);
            PlayerPrefs.SetString("EM_TUT_MAP_1", "1");
        }

        if (MainToutorial != null)
        {
            MainToutorial.SetActive(true);
            PlayerPrefs.SetString("EM_TUT_MAIN_1", "1");
        }

        if (SummaryScreen != null)
        {
            if (SummaryScreen.activeSelf)
            {
                SummaryToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_CITY_1", "1");
            }
        }

        if (ManageScreen != null)
        {
            if (ManageScreen.activeSelf)
            {
                ManageToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_CITY_2", "1");
            }
        }

        if (ScienceScreen != null)
        {
            if (ScienceScreen.activeSelf)
            {
                ScienceToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_CITY_3", "1");
            }
        }

        if (GamblingScreen != null)
        {
            if (GamblingScreen.activeSelf)
            {
                GamblingToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_CITY_4", "1");
            }
        }

        if (WondereScreen != null)
        {
            if (WondereScreen.activeSelf)
            {
                WonderToutorial.SetActive(true);
                PlayerPrefs.SetString("EM_TUT_CITY_5", "1");
            }
        }

        // Registered even if no overlay was shown.
        HardwareButtonService.AddListener(OnBackButtonClick);
    }

    /// <summary>
    /// Used as the close handler for the back button and as a reset from Awake and OnHelpClik; it
    /// unsubscribes first, then hides each assigned overlay.
    /// </summary>
    public void OnBackButtonClick()
    {
        HardwareButtonService.RemoveListener(OnBackButtonClick);

        if (WarToutorial != null)
        {
            WarToutorial.SetActive(false);
        }

        if (MapToutorial != null)
        {
            MapToutorial.SetActive(false);
        }

        if (MainToutorial != null)
        {
            MainToutorial.SetActive(false);
        }

        if (SummaryToutorial != null)
        {
            SummaryToutorial.SetActive(false);
        }

        if (ManageToutorial != null)
        {
            ManageToutorial.SetActive(false);
        }

        if (ScienceToutorial != null)
        {
            ScienceToutorial.SetActive(false);
        }

        if (GamblingToutorial != null)
        {
            GamblingToutorial.SetActive(false);
        }

        if (WonderToutorial != null)
        {
            WonderToutorial.SetActive(false);
        }
    }
}
