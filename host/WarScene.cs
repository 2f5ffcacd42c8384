/*
 * Builds the whole battle scene in code: Build makes the camera, background, tile grid, start
 * rows, game controller, unit prefabs, HUD, tutorial, summary menu and placement pickers, and
 * assigns every reference between their scripts by hand. The tile array made first is indexed
 * again for the pathfinding links, the ArmySettings start rows and the general's tile, so those
 * steps must come after it. Unit turns each unit type into a prefab through EngineHost.Prefab,
 * which keeps it outside the scene and sends it no messages while it is built.
 */
using System.Collections.Generic;
using UnityEngine;
using B = global::Build;

// The battle: an 11x9 tile grid, tile (c, r) at world (c, r, 1) for c -5..5 and r -4..4, squads at z 0 above it.
// The player places the army on row -4 (the general stands at (0, -4)); the enemy stands on rows 3 and 4.
public static class WarScene
{
    // formation slots as Squad lays them out, in pixels under a parent scaled 0.01
    static readonly float[] SlotX = { 0, 45, 90, -45, 0, 45, -90, -45, 0 }, SlotY = { 50, 25, 0, 25, 0, -25, 0, -25, -50 };

    /// <summary>
    /// Later blocks read objects made by earlier ones (the GameSettings methods behind the HUD
    /// buttons, the tiles behind ArmySettings and ArmyPickFrame), so reordering the blocks would
    /// hand out references that do not exist yet.
    /// </summary>
    public static void Build()
    {
        Camera cam = B.Add<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        // At z -10 the camera is in front of the squads (z 0), the tiles (z 1) and the background
        // (z 5).
        cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<CameraZoom>();

        BackgroundLoader background = B.Add<SpriteRenderer>("Background").gameObject.AddComponent<BackgroundLoader>();
        background.transform.position = new Vector3(0, 0, 5);
        background.egyptBackground = B.Blank();
        background.gallBackground = B.Blank();
        background.romeBackground = B.Blank();

        // tiles, linked to their eight neighbours
        GameObject triggers = B.Obj("Triggers");
        // Tagged so a lookup by the Triggers tag finds the tile parent; GameSettings also gets the
        // same object directly as mapTiles below.
        triggers.tag = "Triggers";
        TileProperties[,] tiles = new TileProperties[11, 9];
        for (int c = -5; c <= 5; c++)
            for (int r = -4; r <= 4; r++)
            {
                GameObject go = B.Obj("T" + c + "_" + r, triggers.transform);
                go.transform.position = new Vector3(c, r, 1);
                go.AddComponent<BoxCollider2D>();
                // Array indices are offset by +5 and +4, so tile (-5, -4) is tiles[0, 0] and the
                // general's tile (0, -4) is tiles[5, 0].
                TileProperties tile = tiles[c + 5, r + 4] = go.AddComponent<TileProperties>();
                tile.pathNode = go.AddComponent<PathNode>();
                tile.pathNode.tile = tile;
                tile.pathNode.connections = new List<PathNode>();
                tile.tileType = TileProperties.TileTypeIndex.GRASS;
                tile.cost = 1;
                tile.tilePosition = new Vector2(c, r);
                tile.tileSize = new Vector3(1, 1, 1);
                tile.emptyArea = B.Add<MeshRenderer>("Grid", go.transform).gameObject;
                tile.canStepArea = B.Add<MeshRenderer>("Step", go.transform).gameObject;
                tile.canAttackArea = B.Add<MeshRenderer>("Attack", go.transform).gameObject;
            }
        // Linking is a second pass because a neighbour's PathNode only exists once the first loop
        // has made every tile.
        for (int c = 0; c < 11; c++)
            for (int r = 0; r < 9; r++)
                for (int n = 0; n < 9; n++)
                {
                    // n runs over a 3x3 block: n % 3 - 1 and n / 3 - 1 give offsets from -1 to 1,
                    // and n = 4 is the tile itself. For corner [0, 0], n = 0 gives (-1, -1), which
                    // the bounds check drops, so corners get 3 links, edges 5 and inner tiles 8.
                    int x = c + n % 3 - 1, y = r + n / 3 - 1;
                    if (n != 4 && x >= 0 && x < 11 && y >= 0 && y < 9) tiles[c, r].pathNode.connections.Add(tiles[x, y].pathNode);
                }

        // start tiles: the player's row -4, the enemy's row 3 (front) then row 4
        ArmySettings settings = B.Add<ArmySettings>("ArmySettings");
        settings.Army1 = new GameObject[11];
        settings.Army2 = new GameObject[20];
        // Player start c is column c of array row 0, which is world row -4, running from x = -5 to
        // 5.
        for (int c = 0; c < 11; c++) settings.Army1[c] = tiles[c, 0].gameObject;
        // Entries 0 to 10 are row 3, columns 0 to 10; entries 11 to 19 are columns 1 to 9 of row
        // 4, e.g. i = 11 gives tiles[1, 8] = world (-4, 4), so the back row leaves out x = -5 and
        // x = 5.
        for (int i = 0; i < 20; i++) settings.Army2[i] = tiles[i < 11 ? i : i - 10, i < 11 ? 7 : 8].gameObject;
        settings.Army1Dir = ArmySettings.AnimDirection.BACK;
        settings.Army2Dir = ArmySettings.AnimDirection.FRONT;

        GameObject controller = B.Obj("GameController");
        controller.tag = "GameController";
        GameSettings game = controller.AddComponent<GameSettings>();
        AiScript ai = controller.AddComponent<AiScript>();
        ArmyLoader loader = controller.AddComponent<ArmyLoader>();
        game.army = new List<Squad>();
        game.armyloader = loader;
        game.mapTiles = triggers;
        ai.game = game;
        loader.armySettings = settings;
        loader.gameSettings = game;
        loader.army1 = loader.army2 = new GameObject[0];
        loader.audioSource = controller.AddComponent<AudioSource>();
        loader.WinSound = B.Silence();
        loader.LostSound = B.Silence();
        // ArmyType order; the race comes from the battle (UnitParams.raceType, UnitAnimations.unitAnimName)
        loader.armyTypePrefabs = new[] {
            Unit("Warrior", UnitParams.ArmyType.Warrior, 1, 2, 2, 0, 1, 2, 3, 4, 5, 6, 7, 8),
            Unit("Archer", UnitParams.ArmyType.Archer, 3, 2, 2, 0, 1, 2, 3, 4, 5, 6, 7, 8),
            Unit("Horseman", UnitParams.ArmyType.Horse, 1, 3, 3, 3, 4, 5),
            Unit("General", UnitParams.ArmyType.Generall, 1, 2, 2, 4) };

        Chances chances = B.Add<Chances>("Chances");
        chances.player = new Chances.PlayerChances();
        chances.enemy = new Chances.EnemyChances();
        Sounds sounds = B.Add<Sounds>("Sounds");
        // GetFields with no flags returns public fields, static ones included; the IsStatic test
        // leaves those out, so each public instance AudioClip field of this Sounds gets its own
        // B.Silence() value.
        foreach (var f in typeof(Sounds).GetFields())
            if (!f.IsStatic && f.FieldType == typeof(AudioClip)) f.SetValue(sounds, B.Silence());
        // The hit marker is a prefab template outside the scene, and the manager keeps the HitInfo
        // component of that template.
        B.Add<HitShowManager>("HitShowManager").hitInfo = EngineHost.Prefab("HitInfo", root =>
        {
            root.AddComponent<SpriteRenderer>();
            root.AddComponent<HitInfo>();
        }).GetComponent<HitInfo>();

        // HUD: turn buttons, turn banner, stats of the selected squad, surrender box, summary
        HUD_Control hud = B.Add<HUD_Control>("HUD");
        Transform h = hud.transform;
        hud.btnEndTurn = B.Button("EndTurn", h, game.EndTurn).gameObject;
        hud.btnBack = B.Button("Surrender", h, game.ShowConfirmBox).gameObject;
        hud.szarfa = B.Add<Szarfa>("TurnBanner", h);
        hud.szarfa.lifeTime = 1.5f;
        hud.szarfa.playerBanner = B.Text("YourTurn", hud.szarfa.transform, "YourTurn").gameObject;
        hud.szarfa.enemyBanner = B.Text("EnemyTurn", hud.szarfa.transform, "EnemyTurn").gameObject;
        hud.statsBox = B.Add<StatsBoxManager>("StatsBox", h).gameObject;
        B.Add<UISprite>("Portrait", hud.statsBox.transform).gameObject.AddComponent<Portraits>();
        for (int i = 1; i <= 3; i++) B.Add<UISprite>("Life" + i, hud.statsBox.transform).gameObject.AddComponent<Lives>();
        hud.confirmBox = B.Obj("ConfirmBox", h, false);
        B.Text("ConfirmText", hud.confirmBox.transform, "SurrenderQuestion");
        B.Button("SurrenderYes", hud.confirmBox.transform, game.ExitToMapScene);
        B.Button("SurrenderNo", hud.confirmBox.transform, game.HideConfirmBox);

        GameToutorial tutorial = B.Add<GameToutorial>("Tutorial");
        tutorial.WarToutorial = B.Obj("WarHelp", tutorial.transform);
        B.Text("WarHelpText", tutorial.WarToutorial.transform, "WarTutorial");
        B.Button("HelpClose", tutorial.WarToutorial.transform, tutorial.OnBackButtonClick);

        // the summary menu, shown by ArmyLoader.ShowSummaryMenu (set here, so its summaryMenuPrefab is not needed):
        // losses by type, the result, Continue
        MapAttackMenu summary = loader.summaryMenu = B.Add<MapAttackMenu>("Summary", h, false);
        // The HUD and the ArmyLoader share this one summary object: the HUD gets its GameObject,
        // the loader the MapAttackMenu on it.
        hud.summaryMenu = summary.gameObject;
        Transform s = summary.transform;
        hud.winTxt = B.Text("Victory", s, "BattleWon");
        hud.loseTxt = B.Text("Defeat", s, "BattleLost");
        summary.footman = B.Label("LostFootmen", s);
        summary.archer = B.Label("LostArchers", s);
        summary.horseman = B.Label("LostHorsemen", s);
        summary.footman2 = B.Label("EnemyLostFootmen", s);
        summary.archer2 = B.Label("EnemyLostArchers", s);
        summary.horseman2 = B.Label("EnemyLostHorsemen", s);
        summary.EnemySprites = new CustomRaceSprite[0];
        B.Button("Continue", s, summary.BtnContinue);

        // placement: a picker per unit type (ArmyType order), Start once all are placed
        ArmyPickFrame pick = B.Add<ArmyPickFrame>("ArmyPick");
        pick.generalTile = tiles[5, 0];
        pick.btnStart = B.Button("Start", pick.transform, pick.OnClickStart, false).gameObject;
        string[] pickers = { "PickWarriors", "PickArchers", "PickHorsemen" };
        pick.pickerElements = new PickerElement[3];
        for (int i = 0; i < 3; i++)
        {
            PickerElement e = pick.pickerElements[i] = B.Add<PickerElement>(pickers[i], pick.transform);
            // The cast gives picker i the i-th ArmySettings.ArmyType value, so the names in
            // pickers must stay in that enum's order.
            e.armyType = (ArmySettings.ArmyType)i;
            UIToggle toggle = e.gameObject.AddComponent<UIToggle>();
            // All three toggles share the non-zero group 1, which in NGUI makes them act as radio
            // buttons: turning one on turns the others off.
            toggle.group = 1;
            EventDelegate.Add(toggle.onChange, e.OnToggleChange);
            B.Label("label_value", e.transform);
            B.Add<UI2DSprite>("Portrait", B.Add<UI2DSprite>("Frame", e.transform).transform);
            e.darkVersion = B.Obj("Dark", e.transform);
            e.darkPortrait = B.Add<UI2DSprite>("DarkPortrait", e.darkVersion.transform);
            e.gameObject.AddComponent<SpritePicker>().sprites = B.Blanks(12).ToArray();
        }
    }

