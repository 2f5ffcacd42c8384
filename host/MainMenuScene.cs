/*
 * Builds the main menu scene in code. The long-lived services come first, then a camera,
 * MainMenuScript and one panel under UI Root for each menu. Panel's out parameter writes each
 * panel's GameObject straight into the matching MainMenuScript field, and buttons call the
 * script's handlers directly, so switching menus is left to the script acting on those fields.
 * Save slots and race cards each get their own component whose fields point back at the script or
 * at shared objects. The waiting screen made with the services is handed to the script.
 */
using UnityEngine;
using B = global::Build;

// The main menu scene: the services that outlive scenes (their copies destroy themselves when it is loaded again)
// and the menus MainMenuScript switches between.
public static class MainMenuScene
{
    public static void Build()
    {
        // Services must run first, because it returns the waiting screen the script receives
        // below.
        GameObject waiting = Services();
        GameObject cam = B.Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();

        MainMenuScript menu = B.Add<MainMenuScript>("MainMenuScript");
        menu.gamePrefab = B.GamePrefab();
        menu.waitingScreen = waiting;
        Transform ui = B.Obj("UI Root").transform;

        // The out argument sets menu.mainMenu as the panel is created, before any click can reach
        // the script.
        Transform m = Panel("MainMenu", ui, out menu.mainMenu);
        Button("Play", m, menu.LoadGameClick);
        Button("Credits", m, menu.CreditsClick);
        Button("Help", m, menu.HowToClick);
        Button("Quit", m, menu.QuitClick);
        // SoundOn and SoundOff both call the same sounds handler, and the script keeps both
        // objects in SoundON and SoundOff.
        menu.SoundON = Button("SoundOn", m, menu.sounds);
        menu.SoundOff = Button("SoundOff", m, menu.sounds);
        Button("Trophies", m, menu.TrophyShowClick);
        Button("Leaderboard", m, menu.LeaderbordsClick);
        menu.ButtonRestore = Button("Restore", m, menu.RestorePurchaseClick);
        Button("Facebook", m, menu.OpenFaceBook);
        Button("Twitter", m, menu.OpenTweet);
        GameObject language = B.Obj("Language", m);
        language.AddComponent<UIPopupList>();
        // The language list needs NGUI's popup list and LanguageSelection on the same object; the
        // host's "click LIST ITEM" command sets its value.
        language.AddComponent<LanguageSelection>();

        Transform load = Panel("LoadMenu", ui, out menu.LoadMenu);
        // Slots are numbered 1 to 3, and each number becomes the slot's saveId and the suffix of
        // its object names (Save1, New1, Load1 and so on).
        for (int id = 1; id <= 3; id++) Slot(id, load, menu);
        Button("LoadBack", load, menu.BackClick);

        Transform n = Panel("NewGameMenu", ui, out menu.newGameMenu);
        menu.NoAdsRaceSelect = Button("NoAdsRace", n, menu.OnNoAdsRaceSelect);
        Button("NewBack", n, menu.LoadGameMenu);
        GameObject dim = B.Obj("Dim", n);
        Transform difficulty = B.Obj("DifficultyChoice", n).transform;
        // first keeps the first card made (Romans), because the difficulty buttons need one card's
        // HideDifficult. All cards share the same difficulty and dim objects.
        MainMenuChooseRace first = null;
        foreach (ArmySettings.Race race in new[] { ArmySettings.Race.Romans, ArmySettings.Race.Gauls, ArmySettings.Race.Egiptians })
        {
            MainMenuChooseRace card = RaceCard(race, n, menu, difficulty.gameObject, dim);
            if (first == null) first = card;
        }
        // Choosing a difficulty also closes the choice.
        EventDelegate.Callback[] levels = { menu.VeryEasy, menu.Easy, menu.Normal, menu.Hard, menu.VeryHard };
        foreach (EventDelegate.Callback level in levels)
            EventDelegate.Add(B.Button(level.Method.Name, difficulty, level).onClick, first.HideDifficult);

        Transform credits = Panel("CreditsMenu", ui, out menu.creditsMenu);
        B.Text("Text", credits, "Credits");
        Button("CreditsBack", credits, menu.BackClick);

        // The tutorial is built before the help panel, because the Tutorial button is wired to its
        // OnHelpClik.
        Transform tutorial = Tutorial();
        Transform help = Panel("HelpMenu", ui, out menu.helpMenu);
        B.Text("Text", help, "HowToPlay");
        Button("Tutorial", help, tutorial.GetComponent<GameToutorial>().OnHelpClik);
        Button("HelpBack", help, menu.BackClick);

        Transform quit = Panel("QuitMenu", ui, out menu.QuitMenu);
        B.Text("Text", quit, "QuitQuestion");
        Button("QuitYes", quit, menu.ExitGame);
        Button("QuitNo", quit, menu.BackClick);

        Transform ads = Panel("AdsMenu", ui, out menu.AdsMenu);
        B.Text("Text", ads, "AdsOffer");
        Button("WatchAd", ads, menu.onShowAdsClick);
        Button("BuyNoAds", ads, menu.onNoAdsClick);
        Button("AdsBack", ads, menu.BackClick);

        Victory(ui, menu);
    }

