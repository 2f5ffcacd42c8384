/*
 * Exercises the main menu across whole games: starting games into save slots, showing, loading and
 * deleting saves with a confirmation, refusing a save of the wrong type, closing menus with the
 * back key, keeping the sound setting, switching language, showing tutorials once, and the victory
 * or defeat screen after a turn. Each test plays a scenario in the running game and checks both
 * the shown screen text and the state in Res. SaveFile reads the file name from the menu's
 * SaveElement, so it only works while the main menu scene is loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    // A slot's save file, named by the main menu's SaveElement.
    string SaveFile(int slot)
    {
        // The path is saveDir, then the SaveElement's saveName, the slot number and ".txt".
        // Passing true to GetComponentInChildren also finds the SaveElement while the load menu is
        // hidden.
        return Path.Combine(saveDir, Object.FindObjectOfType<MainMenuScript>().LoadMenu.GetComponentInChildren<SaveElement>(true).saveName + slot + ".txt");
    }

    [Fact]
    public void NewGameOpensTheMapWithAFreshEmpireOfTheChosenRace()
    {
        // The path is taken before NewGame, because once the map scene is loaded there is no
        // MainMenuScript to read the name from.
        string save = SaveFile(2);
        NewGame("Romans");
        // The first game gets gold, an army, a conquered province and a repainted province race,
        // so the second game can prove that none of it carries over.
        Res.Gold = 5; Res.Army[2] = 3; Res.ConqueredProvincesId[7] = true;
        Res.SetProvinceRace(27, ArmySettings.Race.Egiptians);
        Do("click EndTurn", "click Back", "click ExitYes");

        Assert.Contains("Turn=\"Turn: 0\"", NewGame("Gauls", "Hard", 2));
        Assert.Equal("MapScene", Scene);
        Assert.Equal(ArmySettings.Race.Gauls, Res.playerRace);
        Assert.Equal(Game_Resources.Diffucult.Hard, Res.difficult);
        Assert.Equal(new float[] { 1, 3, 1, 4, 1, 2, 1 }, Res.ScienceLevel); // Population 3, Mining 4, Weapon 2
        Assert.Equal(new[] { 6000, 6000, 4000, 700 }, new[] { Res.Gold, Res.Food, Res.Minerals, Res.Farmers }); // Hard's stocks
        Assert.Equal(0, Res.Army[2]);
        Assert.Equal(1, Res.Cities);
        Assert.True(Res.ConqueredProvincesId[0]);
        // the map forgets the first game's lands and races and centres on the new capital
        Assert.False(GameObject.Find("P7").GetComponent<MapElement>().conquered);
        Assert.Equal(ArmySettings.Race.Romans, GameObject.Find("P27").GetComponent<MapElement>().race);
        // The view is centred when MapView's local position is the negation of the capital Gaul's.
        Assert.Equal(-GameObject.Find("Gaul").transform.localPosition, GameObject.Find("MapView").transform.localPosition);
        Assert.Equal(2, Res.SaveId);
        // The new game is written to its slot as soon as it starts, before any turn ends.
        Assert.True(File.Exists(save));
    }

    [Fact]
    public void SaveSlotsShowTheirSavesLoadAndDeleteOnlyWhenConfirmed()
    {
        HashSet<string> emptyFaces = new HashSet<string>();
        // The loop's increment restarts the game after each pass, so every pass reads the empty
        // slots of a freshly started menu.
        for (int run = 0; run < 10; run++, Restart())
        {
            Do("click Play");
            foreach (SaveElement e in Object.FindObjectsOfType<SaveElement>()) emptyFaces.Add(e.generalFace[1].GetComponent<UISprite>().spriteName);
        }
        Assert.Equal(3, emptyFaces.Count); // a random race's general
        // This saved game gets one ended turn and province 5 besides the capital, which the slot
        // shows as Turn "1" and Lands "2".
        NewGame("Egiptians", "VeryHard", 2);
        Do("click EndTurn");
        Res.Gold = 4321;
        Res.ConqueredProvincesId[5] = true;
        Do("click Back", "click ExitYes");
        Restart();

        string s = Do("click Play");
        Assert.Contains("Empty1: [New1]", s);
        // A game started at VeryHard is shown, and stored after loading, as Ranking.
        Assert.Contains("Saved2: Turn=\"1\" Lands=\"2\" Difficulty=\"Ranking\" [Load2] [Delete2]", s);
        SaveElement slot = Object.FindObjectsOfType<SaveElement>().First(e => e.saveId == 2);
        // A filled slot shows its race's general in generalFace[0], while empty slots use
        // generalFace[1].
        Assert.Equal("egypt_general", slot.generalFace[0].GetComponent<UISprite>().spriteName);

        // Delete only opens a confirmation. No2 keeps the save, so Load2 still works.
        Assert.Contains("ConfirmDelete2:", Do("click Delete2"));
        Assert.Contains("Saved2: Turn=\"1\"", Do("click No2"));
        Do("click Load2");
        Assert.Equal("MapScene", Scene);
        Assert.Equal(1, Res.TurnNumber);
        Assert.Equal(4321, Res.Gold);
        Assert.Equal(ArmySettings.Race.Egiptians, Res.playerRace);
        Assert.Equal(Game_Resources.Diffucult.Ranking, Res.difficult);

        Do("click Back", "click ExitYes", "click Play", "click Delete2");
        Assert.Contains("Empty2: [New2]", Do("click Yes2"));
        Assert.False(File.Exists(SaveFile(2)));
    }

    [Fact]
    public void ASaveHoldingAnotherTypeIsRefusedByTheBinder()
    {
        // A Hashtable written with BinaryFormatter is a valid stream of the wrong type, so Load
        // must throw SerializationException rather than read it.
        using (Stream f = File.Create(SaveFile(3)))
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(f, new System.Collections.Hashtable());
#pragma warning restore SYSLIB0011
        Assert.Throws<SerializationException>(() => Res.Load(3));
    }

    [Fact]
    public void MenusOpenAndCloseAndTheBackKeyClosesTheTopOne()
    {
        // On a first start the main tutorial is open, and this back press closes it before the
        // menu checks begin.
        Assert.DoesNotContain("MainTutorial:", Do("back"));
        foreach (string[] menu in new[] { new[] { "Play", "LoadMenu" }, new[] { "Credits", "CreditsMenu" }, new[] { "Help", "HelpMenu" } })
        {
            Assert.Contains(menu[1] + ":", Do("click " + menu[0]));
            string back = Do("back");
            Assert.DoesNotContain(menu[1] + ":", back);
            Assert.Contains("MainMenu:", back);
        }
        // Back from the new-game menu returns to the load menu it came from, not to the main menu.
        Assert.Contains("NewGameMenu:", Do("click Play", "click New1"));
        Assert.Contains("LoadMenu:", Do("back"));
        Assert.Contains("MainMenu:", Do("click LoadBack"));

        // Back on the bare main menu opens the quit prompt and a second back closes it. Only
        // QuitYes sets QuitRequested.
        Assert.Contains("QuitMenu:", Do("back"));
        Assert.DoesNotContain("QuitMenu:", Do("back"));
        Assert.DoesNotContain("QuitMenu:", Do("click Quit", "click QuitNo"));
        Assert.False(EngineHost.QuitRequested);
        Do("click Quit", "click QuitYes");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TheSoundToggleMutesAndUnmutesAndTheNextRunRemembersIt()
    {
        Assert.False(AudioListener.pause);
        Assert.Contains("[SoundOff]", Do("click SoundOn"));
        Assert.True(AudioListener.pause);
        Restart();
        Assert.True(AudioListener.pause);
        Assert.Contains("[SoundOn]", Do("click SoundOff"));
        Assert.False(AudioListener.pause);
        Restart();
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void AWonGameOpensTheVictoryScreenAndARankingWinSubmitsTheScore()
    {
        NewGame("Romans", "VeryHard");
        // Provinces 0 to 29 plus 50 and 52 make the 32 lands shown.
        for (int i = 0; i < 30; i++) Res.ConqueredProvincesId[i] = true;
        Res.ConqueredProvincesId[50] = Res.ConqueredProvincesId[52] = true;
        Res.BattleWinLost[0] = 7;
        Res.WonderProgress = Res.WonderMax / 4;
        string s = Do("click EndTurn");

        Assert.Equal("MainMenu", Scene);
        Assert.Contains("VictoryMenu: Won=\"Victory!\" Turn=\"1\" Difficulty=\"Ranking\"", s);
        Assert.Contains("Lands=\"32\"", s);
        Assert.Contains("BattlesWon=\"7\"", s);
        Assert.Contains("Wonder=\"25 %\"", s);
        Assert.Contains(new KeyValuePair<string, long>("emg.leaderboard", 1), Services.SubmittedScores);
        Assert.Contains("emg.romandominion", Services.UnlockedAchievements);
        Assert.Contains("emg.territorialvictory", Services.UnlockedAchievements);
        Assert.Contains("MainMenu:", Do("back"));
    }

    [Fact]
    public void AWinBelowRankingOrALossSubmitsNoScore()
    {
        NewGame("Gauls", "Hard");
        Res.WonderProgress = 11 * Res.WonderMax; // past where progress * 100 leaves int
        string s = Do("click EndTurn");
        Assert.Contains("VictoryMenu: Won=\"Victory!\"", s);
        // Progress of eleven times WonderMax still shows as "100 %".
        Assert.Contains("Wonder=\"100 %\"", s);

        Do("back");
        NewGame("Gauls", "VeryHard", 2);
        // Losing province 0, the capital, ends this game in defeat, and neither game submits a
        // score.
        Res.ConqueredProvincesId[0] = false;
        s = Do("click EndTurn");
        Assert.Contains("VictoryMenu: Lost=\"Defeat\"", s);
        Assert.DoesNotContain("Victory!", s);
        Assert.Empty(Services.SubmittedScores);
    }

    [Fact]
    public void ChoosingALanguageInThePopupListChangesTheFixedTexts()
    {
        Assert.Contains("Language=ENGLISH {POLSKI|ENGLISH|DEUTSCH}", Do("show"));
        Assert.Contains("QuitMenu: Text=\"Spiel beenden?\"", Do("click Language DEUTSCH", "click Quit"));
        Assert.Contains("QuitMenu: Text=\"Quit the game?\"", Do("click Language ENGLISH"));
        Do("click Language KLINGON");
        Assert.Equal("ENGLISH", Localization.language);
    }

    [Fact]
    public void TutorialOverlaysShowOnceOnTheirScreenAgainOnHelpAndBackClosesThem()
    {
        Assert.Contains("MainTutorial:", Do("show"));
        Assert.DoesNotContain("MainTutorial:", Do("back"));
        Restart();
        // After a restart the main tutorial no longer opens by itself. Only Help and then Tutorial
        // reopens it.
        Assert.DoesNotContain("MainTutorial:", Do("show"));
        Assert.Contains("MainTutorial:", Do("click Help", "click Tutorial"));
        string s = Do("back");
        Assert.DoesNotContain("MainTutorial:", s);
        Assert.Contains("HelpMenu:", s);

        Do("back");
        // On the map, each city screen's help shows only the first time that screen opens: Summary
        // at once, Manage when it is clicked, and Summary never again.
        NewGame("Gauls");
        s = Do("click HelpClose", "click City");
        Assert.Contains("SummaryHelp:", s);
        Assert.DoesNotContain("ManageHelp:", s);
        Assert.Contains("ManageHelp:", Do("back", "click Manage"));
        Assert.DoesNotContain("SummaryHelp:", Do("back", "click Summary"));
    }
}
