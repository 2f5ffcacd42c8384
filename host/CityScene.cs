/*
 * Builds the capital's scene in code through the Build helpers (aliased B) when the host loads
 * CityScene. It makes a top bar of resource labels, five tab screens of which the tab buttons
 * leave one active, a back button and a tutorial layer. Each value label and +/- row is handed the
 * Game_Resources.GetValueEnum (aliased V) it shows, plus its cost enums and multipliers. Only
 * fields and callbacks are wired here, and the screens array must be filled before the rows are
 * built into it. The object names are the handles the text host's click and hold commands look up.
 */
using UnityEngine;
using B = global::Build;
using V = Game_Resources.GetValueEnum;

// The capital: resource bar, tabs (summary, jobs and army, science, horse race, wonder), the back button,
// and the tutorial overlays of each tab. The back-key service comes from the main menu (kept under BG_Sound).
public static class CityScene
{
    /// <summary>
    /// Each tab name also prefixes its screen ("SummaryScreen"), its help panel and its help text
    /// key. The index order is what screens[0..4] and the tutorial assignments at the end rely on.
    /// </summary>
    static readonly string[] Tabs = { "Summary", "Manage", "Science", "Horses", "Wonder" };

    public static void Build()
    {
        Transform top = B.Obj("Resources").transform;
        // Top-bar counters use Fill's defaults, so they are neither signed nor marked as costs.
        Fill("Gold", top, V.Gold); Fill("Food", top, V.Food); Fill("Minerals", top, V.Minerals);
        Fill("People", top, V.Population); Fill("Turn", top, V.TurnNumber);

        // a screen per tab, the summary shown first; the tab buttons play NGUI's toggled objects
        GameObject[] screens = new GameObject[Tabs.Length];
        Transform tabs = B.Obj("Tabs").transform;
        for (int i = 0; i < Tabs.Length; i++)
        {
            GameObject screen = screens[i] = B.Obj(Tabs[i] + "Screen", null, i == 0);
            // Each closure captures its own screen, declared inside the loop, plus the shared
            // array. Pressing tab 2 activates screens[2] and deactivates the other four. The array
            // is fully populated before any click can fire.
            B.Button(Tabs[i], tabs, () => { foreach (GameObject s in screens) s.SetActive(s == screen); });
        }

        Transform sum = screens[0].transform;
        // Each resource gets an income line (signed), an outgoing line (a cost) and a balance line
        // (signed). Fill turns signed into the label's color flag and cost into its showNegative
        // flag.
        Fill("GoldIncome", sum, V.GoldAdd, true); Fill("GoldUpkeep", sum, V.GoldSub, false, true);
        Fill("GoldBalance", sum, V.GoldDiff, true);
        Fill("FoodHarvest", sum, V.FoodAdd, true); Fill("FoodEaten", sum, V.FoodSubTotal, false, true);
        Fill("FoodBalance", sum, V.FoodDiff, true);
        Fill("MineralsMined", sum, V.MineralsAdd, true); Fill("ScientistsPay", sum, V.MineralsSub, false, true);
        Fill("MineralsBalance", sum, V.MinerslsDiff, true);
        Fill("Farmers", sum, V.Farmers); Fill("Miners", sum, V.Miners); Fill("Scientists", sum, V.Scientists);
        Fill("Soldiers", sum, V.Soldiers); Fill("Cities", sum, V.Cities); Fill("Growth", sum, V.UnemployedAdd);
        Fill("PeopleLimit", sum, V.UnemployedAddLimit);
        // Two ratio labels compare population with its limit and food needed with food in stock,
        // using the green and red set in Res.
        Res("PeopleOverLimit", sum, V.Population, V.UnemployedAddLimit);
        Res("FoodNeededOverStock", sum, V.FoodSubTotal, V.Food);

        // jobs take people from the farmers; the army costs gold, minerals and people
        Transform man = screens[1].transform;
        Fill("FreeFarmers", man, V.Farmers);
        // In the Miners and Scientists rows, one farmer is the cost per step in both directions
        // (buy and sell multipliers 1), and the row's total value is Population.
        foreach (V job in new[] { V.Miners, V.Scientists })
        {
            CitySceneAddSubSlider s = B.Add<CitySceneAddSubSlider>(job + "Job", man);
            Row(s, job.ToString(), s.AddPresed, s.SubPresed, job, V.Population, new[] { V.Farmers }, new[] { 1f }, new[] { 1f });
        }
        string[] units = { "Footman", "Archer", "Horseman" };
        for (int i = 0; i < units.Length; i++)
        {
            CitySceneArmyItem a = B.Add<CitySceneArmyItem>(units[i] + "Unit", man);
            // The loop index doubles as the ArmyType value, so units must stay in the enum's
            // order.
            a.armyEnum = (ArmySettings.ArmyType)i;
            a.spriteSoldier = Sprite(units[i] + "Portrait", a.transform);
            // The cost arrays line up with costs: at i = 0 (Footman) 1000 gold, 500 minerals and
            // 100 farmers; at i = 2 (Horseman) 3000 gold, 1500 minerals and 100 farmers. The sell
            // array is 0 for gold and minerals and 100 for farmers.
            Row(a, units[i], a.AddPresed, a.SubPresed, V.Soldiers, V.Soldiers, new[] { V.Gold, V.Minerals, V.Farmers },
                new[] { 1000f * (i + 1), 500f * (i + 1), 100f }, new[] { 0f, 0f, 100f });
            // The three cost labels follow the same gold, minerals, people order as the costs
            // array.
            a.CostLabel = new[] { B.Label(units[i] + "GoldCost", a.transform), B.Label(units[i] + "MineralsCost", a.transform),
                B.Label(units[i] + "PeopleCost", a.transform) };
        }
        Fill("Soldiers", man, V.Soldiers);
        // liveEnumUpdate is set only on this bar; the bars built through Row keep its default.
        Bar("ArmyOfTen", man).liveEnumUpdate = true;
        Fill("ArmyGoldUpkeep", man, V.GoldSub, false, true);
        Fill("ArmyFoodUpkeep", man, V.FoodSubArmy, false, true);

        // science: idle scientists go to a field; each field has its info panel
        Transform sci = screens[2].transform;
        Fill("IdleScientists", sci, V.ScientistsUnemployed);
        // Runs over every science field below the MaxSience sentinel, so each enum entry gets a
        // row.
        for (Game_Resources.ScienceEnum f = 0; f < Game_Resources.ScienceEnum.MaxSience; f++)
        {
            CitySceneScienceItem s = B.Add<CitySceneScienceItem>("Research" + f, sci);
            s.scienceEnum = f;
            // The row's main value and its single cost are both ScientistsUnemployed, at
            // multiplier 1. This ties the row to the idle count shown above, while the bar's total
            // is all Scientists.
            Row(s, f.ToString(), s.AddPresed, s.SubPresed, V.ScientistsUnemployed, V.Scientists,
                new[] { V.ScientistsUnemployed }, new[] { 1f }, new[] { 1f });
            s.progressSlider = B.Add<UISlider>(f + "Progress", s.transform);
            s.levelLabel = B.Label(f + "Level", s.transform);
            s.progressLabel = B.Label(f + "PerTurn", s.transform);
            B.Button(f + "Info", s.transform, s.ShowInfoPresed);
            // The info panel is a child of the row and is shown and hidden by the row's own
            // ShowInfoPresed and CloseInfoPresed.
            s.infoTable = B.Obj(f + "InfoPanel", s.transform);
            B.Text(f + "InfoText", s.infoTable.transform, "ScienceInfo");
            B.Button(f + "Close", s.infoTable.transform, s.CloseInfoPresed);
        }

        BuildRace(screens[3].transform);

        // the wonder: gold set aside, then built; a finished wonder wins the game
        Transform won = screens[4].transform;
        WonderProgress w = B.Add<WonderProgress>("WonderBuilding", won);
        w.wonder_on = B.Add<UIProgressBar>("WonderBuilt", w.transform);
        w.wonder_off = B.Add<UIProgressBar>("WonderLeft", w.transform);
        w.wonderProgress = B.Label("WonderPercent", w.transform);
        Fill("WonderProgress", won, V.WonderProgress);
        CitySceneAddSubSlider spend = B.Add<CitySceneAddSubSlider>("WonderGold", won);
        // Wonder spending is a row on V.WonderSpend paid from Gold at one to one. Building the
        // wonder is a separate button wired to WonderProgress.
        Row(spend, "Spend", spend.AddPresed, spend.SubPresed, V.WonderSpend, V.WonderSpend, new[] { V.Gold }, new[] { 1f }, new[] { 1f });
        B.Button("BuildWonder", won, w.BuildWonder);

        CitySceneBack back = B.Add<CitySceneBack>("Back");
        // The click is wired by hand, on a UIButton added to the CitySceneBack object itself,
        // rather than through B.Button.
        EventDelegate.Add(back.gameObject.AddComponent<UIButton>().onClick, back.backClickCityScene);

        // tutorial overlays, one per screen, hidden by GameToutorial.Awake
        GameToutorial tut = B.Add<GameToutorial>("Tutorial");
        GameObject[] help = new GameObject[Tabs.Length];
        for (int i = 0; i < Tabs.Length; i++)
        {
            // help[i] matches screens[i] by index, which the ten assignments below depend on.
            help[i] = B.Obj(Tabs[i] + "Help", tut.transform);
            B.Text(Tabs[i] + "HelpText", help[i].transform, Tabs[i] + "Tutorial");
            B.Button(Tabs[i] + "HelpClose", help[i].transform, tut.OnBackButtonClick);
        }
        tut.SummaryScreen = screens[0]; tut.SummaryToutorial = help[0];
        tut.ManageScreen = screens[1]; tut.ManageToutorial = help[1];
        tut.ScienceScreen = screens[2]; tut.ScienceToutorial = help[2];
        tut.GamblingScreen = screens[3]; tut.GamblingToutorial = help[3];
        tut.WondereScreen = screens[4]; tut.WonderToutorial = help[4];
        // The Help button sits among the tab buttons, so it stays reachable whichever screen is
        // active.
        B.Button("Help", tabs, tut.OnHelpClik);
    }

