/*
 * Builds the world map scene in code: an orthographic camera, MapSceneLogic with its scroll view
 * and background, the HUD, the boxes and popups the logic opens, 33 enemy army presets and a grid
 * of province objects. Provinces are placed from a cell index and take their race from
 * CapitalCells or from their column. Each is joined to its left and lower neighbour, so every
 * adjacency ends up in both connection lists. The boxes and popups are created with B's active
 * flag set to false, and every province shares the one province popup.
 */
using System.Collections.Generic;
using UnityEngine;
using B = global::Build;

// The world map: HUD, 32 provinces on an 8x4 grid (29 provinces and three capitals), the enemy army presets,
// the province and defence popups, the message window, the army and exit boxes and the ad buttons. The kept
// services (AdsManager, HardwareButtonService, NoAdsMenu, NoInternetMenu, WaitingScreen) come from the main menu.
public static class MapScene
{
    static readonly string[] Races = { "Egypt", "Gaul", "Rome" };   // ArmySettings.Race order
    static readonly int[] CapitalCells = { 8, 28, 7 };                // cell = row * 8 + column, per race

    public static void Build()
    {
        Camera cam = B.Add<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        // A half-height of 4.5 units gives a view 9 units tall, which covers the rows at y = -3 to
        // 3 plus their 1.8-unit colliders.
        cam.orthographicSize = 4.5f;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<UICamera>().eventType = UICamera.EventType.UI_2D; // NGUI clicks hit the BoxCollider2Ds

        MapSceneLogic logic = B.Add<MapSceneLogic>("MapSceneLogic");
        logic.GameResources = B.GamePrefab();
        logic.scrollView = B.Add<UIPanel>("MapView");
        // The background is a blank 2400 x 1200 sprite under the scroll view, assigned to the
        // logic as its size sprite.
        logic.backgroundSizeSprite = B.Add<UI2DSprite>("MapBackground", logic.scrollView.transform);
        logic.backgroundSizeSprite.sprite2D = B.Blank();
        logic.backgroundSizeSprite.width = 2400;
        logic.backgroundSizeSprite.height = 1200;

        // HUD: resource labels, buttons, threat, messages
        Transform hud = B.Obj("HUD").transform;
        string[] names = { "Gold", "Food", "Minerals", "People", "Soldiers", "Turn" };
        Game_Resources.GetValueEnum[] values = { Game_Resources.GetValueEnum.Gold, Game_Resources.GetValueEnum.Food,
            Game_Resources.GetValueEnum.Minerals, Game_Resources.GetValueEnum.Population,
            Game_Resources.GetValueEnum.Soldiers, Game_Resources.GetValueEnum.TurnNumber };
        // names and values are parallel arrays and must keep the same length.
        for (int i = 0; i < names.Length; i++) FillLabel(names[i], hud, values[i]);

        GameObject threat = B.Label("Threat", hud).gameObject;
        // The threat label, the message window and the log are tagged, as three separate objects.
        threat.tag = "AttackLabel";
        threat.AddComponent<EnemyAttackChance>();

        UIToggle messages = B.Add<UIToggle>("Messages", hud);
        EventDelegate.Add(messages.onChange, logic.KomunikatyClicked);
        UISprite window = B.Add<UISprite>("MessageWindow", hud);
        window.gameObject.tag = "KomunikatyWindow";
        // The message window starts at zero height.
        window.height = 0;
        GameMessages log = B.Add<GameMessages>("MessageLog", window.transform);
        log.gameObject.tag = "Messages";
        log.label = log.gameObject.AddComponent<UILabel>();

        EndTurn endTurn = B.Add<EndTurn>("EndTurn", hud);
        // EndTurn is given the Messages toggle, and its click is wired by hand on a UIButton added
        // to its own object.
        endTurn.obj = messages;
        EventDelegate.Add(endTurn.gameObject.AddComponent<UIButton>().onClick, endTurn.onEndTurnClick);
        B.Button("Army", hud, logic.ArmyButton);
        B.Button("City", hud, logic.CapitolButton);
        B.Button("Back", hud, logic.ShowConfirmBox);
        logic.NoAdsButton = B.Button("NoAds", hud, logic.OnNoAdsClick).gameObject;
        logic.RewardVideoButton = B.Button("RewardGold", hud, logic.OnRewardGoldClick).gameObject;
        // The reward value label is a child of the reward button.
        logic.RewardValueText = B.Label("RewardValue", logic.RewardVideoButton.transform);

        GameToutorial tutorial = B.Add<GameToutorial>("Tutorial");
        tutorial.MapToutorial = B.Obj("MapHelp", tutorial.transform);
        B.Text("MapHelpText", tutorial.MapToutorial.transform, "MapTutorial");
        B.Button("HelpClose", tutorial.MapToutorial.transform, tutorial.OnBackButtonClick);
        B.Button("Help", hud, tutorial.OnHelpClik);

        // boxes the scripts open
        logic.confirmBox = B.Obj("ConfirmExit", null, false);
        B.Text("ConfirmText", logic.confirmBox.transform, "SaveAndExit");
        B.Button("ExitYes", logic.confirmBox.transform, logic.backToMainMenu);
        B.Button("ExitNo", logic.confirmBox.transform, logic.HideConfirmBox);

        logic.armyMenu = B.Obj("ArmyMenu", null, false);
        FillLabel("Footmen", logic.armyMenu.transform, Game_Resources.GetValueEnum.SoldierFootman);
        FillLabel("Archers", logic.armyMenu.transform, Game_Resources.GetValueEnum.SoldierArcher);
        FillLabel("Horsemen", logic.armyMenu.transform, Game_Resources.GetValueEnum.SoldierHorseman);
        // CloseScript is added to armyMenu itself, and the close button calls that component's
        // closeMenu.
        B.Button("ArmyClose", logic.armyMenu.transform, logic.armyMenu.AddComponent<CloseScript>().closeMenu);

        MapAttackMenu popup = Popup("ProvinceMenu", false);
        // The logic keeps only the defence popup's GameObject; the province popup is handed to
        // every MapElement below.
        logic.deffendMenu = Popup("DefenceMenu", true).gameObject;

        // three presets for each army level 1..11: level + 2 units, each variant of another race
        logic.presetContainer = B.Obj("Presets");
        for (int i = 0; i < 33; i++)
        {
            MapArmyPreset preset = B.Add<MapArmyPreset>("Preset" + (i + 1), logic.presetContainer.transform);
            // For example, i = 7 gives level 3, variant 1: five units of types 1, 2, 0, 1, 2, a
            // spy cost of 150 and a bribe cost of 3000. i = 32 gives level 11 with 13 units.
            int level = i / 3 + 1, variant = i % 3;
            preset.PresetID = i + 1;
            preset.armyLevel = level;
            // The variant sets all three race fields at once, so each level has one preset per
            // race.
            preset.settingsForRace = preset.armyRace = preset.backgroundRace = (ArmySettings.Race)variant;
            preset.army = new ArmySettings.ArmyType[level + 2];
            // The units rotate through the three types, starting at the variant's type.
            for (int u = 0; u < preset.army.Length; u++) preset.army[u] = (ArmySettings.ArmyType)((u + variant) % 3);
            preset.spyCost = 50 * level;
            preset.bribeCost = 1000 * level;
        }

        // provinces: cell (x, y) at world (2x - 7, 2y - 3), linked to its grid neighbours
        logic.mapFlagContainer = B.Obj("Provinces");
        MapElement[] cells = new MapElement[32];
        // id counts only non-capital cells, so the provinces are named P1 to P29.
        int id = 1;
        for (int c = 0; c < 32; c++)
        {
            // IndexOf gives the race of a capital cell and -1 for any other. Cell 8 is row 1,
            // column 0, placed at (-7, -1); cell 28 is at (1, 3); cell 7 is at (7, -3).
            int x = c % 8, y = c / 8, race = System.Array.IndexOf(CapitalCells, c);
            bool capital = race >= 0;
            // Columns 0-2 take race 0, columns 3-4 race 1 and columns 5-7 race 2.
            if (!capital) race = x < 3 ? 0 : x < 5 ? 1 : 2;
            GameObject go = B.Obj(capital ? Races[race] : "P" + id, logic.mapFlagContainer.transform);
            go.transform.position = new Vector3(2 * x - 7, 2 * y - 3, 0);
            // Capitals get MapElementCapitol and keep the default ElementId.
            MapElement e = capital ? go.AddComponent<MapElementCapitol>() : go.AddComponent<MapElement>();
            if (!capital) e.ElementId = id++;
            e.race = (ArmySettings.Race)race;
            e.popupMenu = popup;
            e.connections = new List<MapElement>();
            e.customFlag = B.RaceSprite("flag", go.transform, PerRace("flag_"));
            e.conqueredSprite = B.Add<UISprite>("land", go.transform).gameObject;
            // the attack sprite, shown while the province can be attacked, is what the player touches
            e.attackSprite = B.Button(go.name, go.transform, e.AttackProvince).gameObject;
            e.attackSprite.AddComponent<UISprite>();
            e.attackSprite.transform.localPosition = Vector3.zero;
            // The 1.8 x 1.8 collider leaves a 0.2-unit gap between cells placed two units apart.
            e.attackSprite.AddComponent<BoxCollider2D>().size = new Vector2(1.8f, 1.8f);
            if (capital)
            {
                MapElementCapitol cap = (MapElementCapitol)e;
                cap.lightMap = B.Obj("light", go.transform);
                cap.conqueredCustomRaceSprite = B.RaceSprite("city", go.transform, PerRace("city_"));
                cap.spriteFigureName = "flag_player";
                cap.capitolButton = B.Button(go.name + "City", go.transform, logic.CapitolButton);
            }
            cells[c] = e;
            // Each cell links only to its left and lower neighbours, which already exist, so each
            // edge is added once and goes both ways. Cell 9 links to 8 and to 1.
            if (x > 0) Link(e, cells[c - 1]);
            if (y > 0) Link(e, cells[c - 8]);
        }

        // The enemy figure uses the per-race army_ sprites and starts hidden.
        logic.attackFugure = B.RaceSprite("EnemyFigure", null, PerRace("army_")).gameObject;
        logic.attackFugure.SetActive(false);
    }

