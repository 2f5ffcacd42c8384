/*
 * Plays the world map of a Gauls game. It covers how a new game sets enemy levels by distance from
 * the capital, the province popup's spy, bribe and attack with one move a turn, the defence prompt
 * and the enemy's march. It also covers the end-of-turn economy, leaving with a save, and the gold
 * reward video. Empire starts a game and overwrites farmers and stocks, so each economy test
 * begins from known numbers, and Messages reads the log that a turn writes to. Go, Province and
 * Logic look objects up afresh on every call, so they stay valid after a scene reload.
 */
using System;
using UnityEngine;
using Xunit;

// The world map: a Gauls game, capital Gaul at grid (4,3); P19, P26 and P27 border it.
public class MapTests : GameTest
{
    static GameObject Go(string name) { return GameObject.Find(name); }
    static MapElement Province(string name) { return Go(name).GetComponent<MapElement>(); }
    static MapSceneLogic Logic { get { return UnityEngine.Object.FindObjectOfType<MapSceneLogic>(); } }

    // A new game's map with a small empire of farmers and the given stocks, no army, no threat.
    void Empire(int farmers, int gold, int food, int minerals)
    {
        NewGame("Gauls");
        Res.Farmers = farmers;
        Res.Gold = gold;
        Res.Food = food;
        Res.Minerals = minerals;
    }

    static string Messages { get { return Res.gameTextValue; } }

    [Fact]
    public void NewGameDealsPresetsByDistanceShowsItsLandAndCentresOnTheCapital()
    {
        NewGame("Gauls");
        Transform capital = Go("Gaul").transform;
        foreach (MapElement p in UnityEngine.Object.FindObjectsOfType<MapElement>())
        {
            Vector3 d = p.transform.position - capital.position;
            // The summed x and y offset is truncated to int and then halved by integer division.
            // An offset of (3, 0) gives 3 / 2 = 1, and one of (2, 2) gives 2.
            int steps = Math.Max((int)(Math.Abs(d.x) + Math.Abs(d.y)) / 2, 1); // the capital gets level 1
            Assert.Equal(steps, p.enemyPreset.armyLevel);
            Assert.Equal(p.enemyPreset.PresetID, Res.EnemyPresetId[p.ElementId]);
            // Only provinces at level 1 other than the capital show the attack sprite.
            bool border = steps == 1 && p.name != "Gaul";
            Assert.Equal(border, p.attackSprite.activeSelf);
            Assert.Equal(p.name == "Gaul", p.conquered);
        }
        Assert.Equal(-capital.localPosition, Go("MapView").transform.localPosition);

        UISprite window = Go("MessageWindow").GetComponent<UISprite>();
        Do("click Messages");
        // The Messages button toggles the window's height between 222 and 0.
        Assert.Equal(222, window.height);
        Do("click Messages");
        Assert.Equal(0, window.height);
    }

    [Fact]
    public void ProvincePopupSpiesBribesAndAllowsOneMoveATurn()
    {
        NewGame("Gauls");
        Res.Gold = 3000;
        // only a province that can be attacked takes a click or a tap: not the own capital, not a far one
        Assert.DoesNotContain("ProvinceMenu", Do("click Gaul", "click P1", "tap 1 3", "tap -7 -3"));
        // P19's popup shows the bribe price but no enemy troops until the player spies.
        string screen = Do("tap 1 1"); // P19
        Assert.Contains("BribeCost=\"1000\"", screen);
        Assert.DoesNotContain("EnemyFootmen", screen);
        screen = Do("click Spy");
        // Spying costs 50 gold and reveals the footmen. Bribing then costs the 1000 shown and
        // conquers P19 outright.
        Assert.Equal(2950, Res.Gold);
        Assert.Contains("EnemyFootmen=\"100\"", screen);
        Do("click Bribe");
        Assert.Equal(1950, Res.Gold);
        Assert.True(Province("P19").conquered);
        Assert.True(Res.ConqueredProvincesId[19]);
        // Conquering P19 makes P20 attackable, but P20's popup offers no bribe until the turn
        // ends.
        Assert.True(Province("P20").IsFightEnabled());
        Assert.Null(Go("ProvinceMenu"));

        screen = Do("click P20");
        Assert.Contains("You have already attacked this turn.", screen);
        Assert.Null(Go("Bribe"));
        Do("click Close", "click EndTurn");
        Assert.Contains("[Bribe]", Do("click P20"));
    }

