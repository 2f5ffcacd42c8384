/*
 * Holds the whole state of one empire game (stock, workers, army, science levels, conquered
 * provinces, the message log and the enemy-raid counters) in a single persistent Unity object. It
 * computes each turn from that state and saves it to a binary file. NextTurnCalculate is the turn
 * step: it handles ads, victory and loss checks and raid pressure, then updates stock from the
 * workers and science levels, applies shortages, grows the population and clamps stock to storage
 * limits before saving. DiffCalculate recomputes the same per-turn figures every frame without
 * changing any stock, so they can be shown in advance. Other code reads and writes values through
 * getValue and setValue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Linq;


/// <summary>
/// Only one instance is kept: a duplicate is destroyed in Awake, and the survivor lives across
/// scene loads.
/// </summary>
public class Game_Resources : MonoBehaviour {
    /// <summary>
    /// Keys used by getValue and setValue; MaxGetValueEnum is an end marker that getValue answers
    /// with 0.
    /// </summary>
    public enum GetValueEnum
    {
        Cities,
        Gold, GoldAdd, GoldSub, GoldDiff,
        Food, FoodAdd, FoodSub, FoodSubArmy, FoodDiff,
        Minerals, MineralsAdd, MineralsSub, MinerslsDiff,
        Population, Unemployed, UnemployedAdd, 
        Farmers, Miners, Scientists,ScientistsUnemployed,
        Soldiers,
        GoldGambling, WonderProgress, WonderSpend,TurnNumber,
        SoldierFootman, SoldierArcher,SoldierHorseman,
        FoodSubTotal,
        UnemployedAddLimit,
        MaxGetValueEnum
    }
    /// <summary>
    /// Set by Awake of the first instance; the Instance getter creates a new GameObject when it is
    /// still null.
    /// </summary>
    private  static Game_Resources game_resources = null;
    /// <summary>
    /// Seconds since the last interstitial, counted up in Update and read by NextTurnCalculate.
    /// </summary>
    public float AdsTimer;
    public int AdsTurns;
    public int AdsSesionCounter;
    public bool AdsDisabled;
    public float AdsDisabledTime;
    /// <summary>
    /// AddComponent runs Awake at once, and while the field is still null that Awake stores the new
    /// component, allocates its arrays and starts a new game.
    /// </summary>
    public static Game_Resources Instance
    {
        get
        {
            if (game_resources == null)
            {
                GameObject singleton = new GameObject();
                singleton.name = "Game_Resources";
                game_resources = singleton.AddComponent<Game_Resources>();

            }
            return game_resources;
        }
    }

    /// <summary>
    /// Returns the same object as Instance, creating it if needed.
    /// </summary>
    public static Game_Resources FindGameResources()
    {
        return Instance;
    }
    
    /// <summary>
    /// 
    /// Значения игры
    /// 
    /// </summary>
    
    public enum Diffucult
    {
        VeryEasy,
        Easy,
        Normal,
        Hard,
        Ranking
    }

    /// <summary>
    /// Indexes ScienceLevel and scientistsInScience; MaxSience is the length of both arrays, so the
    /// seven entries before it are the research fields.
    /// </summary>
    public enum ScienceEnum
    {
        Taxes,
        Population,
        Food,
        Minig,
        Science,
        Weapon,
        Wonder,
        MaxSience
    }
    /// <summary>
    /// Chooses the starting stock in NewGameValues; Save and Load store it as an int.
    /// </summary>
    public Diffucult difficult = Diffucult.Normal;
    public ArmySettings.Race playerRace;
    /// <summary>
    /// NextTurnCalculate increments it before anything else, so the first computed turn is 0.
    /// </summary>
    public int TurnNumber = -1;
    public int Gold;
    /// <summary>
    /// Base limits are the part of each cap that does not depend on Cities; the per-city figures
    /// below are scaled by science level.
    /// </summary>
    public int BasePopulationLimit = 1000;
    public int BaseGoldLimit = 100000;
    public int BaseFoodLimit = 30000;
    public int BaseMineralsLimit = 10000;
    public int GoldLimit = 1000;
    public int PopulationLimit = 1000;
    public int FoodLimit = 10000;
    public int MineralsLimit = 10000;

    /// <summary>
    /// Each production rate is Multi plus MultiLevel times floor(level - 1) of the matching
    /// science, so at level 1.x only the base Multi applies.
    /// </summary>
    public float GoldMulti = 20;
    public float GoldMultiLevel = 1;
    public float HumanMulti = 10;
    public float HumanMultiLevel = 1;
    public float FarmersMulti = 20;
    public float FarmersMultiLevel = 1;
    public float MinersMulti = 5;
    public float MinersMultiLevel = 1;
    /// <summary>
    /// Research speed per scientist; the Level part is multiplied by the integer part of the
    /// Science level, without subtracting one.
    /// </summary>
    public float ScientistsMulti = 0.01f;
    public float ScientistsMultiLevel = 0.001f;

    public ArmySettings.Race attackRace;
    public int attackFigureStep;
    [SerializeField]
    public List<int> attackFigurePathID;
    public bool attackInTurn = true;
    public int Food;
    public int Minerals;
    public int Farmers, Miners;
    public int Unemployed;
    public int ScientistsUnemployed;
    /// <summary>
    /// Four slots are allocated in Awake; the first three are footmen, archers and horsemen, and
    /// the army cost properties and Soldiers leave out the last slot.
    /// </summary>
    public int[] Army;
    public int SoldierCountMulti = 100;

    /// <summary>
    /// Each field starts at 1; the integer part is the level and the fractional part is progress
    /// toward the next one.
    /// </summary>
    public float[] ScienceLevel;
    public int[] scientistsInScience;
    /// <summary>
    /// Index 0 counts battles won and index 1 battles lost, as ConquerProvince increments them.
    /// </summary>
    public int[] BattleWinLost;

    public int SoldiersGoldCostMulti = 1;
    public int ScientistsCostMulti = 10;
    public int FoodCostMulti = 10;
    public int MinersFoodCostMulti = 2;

    public int WonderProgress;
    public int WonderMax = 2000000;
    /// <summary>
    /// One flag per province (100 slots); index 0 is the home province, and losing it ends the game
    /// in CheckVictoryCondition.
    /// </summary>
    public bool[] ConqueredProvincesId;
    /// <summary>
    /// 0 means no race has been set; SetProvinceRace stores the race value plus one.
    /// </summary>
    public int[] ProvincesRaces;

    public int[] EnemyPresetId;

    /// <summary>
    /// -1 means no province is under attack.
    /// </summary>
    public int AttackedProvinceId = -1;
    public int currentAttackTurn;
    public bool enemyRide;
    public float enemyRideChance;
    public int currentFigureId=-1;

    /// <summary>
    /// Number of lines currently held in gameTextValue, kept at 27 or fewer by AddMessageText.
    /// </summary>
    public int textInfo;
    public string gameTextValue = string.Empty;
    /// <summary>
    /// Turns since the last conquest or raid. EnemyRide increments it and compares it with a
    /// threshold that shrinks as more provinces are held.
    /// </summary>
    public int lastConquer = 1;
    
    ///
    /// 
    /// Расчетные переменные
    /// 
    /// 
    public int GoldAdd, GoldSub, GoldDiff;
    public int FoodAdd, FoodSub,FoodDiff;
    public int MineralsAdd, MineralsSub, MinerslsDiff;
    public int UnemployedAdd;
    public int GoldGambling;
    public int WonderSpend;

/// <summary>
/// 
/// Расчетные функции
/// 
/// </summary>
/// 
    public int FoodSubArmy
    {
        get {

            // Food upkeep per unit type: 3000, 6000 and 9000. For example 2 footmen and 1 archer
            // cost 2*3000 + 6000 = 12000 per turn.
            int foodCostArmyTotal = 0;
            foodCostArmyTotal += Army[0] * 3000;
            foodCostArmyTotal += Army[1] * 6000;
            foodCostArmyTotal += Army[2] * 9000;
            return foodCostArmyTotal;
        }
    }
    /// <summary>
    /// Gold upkeep per unit type: 100, 300 and 600. For example 2 footmen and 1 archer cost 2*100 +
    /// 300 = 500 per turn.
    /// </summary>
    public int GoldSubArmy
    {
        get
        {

            int armyCostTotal = 0;
            armyCostTotal += Army[0] * 100;
            armyCostTotal += Army[1] * 300;
            armyCostTotal += Army[2] * 600;
            return armyCostTotal;
        }
    }

    /// <summary>
    /// FoodSub must be current, which DiffCalculate ensures each frame and NextTurnCalculate
    /// ensures during a turn.
    /// </summary>
    public int FoodSubTotal
    {
        get
        {
            return FoodSubArmy + FoodSub;
        }
    }


    /// <summary>
    /// Counts idle people, farmers, miners and all scientists, assigned or idle; soldiers in Army
    /// are not part of it.
    /// </summary>
    public int Population
    {
        get {
            return Unemployed + Farmers + Miners + Scientists;
        }
    }

    

    /// <summary>
    /// Population cap: base plus, per city, PopulationLimit raised by 10% per population level
    /// above 1. For example 1 city at level 3.2 gives 1000 + (1000 + 1000*0.1*2) = 2200.
    /// </summary>
    public int UnemployedAddLimit
    {
        get
        {
            return Mathf.FloorToInt(BasePopulationLimit  + Cities * (PopulationLimit + PopulationLimit * 0.1f * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Population] - 1)));
        }
    }

    /// <summary>
    /// Number of held provinces; a new game starts at 1 because province 0 is always set.
    /// </summary>
    public int Cities
    {
        get {
            int cities = 0;
            foreach(var conp in ConqueredProvincesId)
            {
                if (conp == true) cities++;
            }
            return cities;
        }
    }

    /// <summary>
    /// Sum of idle scientists and the scientists assigned to every research field.
    /// </summary>
    public int Scientists
    {
        get {
            int scientists = ScientistsUnemployed;
            for (int i = 0; i < (int)ScienceEnum.MaxSience; i++)
            {
                scientists += scientistsInScience[i];
            }
            return scientists;
        }
        // Zero or less clears every field and the idle pool. A smaller value removes people first
        // from the idle pool. A larger value puts the whole increase into the idle pool.
        set {
            if (value <= 0)
            {
                for (int i = 0; i < (int)ScienceEnum.MaxSience; i++)
                {
                    scientistsInScience[i] = 0;
                }
                ScientistsUnemployed = 0;
            }
            else {
                // Reading Scientists again here is cheap, but it re-sums the arrays each time, so
                // the order of the writes below matters.
                if (Scientists > value)
                {
                    int count = Scientists - value;
                    // When the idle pool cannot cover the cut, each pass removes one idle
                    // scientist if any, then one from each field that is not empty, in field
                    // order. For example, with an idle pool of 1 and fields [3,0,2] cut to 2, the
                    // first pass leaves [2,0,1] and the second leaves [1,0,1].
                    if (ScientistsUnemployed < count)
                    {
                        bool nothing = false;
                        while (count > 0 && nothing == false)
                        {
                            if (ScientistsUnemployed > 0)
                            {
                                ScientistsUnemployed--;
                                count--;
                            }
                            for (int i = 0; i < (int)ScienceEnum.MaxSience && count > 0; i++)
                            {
                                if (scientistsInScience[i] > 0)
                                {
                                    scientistsInScience[i]--;
                                    count--;
                                }
                            }
                        }
                    }
                    else
                    {
                        ScientistsUnemployed -= count;
                    }
                }
                else
                {
                    // Keeps the assigned scientists as they are and sets the idle pool so that the
                    // total equals value. For example, 5 assigned and 2 idle set to 10 gives 5
                    // idle.
                    int prevScientists = Scientists - ScientistsUnemployed;
                    ScientistsUnemployed = value - prevScientists;
                }
            }
        }
    }
    /// <summary>
    /// Sums every Army slot except the last.
    /// </summary>
    public int Soldiers
    {
        get {
            int solds = 0;
            // Army.Length - 1 leaves out the final slot, matching the three unit types that the
            // cost properties charge for.
            for (int i = 0; i < Army.Length - 1; i++)
            {
                solds += Army[i];
            }
            return solds;
        }
        // Only lowers the army. A value above the current total makes count negative, so nothing
        // changes.
        set {
            if (value <= 0)
            {
                for (int i = 0; i < Army.Length - 1; i++)
                {
                    Army[i] = 0;
                }
            }
            else {
                // Removes one unit from each non-empty type per pass, in type order, until the
                // surplus is gone. For example [3,1,2] cut to 3 gives [2,0,1].
                int count = Soldiers - value;
                while (count > 0)
                {
                    for (int i = 0; i < Army.Length - 1 && count > 0; i++)
                    {
                        if (Army[i] > 0)
                        {
                            Army[i]--;
                            count--;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 
    /// Копируем настройки из пресета вражеской армии в более универсальный формат, с которым работает боевка
    /// 
    /// </summary>
    static public MapArmyPreset.MapArmyParams CopyArmySettings( MapArmyPreset set)
    {
        // The preset's units go into the first slots, and the remaining slots of the new params
        // are filled with MaxArmyType. This assumes the params' army array is at least as long as
        // the preset's.
        Debug.Log("SetToArmyParameter");
        MapArmyPreset.MapArmyParams setarm = new MapArmyPreset.MapArmyParams();
        for (int i = 0; i < set.army.Length; i++)
        {
            setarm.army[i] = set.army[i];
        }
        for (int i = set.army.Length; i < setarm.army.Length; i++)
        {
            setarm.army[i] = ArmySettings.ArmyType.MaxArmyType;
        }
        setarm.armyRace = set.armyRace;
        setarm.backgroundRace = set.backgroundRace;
        return setarm;
    }

    /// <summary>
    /// 
    /// Для перехода к боевке
    /// 
    /// </summary>
    public MapArmyPreset.MapArmyParams toWarSceneParams;
    /// <summary>
    /// Hands the battle setup stored in toWarSceneParams to whoever loads the battle.
    /// </summary>
    public MapArmyPreset.MapArmyParams getToWarScene()
    {
        return toWarSceneParams;
    }
    public bool Victory;
    /// <summary>
    /// 
    /// 
    ///  Функции
    /// 
    /// 
    /// </summary>

    void Awake()
    {
        // if not set, initialize here
        if (game_resources == null)
        {
            // Marks this component as the single instance and keeps its object across scene loads;
            // the array allocations below must come before NewGameValues, which writes into them.
            game_resources = this;
            DontDestroyOnLoad(this);

            Army = new int[4];
            BattleWinLost = new int[2];

            ScienceLevel = new float[(int)ScienceEnum.MaxSience];
            scientistsInScience = new int[(int)ScienceEnum.MaxSience];
            for (int i = 0; i < (int)ScienceEnum.MaxSience; i++)
            {
                ScienceLevel[i] = 1;
                scientistsInScience[i] = 0;
            }

            // 100 province slots, with the home province held from the start.
            ConqueredProvincesId = new bool[100];
            ConqueredProvincesId[0] = true;
            EnemyPresetId = new int[100];
            ProvincesRaces = new int[100];
            // Starts a fresh game, which also saves through CancelEnemyRide. It then connects the
            // game service and starts purchases.
            NewGameValues();
            CreateGameCenter();
            MonoBehaviourSingleton<IAPurchase>.Instance.StartManually();
        }
        // my reference is not me
        // destory this GameObject
        else
        {
            // A second copy, for example one placed in a loaded scene, is removed at once so that
            // Instance stays the only object.
            DestroyImmediate(gameObject);
            return;
        }

    }
	
	// Update is called once per frame
	void Update () {
        // Counts real time for the interstitial rule in NextTurnCalculate.
        AdsTimer += Time.deltaTime;
       
        // After 180 seconds with ads disabled, ads are re-enabled with the timer set to 30 s, so
        // the 60 s condition is met after another 30 s.
        if(AdsDisabled)
        {
            AdsDisabledTime += Time.deltaTime;
            if(AdsDisabledTime > 180)
            {
                AdsTimer = 30;
                AdsTurns = 0;
                AdsDisabledTime = 0;
                AdsDisabled = false;
            }
        }
        
            DiffCalculate();
    }



    /// <summary>
    /// 
    /// More to object functions
    /// Вне объекта если использовать статическую инициализацию будут ошибки
    /// 
    /// </summary>
    #region Functions

    public int getValue(GetValueEnum param)
    {
        // Derived entries such as Cities, Population and Scientists are recomputed on every call;
        // the soldier entries read Army slots 0 to 2.
        switch (param)
        {
            case GetValueEnum.Cities: return Cities;
            case GetValueEnum.Gold: return Gold;
            case GetValueEnum.GoldAdd: return GoldAdd;
            case GetValueEnum.GoldSub: return GoldSub;
            case GetValueEnum.GoldDiff: return GoldDiff;
            case GetValueEnum.Food: return Food;
            case GetValueEnum.FoodAdd: return FoodAdd;
            case GetValueEnum.FoodSub: return FoodSub;
            case GetValueEnum.FoodSubArmy: return FoodSubArmy;
            case GetValueEnum.FoodSubTotal: return FoodSubTotal;
            case GetValueEnum.FoodDiff: return FoodDiff;
            case GetValueEnum.Minerals: return Minerals;
            case GetValueEnum.MineralsAdd: return MineralsAdd;
            case GetValueEnum.MineralsSub: return MineralsSub;
            case GetValueEnum.MinerslsDiff: return MinerslsDiff;
            case GetValueEnum.Population: return Population;
            case GetValueEnum.Unemployed: return Unemployed;
            case GetValueEnum.UnemployedAdd: return UnemployedAdd;

            case GetValueEnum.Farmers: return Farmers;
            case GetValueEnum.Miners: return Miners;
            case GetValueEnum.Scientists: return Scientists;
            case GetValueEnum.Soldiers: return Soldiers;
            case GetValueEnum.ScientistsUnemployed: return ScientistsUnemployed;
            case GetValueEnum.GoldGambling: return GoldGambling;

            case GetValueEnum.WonderProgress: return WonderProgress;
            case GetValueEnum.WonderSpend: return WonderSpend;
            case GetValueEnum.TurnNumber: return TurnNumber;
            case GetValueEnum.SoldierFootman: return Army[0];
            case GetValueEnum.SoldierArcher: return Army[1];
            case GetValueEnum.SoldierHorseman: return Army[2];
            case GetValueEnum.UnemployedAddLimit: return UnemployedAddLimit;
            // MaxGetValueEnum lands here.
            default: return 0;
        }
    }

    /// <summary>
    /// Writes one stored value. Scientists and Soldiers go through their property setters. Keys
    /// with no case, such as Cities, Population, GoldDiff, FoodDiff, TurnNumber and the per-type
    /// soldier keys, are ignored. The Add, Sub and Diff fields are overwritten by DiffCalculate on
    /// the next Update.
    /// </summary>
    public void setValue(GetValueEnum param, int value)
    {
        switch (param)
        {
            case GetValueEnum.Unemployed:
                Unemployed = value;
                break;
            case GetValueEnum.UnemployedAdd:
                UnemployedAdd = value;
                break;
            case GetValueEnum.Food:
                Food = value;
                break;
            case GetValueEnum.FoodAdd:
                FoodAdd = value;
                break;
            case GetValueEnum.FoodSub:
                FoodSub = value;
                break;
            case GetValueEnum.Farmers:
                Farmers = value;
                break;
            case GetValueEnum.Gold:
                Gold = value;
                break;
            case GetValueEnum.GoldAdd:
                GoldAdd = value;
                break;
            case GetValueEnum.GoldSub:
                GoldSub = value;
                break;
            case GetValueEnum.Minerals:
                Minerals = value;
                break;
            case GetValueEnum.MineralsAdd:
                MineralsAdd = value;
                break;
            case GetValueEnum.MineralsSub:
                MineralsSub = value;
                break;
            case GetValueEnum.MinerslsDiff:
                MinerslsDiff = value;
                break;
            case GetValueEnum.Miners:
                Miners = value;
                break;
            case GetValueEnum.Scientists:
                Scientists = value;
                break;
            case GetValueEnum.ScientistsUnemployed:
                ScientistsUnemployed = value;
                break;
            case GetValueEnum.Soldiers:
                Soldiers = value;
                break;

            case GetValueEnum.GoldGambling:
                GoldGambling = value;
                break;
            case GetValueEnum.WonderProgress:
                WonderProgress = value;
                break;
            case GetValueEnum.WonderSpend:
                WonderSpend = value;
                break;
        }
    }

    
    /// <summary>
    /// Appends one coloured line to the scrolling log and asks the object tagged "Messages", if
    /// any, to refresh.
    /// </summary>
    public void AddMessageText(string addtext, Color color)
    {
        textInfo++;
        // Keeps at most 27 lines by cutting the text through its first newline. If no newline is
        // found, IndexOf gives -1, so Substring(0) leaves the text whole while the counter still
        // drops.
        while (textInfo > 27)
        {
            int index = gameTextValue.IndexOf("\n");
            gameTextValue = gameTextValue.Substring(index+1);
            textInfo--;
        }
        // Add text add refresh
        if (color == Color.yellow)
        {
            // An opening colour tag is chosen from the four cases, with any other colour using the
            // last one; the closing "[-]" is appended after the line's newline.
            gameTextValue += "[D2691E]";
        }
        else if (color == Color.red)
        {
            gameTextValue += "[B00000]";
        }else if(color == Color.blue)
        {
            gameTextValue += "[1E90FF]";
        }else
        {
            gameTextValue += "[544317]";
        }
        gameTextValue += addtext
                         + "\n";
        gameTextValue += "[-]";

        // The message panel may not be in the current scene, so both lookups are checked before
        // calling it.
        GameObject reference = GameObject.FindGameObjectWithTag("Messages");
        if (reference) // exists?
        {
            GameMessages reference_script = reference.GetComponent<GameMessages>();
            if (reference_script) // exists?
            {
                reference_script.ChangeValue();
            }
        }

    }

    /// <summary>
    /// Runs one turn. The steps are: ads, turn counter and victory check, raid pressure, income,
    /// food, population, science upkeep and research, army upkeep, storage caps, moving idle people
    /// to farming, and save. The order matters because each step reads numbers changed by the
    /// earlier ones.
    /// </summary>
    public void NextTurnCalculate()
    {
        #region myblock
        

        // An interstitial is due after at least 3 turns and 60 seconds, or after 10 turns, unless
        // no-ads was bought or ads are paused; && binds tighter than ||.
        AdsTurns++;
        if (!AdsManager.Instance.GetNoAds() && !AdsDisabled)
        {
            if (AdsTurns >= 3&& AdsTimer >= 60 || AdsTurns>=10)
            {
                AdsSesionCounter++;
                AdsTimer = 0;
                AdsTurns = 0;
                // Show the interstitial
                AdsManager.Instance.Show(AdsManager.ADS_TYPE.AT_INTERSTITIAL, "EndTurn");
            }
        }
        // After three interstitials, the no-ads offer is shown and the counter restarts.
        if (AdsSesionCounter >= 3)
        {
            AdsSesionCounter = 0;
            Debug.Log("Show ADS QUESTION");
            MonoBehaviourSingleton<NoAdsMenu>.Instance.OnShow(true);
        }

        Debug.Log("NextTurnCalculate");
        TurnNumber++;
        // The result is ignored, so the rest of the turn still runs even when a win or loss has
        // sent the game to the menu.
        CheckVictoryCondition();

        AddMessageText("****", Color.black);
        AddMessageText("The empire enters its " + TurnNumber + " year under your reign.", Color.black);
        attackInTurn = true;
        // Done before the economy so that raid warnings appear at the top of this turn's messages.
        EnemyRide();

        //Average tax

        int averageTax = Mathf.FloorToInt(Population / 10f);
        // Tax income is a tenth of the population times the tax rate, divided by 10. For example
        // 800 people at tax level 1 give floor(80*20/10) = 160 gold.
        GoldAdd = Mathf.FloorToInt(averageTax * (GoldMulti + GoldMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Taxes] - 1)) / 10);
        Gold += GoldAdd;

        //FOOD. Colculate relationship first
        FoodAdd = (int)(Farmers * (FarmersMulti + FarmersMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Food] - 1)));
        // Farmers add food at the food rate, for example 800 * 20 = 16000. Miners add minerals at
        // the mining rate.
        Food += FoodAdd;
        MineralsAdd = (int)(Miners * (MinersMulti + MinersMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Minig] - 1)));
        Minerals += MineralsAdd;
        // Every person eats FoodCostMulti, and miners eat MinersFoodCostMulti times as much. For
        // example 800 farmers alone eat 10*800 = 8000, leaving FoodDiff = 16000 - 8000 = 8000 with
        // no army.
        FoodSub = FoodCostMulti * (Unemployed + Farmers + MinersFoodCostMulti * Miners + Scientists);
        Food -= FoodSub + FoodSubArmy;
        FoodDiff = FoodAdd - (FoodSub + FoodSubArmy);
        // Starvation: all miners and scientists become idle and the army is cleared. 20% of idle
        // people and of farmers, rounded down, are removed, and food is set to 0.
        if (Food < 0)
        {
            Unemployed += Miners;
            Miners = 0;
            Unemployed += Scientists;
            Scientists = 0;
            Soldiers = 0;
            Unemployed = Unemployed - Mathf.FloorToInt(Unemployed * 0.2f);
            if (Unemployed < 0) Unemployed = 1;
            Farmers = Farmers - Mathf.FloorToInt(Farmers * 0.2f);
            if (Farmers < 0) Farmers = 1;

            Food = 0;
            AddMessageText("Your empire has run out of food supplies. Your soldiers have deserted"
                                 + " and 20% of your population has starved to death. Your people are now all farming. You must re-assign them to other tasks again.", Color.red);

        }
        else
        {
            // No starvation this turn: warn when next turn's total upkeep is already above the
            // stock, or when the stock is shrinking.
            if (FoodSubTotal > Food)
            {
                AddMessageText("You do not have enough food to feed all. Remedy this! Otherwise, next year," 
                    +" some of your people will die and the others will abandon their professions.", Color.red);
            }
            else if (FoodDiff < 0)
            {
                AddMessageText("Your food supplies are decreasing. Be mindful of them.", Color.yellow);
            }
        //HUMAN. Colculate relationship first

            UnemployedAdd = (int)(Cities * (HumanMulti + HumanMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Population] - 1)));
            // Growth is Cities * (HumanMulti + floor(level - 1)), held within the cap. For
            // example, with a cap of 2000 and growth of 10, a population of 1995 gains 5, and a
            // population above 2000 gains 0.
            int testUnemploy = Mathf.Clamp(Population + UnemployedAdd, 0, UnemployedAddLimit);
            Unemployed += Mathf.Clamp(testUnemploy - Population, 0,UnemployedAdd);

            // Over the cap, every worker and scientist becomes idle, soldiers are cleared, and
            // idle people are cut down to the cap.
            if (Population > UnemployedAddLimit)
            {
                Unemployed += Farmers;
                Farmers = 0;
                Unemployed += Miners;
                Miners = 0;
                Unemployed += Scientists;
                Scientists = 0;
                Soldiers = 0;
                Unemployed = Mathf.Clamp(Unemployed, 0, UnemployedAddLimit);

                AddMessageText("Your empire is overcrowded! Expand the boundaries"
                    + " or solve the problem using science.", Color.yellow);

            }
        }
        //Scientists
        MineralsSub = Scientists * ScientistsCostMulti;
        // Each scientist costs ScientistsCostMulti minerals per turn. If the stock cannot pay, all
        // scientists become idle and nothing is charged.
        MinerslsDiff = MineralsAdd - MineralsSub;

        if (MineralsSub > Minerals)
        {
            Unemployed += Scientists;
            Scientists = 0;
            AddMessageText("Your scientists were lacking minerals, you should have allocated more for their pay."
                                + " Your scientists have gone back to farming the land.", Color.red);

        }
        else
        {
            // After paying, the same comparison warns that next turn's wage may not be covered.
            Minerals -= MineralsSub;
            if (MineralsSub > Minerals)
            {
                AddMessageText("You do not have sufficient amounts of minerals. Remedy this!" 
                    +" Otherwise, next year your scientists will abandon their studies.", Color.red);

            }
            else if (MinerslsDiff < 0)
            {
                AddMessageText("Your mineral reserves are becoming smaller and smaller. Be mindful of them.", Color.yellow);

            }
        }

        if (ScientistsUnemployed > 0)
        {
            AddMessageText("Some of your scientist are not working on any research projects. They are wasting their time.", Color.yellow);
        }

        // Becomes the achievement check: it stays true only if every field ends this turn at level
        // 10 or more.
        bool AllScienceDone = true;
        

        // Inside each field the loop may run several times. Progress is capped at one level per
        // pass, but the loop repeats while a pass gains a whole level.
        for (int i = 0; i < (int)ScienceEnum.MaxSience; i++)
        {
            bool show = false;
            float addlevel = 0;
            do
            {
                int level = Mathf.FloorToInt(ScienceLevel[i]);
                // Progress is assigned scientists times the research rate, divided by 2 to the
                // power of the field's integer level. For example 100 scientists with Science
                // level 1 at Food level 1 add 100*0.011/2 = 0.55.
                addlevel = (scientistsInScience[i] * (ScientistsMulti + ScientistsMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Science]))) / Mathf.Pow(2, level);
                // With 1000 scientists at level 1, the passes add 1 (5.5 capped), 1 (2.75 capped),
                // 1 (1.375 capped), then 0.6875, ending at 4.6875.
                if (addlevel > 1)
                {
                    addlevel = 1;
                    show = true;
                }

                // A discovery message is due when the integer level changes, even without hitting
                // the cap.
                if (Mathf.FloorToInt(ScienceLevel[i]) != Mathf.FloorToInt(ScienceLevel[i] + addlevel))
                {
                    show = true;
                }

                ScienceLevel[i] += addlevel;
            } while (addlevel >= 1);
            if (show)
            {
                ScienceEnum enums = (ScienceEnum)i;
                AddMessageText("Your scientists have made a discovery. " + enums.ToString() + " is now increased to level " + Mathf.FloorToInt(ScienceLevel[i]), Color.black);
            }
            // Only fields below 10 clear the flag, so the achievement needs all seven at 10 or
            // above.
            if (ScienceLevel[i] < 10f)
            {
                AllScienceDone = false;
            }
        }
        if(AllScienceDone)
        SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.knowledgeispower");

        
        //ARMY Colculate relationship first

        GoldSub = GoldSubArmy;
        // If upkeep exceeds the treasury the army is cleared and nothing is paid; otherwise it is
        // paid and the remaining gold is checked for next turn.
        GoldDiff = GoldAdd - GoldSub;
        if (GoldSub > Gold)
        {
            Soldiers = 0;
            AddMessageText("Your empire has run out of gold. Your army has deserted.", Color.red);
        }
        else
        {
            Gold -= GoldSub;
            if (GoldSub > Gold)
            {
                AddMessageText("You do not have sufficient amounts of gold. Remedy this! Otherwise, next year, your army will desert.", Color.red);
            }
            else

            if (GoldDiff < 0)
            {
                AddMessageText("You gold reserves are depleting. An army will not fight without gold. An empire will not exist with no army.", Color.yellow);
            }
        }

        // Gold cap: base plus, per city, GoldLimit raised by 10% per integer tax level. For
        // example 1 city at level 1.x gives 100000 + 1100 = 101100. The clamp also lifts any
        // negative stock to 0.
        float Limit = (BaseGoldLimit + Cities * (GoldLimit + GoldLimit * 0.1f * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Taxes])));
        if (Gold > Limit)
        {
            AddMessageText("You have reached the limit of the treasury, you can not collect more gold from taxes.", Color.yellow);
        }
        // The food and mineral caps follow the same pattern, using the food and mining levels.
        Gold = Mathf.Clamp(Gold, 0, Mathf.FloorToInt(Limit));
        Limit = (BaseFoodLimit + Cities * (FoodLimit + FoodLimit * 0.1f * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Food])));
        if (Food > Limit)
        {
            AddMessageText("You do not have enough space to store food, expand your empire, or have your scientists invent better storages.", Color.yellow);
        }
        Food = Mathf.Clamp(Food, 0, Mathf.FloorToInt(Limit));
        Limit = (BaseMineralsLimit + Cities * (MineralsLimit + MineralsLimit * 0.1f * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Minig])));
        if (Minerals > Limit)
        {
            AddMessageText("You do not have enough space to store minerals, expand your empire, or have your scientists invent better storages.", Color.yellow);
        }
        Minerals = Mathf.Clamp(Minerals, 0, Mathf.FloorToInt(Limit));

        // Idle people left at the end of the turn become farmers, so a turn always ends with no
        // idle people.
        Farmers += Unemployed;
        Unemployed = 0;
        Save();
        #endregion
    }

    /// <summary>
    /// Same formulas as NextTurnCalculate, but stock and workers are not touched. Update runs it
    /// every frame so the shown Add, Sub and Diff figures follow the player's reassignments.
    /// </summary>
    public void DiffCalculate()
    {
        int averageTax = Mathf.FloorToInt(Population / 10f);
        GoldAdd = Mathf.FloorToInt(averageTax * (GoldMulti + GoldMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Taxes] - 1)) / 10);
        FoodAdd = (int)(Farmers * (FarmersMulti + FarmersMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Food] - 1)));
        MineralsAdd = (int)(Miners * (MinersMulti + MinersMultiLevel * Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Minig] - 1)));
        FoodSub = FoodCostMulti * (Unemployed + Farmers + MinersFoodCostMulti * Miners + Scientists);
        FoodDiff = FoodAdd - (FoodSub + FoodSubArmy);

        MineralsSub = Scientists * ScientistsCostMulti;
        MinerslsDiff = MineralsAdd - MineralsSub;

        GoldSub = GoldSubArmy;
        GoldDiff = GoldAdd - GoldSub;
    }

    /// <summary>
    /// value true records a win and marks the province held; false records a loss and clears it.
    /// Either way, raid pressure is reset and victory or loss is checked, which ends the game if
    /// province 0 was lost.
    /// </summary>
    public void ConquerProvince(int id, bool value = true)
    {
        
            // The index is 0 for a win and 1 for a loss.
            BattleWinLost[value ? 0 : 1]++;
        ConqueredProvincesId[id] = value;
        enemyRide = false;
        enemyRideChance = 0;
        CheckVictoryCondition();
    }

    public void SetEnemyPreset(int id, int value = 0)
    {
        EnemyPresetId[id] = value;
    }
    

    /// <summary>
    /// Adds the gold set aside in WonderSpend to the wonder, scaled by the integer Wonder level (at
    /// least 1). For example 5000 at level 2.4 adds 10000. The spend is then cleared and the game
    /// saved before the cultural-victory check.
    /// </summary>
    public void BuildWonder()
    {
        int multiplier = Mathf.FloorToInt(ScienceLevel[(int)ScienceEnum.Wonder]);
        if (multiplier <= 0) multiplier = 1;
        WonderProgress += WonderSpend * multiplier;
        WonderSpend = 0;
        Save();
        CheckVictoryCondition();
    }


    ///
    /// СОХРАНЕНИЕ
    /// 

    public int SaveId;
    /// <summary>
    /// Copies the persisted fields into a SaveData and writes it with BinaryFormatter to a per-slot
    /// file named by SaveId. FileMode.Create replaces any earlier save in that slot.
    /// </summary>
    public void Save()
    { 
        SaveData saveData = new SaveData();
        saveData.turnNumber = TurnNumber;
        saveData.playerRace = (int)playerRace;
        saveData.Gold = Gold;
        saveData.Food = Food;
        saveData.Minerals = Minerals;
        saveData.Farmers = Farmers;
        saveData.Miners = Miners;
        saveData.Unemployed = Unemployed;
        saveData.ScientistsUnemployed = ScientistsUnemployed;

        // These arrays are handed over as references, and serialization writes their current
        // contents.
        saveData.ScienceLevel = ScienceLevel;
        saveData.scientistsInScience = scientistsInScience;
        saveData.Army = Army;

        saveData.WonderProgress = WonderProgress;
        saveData.ConqueredProvincesId = ConqueredProvincesId;
        saveData.EnemyPresetId = EnemyPresetId;
        saveData.BattleWinLost = BattleWinLost;
        saveData.difficult = (int)difficult;
        saveData.mesagesInt = textInfo;
        saveData.mesagesText = gameTextValue;
        saveData.provincesRaces = ProvincesRaces;
        saveData.enemyRideChance = enemyRideChance;
        saveData.enemyRideProvinceId = currentFigureId;
        // The slot number in the file name is the only difference between save slots.
        Stream stream = File.Open(Application.persistentDataPath + "/EmpireManager"+ SaveId+".txt", FileMode.Create);
        if (stream != null)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveData.VersionDeserializationBinder();
            Debug.Log("Writing Information");
            bf.Serialize(stream, saveData);
            stream.Close();
        }
    }
    /// <summary>
    /// Reads the slot's file back into the fields. FileMode.Open throws if the file does not exist.
    /// Fields that SaveData does not hold, such as WonderSpend, the ads counters and the raid path,
    /// keep their current values.
    /// </summary>
    public void Load(int saveId)
    {
        SaveId = saveId;
        SaveData saveData = new SaveData();
        Stream stream = File.Open(Application.persistentDataPath + "/EmpireManager" + SaveId + ".txt", FileMode.Open);
        if (stream != null)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveData.VersionDeserializationBinder();
            Debug.Log("Reading Data");
            try
            {
                saveData = (SaveData)bf.Deserialize(stream);
            }
            finally
            {
                stream.Close();
            }
            // Assigned only after a successful read; an exception in Deserialize leaves every
            // field unchanged, after the finally block has closed the stream.
            TurnNumber = saveData.turnNumber;
            playerRace = (ArmySettings.Race)saveData.playerRace;
            Gold = saveData.Gold;
            Food = saveData.Food;
            Minerals = saveData.Minerals;
            Farmers = saveData.Farmers;
            Miners = saveData.Miners;
            Unemployed = saveData.Unemployed;
            ScientistsUnemployed = saveData.ScientistsUnemployed;
            // The arrays are replaced by the deserialized ones rather than filled in place.
            ScienceLevel = saveData.ScienceLevel;
            scientistsInScience = saveData.scientistsInScience;
            Army = saveData.Army;
            WonderProgress = saveData.WonderProgress;
            ConqueredProvincesId = saveData.ConqueredProvincesId;
            EnemyPresetId = saveData.EnemyPresetId;
            BattleWinLost = saveData.BattleWinLost;
            difficult = (Diffucult)saveData.difficult;
            textInfo = saveData.mesagesInt;
            gameTextValue = saveData.mesagesText;
            ProvincesRaces = saveData.provincesRaces;
            enemyRideChance = saveData.enemyRideChance;
            currentFigureId = saveData.enemyRideProvinceId;
        }
    }
    /// <summary>
    /// Records a province's race and saves at once.
    /// </summary>
    public void SetProvinceRace(int provinceId, ArmySettings.Race race)
    {
        // Offset by one so that 0 stays free to mean no race.
        ProvincesRaces[provinceId] = (int)race + 1;
        Save();
    }
    /// <summary>
    /// НОВОЕ
    /// </summary>
    
    public void NewGameValues()
    {
        // Clears the log and raid state, then sets starting stock by difficulty: less stock and
        // fewer farmers on harder levels, with unknown values using the Normal figures.
        gameTextValue = string.Empty;
        textInfo=0;
        attackInTurn = true;
        lastConquer = 1;
        TurnNumber = -1;
        enemyRideChance = 0;
        AttackedProvinceId = -1;

        switch (difficult)
        {
            case Diffucult.VeryEasy:
                Gold = 20000;
                Food = 20000;
                Minerals = 10000;
                Farmers = 1000;


                break;
            case Diffucult.Easy:
                Gold = 15000;
                Food = 15000;
                Minerals = 8000;
                Farmers = 900;

                break;
            case Diffucult.Normal:
                Gold = 10000;
                Food = 10000;
                Minerals = 6000;
                Farmers = 800;

                break;
            case Diffucult.Hard:
                Gold = 6000;
                Food = 6000;
                Minerals = 4000;
                Farmers = 700;

                break;
            case Diffucult.Ranking:
                Gold = 3000;
                Food = 3000;
                Minerals = 2000;
                Farmers = 600;

                break;
            default:
                Gold = 10000;
                Food = 10000;
                Minerals = 6000;
                Farmers = 800;

                break;
        }
        // The arrays must already be allocated, as Awake does, because they are reset in place.
        Miners = 0;
        ScientistsUnemployed = 0;
        Unemployed = 0;

        WonderProgress = 0;
        for (int i = 0; i < Army.Length; i++) Army[i] = 0;
        for (int i = 0; i < ScienceLevel.Length; i++) ScienceLevel[i] = 1;
        for (int i = 0; i < scientistsInScience.Length; i++) scientistsInScience[i] = 0;

        for (int i = 0; i < ConqueredProvincesId.Length; i++)
        {
            ConqueredProvincesId[i] = false;
        }
        // The home province is the only one held at the start.
        ConqueredProvincesId[0] = true;

        for (int i = 0; i < EnemyPresetId.Length; i++)
        {
            EnemyPresetId[i] = 0;
        }
        for (int i = 0; i < ProvincesRaces.Length; i++) ProvincesRaces[i] = 0;

        // Race bonuses raise particular science levels; the other races start with every field at
        // 1.
        if (playerRace == ArmySettings.Race.Egiptians)
        {
            ScienceLevel[(int)ScienceEnum.Food] = 3;
            ScienceLevel[(int)ScienceEnum.Science] = 4;
            ScienceLevel[(int)ScienceEnum.Wonder] = 2;
         
        }else if(playerRace == ArmySettings.Race.Romans)
        {
            ScienceLevel[(int)ScienceEnum.Weapon] = 4;
            ScienceLevel[(int)ScienceEnum.Taxes] = 3;
            ScienceLevel[(int)ScienceEnum.Science] = 2;
           
        }else if(playerRace == ArmySettings.Race.Gauls)
        {
            ScienceLevel[(int)ScienceEnum.Minig] = 4;
            ScienceLevel[(int)ScienceEnum.Population] = 3;
            ScienceLevel[(int)ScienceEnum.Weapon] = 2;
        }

        BattleWinLost[0] = 0;
        BattleWinLost[1] = 0;

        // Also resets lastConquer to 0 and saves, so starting a new game overwrites the current
        // slot's file.
        CancelEnemyRide();
    }

    /// <summary>
    /// Returns true when the game has ended, after saving and switching to MainMenu if another
    /// scene is active. Winning needs either a full wonder or both territorial conditions. Losing
    /// needs the home province to be gone or the population to be zero.
    /// </summary>
    public bool CheckVictoryCondition()
    {
        bool allconquired = true;
        // Territorial victory needs every one of provinces 0 to 29.
        for (int i = 0; i < 30; i++)
        {
            if (!ConqueredProvincesId[i])
            {
                allconquired = false;
                break;
            }
        }

        // At least two of provinces 50, 51 and 52 must also be held.
        int rimClaimed=0;
        if (ConqueredProvincesId[50]) rimClaimed++;
        if (ConqueredProvincesId[51]) rimClaimed++;
        if (ConqueredProvincesId[52]) rimClaimed++;
        if (rimClaimed < 2) allconquired = false;

        //Situation when player won
        if (allconquired || WonderProgress>=WonderMax)
        {
            // Achievements are granted for the player's race and for each victory type met; both
            // types can be granted in the same call.
            if (playerRace == ArmySettings.Race.Gauls)
            { SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.vikingdominion"); }
            if (playerRace == ArmySettings.Race.Egiptians)
            { SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.egyptiandominion"); }
            if (playerRace == ArmySettings.Race.Romans)
            { SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.romandominion"); }
            if (WonderProgress >= WonderMax)
            { SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.culturalvictory"); }
            if (allconquired)
            { SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.territorialvictory"); }
            Save();
            
            if (!SceneManager.GetActiveScene().name.Equals("MainMenu"))
            {
                SceneManager.LoadScene("MainMenu");
            }
            return true;
        }
        // Checked only when there is no win, so a win takes precedence over a loss.
        if (!ConqueredProvincesId[0] || Population == 0)
        {
            Save();
            if (!SceneManager.GetActiveScene().name.Equals("MainMenu"))
            {
                SceneManager.LoadScene("MainMenu");
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts an enemy raid: pressure and counters are reset, enemyRide is set, the game is saved,
    /// and the map scene is opened if needed.
    /// </summary>
    public void LaunchEnemyRide()
    {
        enemyRideChance = 0;
        lastConquer = 0;
        enemyRide = true;
        currentFigureId = -1;
        Save();
        if (!SceneManager.GetActiveScene().name.Equals("MapScene"))
        {
            SceneManager.LoadScene("MapScene");

        }
    }
    /// <summary>
    /// Ends any raid and clears its path and counters, then saves.
    /// </summary>
    public void CancelEnemyRide()
    {
        currentFigureId = -1;
        attackFigureStep = 0;
        if (attackFigurePathID != null && attackFigurePathID.Count > 0)
        {
            attackFigurePathID.Clear();
        }
        // The path list is dropped entirely, so code that reads attackFigurePathID must handle
        // null.
        attackFigurePathID = null;
        enemyRideChance = 0;
        lastConquer = 0;
        enemyRide = false;
        Save();
    }
    /// <summary>
    /// Called once per turn from NextTurnCalculate; it raises raid pressure after a quiet period
    /// and refreshes the attack-chance label.
    /// </summary>
    public void EnemyRide()
    {
        // Counts provinces directly rather than through Cities; both count true flags in
        // ConqueredProvincesId.
        lastConquer++;
        int conquered = 0;
        for (int i = 0; i < ConqueredProvincesId.Length; i++)
        {
            if (ConqueredProvincesId[i]) conquered++;
        }
        // The quiet period shrinks as more provinces are held, but never below 2 turns. For
        // example, with 4 provinces held, pressure starts rising once lastConquer exceeds 10, by
        // 0.05 each turn, and the map scene is loaded.
        if (lastConquer > Math.Max(14-conquered, 2))
        {
            enemyRideChance +=0.05f;
            AddMessageText("Our diplomats observed enemy troops at our borders. The threat of war increases by 10%. It would be wise to gather an army or raise money for a bribe."
                , Color.yellow);
            if (!SceneManager.GetActiveScene().name.Equals("MapScene"))
            {
                SceneManager.LoadScene("MapScene");

            }
        }
        if (lastConquer > Math.Max(15-conquered, 3))
        {
            UnityEngine.Random.seed = Mathf.FloorToInt(Time.time);
            float test = UnityEngine.Random.Range(0.00001f, 100f);
            Debug.Log("Rand :"+test+"  Chance:"+ enemyRideChance);
        }
        // With more than 14 provinces held, the chance is set to 0.001 and overrides this turn's
        // increase.
        if(14 - conquered < 0)
        {
            enemyRideChance = 0.001f;

        }

        //Show attack chance
        GameObject reference = GameObject.FindGameObjectWithTag("AttackLabel");
        // The label exists only in some scenes, so both lookups are checked.
        if (reference) // exists?
        {
            EnemyAttackChance reference_script = reference.GetComponent<EnemyAttackChance>();
            if (reference_script) // exists?
            {
                reference_script.ChangeValue();
            }
        }

    }
    /// <summary>
    /// Current raid pressure, as raised by EnemyRide and reset by conquests and raids.
    /// </summary>
    public float EnemyRideChance()
    {
        return enemyRideChance;
    }

    /// <summary>
    /// Called once from Awake of the first instance.
    /// </summary>
    private  void CreateGameCenter()
    {

        SA_Singleton<UM_GameServiceManager>.Instance.Connect();
    }
    /// <summary>
    /// The submitted score is the current turn number.
    /// </summary>
    public void PostLeaderBord()
    {
        SA_Singleton<UM_GameServiceManager>.Instance.SubmitScore("emg.leaderboard", TurnNumber);
    }

    /// <summary>
    /// Saves whenever the component is disabled, which includes when the object is destroyed.
    /// </summary>
    void OnDisable()
    {
        Save();
    }
    #endregion
}
