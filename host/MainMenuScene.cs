using UnityEngine;

// The main menu scene: the services that outlive scenes (their copies destroy themselves when it is loaded again)
// and the menus MainMenuScript switches between.
public static class MainMenuScene
{
    static GameObject gamePrefab; // kept across loads, made again after EngineHost.Reset

    public static void Build()
    {
        GameObject waiting = Services();
        GameObject cam = global::Build.Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();

        MainMenuScript menu = global::Build.Add<MainMenuScript>("MainMenuScript");
        if (!gamePrefab) gamePrefab = EngineHost.Prefab("Game_Resources", root => root.AddComponent<Game_Resources>());
        menu.gamePrefab = gamePrefab;
        menu.waitingScreen = waiting;
        Transform ui = global::Build.Obj("UI Root").transform;

        Transform m = Panel("MainMenu", ui, out menu.mainMenu);
        Button("Play", m, menu.LoadGameClick);
        Button("Credits", m, menu.CreditsClick);
        Button("Help", m, menu.HowToClick);
        Button("Quit", m, menu.QuitClick);
        menu.SoundON = Button("SoundOn", m, menu.sounds);
        menu.SoundOff = Button("SoundOff", m, menu.sounds);
        Button("Trophies", m, menu.TrophyShowClick);
        Button("Leaderboard", m, menu.LeaderbordsClick);
        menu.ButtonRestore = Button("Restore", m, menu.RestorePurchaseClick);
        Button("Facebook", m, menu.OpenFaceBook);
        Button("Twitter", m, menu.OpenTweet);
        GameObject language = global::Build.Obj("Language", m);
        language.AddComponent<UIPopupList>();
        language.AddComponent<LanguageSelection>();

        Transform load = Panel("LoadMenu", ui, out menu.LoadMenu);
        for (int id = 1; id <= 3; id++) Slot(id, load, menu);
        Button("LoadBack", load, menu.BackClick);

        Transform n = Panel("NewGameMenu", ui, out menu.newGameMenu);
        menu.NoAdsRaceSelect = Button("NoAdsRace", n, menu.OnNoAdsRaceSelect);
        Button("NewBack", n, menu.LoadGameMenu);
        GameObject dim = global::Build.Obj("Dim", n);
        Transform difficulty = global::Build.Obj("DifficultyChoice", n).transform;
        MainMenuChooseRace first = null;
        foreach (ArmySettings.Race race in new[] { ArmySettings.Race.Romans, ArmySettings.Race.Gauls, ArmySettings.Race.Egiptians })
        {
            MainMenuChooseRace card = RaceCard(race, n, menu, difficulty.gameObject, dim);
            if (first == null) first = card;
        }
        // Choosing a difficulty also closes the choice.
        EventDelegate.Callback[] levels = { menu.VeryEasy, menu.Easy, menu.Normal, menu.Hard, menu.VeryHard };
        foreach (EventDelegate.Callback level in levels)
            EventDelegate.Add(global::Build.Button(level.Method.Name, difficulty, level).onClick, first.HideDifficult);

        Transform credits = Panel("CreditsMenu", ui, out menu.creditsMenu);
        global::Build.Label("Text", credits, "Credits: the game's authors.");
        Button("CreditsBack", credits, menu.BackClick);

        Transform tutorial = Tutorial();
        Transform help = Panel("HelpMenu", ui, out menu.helpMenu);
        global::Build.Label("Text", help, "Conquer the provinces on the map, run your capital and win the battles.");
        Button("Tutorial", help, tutorial.GetComponent<GameToutorial>().OnHelpClik);
        Button("HelpBack", help, menu.BackClick);

        Transform quit = Panel("QuitMenu", ui, out menu.QuitMenu);
        global::Build.Label("Text", quit, "Quit the game?");
        Button("QuitYes", quit, menu.ExitGame);
        Button("QuitNo", quit, menu.BackClick);

        Transform ads = Panel("AdsMenu", ui, out menu.AdsMenu);
        global::Build.Label("Text", ads, "Watch an ad or buy No Ads.");
        Button("WatchAd", ads, menu.onShowAdsClick);
        Button("BuyNoAds", ads, menu.onNoAdsClick);
        Button("AdsBack", ads, menu.BackClick);

        Victory(ui, menu);
    }

    // Kept across scenes by their own Awake (DontDestroyOnLoad); a later copy destroys its GameObject.
    static GameObject Services()
    {
        global::Build.Add<AdsManager>("AdsManager");
        global::Build.Add<UnityAds>("UnityAds");
        global::Build.Add<GoogleAds>("GoogleAds");
        GameObject sound = global::Build.Obj("BG_Sound");
        sound.AddComponent<AudioSource>();
        BG_Sound bg = sound.AddComponent<BG_Sound>();
        bg.tlo = global::Build.Silence();
        bg.walka = global::Build.Silence();
        global::Build.Add<HardwareButtonService>("HardwareButtonService", sound.transform);
        LocalizationManager localization = global::Build.Add<LocalizationManager>("LocalizationManager");
        localization.languagesFile = Resources.Load("Localization") as TextAsset;
        localization.currentLanguage = LocalizationManager.Languages.English;
        global::Build.Add<FlurryLogic>("FlurryLogic");

        // The popups ride on IAPurchase's kept object; active until MainMenuScript.Start hides them (Instance finds active ones).
        Transform iap = global::Build.Add<IAPurchase>("IAPurchase").transform;
        NoAdsMenu noAds = global::Build.Add<NoAdsMenu>("NoAdsMenu", iap);
        global::Build.Label("Text", noAds.transform, "Watch an ad for a break from ads, or buy No Ads.");
        Button("NoAdsWatch", noAds.transform, noAds.OnWatchAddClick);
        Button("NoAdsBuy", noAds.transform, noAds.OnNoAdsClick);
        Button("NoAdsClose", noAds.transform, noAds.OnCloseClick);
        NoInternetMenu noInternet = global::Build.Add<NoInternetMenu>("NoInternetMenu", iap);
        global::Build.Label("Text", noInternet.transform, "No internet connection.");
        Button("NoInternetClose", noInternet.transform, noInternet.OnCloseClick);
        GameObject waiting = global::Build.Obj("WaitingScreen", iap);
        waiting.AddComponent<WaitingScreen>();
        global::Build.Label("Text", waiting.transform, "Please wait...");
        return waiting;
    }