    // a unit prefab: the squad on a 1x1 collider, its soldiers on the given formation slots
    static GameObject Unit(string name, UnitParams.ArmyType type, int range, int actions, float speed, params int[] slots)
    {
        // After the name come type, attack range, actions, walk speed, then formation slots. The
        // Warrior fills all nine slots; the Horseman's slots 3, 4 and 5 put three riders on the
        // diagonal from (-45, 25) to (45, -25); the General has one soldier on slot 4, the centre.
        return EngineHost.Prefab(name, root =>
        {
            UnitParams p = root.AddComponent<UnitParams>();
            p.armyType = type;
            p.attackRange = range;
            p.MaxActions = p.ActionsLeft = actions;
            p.CurrentLive = 3;
            p.HitChance = 0.5f;
            p.walkSpeed = speed;
            p.AttackAnimTime = 1f;
            p.DieAnimTime = 1f;
            p.BlockAnimTime = 0.5f;
            Squad squad = root.AddComponent<Squad>();
            squad.unitParams = p;
            squad.weights = root.AddComponent<Weights>();
            root.AddComponent<AudioSource>();
            root.AddComponent<BoxCollider2D>();
            Transform soldiers = B.Obj("Soldiers", root.transform).transform;
            // With the 0.01 scale, slot pixels become world units: slot 1 at (45, 25) sits 0.45
            // right of and 0.25 above the squad's centre.
            soldiers.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            foreach (int i in slots)
                B.Add<UnitAnimations>("Soldier" + i, soldiers).transform.localPosition = new Vector3(SlotX[i], SlotY[i], 0);
        });
    }
}
