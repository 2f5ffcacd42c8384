/*
 * Creates squads, puts each on a tile from armySettings.Army1 or Army2, adds it to
 * gameSettings.army and counts it per army type in the start arrays. With a Game_Resources object
 * the player's units come from its Army counts and the enemy from its preset; without one, the
 * Inspector arrays army1 and army2 are instantiated as they are. Squads taken off with dontDestroy
 * stay inactive in gameSettings.army, where createUnitAtTile with dontInst finds and reuses them.
 * ShowSummaryMenu counts the survivors and writes the player's back to Game_Resources.
 */
using UnityEngine;

/// <summary>
/// Places the enemy army on its start tiles (GameSettings calls LoadUnits(false); the player's army
/// enters only through placement, ArmyPickFrame calling createUnitAtTile and removeUnitAtTile) and
/// counts units per type at start and at the end. The difference between the two counts gives the
/// losses shown in the battle summary.
/// </summary>
public class ArmyLoader : MonoBehaviour {
    public ArmySettings armySettings;
    public Game_Resources gameResources;
    public GameSettings gameSettings;

    public GameObject[] armyTypePrefabs;

    public GameObject[] army1;
    public ArmySettings.Race army1Race;
    public ArmySettings.Armyside army1Side;

    public GameObject[] army2;
    public ArmySettings.Race army2Race;
    public ArmySettings.Armyside army2Side;

    /// <summary>
    /// Each array holds one count per army type, indexed by the type's int value, four slots in
    /// all.
    /// </summary>
    public int[] PlayerStartArmy;
    public int[] EnemyStartArmy;
    public int[] PlayerEndArmy;
    public int[] EnemyEndArmy;
    public Object summaryMenuPrefab;
    public MapAttackMenu summaryMenu;

    public AudioClip WinSound;
    public AudioClip LostSound;

    public AudioSource audioSource;

    bool playerArmyLoaded = false;
    bool enemyArmyLoaded = false;
    // Use this for initialization
    void Awake() {
        gameResources = Game_Resources.FindGameResources();
        PlayerStartArmy = new int[4] { 0, 0, 0, 0 };
        EnemyStartArmy = new int[4] { 0, 0, 0, 0 };
        PlayerEndArmy = new int[4] { 0, 0, 0, 0 };
        EnemyEndArmy = new int[4] { 0, 0, 0, 0 };

        // A summary menu set in the Inspector is kept; otherwise one is made from
        // summaryMenuPrefab.
        if (!summaryMenu) {
            GameObject summaryObject = Instantiate(summaryMenuPrefab) as GameObject;
            summaryMenu = summaryObject.GetComponent<MapAttackMenu>();
        }
    }

    public void LoadUnits(bool player = true, bool enemy = true) {
        if (gameResources != null) {
            if (!playerArmyLoaded && player) LoadPlayerArmy();
            if (!enemyArmyLoaded && enemy) LoadEnemyArmy();
        } else {
            if (!playerArmyLoaded && player) Load1Army(army1);
            if (!enemyArmyLoaded && enemy) Load2Army(army2);
        }

        summaryMenu.gameObject.SetActive(false);
        playerArmyLoaded = playerArmyLoaded == false ? player : false;
        enemyArmyLoaded = enemyArmyLoaded == false ? enemy : false;
        
    }

    public void ShowSummaryMenu(bool victory) {
        if (victory) audioSource.clip = WinSound;
        else audioSource.clip = LostSound; 

        audioSource.Play();

        BG_Sound bgSound = GameObject.FindObjectOfType<BG_Sound>();
        bgSound.PauseSound();
        
        // Every squad still in gameSettings.army counts as a survivor; sides other than Player are
        // counted as enemy.
        foreach (Squad s in gameSettings.army) {
            if (s.armySide == ArmySettings.Armyside.Player) {
                PlayerEndArmy[(int)s.unitParams.armyType]++;
            } else {
                EnemyEndArmy[(int)s.unitParams.armyType]++;
            }
        }
        int[] lostPlayerArmy = new int[4] { 0, 0, 0, 0 };
        int[] lostEnemyArmy = new int[4] { 0, 0, 0, 0 };
        // Losses per type are start minus end. Example: five archers placed and three left give
        // two lost.
        for (int i = 0; i < 4; i++) {
            lostPlayerArmy[i] = PlayerStartArmy[i] - PlayerEndArmy[i];
            lostEnemyArmy[i] = EnemyStartArmy[i] - EnemyEndArmy[i];
        }
        summaryMenu.FillSumaryMenu(lostPlayerArmy, lostEnemyArmy, victory);
        summaryMenu.gameObject.SetActive(true);

        // PlayerEndArmy itself is stored, not a copy, so clearing the General slot also changes the
        // player's end count.
        gameResources.Army = PlayerEndArmy;
        gameResources.Army[(int)ArmySettings.ArmyType.General] = 0;
    }