    // four lanes: horses are made before the Gambling object, so their animations wake first
    static void BuildRace(Transform screen)
    {
        // Four parallel arrays indexed by lane. Gambling receives them as they are, so all four
        // must keep the same length.
        GameObject[] horses = new GameObject[4], start = new GameObject[4], finish = new GameObject[4], exit = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Lane i sits at y = -1.5 * i (0, -1.5, -3, -4.5), with its start at x = -6, its
            // finish at 6 and the point after the finish at 9.
            start[i] = Point("Start" + (i + 1), screen, -6, i);
            finish[i] = Point("Finish" + (i + 1), screen, 6, i);
            exit[i] = Point("Exit" + (i + 1), screen, 9, i);
            horses[i] = B.Obj("Horse" + (i + 1), screen);
            horses[i].AddComponent<GamblingFixLayer>();
            // Lanes 1 to 4 get offsets 0, 1, 2, 0 after 3 * Horseman, so lane 4 repeats lane 1's
            // rider animation.
            B.Add<UnitAnimations>("Rider", horses[i].transform).unitAnimName =
                (UnitAnimations.UnitAnimNameEnum)(i % 3 + 3 * (int)ArmySettings.ArmyType.Horseman);
        }
        Gambling g = B.Add<Gambling>("Gambling", screen);
        g.horses = horses; g.start = start; g.finish = finish; g.gotoAfhterFinish = exit;
        g.gameObject.AddComponent<AudioSource>();
        g.wygrana = B.Silence(); g.przegrana = B.Silence(); g.horsewalk = B.Silence();
        g.winMultiplayer = new[] { 3f, 1.5f, 0.5f, 0f };

