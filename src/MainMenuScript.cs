/*
 * Runs the main menu by switching which panel GameObjects are active, and registers each panel's
 * back action with HardwareButtonService so Escape undoes the last step. Starting or loading a
 * game first makes sure a Game_Resources object exists, instantiating gamePrefab if none is found,
 * then switches to MapScene. The difficulty buttons set difficult, which startGame copies into the
 * game data. The no-ads buttons buy product 0 through IAPurchase and attach a handler that
 * detaches itself when the transaction ends.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour {

	public UnityEngine.Object gamePrefab;

	public GameObject mainMenu;
	public GameObject LoadMenu;
	public GameObject newGameMenu;
	public GameObject creditsMenu;
	public GameObject helpMenu;
	public GameObject victoryMenu;
    public GameObject AdsMenu;
    public GameObject QuitMenu;
    public GameObject waitingScreen;
    public GameObject ButtonRestore;
    public GameObject NoAdsRaceSelect;

    public GameObject SoundON;
    public GameObject SoundOff;

	public Game_Resources gameResouces;

	public ArmySettings.Race selectRace;
	/// <summary>
	/// Save slot given to the game data in startGame; LoadGame takes its slot as an argument
	/// instead.
	/// </summary>
	public int currentSave = 1;

	public Game_Resources.Diffucult difficult = Game_Resources.Diffucult.Normal;
    


    void Start()
    {        


        // The visible toggle shows the opposite of the current state: when sounds are on, SoundOff
        // is shown. sounds() uses the same mapping after toggling.
        if (BG_Sound.Instance.GetSounds())
        {

            SoundON.SetActive(false);
            SoundOff.SetActive(true);
        }
        else
        {
            SoundON.SetActive(true);
            SoundOff.SetActive(false);
        }

        ButtonRestore.SetActive(false);



        // QuitClick is the bottom handler. Because the service runs only the last-added callback,
        // any later handler such as BackClick takes precedence while its panel is open.
        HardwareButtonService.AddListener(QuitClick);

        gameResouces = Game_Resources.FindGameResources();


        mainMenu.SetActive(true);
        LoadMenu.SetActive(false);
        newGameMenu.SetActive(false);
        creditsMenu.SetActive(false);
        helpMenu.SetActive(false);
        AdsMenu.SetActive(false);

        victoryMenu.SetActive(false);
        QuitMenu.SetActive(false);

        if (AdsManager.Instance.GetNoAds())
        {
            NoAdsRaceSelect.SetActive(false);
        }




        MonoBehaviourSingleton<WaitingScreen>.Instance.OnShow(false);
        MonoBehaviourSingleton<NoInternetMenu>.Instance.OnShow(false);
        MonoBehaviourSingleton<NoAdsMenu>.Instance.OnShow(false);

        // gameResouces is null when no game data exists. The victory panel replaces the main menu
        // only when the existing data reports its victory condition as met.
        if (gameResouces && gameResouces.CheckVictoryCondition())
        {
            HardwareButtonService.AddListener(BackClick);
            victoryMenu.SetActive(true);

            mainMenu.SetActive(false);            

        }

		Screen.autorotateToPortrait=false;
		Screen.autorotateToPortraitUpsideDown=false;

    }



    void Update()
    {


    }



    public void NewGameClick()
    {
        // Escape from the new-game panel goes to the load panel, not back to the main menu.
        HardwareButtonService.AddListener(LoadGameMenu);
        mainMenu.SetActive(false);
        LoadMenu.SetActive(false);
        newGameMenu.SetActive(true);
    }

    public void RestorePurchaseClick()
    {
        MonoBehaviourSingleton<IAPurchase>.Instance.RestorePurchases();
    }


    public void TrophyShowClick()
    {
        SA_Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
    }

    public void LeaderbordsClick()
    {
        SA_Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
    }


    public void LoadGameClick()
    {
        mainMenu.SetActive(false);
        newGameMenu.SetActive(false);
        LoadMenu.SetActive(true);
        HardwareButtonService.AddListener(BackClick);
    }

    public void onShowAdsClick()
    {
        LoadGameMenu();
    }

    public void onNoAdsClick()
    {
        MonoBehaviourSingleton<IAPurchase>.Instance.BuyProduct(0, "Main Menu Popup");
        // The handler detaches itself on the next OnTransactionEnd, which fires for successful and
        // failed purchases alike.
        MonoBehaviourSingleton<IAPurchase>.Instance.OnTransactionEnd += OnTransactionEnd;
    }

    public void OnNoAdsRaceSelect()
    {
        MonoBehaviourSingleton<IAPurchase>.Instance.BuyProduct(0, "Main Menu NoAds Button");
        MonoBehaviourSingleton<IAPurchase>.Instance.OnTransactionEnd += OnTransactionEndRaceSelect;
    }

    public void OnTransactionEndRaceSelect()
    {
        MonoBehaviourSingleton<IAPurchase>.Instance.OnTransactionEnd -= OnTransactionEndRaceSelect;

        if (AdsManager.Instance.GetNoAds())
        {
            NoAdsRaceSelect.SetActive(false);

        }


    }

    public void OnTransactionEnd()
    {
        MonoBehaviourSingleton<IAPurchase>.Instance.OnTransactionEnd -= OnTransactionEnd;

        // Moves on to the load panel only if the purchase enabled no-ads; otherwise the current
        // panel stays open.
        if (AdsManager.Instance.GetNoAds())
        {
            LoadGameMenu();
            
        }


    }

    public void onAdsCompleted()
    {
        AdsManager.Instance.OnAdWatchedReward -= onAdsCompleted;
        LoadGameMenu();
    }

    public void LoadGameMenu()
    {
        // List.Remove changes nothing when LoadGameMenu was not registered, as when this is
        // reached after a purchase or an ad.
        HardwareButtonService.RemoveListener(LoadGameMenu);
        mainMenu.SetActive(false);
        newGameMenu.SetActive(false);
        AdsMenu.SetActive(false);
        LoadMenu.SetActive(true);
    }

    public void QuitClick()
    {
        // The quit panel opens over the main menu, which stays active; Escape runs BackClick,
        // which closes it.
        HardwareButtonService.AddListener(BackClick);
         QuitMenu.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void BackClick()
    {
        // Resets to the main menu from any panel. Since AddListener skips duplicates, one removal
        // clears BackClick however many panels registered it.
        HardwareButtonService.RemoveListener(BackClick);
        mainMenu.SetActive(true);
        newGameMenu.SetActive(false);
        LoadMenu.SetActive(false);
        creditsMenu.SetActive(false);
        helpMenu.SetActive(false);
        victoryMenu.SetActive(false);
        AdsMenu.SetActive(false);
         QuitMenu.SetActive(false);
    }

    public void CreditsClick()
    {
        HardwareButtonService.AddListener(BackClick);
        mainMenu.SetActive(false);
        LoadMenu.SetActive(false);
        newGameMenu.SetActive(false);
        creditsMenu.SetActive(true);
        helpMenu.SetActive(false);
    }

    public void HowToClick()
    {
        HardwareButtonService.AddListener(BackClick);
        mainMenu.SetActive(false);
        LoadMenu.SetActive(false);
        newGameMenu.SetActive(false);
        creditsMenu.SetActive(false);
        helpMenu.SetActive(true);
    }

    public  void selectRomansClick()
    {
		selectRace = ArmySettings.Race.Romans;
		startGame();
	}

    public void selectGallsClick()
    {
		selectRace = ArmySettings.Race.Gauls;
		startGame();
	}

    public void selectEgyptiansClick()
    {
		selectRace = ArmySettings.Race.Egiptians;
		startGame();
	}

	public void LoadGame(int saveId)
	{
		// Game data is created from gamePrefab only when none was found at Start, and is then
		// looked up again; startGame does the same.
		if(!gameResouces)
		{
			UnityEngine.Object.Instantiate(gamePrefab);
			gameResouces = Game_Resources.FindGameResources();
		}

		gameResouces.Load(saveId);
		Debug.Log("LoadButton");
        SceneManager.LoadScene("MapScene");
    }

	public void startGame()
	{
		if(!gameResouces)
		{
			UnityEngine.Object.Instantiate(gamePrefab);
			gameResouces = Game_Resources.FindGameResources();
		}

		// Race, difficulty and save slot are written before NewGameValues is called and before the
		// scene switch.
		gameResouces.playerRace = selectRace;
		gameResouces.difficult = difficult;
		gameResouces.SaveId = currentSave;
		gameResouces.NewGameValues();

		Debug.Log("startGame");

        SceneManager.LoadScene("MapScene");
    }

    public void VeryEasy()
    {
        difficult = Game_Resources.Diffucult.VeryEasy;
    }


    public void Easy()
    {
        difficult = Game_Resources.Diffucult.Easy;
    }


    public void Normal()
    {
        difficult = Game_Resources.Diffucult.Normal;
    }


    public void Hard()
    {
        difficult = Game_Resources.Diffucult.Hard;
    }


    public void VeryHard()
    {
        // VeryHard selects the Ranking value.
        difficult = Game_Resources.Diffucult.Ranking;
    }

    public void OpenFaceBook()
    {
        Application.OpenURL("http://www.facebook.com/seltalingames");
    }

    public void OpenTweet()
    {
        Application.OpenURL("http://www.twitter.com/renridex");
    }

    public void sounds()
    {
        // ToggleSounds returns the new state, which drives the same button mapping as in Start.
        bool sounds = BG_Sound.Instance.ToggleSounds();

        if (sounds)
        {
            SoundON.SetActive(false);
            SoundOff.SetActive(true);
        }
        else
        {
            SoundON.SetActive(true);
            SoundOff.SetActive(false);
        }


    }


    
    
	}