    // Kept across scenes by their own Awake (DontDestroyOnLoad); a later copy destroys its GameObject.
    static GameObject Services()
    {
        B.Add<AdsManager>("AdsManager");
        B.Add<UnityAds>("UnityAds");
        B.Add<GoogleAds>("GoogleAds");
        GameObject sound = B.Obj("BG_Sound");
        sound.AddComponent<AudioSource>();
        BG_Sound bg = sound.AddComponent<BG_Sound>();
        bg.tlo = B.Silence();
        bg.walka = B.Silence();
        B.Add<HardwareButtonService>("HardwareButtonService", sound.transform);
        LocalizationManager localization = B.Add<LocalizationManager>("LocalizationManager");
        // Resources.Load gives null when no asset named Localization exists, and the as cast gives
        // null when the asset is not a TextAsset.
        localization.languagesFile = Resources.Load("Localization") as TextAsset;
        // English is the starting language.
        localization.currentLanguage = LocalizationManager.Languages.English;
        B.Add<FlurryLogic>("FlurryLogic");

        // The popups ride on IAPurchase's kept object; active until MainMenuScript.Start hides them (Instance finds active ones).
        Transform iap = B.Add<IAPurchase>("IAPurchase").transform;
        NoAdsMenu noAds = B.Add<NoAdsMenu>("NoAdsMenu", iap);
        B.Text("Text", noAds.transform, "NoAdsOffer");
        Button("NoAdsWatch", noAds.transform, noAds.OnWatchAddClick);
        Button("NoAdsBuy", noAds.transform, noAds.OnNoAdsClick);
        Button("NoAdsClose", noAds.transform, noAds.OnCloseClick);
        NoInternetMenu noInternet = B.Add<NoInternetMenu>("NoInternetMenu", iap);
        B.Text("Text", noInternet.transform, "NoInternet");
        Button("NoInternetClose", noInternet.transform, noInternet.OnCloseClick);
        GameObject waiting = B.Obj("WaitingScreen", iap);
        // This waiting screen is the object returned to Build for MainMenuScript.waitingScreen.
        waiting.AddComponent<WaitingScreen>();
        B.Text("Text", waiting.transform, "PleaseWait");
        return waiting;
    }

    static Transform Tutorial()
    {
        // Only the main overlay of this GameToutorial is filled in; the scene-specific overlays
        // stay unset.
        GameToutorial tutorial = B.Add<GameToutorial>("GameToutorial");
        Transform main = B.Obj("MainTutorial", tutorial.transform).transform;
        tutorial.MainToutorial = main.gameObject;
        B.Text("Text", main, "MainTutorial");
        Button("TutorialClose", main, tutorial.OnBackButtonClick);
        return tutorial.transform;
    }

    static void Slot(int id, Transform parent, MainMenuScript menu)
    {
        // Each SaveElement holds three alternative panels (empty, saved and confirm delete) and
        // points back to the menu script.
        SaveElement save = B.Add<SaveElement>("Save" + id, parent);
        save.saveId = id;
        save.mainScript = menu;
        Transform empty = Panel("Empty" + id, save.transform, out save.emptyElement);
        Button("New" + id, empty, save.CreateSaveClick);
        Transform filled = Panel("Saved" + id, save.transform, out save.filedElement);
        save.turnLabel = B.Label("Turn", filled);
        save.landsLabel = B.Label("Lands", filled);
        save.diffLabel = B.Label("Difficulty", filled);
        Button("Load" + id, filled, save.LoadGameClick);
        Button("Delete" + id, filled, save.showDeleteSaveClick);
        // generalFace holds the saved slot's portrait first, then the empty slot's.
        save.generalFace = new[] { Face(filled), Face(empty) };
        Transform confirm = Panel("ConfirmDelete" + id, save.transform, out save.deleteElement);
        B.Text("Text", confirm, "DeleteSave");
        Button("Yes" + id, confirm, save.deleteSaveClick);
        Button("No" + id, confirm, save.hideDeleteSaveClick);
    }

