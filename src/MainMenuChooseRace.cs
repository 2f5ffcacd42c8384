using UnityEngine;
using System;

public class MainMenuChooseRace : MonoBehaviour {

	public GameObject difficultElements;
	public GameObject selectElements;
	public GameObject normalElements;
	public GameObject przyciemnienie;
    public GameObject videoReward;

	public UILabel difftext;

    public MainMenuScript mainScipt;

    public ArmySettings.Race race;

	// Use this for initialization
	void Start () {
		difficultElements.SetActive(false);
		selectElements.SetActive(false);
		normalElements.SetActive(true);
		przyciemnienie.SetActive(false);

        if (AdsManager.Instance.GetNoAds())
        {
            SetUnlockedRace(true);
        }
    }

    public void OnClickkVideo()
    {

#if UNITY_EDITOR
        Debug.Log("IS RUNNING IN EDITOR"); 
#endif

        if (!iOSBasicPlugin.IsInternet())
        {
            Debug.Log("OnClickkVideo iOSBasicPlugin.IsInternet");
            MonoBehaviourSingleton<NoInternetMenu>.Instance.OnShow(true);
            return;
        }

        AdsManager.Instance.Show(AdsManager.ADS_TYPE.AT_REWARD, "Unlock Nation");
        AdsManager.Instance.OnAdWatchedReward += OnAdWatchedReward;
    }

    public void OnAdWatchedReward()
    {
        AdsManager.Instance.OnAdWatchedReward -= OnAdWatchedReward;

        SetUnlockedRace(true);
        videoReward.SetActive(!GetUnlockedRace());
    }
	
	bool GetUnlockedRace()
    {
        string raceName = "RaceUnlocked" + race.ToString();
        if (PlayerPrefs.HasKey(raceName) && PlayerPrefs.GetString(raceName).Equals("1"))
        {
            return true;
        }
        else
        {
            PlayerPrefs.SetString(raceName, "1");
            return true;
        }
    }

    void SetUnlockedRace(bool state)
    {
        string raceName = "RaceUnlocked" + race.ToString();
        if (state)
            PlayerPrefs.SetString(raceName, "1");
        else
            PlayerPrefs.SetString(raceName, "1");
    }
	// Update is called once per frame
	void Update () {
		difftext.text = mainScipt.difficult.ToString();


        if (AdsManager.Instance.GetNoAds())
        {
            SetUnlockedRace(true);
        }


        if (iOSBasicPlugin.IsInternet())
            videoReward.SetActive(!GetUnlockedRace());
        else
            videoReward.SetActive(false);
    }

    public void ShowSelect()
    {
        HardwareButtonService.AddListener(HideSelect);
        przyciemnienie.SetActive(true);
		selectElements.SetActive(true);
		normalElements.SetActive(false);
	}
    
	public void HideSelect()
    {
        HardwareButtonService.RemoveListener(HideSelect);
        przyciemnienie.SetActive(false);
		selectElements.SetActive(false);
		normalElements.SetActive(true);
	}
    
	public void ShowDifficult()
    {
        Debug.Log("ShowDifficult");
        difficultElements.SetActive(true);
	}
    
	public void HideDifficult()
    {
        Debug.Log("HideDifficult");
        difficultElements.SetActive(false);
	}

	public void startClick()
    {
        mainScipt.selectRace = race;
        mainScipt.startGame();
    }
}