    /// <summary>
    /// Logs the total of the four slots of gameResources.Army; does nothing without Game_Resources.
    /// </summary>
    void CheckResArmy() {
        if (gameResources == null) return;
        int sum = 0;
        for (int i = 0; i < 4; i++) {
            sum += gameResources.Army[i];
        }
        Debug.Log(sum + "<----------Army Res");
    }

    /// <summary>
    /// Places gameResources.Army[i] units of each type i on consecutive Army1 tiles; the counter
    /// runs across types, so Army1 needs at least as many tiles as the total. Example: counts {2,
    /// 1, 0, 0} put type 0 on tiles 0 and 1 and type 1 on tile 2.
    /// </summary>
    void LoadPlayerArmy() {
        int armyCounter = 0;

        for (int i = 0; i < gameResources.Army.Length; i++) {
            for (int n = gameResources.Army[i], j = 0; j < n; j++) {
                createUnitAtTile((ArmySettings.ArmyType)i, armySettings.Army1[armyCounter].GetComponent<TileProperties>(),
                   gameResources.playerRace, ArmySettings.Armyside.Player, false);
                armyCounter++;
            }
        }
    }

    void LoadEnemyArmy() {
        // Awake looks Game_Resources up again; it also recreates the four count arrays.
        if (gameResources == null) Awake();
        MapArmyPreset.MapArmyParams mArmyPreset = gameResources.getToWarScene();
        for (int i = 0; i < mArmyPreset.army.Length; i++) {
            ArmySettings.ArmyType at = mArmyPreset.army[i];
            // MaxArmyType marks an unset slot and is skipped. The tile index still follows i, so
            // skipped entries leave their tiles empty.
            if (at < ArmySettings.ArmyType.MaxArmyType) {
                Debug.Log("MapArmySettings TYPE = " + at.ToString());
                createUnitAtTile(at, armySettings.Army2[i].GetComponent<TileProperties>(), mArmyPreset.armyRace, ArmySettings.Armyside.Enemy, true);
            }
        }

    }

    /// <summary>
    /// With dontInst, the first inactive squad in gameSettings.army of the same race, side and type
    /// is reactivated on the tile instead of making a new one. Otherwise the prefab at
    /// armyTypePrefabs[(int)type] is instantiated, so that array must follow the ArmyType order.
    /// Either way the side's start count for the type rises by one.
    /// </summary>
    public void createUnitAtTile(ArmySettings.ArmyType type, TileProperties tile, ArmySettings.Race race, ArmySettings.Armyside side, bool faceFront, bool dontInst = false) {
        Debug.Log("createUnitAtTile TYPE = " + type.ToString());
        if (dontInst) {
            foreach (Squad sq in gameSettings.army) {
                if (!sq.gameObject.activeSelf && sq.unitParams.raceType == race && sq.armySide == side && (int)sq.unitParams.armyType == (int)type) {
                    sq.gameObject.SetActive(true);
                    sq.ReCreate(tile);

                    if (sq.armySide == ArmySettings.Armyside.Player)
                        PlayerStartArmy[(int)sq.unitParams.armyType]++;
                    else EnemyStartArmy[(int)sq.unitParams.armyType]++;
                    Debug.Log("Dont ReInstantiate");
                    return;
                }
            }
        }
        Debug.Log("Instantiate New");

        GameObject newArmyUnit = Instantiate(armyTypePrefabs[(int)type]);
        Squad squad = newArmyUnit.GetComponent<Squad>();
        squad.walkTile_ = tile;
        squad.armySide = side;

        UnitParams unitParams = newArmyUnit.GetComponent<UnitParams>();
        UnitAnimations[] anims = newArmyUnit.GetComponentsInChildren<UnitAnimations>();
        foreach (UnitAnimations anim in anims) {
            // The animation entry is race plus three times the prefab's army type. Example: race 2
            // with army type 1 gives entry 5.
            int animType = (int)race + 3 * ((int)unitParams.armyType);
            anim.unitAnimName = (UnitAnimations.UnitAnimNameEnum)animType;
            if (faceFront) {
                anim.standToAnim(new Vector3(1, 1, 0));
            }
        }
        squad.unitParams.raceType = race;
        gameSettings.army.Add(squad);

        if (side == ArmySettings.Armyside.Player)
            PlayerStartArmy[(int)type]++;
        else EnemyStartArmy[(int)type]++;
    }