    // A general's portrait, one sprite name per race (ArmySettings.Race order).
    static CustomRaceSprite Face(Transform parent)
    {
        string[] names = CustomRaceSprite.portraitNames;
        // Takes entries 3, 7 and 11 of portraitNames. MapScene reads the same array as t, t + 4
        // and t + 8, so each race's names occupy four consecutive entries and these are the fourth
        // of each.
        return B.RaceSprite("General", parent, new[] { names[3], names[7], names[11] }, true);
    }

    static MainMenuChooseRace RaceCard(ArmySettings.Race race, Transform parent, MainMenuScript menu, GameObject difficulty, GameObject dim)
    {
        string r = race.ToString();
        MainMenuChooseRace card = B.Add<MainMenuChooseRace>(r + "Race", parent);
        card.race = race;
        card.mainScipt = menu;
        card.difficultElements = difficulty;
        card.przyciemnienie = dim;
        // The card's normal panel, stored in normalElements, holds the race button that opens the
        // selection panel.
        Button(r, Panel(r + "Card", card.transform, out card.normalElements), card.ShowSelect);
        Transform select = Panel(r + "Selected", card.transform, out card.selectElements);
        card.difftext = B.Label("Difficulty", select);
        Button(r + "Difficulty", select, card.ShowDifficult);
        Button(r + "Start", select, card.startClick);
        Button(r + "Cancel", select, card.HideSelect);
        // The video button sits on the card itself, outside both the normal and the selected
        // panels.
        card.videoReward = Button(r + "Video", card.transform, card.OnClickkVideo);
        return card;
    }

    static void Victory(Transform ui, MainMenuScript menu)
    {
        Transform v = Panel("VictoryMenu", ui, out menu.victoryMenu);
        menu.victoryMenu.SetActive(false); // VictoryLogic.Start runs when MainMenuScript.Start opens it
        VictoryLogic victory = v.gameObject.AddComponent<VictoryLogic>();
        victory.sound = v.gameObject.AddComponent<AudioSource>();
        victory.win = B.Silence();
        victory.lost = B.Silence();
        victory.WIN = B.Text("Won", v, "Victory").gameObject;
        victory.LOST = B.Text("Lost", v, "Defeat").gameObject;
        victory.turn = B.Label("Turn", v);
        victory.difficult = B.Label("Difficulty", v);
        victory.population = B.Label("Population", v);
        victory.lands = B.Label("Lands", v);
        victory.food = B.Label("Food", v);
        victory.minerals = B.Label("Minerals", v);
        victory.gold = B.Label("Gold", v);
        victory.battleWon = B.Label("BattlesWon", v);
        victory.battleLost = B.Label("BattlesLost", v);
        victory.soldier = B.Label("Soldiers", v);
        victory.archer = B.Label("Archers", v);
        victory.horseman = B.Label("Horsemen", v);
        victory.scientists = B.Label("Scientists", v);
        // One level label per science field, sized from MaxSience and named "Level" plus the
        // field's enum name.
        victory.scienceLevel = new UILabel[(int)Game_Resources.ScienceEnum.MaxSience];
        for (int i = 0; i < victory.scienceLevel.Length; i++) victory.scienceLevel[i] = B.Label("Level" + (Game_Resources.ScienceEnum)i, v);
        victory.wonder = B.Label("Wonder", v);
        Button("VictoryBack", v, menu.BackClick);
    }

    /// <summary>
    /// Creates the object under parent, hands its GameObject out for a script field and returns its
    /// transform so children can be added.
    /// </summary>
    static Transform Panel(string name, Transform parent, out GameObject panel)
    {
        panel = B.Obj(name, parent);
        return panel.transform;
    }

    static GameObject Button(string name, Transform parent, EventDelegate.Callback onClick)
    {
        // Returns the GameObject, the form the script fields store.
        return B.Button(name, parent, onClick).gameObject;
    }
}