        g.zaklady = B.Obj("Bets", g.transform);
        g.betsButtons = new UIToggle[4];
        g.signSprites = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            UIToggle t = g.betsButtons[i] = B.Add<UIToggle>("Bet" + (i + 1), g.zaklady.transform);
            // NGUI toggles in group 1 are mutually exclusive, and only the first starts on, so
            // exactly one bet is chosen from the start.
            t.group = 1;
            t.value = i == 0;
            EventDelegate.Add(t.onChange, g.onToggleChange);
            g.signSprites[i] = B.Obj("Picked" + (i + 1), t.transform);
        }
        GamblingHorse bet = B.Add<GamblingHorse>("Stake", g.zaklady.transform);
        // The stake row is bound to GoldGambling and paid from Gold at one to one.
        Row(bet, "Stake", bet.AddPresed, bet.SubPresed, V.GoldGambling, V.GoldGambling, new[] { V.Gold }, new[] { 1f }, new[] { 1f });
        g.horseBets = bet;
        g.buttonStart = B.Button("Race", g.transform, g.StartRace).gameObject;
        g.buttonRestart = B.Button("Again", g.transform, g.restartScene).gameObject;

        g.obstawiles = B.Obj("YourBet", g.transform);
        g.betLabel = B.Label("YourStake", g.obstawiles.transform);
        // Both bet sprites take the per-lane horse names, so they can show any of the four horses.
        g.betFace = Sprite("BetHorse", g.obstawiles.transform, true);
        g.betColor = Sprite("BetColours", g.obstawiles.transform, true);
        g.winLabel2 = B.Text("WonText", g.transform, "YouWon");
        g.winLabel = B.Label("Won", g.transform);

        // each place is captioned with its horse's sprite name, so the printed screen tells who placed where
        g.podium = B.Obj("Podium", g.transform, false);
        // The podium has three places, one fewer than the four horses that run.
        g.podiumPlaces = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            g.podiumPlaces[i] = B.Label("Place" + (i + 1), g.podium.transform).gameObject;
            g.podiumPlaces[i].AddComponent<SpriteCaption>().sprite =
                Sprite("Place" + (i + 1) + "Horse", g.podiumPlaces[i].transform, true).GetComponent<UISprite>();
        }
    }

    class SpriteCaption : MonoBehaviour
    {
        public UISprite sprite;
        /// <summary>
        /// Copies the sprite name after every frame's updates, so the caption follows whatever name
        /// the sprite was given that frame. It reads the UILabel that B.Label put on the same
        /// object.
        /// </summary>
        void LateUpdate() { GetComponent<UILabel>().text = sprite.spriteName; }
    }

    static GameObject Point(string name, Transform parent, float x, int lane)
    {
        GameObject p = B.Obj(name, parent);
        // Sets the world position, not the local one, so the lane layout does not depend on the
        // screen's transform.
        p.transform.position = new Vector3(x, -1.5f * lane, 0);
        return p;
    }

    // a race-coloured UISprite; horses use one sprite name per lane ("horse1".."horse4")
    static CustomRaceSprite Sprite(string name, Transform parent, bool horse = false)
    {
        // Without horse, B.RaceSprite gets no list of names.
        return horse ? B.RaceSprite(name, parent, new[] { "horse1", "horse2", "horse3", "horse4" }, true) : B.RaceSprite(name, parent);
    }

    // a +/- row: value label, the two hold-to-repeat buttons and a two-part bar (army rows have none)
    static void Row(CitySceneAddSubSlider s, string name, EventDelegate.Callback add, EventDelegate.Callback sub,
        V main, V total, V[] costs, float[] buy, float[] sell)
    {
        // The three cost arrays are read side by side, so they must have the same length. The
        // buttons are named Name + "+" and Name + "-", which are the names the hold command
        // targets.
        s.Name = name; s.mainValue = main; s.TotalValueSlider = total;
        s.costValue = costs; s.multiplayerBuy = buy; s.multiplayerSell = sell;
        s.valueLabel = B.Label(name, s.transform);
        s.AddButton = B.Button<UIContinousButton>(name + "+", s.transform, add);
        s.SubButton = B.Button<UIContinousButton>(name + "-", s.transform, sub);
        if (!(s is CitySceneArmyItem)) s.slider = Bar(name + "Bar", s.transform);
    }

    static TwoLineProgress Bar(string name, Transform parent)
    {
        TwoLineProgress t = B.Add<TwoLineProgress>(name, parent);
        t.mainValue = V.Soldiers; t.totalValueSlider = V.Soldiers;
        // The two progress bars are the bar's two parts, named with the suffixes 1 and 2.
        t.progress = new[] { B.Add<UIProgressBar>(name + "1", t.transform), B.Add<UIProgressBar>(name + "2", t.transform) };
        return t;
    }

    static void Fill(string name, Transform parent, V value, bool signed = false, bool cost = false)
    {
        CitySceneFillLabel f = B.Fill(name, parent, value);
        f.color = signed; f.showNegative = cost;
    }

    static void Res(string name, Transform parent, V value, V total)
    {
        // The ratio component is added beside the UILabel that B.Label created on the same object.
        CitySceneFillLabelRes r = B.Label(name, parent).gameObject.AddComponent<CitySceneFillLabelRes>();
        r.value = value; r.totalVal = total;
        r.colorGood = new Color(0, 0.6f, 0); r.colorBad = Color.red;
    }
}