    /// <summary>
    /// Takes the unit back off the start count for its side and type. With dontDestroy it is
    /// detached and deactivated but stays in gameSettings.army for reuse; otherwise it is removed
    /// from the list and destroyed. An empty tile is ignored.
    /// </summary>
    public void removeUnitAtTile(TileProperties tile, bool dontDestroy = false) {
        if (tile.unitOnTile == null) return;

        Squad squad = tile.unitOnTile.GetComponent<Squad>();

        if (squad.armySide == ArmySettings.Armyside.Player)
            PlayerStartArmy[(int)squad.unitParams.armyType]--;
        else EnemyStartArmy[(int)squad.unitParams.armyType]--;

        if (dontDestroy) {
            tile.setUnitOnTile(null);
            squad.walkTile_ = null;
            squad.gameObject.SetActive(false);
            Debug.Log("Dont Destroy");
        } else {
            tile.setUnitOnTile(null);
            gameSettings.army.Remove(squad);
            Destroy(squad.gameObject);
            Debug.Log("Destroy");
        }
    }


    /// <summary>
    /// Each prefab in currArmy gets the next Army1 tile in order, so Army1 needs one tile per
    /// entry; side and race come from army1Side and army1Race, and the start count follows that
    /// side.
    /// </summary>
    void Load1Army(GameObject[] currArmy) {
        int armyCounter = 0;

        foreach (GameObject armyUnit in currArmy) {
            GameObject newArmyUnit = Instantiate(armyUnit);
            Squad squad = newArmyUnit.GetComponent<Squad>();
            squad.walkTile_ = armySettings.Army1[armyCounter++].GetComponent<TileProperties>();
            squad.armySide = army1Side;
            squad.unitParams.raceType = army1Race;
            UnitParams unitParams = newArmyUnit.GetComponent<UnitParams>();
            UnitAnimations[] anims = newArmyUnit.GetComponentsInChildren<UnitAnimations>();
            foreach (UnitAnimations anim in anims) {
                int animType = (int)army1Race + 3 * ((int)unitParams.armyType);
                anim.unitAnimName = (UnitAnimations.UnitAnimNameEnum)animType;

            }
            gameSettings.army.Add(squad);
            if (army1Side == ArmySettings.Armyside.Player)
                PlayerStartArmy[(int)unitParams.armyType]++;
            else EnemyStartArmy[(int)unitParams.armyType]++;
        }
    }

    /// <summary>
    /// Same as Load1Army but with Army2, army2Side and army2Race, and each unit's animations are
    /// also turned with standToAnim.
    /// </summary>
    void Load2Army(GameObject[] currArmy) {
        int armyCounter = 0;

        foreach (GameObject armyUnit in currArmy) {
            GameObject newArmyUnit = Instantiate(armyUnit);
            Squad squad = newArmyUnit.GetComponent<Squad>();
            squad.walkTile_ = armySettings.Army2[armyCounter++].GetComponent<TileProperties>();
            squad.armySide = army2Side;
            squad.unitParams.raceType = army2Race;
            UnitParams unitParams = newArmyUnit.GetComponent<UnitParams>();
            UnitAnimations[] anims = newArmyUnit.GetComponentsInChildren<UnitAnimations>();
            foreach (UnitAnimations anim in anims) {
                int animType = (int)army2Race + 3 * ((int)unitParams.armyType);
                anim.unitAnimName = (UnitAnimations.UnitAnimNameEnum)animType;
                anim.standToAnim(new Vector3(1, 1, 0));
            }
            gameSettings.army.Add(squad);
            if (army2Side == ArmySettings.Armyside.Player)
                PlayerStartArmy[(int)unitParams.armyType]++;
            else EnemyStartArmy[(int)unitParams.armyType]++;
        }
    }
    // Update is called once per frame
    void Update() {

    }
}