    [Fact]
    public void TooLittleGoldDisablesButtonsAndAttackOpensTheBattle()
    {
        NewGame("Gauls");
        Res.Gold = 40;
        string screen = Do("click P19");
        Assert.Contains("[Spy disabled]", screen);
        Assert.Contains("[Bribe disabled]", screen);
        Assert.Contains("[Attack disabled]", screen);
        Res.Gold = 2000;
        // Bribing P26 and ending the turn gives a fresh move, and one footman is enough to enable
        // Attack.
        Do("click Close", "click P26", "click Bribe", "click EndTurn");
        Res.Army[0] = 1;
        // the enemy takes the Egyptian province's race, though its preset holds the player's
        Province("P25").enemyPreset = Go("Preset5").GetComponent<MapArmyPreset>();
        Assert.Contains("[Attack]", Do("click P25"));
        Assert.Equal(ArmySettings.Race.Egiptians, Res.toWarSceneParams.armyRace);
        Do("click Attack");
        Assert.Equal("WarScene", Scene);
        Assert.Equal(25, Res.AttackedProvinceId);
        Assert.False(Res.attackInTurn);
    }

    [Fact]
    public void SurrenderGivesTheAttackedProvinceUp()
    {
        NewGame("Gauls");
        Do("click P26", "click Bribe");
        // Setting enemyRide brings up the defence prompt within a frame. Surrender hands P26 back
        // both on the map and in ConqueredProvincesId.
        Res.enemyRide = true;
        string screen = Do("wait 0.1");
        Assert.Contains("DefenceTitle", screen);
        Assert.Contains("DefBribeCost=\"500\"", screen); // the first preset level at half price
        Do("click Surrender");
        Assert.False(Province("P26").conquered);
        Assert.False(Res.ConqueredProvincesId[26]);
        Assert.Null(Go("DefenceMenu"));
        Assert.Equal("MapScene", Scene);
    }

    [Fact]
    public void EndTurnPaysTaxesHarvestMiningUpkeepAndSaves()
    {
        // Gold traced: 1000 + 22 taxes - 100 upkeep = 922. Food traced: 10000 + 2000 - 1200 - 3000
        // = 7800.
        Empire(100, 1000, 10000, 0);
        Res.Miners = 10;
        Res.Army[0] = 1;
        Do("click EndTurn");
        // 110 people pay 11 * 20 / 10 = 22; the footman costs 100 gold and 3000 food
        Assert.Equal(922, Res.Gold);
        // 100 farmers grow 2000, 100 farmers and 10 miners eat 1200
        Assert.Equal(7800, Res.Food);
        Assert.Equal(80, Res.Minerals); // 10 miners at mining level 4: 5 + 3 each
        Assert.Equal(112, Res.Farmers); // 12 born (Population level 3), put to farming
        Assert.Equal(1, Res.TurnNumber);
        Assert.Contains("The empire enters its 1 year", Messages);
        Assert.Contains("Your food supplies are decreasing", Messages);
        Assert.Contains("You gold reserves are depleting", Messages);
        Assert.Equal(222, Go("MessageWindow").GetComponent<UISprite>().height);

        // Ending the turn saved the game to slot 1, so loading restores the values just zeroed.
        Res.Gold = Res.Farmers = Res.Army[0] = 0;
        Res.Load(1);
        Assert.Equal(922, Res.Gold);
        Assert.Equal(112, Res.Farmers);
        Assert.Equal(1, Res.Army[0]);
    }

