/*
 * Runs the campaign map scene. Start finds or instantiates the shared Game_Resources, generates
 * enemy presets once for a fresh game, copies saved conquest, preset and race data onto the
 * MapElement children of mapFlagContainer, and centers the scroll view. Every frame,
 * handleEnemyRide works a state machine kept in Game_Resources (enemyRide, enemyRideChance,
 * attackFigurePathID, attackFigureStep, currentAttackTurn): it plans an A* route for an attacking
 * figure, moves it one step per new turn, and fills the defend menu when the attack lands. The
 * class also toggles the message window, shows the reward-ad and no-ads buttons and switches
 * scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Advertisements;


public class MapSceneLogic : MonoBehaviour {
	public bool PlayLoadFuncion = false;
	/// <summary>
	/// Prefab instantiated in Start when no Game_Resources exists in the scene yet.
	/// </summary>
	public Object GameResources;
	/// <summary>
	/// Resolved in Start, which must run before the other methods here use it.
	/// </summary>
	private Game_Resources gameresources;
    public GameObject armyMenu;
    public GameObject mapFlagContainer, presetContainer;
	public UIPanel scrollView;
	public UI2DSprite backgroundSizeSprite;

    public GameObject confirmBox;

    public GameObject deffendMenu;
    public GameObject attackFugure;

    private CustomRaceSprite customRaceSprite;

    //ads
    public GameObject NoAdsButton;
    public GameObject RewardVideoButton;
    public UILabel RewardValueText;
    /// <summary>
    /// Recomputed every frame in Update from the city count; OnAdWatchedReward pays whatever value
    /// it holds when the ad finishes.
    /// </summary>
    private int rewardValue = 1000;

    //komunikaty
    private UISprite komunikatyWindowMap;
    /// <summary>
    /// True while the message window is expanded to height 222, false while it is collapsed to 0.
    /// </summary>
    public bool komunikatyVIsible = false;

    // Use this for initialization
    void Start () {
        Debug.Log("------------------MAPSCENE LOGIC START-------------------");
	    gameresources = Game_Resources.FindGameResources();

        // Registers ShowConfirmBox with HardwareButtonService, so a hardware button press opens
        // the confirmation box.
        HardwareButtonService.AddListener(ShowConfirmBox);

        // With no Game_Resources in the scene yet, the prefab is instantiated and the search
        // repeated.
        if (gameresources == null) {
            Instantiate(GameResources);
            gameresources = Game_Resources.FindGameResources();
        }

		if (gameresources) {
            // A negative TurnNumber triggers one-time preset generation; setting it to 0 keeps the
            // next Start from generating again.
            if (gameresources.TurnNumber < 0) {

                Debug.Log("------------------MAPSCENE LOGIC START--gameresources-----------------");
                GenerateEnemyArmy();
                gameresources.TurnNumber = 0;
            }
			FindAndFillMapElements();
		}

        // Order: races, hide the army menu, center the view, then handleEnemyRide (which may
        // re-center on the attack target), then the victory check.
        LoadProvinceRace();

        armyMenu.SetActive(false);

        CenterMapOnLastObject();

        handleEnemyRide();

        gameresources.CheckVictoryCondition();

        Debug.Log("------------------MAPSCENE LOGIC START----end---------------");

        customRaceSprite = attackFugure.GetComponent<CustomRaceSprite>();

        // Restores an attack in progress: the figure takes the attacking race's sprite and moves
        // onto the province at attackFigureStep, and that province is recoloured to the attacker.
        if (gameresources.attackFigurePathID != null && gameresources.attackFigurePathID.Count > 0)
        {
            attackFugure.SetActive(true);

            if (customRaceSprite != null)
            {
                Debug.Log("DEBUG = ");
                customRaceSprite.updateSpriteManual(gameresources.attackRace);
            }

            MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
            foreach (MapElement item in elementyMapy)
            {
                // attackFigureStep must be a valid index into attackFigurePathID here.
                if (item.ElementId == gameresources.attackFigurePathID[gameresources.attackFigureStep])
                {

                    item.ChangeProvinceRace(gameresources.attackRace);
                    attackFugure.gameObject.transform.position = item.transform.position;
                    break;
                }
            }

        }

        // After a no-ads purchase both ad buttons are hidden, and Update also skips re-enabling
        // the reward button.
        if (AdsManager.Instance.GetNoAds())
        {
            NoAdsButton.SetActive(false);
            RewardVideoButton.SetActive(false);
        }

        // Closes the overlay menus when the map opens.
        WaitingScreen.Instance.OnShow(false);
        NoInternetMenu.Instance.OnShow(false);
        NoAdsMenu.Instance.OnShow(false);  
    }

    /// <summary>
    /// ProvincesRaces holds race + 1 per element id, with 0 meaning the element keeps its own race;
    /// for example, a stored 3 gives race 2. Entry 0 is cleared first, so element 0 is never
    /// recoloured here.
    /// </summary>
    public void LoadProvinceRace(){

        gameresources.ProvincesRaces[0] = 0;
        MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
        foreach (MapElement item in elementyMapy)
        {
            if(gameresources.ProvincesRaces[item.ElementId] > 0)
            {
                item.ChangeProvinceRace((ArmySettings.Race)gameresources.ProvincesRaces[item.ElementId]-1);
            }
        }
    }

    // Update is called once per frame
    void Update () {
        // One-shot flag: setting it true reloads the map elements on the next frame, and the flag
        // clears itself.
        if (PlayLoadFuncion)
        {
            PlayLoadFuncion = false;
            FindAndFillMapElements();
        }

        // Called every frame; the turn comparison inside handleEnemyRide keeps the figure from
        // moving more than once per turn.
        handleEnemyRide();


        if (!AdsManager.Instance.GetNoAds())
        {
            // The reward button shows whenever AdsDisabled is false; OnAdWatchedReward sets it
            // true after a watched ad.
            RewardVideoButton.SetActive(!Game_Resources.Instance.AdsDisabled);
            // Integer division adds 500 gold per two extra cities: Cities 1 or 2 give 1000, 3 or 4
            // give 1500, 5 gives 2000.
            rewardValue = 1000 + ((gameresources.Cities - 1) / 2 * 500);
            RewardValueText.text = "+" + rewardValue.ToString() + " Gold";
        }
    }

    /// <summary>
    /// Clears the flag first, so the toggle always opens the window.
    /// </summary>
    public void KomunikatyShow()
    {
        komunikatyVIsible = false;
        komunikatyToggle();
    }

    public void KomunikatyHide()
    {
        komunikatyToggle(true);
    }

    public void KomunikatyClicked()
    {
        komunikatyToggle();
    }

    /// <summary>
    /// Toggles the message window by changing its sprite height; forceClose collapses it whatever
    /// its state.
    /// </summary>
    private void komunikatyToggle(bool forceClose = false)
    {
        // The window is found by the KomunikatyWindow tag on first use and then cached.
        if (komunikatyWindowMap == null)
        {
            komunikatyWindowMap = GameObject.FindGameObjectWithTag("KomunikatyWindow").GetComponent<UISprite>();
        }

        if (komunikatyVIsible || forceClose)
        {
            komunikatyVIsible = false;
            komunikatyWindowMap.height = 0;

        }
        else
        {
            komunikatyVIsible = true;
            komunikatyWindowMap.height = 222;
        }
    }

    public void OnNoAdsClick()
    {
        // Starts the purchase of product index 0, passing a label that names this button.
        IAPurchase.Instance.BuyProduct(0, "Game Map NoAds Button");
    }

    public void OnRewardGoldClick()
    {
        // Without internet, the no-internet menu is shown and no ad is requested.
        if (!iOSBasicPlugin.IsInternet())
        {
            Debug.Log("OnRewardGoldClick iOSBasicPlugin.IsInternet");
            NoInternetMenu.Instance.OnShow(true);
        }
        else
        {
            AdsManager.Instance.Show(AdsManager.ADS_TYPE.AT_REWARD, "Additional Gold");
            // Removing before adding keeps exactly one subscription even when the button is
            // pressed several times.
            AdsManager.Instance.OnAdWatchedReward -= OnAdWatchedReward;
            AdsManager.Instance.OnAdWatchedReward += OnAdWatchedReward;
        }
    }

    public void OnAdWatchedReward()
    {
        // The handler unsubscribes itself, so each watched ad pays once; AdsDisabled then hides
        // the reward button on the next Update.
        AdsManager.Instance.OnAdWatchedReward -= OnAdWatchedReward;
        Game_Resources.Instance.AdsDisabled = true;
        Game_Resources.Instance.Gold += rewardValue;
    }

    public void EndTurnButton(){
	}

	public void BackButton(){
	}

	public void CapitolButton(){
        // The banner is hidden before the scene changes.
        AdsManager.Instance.ShowBanner(false);
        Debug.Log("CapitolButton");
        UnityEngine.SceneManagement.SceneManager.LoadScene("CityScene");
	}

	public void ArmyButton(){
        // The message window is force-closed before the army menu opens.
        komunikatyToggle(true);
        armyMenu.SetActive(true);
	}
		
	/// <summary>
	/// Gives each province an enemy preset by its hop distance to the player's capital, then gives
	/// the capital a level-1 preset. Each choice is stored on the element and, through
	/// SetEnemyPreset, in gameresources.
	/// </summary>
	public void GenerateEnemyArmy(){
		//GenerateEnemyArmy kolo capitola gracza
		MapElement gamerCapital = null;
		MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
		MapArmyPreset[] armyPresety = presetContainer.GetComponentsInChildren<MapArmyPreset>();

		foreach (MapElement item in elementyMapy)
		{
			if(item.isCapitol && gameresources.playerRace == item.race){
				gamerCapital = item;
				break;
			}
		}

		List<MapElement> path = null;
		foreach (MapElement item in elementyMapy)
		{
			if(item != gamerCapital)
			{
				// The hop count, path.Count - 1, is the required armyLevel; a province two steps
				// from the capital gets a level-2 preset.
				path = AStarHelperMapElement.Calculate(item, gamerCapital, false);
				// A null path or a single-element path assigns nothing.
				if(path != null && path.Count > 1){
					Debug.Log("Debug ODLEGLOSC "+path.Count);
					List<MapArmyPreset> levelPresets = new List<MapArmyPreset>();
					// Presets are scanned in order and collected by level. Each time three are
					// collected, one of them is picked and the list is emptied, so six matching
					// presets pick twice and the second pick overwrites the first. With fewer than
					// three matches, nothing is assigned.
					foreach (MapArmyPreset itm in armyPresety)
					{
						if(itm.armyLevel == path.Count-1)
						{
							levelPresets.Add(itm);
						}
						if(levelPresets.Count > 2){
							// Flooring a float in [0, 2.99] yields index 0, 1 or 2.
							int id = Mathf.FloorToInt(Random.Range(0.0f, 2.99f));
							item.enemyPreset = levelPresets[id];
							item.EnemyPresetId = levelPresets[id].PresetID;
							gameresources.SetEnemyPreset(item.ElementId,item.EnemyPresetId);
							levelPresets.Clear();
						}
					}
				}
			}
		}
		//new capitol enemy preset correction
		Debug.Log("----------GenerateEnemyArmy--CAPITOL------");
		// The capital gets the same group-of-three pick, over level-1 presets.
		List<MapArmyPreset> capitalPresets = new List<MapArmyPreset>();
		foreach (MapArmyPreset itm in armyPresety)
		{
			if(itm.armyLevel == 1) //enemies from capital will have 1 star lvl
			{
				capitalPresets.Add(itm);
			}
			if(capitalPresets.Count > 2){
				int id = Mathf.FloorToInt(Random.Range(0.0f, 2.99f));
				gamerCapital.enemyPreset = capitalPresets[id];
				gamerCapital.EnemyPresetId = capitalPresets[id].PresetID;
				gameresources.SetEnemyPreset(gamerCapital.ElementId,gamerCapital.EnemyPresetId);
				capitalPresets.Clear();
			}
		}
		Debug.Log("----------GenerateEnemyArmy--end------");
	}

	/// <summary>
	/// Copies each province's conquered flag and enemy preset from gameresources onto its
	/// MapElement, skipping ids past the end of ConqueredProvincesId, then refreshes the sprites.
	/// </summary>
	public void FindAndFillMapElements(){
		MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
		MapArmyPreset[] armyPresety = presetContainer.GetComponentsInChildren<MapArmyPreset>();

		foreach (MapElement item in elementyMapy)
		{
            if (item && item.ElementId < gameresources.ConqueredProvincesId.Length)
            {
                item.conquered = gameresources.ConqueredProvincesId[item.ElementId];
                foreach (MapArmyPreset itm in armyPresety)
                {
                    // There is no break here, so if several presets share the id, the last one in
                    // child order wins.
                    if (gameresources.EnemyPresetId[item.ElementId] == itm.PresetID)
                    {
                        item.enemyPreset = itm;
                    }
                }
            }
		}	

		//owazania polaczen i changevis
		foreach (MapElement item in elementyMapy)
		{
            // Sprites are refreshed in a second pass, after every element has received its
            // conquered flag.
            if (item && item.ElementId < gameresources.ConqueredProvincesId.Length)
            {
                item.UpdateProvinceSprites();
            }
		}	
	}

	/// <summary>
	/// Priority: while an attack path exists and enemyRideChance is positive, the province at the
	/// current path step; otherwise the attacked province when AttackedProvinceId is 0 or more,
	/// else the player's capital.
	/// </summary>
	private void CenterMapOnLastObject(){
		MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
        if(gameresources.enemyRideChance > 0 && gameresources.attackFigurePathID != null && gameresources.attackFigurePathID.Count > 0)
        {            
            foreach (MapElement item in elementyMapy)
            {
                if (item.ElementId == gameresources.attackFigurePathID[gameresources.attackFigureStep])
                {
                    SetScrollviewPosition(item);
                    break;
                }
            }
        }
        else
        {
            foreach (MapElement item in elementyMapy)
            {
                if ((gameresources.AttackedProvinceId >= 0 && item.ElementId == gameresources.AttackedProvinceId) ||
                    (gameresources.AttackedProvinceId < 0 && item.isCapitol && gameresources.playerRace == item.race)
                )
                {
                    SetScrollviewPosition(item);
                    break;
                }
            }
        }
	}

	private void SetScrollviewPosition(MapElement elem)
	{
		// The UI is treated as 768 units tall, so the visible width is Screen.width * 768 /
		// Screen.height.
		Vector2 backgroundSize = backgroundSizeSprite.localSize;

		//set ScrollView position
		Vector3 capitPos = -elem.gameObject.transform.localPosition;
		// The view moves opposite the element and is clamped to stay over the background. For
		// example, a 2048x1536 background on a 1920x1080 screen shows 1365.3 x 768 units, limiting
		// x to ±341.3 and y to ±384.
		capitPos.x = Mathf.Clamp(capitPos.x, -(backgroundSize.x-(Screen.width*(768f/Screen.height)))/2, ((backgroundSize.x-(Screen.width*(768f/Screen.height)))/2));
		capitPos.y = Mathf.Clamp(capitPos.y, -(backgroundSize.y-(Screen.height*(768f/Screen.height)))/2, ((backgroundSize.y-(Screen.height*(768f/Screen.height)))/2));
		scrollView.gameObject.transform.localPosition = capitPos;
	}

	public void backToMainMenu(){
        AdsManager.Instance.ShowBanner(false);
		// Saves before switching scenes.
		gameresources.Save();
         	
        Debug.Log("LoadButton");
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }

    public void ShowConfirmBox()
    {
        // While the box is open, HideConfirmBox is registered as well, and it removes itself when
        // it runs.
        HardwareButtonService.AddListener(HideConfirmBox);
        confirmBox.SetActive(true);
    }

    public void HideConfirmBox()
    {
        HardwareButtonService.RemoveListener(HideConfirmBox);
        confirmBox.SetActive(false);
    }


    public void GiveAll()
    {
        gameresources.Gold = 999999;
        gameresources.Minerals = 999999;
        gameresources.Food = 999999;
        gameresources.Farmers = 999999;
        gameresources.Unemployed = 999999;
    }

    /// <summary>
    /// Regenerates presets and resets the turn counter, then reapplies the presets to the map
    /// elements.
    /// </summary>
    public void ResetArmy()
    {
        if (gameresources)
        {
            Debug.Log("------------------MAPSCENE LOGIC ResetArmy-----------------");
            GenerateEnemyArmy();
            gameresources.TurnNumber = 0;
        }
        FindAndFillMapElements();
    }



    /// <summary>
    /// Three states. If enemyRide is set, the defend menu is filled once and the flag cleared. If
    /// enemyRideChance is positive, the attack figure is planned or moved. Otherwise, a pending
    /// path is cancelled or resumed.
    /// </summary>
    public void handleEnemyRide()
    {
        if (gameresources == null){
            return;
        }

        if (gameresources.enemyRide)
        {
            //fight
            deffendMenu.SetActive(true);
            MapAttackMenu attackClass = deffendMenu.GetComponent<MapAttackMenu>();
            MapElement randomElemenet = null;

            //wybierzmy random element gracza
            MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();

            // With a path, the target is the province at the current step; there is no break, so
            // the last element with that id wins.
            if (gameresources.attackFigurePathID != null && gameresources.attackFigurePathID.Count > 0)
            {
                foreach (MapElement item in elementyMapy)
                {
                    if (item.ElementId == gameresources.attackFigurePathID[gameresources.attackFigureStep])
                    {
                        randomElemenet = item;
                        SetScrollviewPosition(item);
                    }
                }
            }
            else
            {
                // Without a path, the target is a conquered province with id above 0 that borders
                // an unconquered one. The break leaves only the connections loop, so the last such
                // province in child order is kept, and element 0 is the fallback.
                foreach (MapElement item in elementyMapy)
                {
                    if (item.ElementId > 0 && gameresources.ConqueredProvincesId[item.ElementId]){
                        foreach (MapElement itm in item.connections)
                        {
                            if (!gameresources.ConqueredProvincesId[itm.ElementId])
                            {
                                randomElemenet = item;
                                break;
                            }
                        }
                    }
                }
                if (randomElemenet == null)
                {
                    foreach (MapElement item in elementyMapy)
                    {
                        if (item.ElementId == 0)
                        {
                            randomElemenet = item;
                        }
                    }
                }
            }


            //wybierzmy atakujacy oddzial
            int turn = Mathf.Min(Mathf.FloorToInt(gameresources.TurnNumber / 50.0f + 1), 11);

            MapArmyPreset[] armyPresety = presetContainer.GetComponentsInChildren<MapArmyPreset>();

            Debug.Log("----------ATTACK ARMY--------");

            List<MapArmyPreset> levelPresets = new List<MapArmyPreset>();
            MapArmyPreset tempArmyPreset = null;
            foreach (MapArmyPreset item in armyPresety)
            {
                if (item.armyLevel == turn)
                {
                    levelPresets.Add(item);
                }
                // Takes one of the first three presets of that level and stops; with fewer than
                // three, tempArmyPreset stays null and is passed as null.
                if (levelPresets.Count > 2)
                {
                    int id = Mathf.FloorToInt(Random.Range(0.0f, 2.99f));
                    tempArmyPreset = levelPresets[id];
                    break;
                }
            }

            attackClass.FillAttackMenu(randomElemenet, tempArmyPreset);


            // Clearing the flag keeps the defend menu from being filled again on the next frame.
            gameresources.enemyRide = false;
        }
        else
        {
            if (gameresources.enemyRideChance > 0)
            {
                //lets go to move figure
                if ((gameresources.attackFigurePathID == null || gameresources.attackFigurePathID.Count == 0))
                {
                    attackFugure.SetActive(true);

                    //select start and final point
                    MapElement gamerProvince = null;

                    MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
                    List<MapElement> gamerProvinces = new List<MapElement>();
                    List<MapElement> AIprovinces = new List<MapElement>();
                    List<MapElement> freeprovinces = new List<MapElement>();

                    MapElement defaulStartPosition = null;
                    MapElement defaulFinalPosition = null;
                    // Elements are sorted into the player's capital, conquered provinces,
                    // fight-enabled provinces and the rest. Only a currentFigureId above 0 counts
                    // as a saved start, so id 0 is never reused as one.
                    foreach (MapElement item in elementyMapy)
                    {
                        if (gameresources.currentFigureId > 0 && item.ElementId == gameresources.currentFigureId)
                        {
                            defaulStartPosition = item;
                        }
                        if (item.isCapitol && gameresources.playerRace == item.race)
                        {
                            gamerProvince = item;
                        }
                        else if (item.conquered)
                        {
                            gamerProvinces.Add(item);
                        }
                        else if(item.IsFightEnabled())
                        {
                            AIprovinces.Add(item);
                        }
                        else
                        {
                            freeprovinces.Add(item);
                        }
                    }
                    // This draw is never used; the final province is drawn again below.
                    Random.Range(0, gamerProvinces.Count);
                    // Start is the saved position, else a random free province, else a random
                    // fight-enabled one.
                    if(defaulStartPosition != null){

                    } else if (freeprovinces.Count > 0)
                    {
                        defaulStartPosition = freeprovinces[Random.Range(0, freeprovinces.Count)];
                    }
                    else
                    {
                        defaulStartPosition = AIprovinces[Random.Range(0, AIprovinces.Count)];
                    }

                    // Destination is a random conquered province, or the capital when none is
                    // conquered.
                    if (gamerProvinces.Count > 0)
                    {
                        defaulFinalPosition = gamerProvinces[Random.Range(0, gamerProvinces.Count)];
                    }
                    else
                    {
                        defaulFinalPosition = gamerProvince;
                    }


                    // The start is stored before planning, so a later planning pass begins from
                    // the same province.
                    gameresources.currentFigureId = defaulStartPosition.ElementId;
                    List<MapElement> path = AStarHelperMapElement.Calculate(defaulStartPosition, defaulFinalPosition, false);

                    if (path != null)
                    {
                        //generate path
                        customRaceSprite = attackFugure.GetComponent<CustomRaceSprite>();
                        // The attacker takes the race of the start province.
                        customRaceSprite.updateSpriteManual(path[0].race);
                        gameresources.attackRace = path[0].race;

                        attackFugure.SetActive(true);
                        attackFugure.transform.position = path[0].transform.position;

                        // currentAttackTurn records the planning turn; the figure moves only once
                        // TurnNumber passes it.
                        gameresources.currentAttackTurn = gameresources.TurnNumber;
                        gameresources.attackFigurePathID = new List<int>();
                        foreach (MapElement item in path)
                        {
                            gameresources.attackFigurePathID.Add(item.ElementId);
                        }
                        SetScrollviewPosition(defaulStartPosition);
                    }
                    else
                    {
                        Debug.Log("No PATH FOR AMRY AUTO-ATTACK");
                        // With no route, the attack is launched on the next call instead.
                        gameresources.enemyRide = true; //run asap
                    }


                }
                else if (gameresources.TurnNumber > gameresources.currentAttackTurn)
                {
                    gameresources.currentAttackTurn = gameresources.TurnNumber;
                    gameresources.attackFigureStep++;

                    if (gameresources.attackFigurePathID.Count > gameresources.attackFigureStep)
                    {
                        //move figure
                        attackFugure.SetActive(true);

                        customRaceSprite = attackFugure.GetComponent<CustomRaceSprite>();
                        customRaceSprite.updateSpriteManual(gameresources.attackRace);

                        MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
                        foreach (MapElement item in elementyMapy)
                        {
                            if (item.ElementId == gameresources.attackFigurePathID[gameresources.attackFigureStep])
                            {
                                gameresources.currentFigureId = item.ElementId;
                                // Saved right after each move, so a reload resumes from this
                                // province.
                                gameresources.Save();

                                attackFugure.gameObject.transform.position = item.transform.position;
                                // Reaching a conquered province launches the ride. A province of
                                // another race is taken over and stored with SetProvinceRace. Then
                                // Random.Range(0, 100) > 50 (51 to 99, 49 of 100 values) cancels
                                // the ride there.
                                if (item.conquered)
                                {
                                    gameresources.LaunchEnemyRide();
                                }
                                else if (item.race != gameresources.attackRace)
                                {
                                    item.ChangeProvinceRace(gameresources.attackRace);
                                    gameresources.SetProvinceRace(item.ElementId, gameresources.attackRace);
                                    if (Random.Range(0, 100) > 50)
                                    {
                                        gameresources.CancelEnemyRide();
                                    }
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        // Past the end of the path, the ride is launched.
                        gameresources.LaunchEnemyRide();
                    }

                }
            }
            else
            {
                // With enemyRideChance at 0 or below and a path present, the ride is cancelled
                // when the step is past the end or its province is conquered. Otherwise
                // enemyRideChance is set to 0.5, so the next call resumes moving.
                if (gameresources.attackFigurePathID != null && gameresources.attackFigurePathID.Count > 0){
                    MapElement tempElement = null;
                    MapElement[] elementyMapy = mapFlagContainer.GetComponentsInChildren<MapElement>();
                    foreach (MapElement item in elementyMapy)
                    {
                        if (gameresources.attackFigureStep < gameresources.attackFigurePathID.Count && item.ElementId == gameresources.attackFigurePathID[gameresources.attackFigureStep])
                        {
                            tempElement = item;
                            break;
                        }
                    }

                    if (gameresources.attackFigureStep >= gameresources.attackFigurePathID.Count || (gameresources.attackFigureStep < gameresources.attackFigurePathID.Count && tempElement != null && tempElement.conquered))
                    {
                        gameresources.CancelEnemyRide();
                    }else{
                        gameresources.enemyRideChance = 0.5f;
                    }
                }

                // The figure is hidden whenever no path remains.
                if (gameresources.attackFigurePathID == null || gameresources.attackFigurePathID.Count == 0)
                {
                    attackFugure.SetActive(false);
                }           
            }
        }
    }	
}
