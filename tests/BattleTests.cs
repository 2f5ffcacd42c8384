/*
 * Drives the battle scene through scripted clicks, taps, drags, pinches and waits, and checks the
 * squads, the turn banners and what a battle's end writes back to Res. ToBattle opens the attack
 * on P19 with the army and enemy squads given. Place drops the army on the start row, row -4, and
 * presses Start. Put moves squads onto chosen tiles with a fixed hit chance, so each test can set
 * up its fight. Until runs frames for the steps that take time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using T = ArmySettings.ArmyType;

/// The battle: placement, the player's and the enemy's turns, the end, surrender and the camera.
public class BattleTests : GameTest
{
    /// A new Gauls game with the army {footmen, archers, horsemen} attacking P19 (Romans), held by the enemy squads given.
    void ToBattle(int[] army, params T[] enemy)
    {
        NewGame("Gauls");
        // The fourth entry is zero, yet the placement test finds a general already on (0, -4)
        // before any tap, so the general does not come from this count.
        Res.Army = new[] { army[0], army[1], army[2], 0 };
        Do("click P19");
        // Every slot of the enemy's list past the squads given is set to MaxArmyType; the tests
        // then find the given squads on row 3, from column -5 onward, in the order listed.
        for (int i = 0; i < Res.toWarSceneParams.army.Length; i++)
            Res.toWarSceneParams.army[i] = i < enemy.Length ? enemy[i] : T.MaxArmyType;
        Do("click Attack", "wait 0.1", "click HelpClose");
    }

    /// Drops the army on the start row's columns given (the pickers take the types in turn), starts and waits out the banner.
    void Place(params int[] columns)
    {
        foreach (int c in columns) Do("tap " + c + " -4");
        Do("click Start", "wait 2");
    }

    /// <summary>
    /// Tiles are looked up by name, so Tile(-5, -4) finds "T-5_-4"; a tile that is inactive or
    /// missing makes GameObject.Find return null and this call throw.
    /// </summary>
    static TileProperties Tile(int c, int r) { return GameObject.Find("T" + c + "_" + r).GetComponent<TileProperties>(); }

    static Squad At(int c, int r) { GameObject go = Tile(c, r).unitOnTile; return go != null ? go.GetComponent<Squad>() : null; }

    /// Moves the squad on (c, r) to (toC, toR) at once, with the hit chance given.
    static Squad Put(int c, int r, int toC, int toR, float hitChance = 1f)
    {
        Squad s = At(c, r);
        // The old tile is emptied before ReCreate, so Put also works with the same tile as source
        // and target, as in Put(-5, -4, -5, -4), which the tests use just to fetch a squad and fix
        // its hit chance.
        Tile(c, r).setUnitOnTile(null);
        s.ReCreate(Tile(toC, toR));
        s.unitParams.HitChance = hitChance;
        EngineHost.Frame();
        return s;
    }

    /// Runs frames until the condition holds (at most a minute of game time).
    static void Until(Func<bool> done)
    {
        // 1800 frames make the minute at 30 frames a second; the assert after the loop fails the
        // test if the condition never came true, instead of letting it go on.
        for (int i = 0; i < 1800 && !done(); i++) EngineHost.Frame();
        Assert.True(done());
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden button or banner counts as absent.
    /// </summary>
    static bool Active(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void PlacementTakesTheWholeArmyOnceAndStartsTheBattleOnTheEnemysLand()
    {
        ToBattle(new[] { 4, 3, 3 }, T.Soldier);
        Assert.Equal(UnitParams.ArmyType.Generall, At(0, -4).unitParams.armyType);
        Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<Squad>().Count(s => s.isPlayer));
        // the surrender box opened and closed again: the general's tile still takes no tap
        Do("back", "click SurrenderNo", "tap 0 -4");
        Assert.NotNull(At(0, -4));
        // Nine taps for ten squads: taking types in turn, the pickers place four footmen, three
        // archers and two horsemen, so one horseman still waits and Start stays hidden.
        foreach (int c in new[] { -5, -4, -3, -2, -1, 1, 2, 3, 4 }) Do("tap " + c + " -4");
        Assert.False(Active("Start"));
        // a placed footman is lifted back, a horseman takes its tile, the footman goes last
        Do("tap -5 -4");
        Assert.Null(Tile(-5, -4).unitOnTile);
        Assert.Contains("[Start]", Do("tap -5 -4", "tap 5 -4"));
        Squad[] player = UnityEngine.Object.FindObjectsOfType<Squad>().Where(s => s.isPlayer).ToArray();
        // Squads are counted by the integer value of their type, 0 to 3, and the general is the
        // single squad of type 3.
        Assert.Equal(new[] { 4, 3, 3, 1 }, Enumerable.Range(0, 4).Select(t => player.Count(s => (int)s.unitParams.armyType == t)));
        Assert.Equal(UnitParams.ArmyType.Horse, At(-5, -4).unitParams.armyType);

        string screen = Do("click Start");
        Assert.Contains("YourTurn=\"Your turn\"", screen);
        Assert.Contains("[EndTurn]", screen);
        Assert.True(GameSettings.inBattle);
        BackgroundLoader background = UnityEngine.Object.FindObjectOfType<BackgroundLoader>();
        Assert.Same(background.romeBackground, background.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void PlayerSelectsWalksAttacksAndWalksUpToAttack()
    {
        ToBattle(new[] { 1, 1, 1 }, T.Soldier, T.Soldier);
        Place(-5, -4, -3);
        // Putting the three squads back on their own tiles fetches them and gives them a hit
        // chance of 1; the two enemies are moved to (-4, -1) and (3, 2).
        Squad footman = Put(-5, -4, -5, -4), archer = Put(-4, -4, -4, -4), horse = Put(-3, -4, -3, -4);
        Squad enemy = Put(-5, 3, -4, -1), far = Put(-4, 3, 3, 2);

        // select, walk two tiles for two actions
        Assert.Contains("lives 3 actions 2 SELECTED", Do("tap -5 -4"));
        Assert.Same(footman, StatsBoxManager.Instance.unitSelected);
        // The walk range is two tiles: the tile two rows up is shaded at alpha 0.5, and the tile
        // three rows up is not shaded at all.
        Assert.Equal(0.5f, Tile(-5, -2).canStepArea.GetComponent<MeshRenderer>().material.color.a);
        Assert.Equal(0f, Tile(-5, -1).canStepArea.GetComponent<MeshRenderer>().material.color.a);
        Do("tap -5 -2", "wait 2");
        Assert.Same(footman, At(-5, -2));
        Assert.Equal(0, footman.unitParams.ActionsLeft);
        Assert.Equal(new Vector3(-5, -2, 0), footman.transform.position);

        // the archer shoots from three tiles below: an arrow, a hit marker, the enemy's bottom rank falls
        Do("tap -4 -4", "tap -4 -1");
        Assert.True(ArrowScript.isArrowFired);
        Until(() => UnityEngine.Object.FindObjectOfType<HitInfo>() != null);
        Do("wait 2");
        Assert.Equal(2, enemy.unitParams.CurrentLive);
        UnitAnimations[] left = enemy.GetComponentsInChildren<UnitAnimations>();
        // The enemy falls from 3 lives to 2 and six figures are left, none of them below the
        // squad's origin, so the rank that fell was the bottom one.
        Assert.Equal(6, left.Length);
        Assert.All(left, u => Assert.True(u.transform.localPosition.y >= 0));

        // out of reach but in walk range: the horseman walks up beside it and attacks
        Do("tap -3 -4", "tap -4 -1", "wait 5");
        // The gap is the larger of the column and row distances, so diagonal neighbours count as
        // one tile away; ending on (-3, -2), for example, gives max(1, 1) = 1.
        Assert.Equal(1, Math.Max(Math.Abs(horse.walkTile_.tilePosition.x + 4), Math.Abs(horse.walkTile_.tilePosition.y + 1)));
        Assert.Equal(1, enemy.unitParams.CurrentLive);
        Assert.Equal(0, horse.unitParams.ActionsLeft);

        // tapping it again deselects; an enemy beyond reach is not walked to
        Assert.DoesNotContain("SELECTED", Do("tap " + horse.walkTile_.tilePosition.x + " " + horse.walkTile_.tilePosition.y));
        // The enemy on (3, 2) is beyond what the archer can reach, so the tap only clears the
        // selection and the archer stays on (-4, -4).
        Do("tap -4 -4", "tap 3 2", "wait 3");
        Assert.Null(GameSettings.selectedSquad);
        Assert.Same(archer, At(-4, -4));
        Assert.Equal(3, far.unitParams.CurrentLive);
        // with nothing selected an enemy can be looked at: one heart of three
        Do("tap -4 -1");
        Assert.Equal(new[] { "full_life", "empty_heart", "empty_heart" },
            StatsBoxManager.Instance.GetComponentsInChildren<Lives>().Select(l => l.ui_sprite.spriteName));
    }

    [Fact]
    public void HitChanceComesFromWeaponScienceAndDifficulty()
    {
        NewGame("Gauls");
        Res.difficult = Game_Resources.Diffucult.Hard;
        Res.ScienceLevel[(int)Game_Resources.ScienceEnum.Weapon] = 11;
        Res.Army = new[] { 1, 0, 0, 0 };
        Do("click P19", "click Attack");
        Place(-5);
        // Assert.Equal with a precision of 3 rounds both values to three decimals, so 0.7f, which
        // widens to about 0.6999999881, still equals 0.7.
        Assert.Equal(0.75f, At(-5, -4).unitParams.HitChance, 3);
        Squad enemy = UnityEngine.Object.FindObjectsOfType<Squad>().First(s => !s.isPlayer);
        Assert.Equal(0.7f, enemy.unitParams.HitChance, 3);
    }

    [Fact]
    public void EnemyTurnMovesAndAttacksNearestFirstThenHandsBack()
    {
        ToBattle(new[] { 1, 0, 0 }, T.Soldier, T.Horseman);
        Place(-5);
        // The soldier is put right above the player's footman on (-5, -4); the horseman stays on
        // its start tile (-4, 3).
        Squad near = Put(-5, 3, -5, -3), horse = Put(-4, 3, -4, 3);

        string screen = Do("click EndTurn");
        Assert.Contains("EnemyTurn=\"Enemy turn\"", screen);
        Assert.DoesNotContain("[EndTurn]", screen);
        Do("tap -5 -4");
        Assert.Null(GameSettings.selectedSquad);
        Until(() => Active("EndTurn"));
        AiScript ai = UnityEngine.Object.FindObjectOfType<AiScript>();
        Assert.Equal(new[] { near, horse }, ai.currentAiArmy);
        Assert.Equal(1, At(-5, -4).unitParams.CurrentLive); // two actions, two hits
        Assert.NotEqual(new Vector2(-4, 3), horse.walkTile_.tilePosition);
        Assert.True(Active("YourTurn"));
        Assert.True(GameSettings.playerTurn);
    }

    [Fact]
    public void LosingTheGeneralCostsItsSideAnAction()
    {
        ToBattle(new[] { 1, 0, 0 }, T.General, T.Soldier);
        Place(-5);
        // The enemy general goes onto (-5, -3) with one life left, right above the player's
        // footman, and the enemy footman goes far off to (3, 3); the player's footman is re-put
        // only to fix its hit chance at 1.
        Squad general = Put(-5, 3, -5, -3), footman = Put(-4, 3, 3, 3);
        general.unitParams.CurrentLive = 1;
        Put(-5, -4, -5, -4);
        Do("tap -5 -4", "tap -5 -3", "wait 3");
        Assert.False(general.gameObject.activeSelf);
        // After its general falls, the enemy footman has one action, while the player's general on
        // (0, -4) keeps two.
        Assert.Equal(1, footman.unitParams.MaxActions);
        Assert.Equal(2, At(0, -4).unitParams.MaxActions);
    }

    [Fact]
    public void WinningKeepsTheSurvivorsAndTheProvince()
    {
        ToBattle(new[] { 1, 1, 0 }, T.Soldier);
        Place(-5, -4);
        Squad enemy = Put(-5, 3, -5, -3);
        enemy.unitParams.CurrentLive = 1;
        Put(-5, -4, -5, -4);

        string screen = Do("tap -5 -4", "tap -5 -3", "wait 3");
        Assert.Contains("Victory=", screen);
        Assert.Contains("LostFootmen=\"0\"", screen);
        Assert.Contains("EnemyLostFootmen=\"100\"", screen);
        Assert.False(Active("EndTurn"));
        Assert.False(Active("Surrender"));

        Do("click Continue");
        Assert.Equal("MapScene", Scene);
        int p19 = GameObject.Find("P19").GetComponent<MapElement>().ElementId;
        Assert.True(Res.ConqueredProvincesId[p19]);
        Assert.Equal(new[] { 1, 1, 0, 0 }, Res.Army);
        Assert.Equal(new[] { 1, 0 }, Res.BattleWinLost);
    }

    [Fact]
    public void LosingOnTheEnemysTurnEndsTheBattleWithTheArmyLost()
    {
        ToBattle(new[] { 1, 0, 0 }, T.Soldier, T.Soldier);
        Place(-5);
        // Each enemy is put right above one of the player's two squads, the footman on (-5, -4)
        // and the general on (0, -4), and both of those have one life, so the enemy's turn can end
        // the battle.
        Put(-5, 3, -5, -3);
        Put(-4, 3, 0, -3);
        At(-5, -4).unitParams.CurrentLive = 1;
        At(0, -4).unitParams.CurrentLive = 1;

        Do("click EndTurn");
        Until(() => Active("Summary"));
        string screen = Do("wait 5");
        Assert.Contains("Defeat=", screen);
        Assert.Contains("LostFootmen=\"100\"", screen);
        Assert.False(Active("EndTurn"));

        Do("click Continue");
        Assert.Equal("MapScene", Scene);
        Assert.False(Res.ConqueredProvincesId[GameObject.Find("P19").GetComponent<MapElement>().ElementId]);
        Assert.Equal(new int[4], Res.Army);
        Assert.Equal(new[] { 0, 1 }, Res.BattleWinLost);
    }

    [Fact]
    public void SurrenderAsksThenGivesUpTheArmy()
    {
        ToBattle(new[] { 2, 0, 0 }, T.Soldier);
        Place(-5, -4);
        Assert.Contains("ConfirmBox:", Do("back"));
        // While the surrender box is open, a tap on a squad selects nothing; after SurrenderNo a
        // tap selects again.
        Do("tap -5 -4");
        Assert.Null(GameSettings.selectedSquad);
        Assert.DoesNotContain("ConfirmBox:", Do("click SurrenderNo"));
        Assert.Contains("SELECTED", Do("tap -5 -4"));

        Do("back", "click SurrenderYes");
        Assert.Equal("MapScene", Scene);
        Assert.Equal(new int[4], Res.Army);
        Assert.Equal(new[] { 0, 1 }, Res.BattleWinLost);
    }

    [Fact]
    public void AnAttackCutShortBySurrenderDoesNotBlockTheNextBattle()
    {
        ToBattle(new[] { 1, 0, 0 }, T.Soldier);
        Place(-5);
        Put(-5, 3, -5, -3);
        Put(-5, -4, -5, -4);
        Do("tap -5 -4", "tap -5 -3", "back", "click SurrenderYes");
        Assert.Equal("MapScene", Scene);

        Res.Army = new[] { 1, 0, 0, 0 };
        Res.attackInTurn = true;
        Do("click P19", "click Attack", "wait 0.1");
        Place(-5);
        Squad enemy = Put(-5, 3, -5, -3);
        Put(-5, -4, -5, -4);
        Do("tap -5 -4", "tap -5 -3", "wait 3");
        Assert.Equal(2, enemy.unitParams.CurrentLive);
    }

    [Fact]
    public void CameraPansAndZoomsWithinLimitsOnlyInBattle()
    {
        ToBattle(new[] { 1, 0, 0 }, T.Soldier);
        Camera cam = Camera.main;
        Do("drag 300 0", "pinch 300");
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        Assert.Equal(5f, cam.orthographicSize);

        Place(-5);
        Do("pinch 30");
        Assert.True(cam.orthographicSize < 5f);
        Do("drag -400 -300");
        Assert.True(cam.transform.position.x > 0 && cam.transform.position.y > 0);
        // Twenty rounds of large inward pinches and drags push the camera to its limits: size 2,
        // and a pan that stops at 6 x aspect across and 6 up.
        for (int i = 0; i < 20; i++) Do("pinch 3000", "drag -3000 -3000");
        Assert.Equal(2f, cam.orthographicSize);
        Assert.Equal(6f * cam.aspect, cam.transform.position.x, 3);
        Assert.Equal(6f, cam.transform.position.y, 3);
        // Three outward pinches reach the largest size, 8, and there the camera is back at the
        // origin.
        for (int i = 0; i < 3; i++) Do("pinch -150");
        Assert.Equal(8f, cam.orthographicSize);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        // the gestures' fingers are lifted: a tap selects
        Assert.Contains("SELECTED", Do("tap -5 -4"));
    }
}