    [Fact]
    public void GrowthStopsAtTheCapAndOvercrowdingReleasesEveryJob()
    {
        // 2195 farmers grow past the cap, so the population stops at exactly 2200 with no
        // overcrowding message.
        Empire(2195, 0, 100000, 0);
        Do("click EndTurn");
        Assert.Equal(2200, Res.Population); // cap 1000 + 1 city * (1000 + 20%)
        Assert.DoesNotContain("overcrowded", Messages);

        // 2250 farmers and 50 miners make 2300, above the 2200 cap. Every miner is released and
        // farmers are cut back to the cap.
        Res.Farmers = 2250;
        Res.Miners = 50;
        Do("click EndTurn");
        Assert.Equal(0, Res.Miners);
        Assert.Equal(2200, Res.Farmers);
        Assert.Contains("Your empire is overcrowded!", Messages);
    }

    [Fact]
    public void FamineSendsTheArmyAwayAndStarvesAFifth()
    {
        Empire(100, 1000, 0, 1000);
        Res.Miners = 10;
        Res.ScientistsUnemployed = 5;
        Res.Army[0] = 1;
        Do("click EndTurn");
        Assert.Equal(0, Res.Food);
        Assert.Equal(0, Res.Soldiers);
        Assert.Equal(0, Res.Scientists);
        Assert.Equal(0, Res.Miners);
        Assert.Equal(92, Res.Farmers); // 80 of 100 farmers and 12 of 15 others, no births
        Assert.Contains("Your empire has run out of food supplies.", Messages);
    }

    [Fact]
    public void ScientistsAreWarnedThenLeaveWhenMineralsRunOut()
    {
        // Ten scientists, three unemployed plus seven researching, use 100 of the 150 minerals in
        // the first turn. The 50 left cannot supply them in the second turn, so all of them leave,
        // the researchers included.
        Empire(100, 0, 100000, 150);
        Res.ScientistsUnemployed = 3;
        Res.scientistsInScience[0] = 7;
        Do("click EndTurn");
        Assert.Equal(50, Res.Minerals);
        Assert.Equal(10, Res.Scientists);
        Assert.Contains("You do not have sufficient amounts of minerals.", Messages);

        Do("click EndTurn");
        Assert.Equal(50, Res.Minerals);
        Assert.Equal(0, Res.Scientists);
        Assert.Equal(0, Res.scientistsInScience[0]);
        Assert.Contains("Your scientists were lacking minerals", Messages);
    }

    [Fact]
    public void ResearchClimbsLevelsAtAHalvingRate()
    {
        Empire(100, 0, 100000, 5000);
        Res.scientistsInScience[(int)Game_Resources.ScienceEnum.Taxes] = 200;
        Do("click EndTurn");
        // 200 * 0.011 / 2 = 1.1, capped at 1 a pass, then 200 * 0.011 / 4 = 0.55
        Assert.Equal(2.55f, Res.ScienceLevel[(int)Game_Resources.ScienceEnum.Taxes], 3);
        Assert.Contains("Taxes is now increased to level 2", Messages);
    }

    [Fact]
    public void AnUnpaidArmyDesertsAndTheGoldWarningComesFirst()
    {
        Empire(100, 900, 100000, 0);
        Res.Army[0] = 2;
        Res.Army[2] = 1; // 800 gold a year
        Do("click EndTurn");
        Assert.Equal(120, Res.Gold); // 900 + 20 taxes - 800
        Assert.Contains("You do not have sufficient amounts of gold.", Messages);

        // The first turn only warns. In the second, the whole army deserts and no upkeep is paid,
        // so gold goes from 120 to 142.
        Do("click EndTurn");
        Assert.Equal(0, Res.Soldiers);
        Assert.Equal(142, Res.Gold); // 112 people now pay 22
        Assert.Contains("Your army has deserted.", Messages);
    }