    static void Link(MapElement a, MapElement b)
    {
        a.connections.Add(b);
        b.connections.Add(a);
    }

    static void FillLabel(string name, Transform parent, Game_Resources.GetValueEnum value)
    {
        // The label text is prefixed with its name, e.g. "Gold: ".
        B.Fill(name, parent, value).pre_text = name + ": ";
    }

    // sprite names per race: prefix + race
    static string[] PerRace(string prefix)
    {
        // Returns the prefix plus egypt, gaul and rome in Races order, e.g. flag_egypt.
        return System.Array.ConvertAll(Races, r => prefix + r.ToLower());
    }

    // The province popup (spy, bribe, attack, close; its army view hides once the turn's attack is used) or the
    // defence popup opened when enemy troops arrive (spy, bribe, defend, surrender; no army view, no close).
    static MapAttackMenu Popup(string name, bool defence)
    {
        MapAttackMenu menu = B.Add<MapAttackMenu>(name, null, false);
        // For the defence popup, view stays root, so its labels and buttons hang directly under
        // the popup.
        Transform root = menu.transform, view = root;
        // The Def prefix keeps the defence popup's object names apart from the province popup's,
        // since both exist at once and commands find objects by name.
        string p = defence ? "Def" : "";
        if (defence)
            B.Text("DefenceTitle", root, "EnemyAttacks");
        else
        {
            view = (menu.armyView = B.Obj("ArmyView", root)).transform;
            menu.attackLimit = B.Text("AttackLimit", root, "AttackLimit").gameObject;
            B.Button("Close", root, menu.closeMenu);
        }
        menu.footman = B.Label(p + "YourFootmen", view);
        menu.archer = B.Label(p + "YourArchers", view);
        menu.horseman = B.Label(p + "YourHorsemen", view);
        menu.footman2 = B.Label(p + "EnemyFootmen", view);
        menu.archer2 = B.Label(p + "EnemyArchers", view);
        menu.horseman2 = B.Label(p + "EnemyHorsemen", view);
        menu.EnemySprites = new CustomRaceSprite[3];
        for (int t = 0; t < 3; t++)
        {
            string[] n = CustomRaceSprite.portraitNames;
            // Portrait t takes names t, t + 4 and t + 8, one for each race in order.
            menu.EnemySprites[t] = B.RaceSprite(p + "EnemyPortrait" + t, view, new[] { n[t], n[t + 4], n[t + 8] });
        }
        menu.spytext = B.Text(p + "SpyText", view, "SpyText");
        menu.spyCostValue = B.Label(p + "SpyCost", view);
        menu.bribeCost = B.Label(p + "BribeCost", view);
        menu.spybutton = B.Button(p + "Spy", view, menu.sendSpyButton);
        menu.coruptButton = B.Button(p + "Bribe", view, menu.CoruptButtonClick);
        menu.attackButton = B.Button(defence ? "Defend" : "Attack", view, menu.attackButtonClick);
        if (defence) B.Button("Surrender", root, menu.SurrenderButtonClick);
        return menu;
    }
}