    static Transform Tutorial()
    {
        GameToutorial tutorial = global::Build.Add<GameToutorial>("GameToutorial");
        Transform main = global::Build.Obj("MainTutorial", tutorial.transform).transform;
        tutorial.MainToutorial = main.gameObject;
        global::Build.Label("Text", main, "Tutorial: Play opens the saves; pick an empty slot, a race and a difficulty to start.");
        Button("TutorialClose", main, tutorial.OnBackButtonClick);
        return tutorial.transform;
    }

    static void Slot(int id, Transform parent, MainMenuScript menu)
    {
        SaveElement save = global::Build.Add<SaveElement>("Save" + id, parent);
        save.saveId = id;
        save.mainScript = menu;
        Transform empty = Panel("Empty" + id, save.transform, out save.emptyElement);
        Button("New" + id, empty, save.CreateSaveClick);
        Transform filled = Panel("Saved" + id, save.transform, out save.filedElement);
        save.turnLabel = global::Build.Label("Turn", filled);
        save.landsLabel = global::Build.Label("Lands", filled);
        save.diffLabel = global::Build.Label("Difficulty", filled);
        Button("Load" + id, filled, save.LoadGameClick);
        Button("Delete" + id, filled, save.showDeleteSaveClick);
        save.generalFace = new[] { Face(filled), Face(empty) };
        Transform confirm = Panel("ConfirmDelete" + id, save.transform, out save.deleteElement);
        global::Build.Label("Text", confirm, "Delete this save?");
        Button("Yes" + id, confirm, save.deleteSaveClick);
        Button("No" + id, confirm, save.hideDeleteSaveClick);
    }

    // A general's portrait, one sprite name per race (ArmySettings.Race order).
    static CustomRaceSprite Face(Transform parent)
    {
        CustomRaceSprite face = global::Build.Add<UISprite>("General", parent).gameObject.AddComponent<CustomRaceSprite>();
        face.manualSet = true;
        string[] names = CustomRaceSprite.portraitNames;
        face.spriteNameRace = new[] { names[3], names[7], names[11] };
        return face;
    }

    static MainMenuChooseRace RaceCard(ArmySettings.Race race, Transform parent, MainMenuScript menu, GameObject difficulty, GameObject dim)
    {
        string r = race.ToString();
        MainMenuChooseRace card = global::Build.Add<MainMenuChooseRace>(r + "Race", parent);
        card.race = race;
        card.mainScipt = menu;
        card.difficultElements = difficulty;
        card.przyciemnienie = dim;
        Button(r, Panel(r + "Card", card.transform, out card.normalElements), card.ShowSelect);
        Transform select = Panel(r + "Selected", card.transform, out card.selectElements);
        card.difftext = global::Build.Label("Difficulty", select);
        Button(r + "Difficulty", select, card.ShowDifficult);
        Button(r + "Start", select, card.startClick);
        Button(r + "Cancel", select, card.HideSelect);
        card.videoReward = Button(r + "Video", card.transform, card.OnClickkVideo);
        return card;
    }

    static void Victory(Transform ui, MainMenuScript menu)
    {
        Transform v = Panel("VictoryMenu", ui, out menu.victoryMenu);
        menu.victoryMenu.SetActive(false); // VictoryLogic.Start runs when MainMenuScript.Start opens it
        VictoryLogic victory = v.gameObject.AddComponent<VictoryLogic>();
        victory.sound = v.gameObject.AddComponent<AudioSource>();
        victory.win = global::Build.Silence();
        victory.lost = global::Build.Silence();
        victory.WIN = global::Build.Label("Won", v, "Victory!").gameObject;
        victory.LOST = global::Build.Label("Lost", v, "Defeat").gameObject;
        victory.turn = global::Build.Label("Turn", v);
        victory.difficult = global::Build.Label("Difficulty", v);
        victory.population = global::Build.Label("Population", v);
        victory.lands = global::Build.Label("Lands", v);
        victory.food = global::Build.Label("Food", v);
        victory.minerals = global::Build.Label("Minerals", v);
        victory.gold = global::Build.Label("Gold", v);
        victory.battleWon = global::Build.Label("BattlesWon", v);
        victory.battleLost = global::Build.Label("BattlesLost", v);
        victory.soldier = global::Build.Label("Soldiers", v);
        victory.archer = global::Build.Label("Archers", v);
        victory.horseman = global::Build.Label("Horsemen", v);
        victory.scientists = global::Build.Label("Scientists", v);
        victory.scienceLevel = new UILabel[7];
        for (int i = 0; i < 7; i++) victory.scienceLevel[i] = global::Build.Label("Level" + (Game_Resources.ScienceEnum)i, v);
        victory.wonder = global::Build.Label("Wonder", v);
        Button("VictoryBack", v, menu.BackClick);
    }

    static Transform Panel(string name, Transform parent, out GameObject panel)
    {
        panel = global::Build.Obj(name, parent);
        return panel.transform;
    }

    static GameObject Button(string name, Transform parent, EventDelegate.Callback onClick)
    {
        return global::Build.Button(name, parent, onClick).gameObject;
    }
}