    [Fact]
    public void StocksAreCutToTheStorageCaps()
    {
        // Every stock starts above its storage cap and is cut to it, with one message per
        // resource.
        Empire(100, 200000, 100000, 100000);
        Do("click EndTurn");
        Assert.Equal(101100, Res.Gold);     // 100000 + 1000 + 10% per Taxes level 1
        Assert.Equal(41000, Res.Food);      // 30000 + 10000 + 10% per Food level 1
        Assert.Equal(24000, Res.Minerals);  // 10000 + 10000 + 10% per Mining level 4
        Assert.Contains("limit of the treasury", Messages);
        Assert.Contains("space to store food", Messages);
        Assert.Contains("space to store minerals", Messages);
    }

    [Fact]
    public void QuietTurnsRaiseTheThreatOfWar()
    {
        Empire(100, 0, 100000, 0);
        // With lastConquer at 12, the threat is still 0 after one turn and shows 5% after the
        // second.
        Res.lastConquer = 12;
        Do("click EndTurn");
        Assert.Equal(0, Res.enemyRideChance);
        string screen = Do("click EndTurn");
        Assert.Contains("Threat=\"5%\"", screen);
        Assert.Contains("enemy troops at our borders", Messages);
    }

    [Fact]
    public void TheEnemyMarchesRepaintingProvincesAndAttacksOnArrival()
    {
        NewGame("Gauls");
        // The march starts at P25 within a frame and follows the path 25, 26, 0.
        Res.currentFigureId = 25;
        Res.enemyRideChance = 0.05f;
        Do("wait 0.1");
        GameObject figure = Logic.attackFugure;
        Assert.True(figure.activeSelf);
        Assert.Equal(new[] { 25, 26, 0 }, Res.attackFigurePathID);
        Assert.Equal(Go("P25").transform.position, figure.transform.position);

        UnityEngine.Random.seed = 1; // the march goes on past a repainted province
        // Each ended turn moves the figure one province on. P26 is repainted Egyptian and stored
        // in ProvincesRaces as the race value plus one.
        Do("click EndTurn");
        Assert.Equal(Go("P26").transform.position, figure.transform.position);
        Assert.Equal(ArmySettings.Race.Egiptians, Province("P26").race);
        Assert.Equal(1 + (int)ArmySettings.Race.Egiptians, Res.ProvincesRaces[26]);

        // Arriving at province 0 turns the march into an attack on it.
        string screen = Do("click EndTurn");
        Assert.Contains("Enemy troops are attacking your province!", screen);
        Assert.Equal(0, Res.AttackedProvinceId);
    }

    [Fact]
    public void BackKeyAsksFirstAndLeavingSavesTheGame()
    {
        NewGame("Gauls");
        Res.TurnNumber = 7;
        Do("click HelpClose", "back"); // the first back would close the help
        Assert.True(Go("ConfirmExit") != null);
        // A second back dismisses the exit prompt. Only ExitYes leaves, and it saves turn 7 on the
        // way.
        Do("back");
        Assert.Null(Go("ConfirmExit"));
        Do("back", "click ExitYes");
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("Turn=\"7\"", Do("click Play"));
    }

    [Fact]
    public void RewardVideoPaysByCitiesThenWaitsForAdsToComeBack()
    {
        NewGame("Gauls");
        // With the capital, P19 and P26 held, the reward offer reads +1500 gold.
        Res.ConqueredProvincesId[19] = Res.ConqueredProvincesId[26] = true;
        Res.Gold = 1000;
        Assert.Contains("RewardValue=\"+1500 Gold\"", Do("wait 0.1"));
        Do("click RewardGold");
        Assert.Equal(2500, Res.Gold);
        Assert.Null(Go("RewardGold"));
        Do("wait 181");
        // NextResult applies to one video only: the skipped video pays nothing, and the next click
        // pays 1500.
        UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Skipped;
        Do("click RewardGold");
        Assert.Equal(2500, Res.Gold);
        Do("click RewardGold"); // a skipped video pays nothing, the next one pays once
        Assert.Equal(4000, Res.Gold);
        Do("wait 181");
        Assert.True(Go("RewardGold") != null);

        // Offline, the reward click opens the no-internet menu and pays nothing.
        Do("offline", "click RewardGold");
        Assert.True(Go("NoInternetMenu") != null);
        Assert.Equal(4000, Res.Gold);
    }
}
