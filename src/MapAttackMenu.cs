/*
 * Runs the popup for attacking a map province and the post-battle summary. FillAttackMenu reads
 * the chosen MapElement and its MapArmyPreset, stores the target and war parameters in the shared
 * Game_Resources, and sets labels and buttons from gold, soldiers and attackInTurn. The buttons
 * then spend gold on a spy or a bribe, give the province up, or load WarScene. After a battle
 * FillSumaryMenu recounts the player's army and sets Victory, and BtnContinue records that result,
 * so FillAttackMenu must run before the handlers that use its stored element, preset and bribe.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapAttackMenu : MonoBehaviour
{

    [HideInInspector]
    private MapElement selectedMapElement;
    [HideInInspector]
    private Game_Resources gameResources;
    [HideInInspector]
    private MapArmyPreset settingsElement;

    /// <summary>
    /// Copied from Game_Resources in FillAttackMenu; when true the bribe is halved and neither
    /// attacking nor bribing clears attackInTurn.
    /// </summary>
    bool enemyRide = false;

    /// <summary>
    /// Price actually charged by CoruptButtonClick, set in FillAttackMenu.
    /// </summary>
    public int bribeValue;

    public UILabel bribeCost;

    public UIButton spybutton;
    public UIButton coruptButton;
    public UIButton attackButton;

    public UILabel footman;
    public UILabel archer;
    public UILabel horseman;
    public UILabel footman2;
    public UILabel archer2;
    public UILabel horseman2;

    public UILabel spytext;
    public UILabel spyCostValue;

    public CustomRaceSprite[] EnemySprites;
    public GameObject armyView;

    public GameObject attackLimit;

    void Awake()
    {
       gameResources = Game_Resources.FindGameResources();
       enemyRide = false;

    }

    void Update()
    {

    }

    public void closeMenu()
    {
        HardwareButtonService.RemoveListener(DoNothing);
        gameObject.SetActive(false);

    }

    private void OnEnable()
    {
        // DoNothing stays registered with HardwareButtonService while the menu is open; closeMenu
        // removes it.
        HardwareButtonService.AddListener(DoNothing);
        AdsManager.Instance.ShowBanner(false);
    }

    private void OnDisable()
    {
        AdsManager.Instance.ShowBanner(true);
    }

    public void DoNothing()
    {
    }

    public void FillAttackMenu(MapElement elem, MapArmyPreset obj)
    {
        MapSceneLogic sceneLogic = FindObjectOfType<MapSceneLogic>();

        if (sceneLogic != null)
        {
            sceneLogic.KomunikatyHide();
        }

        selectedMapElement = elem;
        settingsElement = obj;

        // MapElement.AttackProvince calls this before activating the menu, so Awake may not have
        // run yet and gameResources is fetched here.
        if (!gameResources)
        {
            gameResources = Game_Resources.FindGameResources();
        }

        ArmySettings.Race selectedRace = elem.race;

        // backgroundRace keeps the province's race, while armyRace differs from the player's:
        // Egiptians and Gauls become Romans, Romans become Gauls, and other races are unchanged.
        obj.backgroundRace = elem.race;

        if (gameResources.playerRace == selectedRace)
        {
            switch (gameResources.playerRace)
            {
                case ArmySettings.Race.Egiptians:
                    selectedRace = ArmySettings.Race.Romans;
                    break;
                case ArmySettings.Race.Romans:
                    selectedRace = ArmySettings.Race.Gauls;
                    break;
                case ArmySettings.Race.Gauls:
                    selectedRace = ArmySettings.Race.Romans;
                    break;
            }
        }

        obj.armyRace = selectedRace;

        // Without an attack left this turn the army panel is hidden and the limit notice shown;
        // unassigned objects are skipped.
        if (!gameResources.attackInTurn)
        {
            if (armyView)
            {
                armyView.SetActive(false);
            }

            if (attackLimit)
            {
                attackLimit.SetActive(true);
            }
        }
        else
        {
            if (armyView)
            {
                armyView.SetActive(true);
            }

            if (attackLimit)
            {
                attackLimit.SetActive(false);
            }
        }


        // Stored before any scene load: BtnContinue reads AttackedProvinceId and Victory, and
        // FillSumaryMenu reads toWarSceneParams.armyRace.
        gameResources.AttackedProvinceId = selectedMapElement.ElementId;
        gameResources.toWarSceneParams = Game_Resources.CopyArmySettings(settingsElement);
        gameResources.Victory = false;
        enemyRide = gameResources.enemyRide;

        // With enemyRide set, a bribeCost of 25 gives FloorToInt(12.5) = 12; otherwise 25.
        bribeValue = Mathf.FloorToInt(settingsElement.bribeCost * (enemyRide ? 0.5f : 1f));
        bribeCost.text = bribeValue.ToString();
        

        // Each counted unit is shown as 100, so Army[0] = 3 displays "300".
        footman.text = (gameResources.Army[0] * 100).ToString();
        archer.text = (gameResources.Army[1] * 100).ToString();
        horseman.text = (gameResources.Army[2] * 100).ToString();

        int eFootman = 0;
        int eArcher = 0;
        int eHorsemen = 0;

        for (int i = 0; i < settingsElement.army.Length; i++)
        {
            // Any type other than these three is not counted.
            if (settingsElement.army[i] == ArmySettings.ArmyType.Soldier)
            {
                eFootman += 1;
            }
            if (settingsElement.army[i] == ArmySettings.ArmyType.Archer)
            {
                eArcher += 1;
            }
            if (settingsElement.army[i] == ArmySettings.ArmyType.Horseman)
            {
                eHorsemen += 1;
            }
        }

        FixEnemySprites(gameResources.toWarSceneParams.armyRace);
        footman2.text = (eFootman * 100).ToString();
        archer2.text = (eArcher * 100).ToString();
        horseman2.text = (eHorsemen * 100).ToString();

        // Enemy counts start hidden behind the spy prompt until sendSpyButton reveals them.
        footman2.enabled = false;
        archer2.enabled = false;
        horseman2.enabled = false;
        spytext.enabled = true;
        spybutton.enabled = true;

        spyCostValue.text = settingsElement.spyCost.ToString();


        // Gold equal to the bribe is enough; less turns the price red and disables the bribe
        // button.
        if (gameResources.Gold < bribeValue)
        {
            bribeCost.color = Color.red;
        }
        else
        {
            bribeCost.color = new Color(0.29411766f, 0.22745098f, 0.10980392f, 1f); 
        }
        coruptButton.isEnabled = (gameResources.Gold >= bribeValue);

        attackButton.isEnabled = (gameResources.Soldiers > 0);

        spybutton.isEnabled = (gameResources.Gold >= settingsElement.spyCost);
    }

    /// <summary>
    /// Charges spyCost only when gold covers it, then swaps the spy prompt for the enemy counts
    /// filled earlier.
    /// </summary>
    public void sendSpyButton()
    {
        if (gameResources.Gold >= settingsElement.spyCost)
        {
            gameResources.Gold -= settingsElement.spyCost;

            spytext.enabled = false;
            spybutton.enabled = false;

            footman2.enabled = true;
            archer2.enabled = true;
            horseman2.enabled = true;
        }
    }

    /// <summary>
    /// Uses up the turn's attack unless enemyRide was set when the menu was filled.
    /// </summary>
    public void attackButtonClick()
    {
        if (!enemyRide)
        {
            gameResources.attackInTurn = false;
        }
        Debug.Log("CapitolButton");
        SceneManager.LoadScene("WarScene");
    }

    /// <summary>
    /// Uses the stored bribeValue, so the halved price applies. With too little gold nothing
    /// happens and the menu stays open.
    /// </summary>
    public void CoruptButtonClick()
    {
        int price = bribeValue;

        if (gameResources.Gold >= price)
        {
            gameResources.Gold -= price;
            selectedMapElement.ConquerProvince();
            if (!enemyRide)
            {
                gameResources.attackInTurn = false;
            }
            gameResources.ConquerProvince(selectedMapElement.ElementId, true);
            this.closeMenu();
        }
    }

    /// <summary>
    /// Records the province as lost with no gold or turn check.
    /// </summary>
    public void SurrenderButtonClick()
    {
        selectedMapElement.SurrenderProvince();
        gameResources.ConquerProvince(selectedMapElement.ElementId, false);
        this.closeMenu();
    }

    /// <summary>
    /// LoadScene switches scenes only after the current frame, so ConquerProvince still runs before
    /// the switch.
    /// </summary>
    public void BtnContinue()
    {
        Debug.Log("BtnContinue");
        SceneManager.LoadScene("MapScene");
        gameResources.ConquerProvince(gameResources.AttackedProvinceId, gameResources.Victory);
    }

    /// <summary>
    /// Called with toWarSceneParams.armyRace, so the sprites match the race chosen in
    /// FillAttackMenu.
    /// </summary>
    public void FixEnemySprites(ArmySettings.Race race)
    {
        for (int i = 0; i < EnemySprites.Length; i++)
        {
            EnemySprites[i].updateSpriteManual(race);
        }
    }

    /// <summary>
    /// Fills the post-battle summary from the squads still in GameSettings and sets the result
    /// (Victory) that BtnContinue records for AttackedProvinceId.
    /// </summary>
    public void FillSumaryMenu(int[] diffPlayer, int[] diffEnemy, bool victory)
    {
        // diffPlayer and diffEnemy must each have at least three entries, for footman, archer and
        // horseman.
        HUD_Control.Instance.btnBack.SetActive(false);
        HUD_Control.Instance.btnEndTurn.SetActive(false);

        if (!gameResources)
        {
            gameResources = Game_Resources.FindGameResources();
        }

        if (gameResources)
        {
            FixEnemySprites(gameResources.toWarSceneParams.armyRace);
        }


        footman.text = (diffPlayer[0] * 100).ToString();
        archer.text = (diffPlayer[1] * 100).ToString();
        horseman.text = (diffPlayer[2] * 100).ToString();

        footman2.text = (diffEnemy[0] * 100).ToString();
        archer2.text = (diffEnemy[1] * 100).ToString();
        horseman2.text = (diffEnemy[2] * 100).ToString();

        // Each slot is reset, then counts Player-side squads whose armyType as an integer equals
        // the slot index: two such squads of type value 1 give Army[1] = 2.
        for (int i = 0; i < gameResources.Army.Length; i++)
        {
            gameResources.Army[i] = 0;
            foreach(Squad squad in GameSettings.Instance.army)
            {
                if(squad.armySide == ArmySettings.Armyside.Player)
                {
                    if ((int)squad.unitParams.armyType == i)
                        gameResources.Army[i] += 1;
                }
            }
        }

        if (victory == true)
        {
            HUD_Control.Instance.winTxt.enabled = true;
            HUD_Control.Instance.loseTxt.enabled = false;

            if (gameResources)
            {
                gameResources.Victory = true;
            }
        }
        else
        {

            // On a loss the win text's GameObject is also deactivated, not just the label.
            HUD_Control.Instance.winTxt.enabled = false;
            HUD_Control.Instance.winTxt.gameObject.SetActive(false);
            HUD_Control.Instance.loseTxt.enabled = true;

            if (gameResources)
            {
                gameResources.Victory = false;
            }
        }
    }




}
