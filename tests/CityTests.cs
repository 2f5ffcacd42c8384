/*
 * Exercises the city's screens through scripted clicks and holds: farmers moved into jobs, the
 * army recruited and dismissed, scientists set to a field, the horse race, the wonder and the way
 * back to the map. Each test starts from City and checks the screen text that Do returns, the
 * counts in Res and the bars' values; holding a button keeps adding for the seconds given.
 */
using UnityEngine;
using Xunit;

public class CityTests : GameTest
{
    // A new Gauls game (mining level 4, population level 3) with few farmers, opened in the city.
    string City(int farmers)
    {
        NewGame("Gauls");
        Res.Farmers = farmers;
        return Do("click City");
    }

    /// <summary>
    /// Reads a bar's fill, from 0 to 1, by the bar's object name.
    /// </summary>
    static float Bar(string name) { return GameObject.Find(name).GetComponent<UIProgressBar>().value; }

    [Fact]
    public void JobsTakeFarmersHoldingSpeedsUpAndTheLabelsBarsAndIncomeFollow()
    {
        City(100);
        string s = Do("click Manage", "click Miners+");
        Assert.Contains("FreeFarmers=\"99\"", s);
        Assert.Contains("Miners=\"1\" [Miners+] [Miners-]", s);
        Assert.Equal(0.02f, Bar("MinersBar1"), 4); // 1 of 100 people, over two bars
        Do("hold Miners+ 1");
        // The range allows for how fast a held button repeats.
        Assert.InRange(Res.Miners, 10, 30);
        s = Do("hold Miners+ 2"); // far more than the farmers left
        Assert.Contains("FreeFarmers=\"0\"", s);
        Assert.Contains("Miners=\"100\" [Miners+ disabled] [Miners-]", s);
        Assert.Equal(1f, Bar("MinersBar2"));
        Do("click Miners-");
        // With 99 miners of 100 people the two bars split the count: the first is full at 50, and
        // MinersBar2 shows 49 / 50 = 0.98.
        Assert.Equal(0.98f, Bar("MinersBar2"), 4);
        s = Do("click Summary");
        Assert.Contains("Farmers=\"1\" Miners=\"99\"", s);
        // The balance is the harvest plus what is eaten: 20 - 1990 = -1970.
        Assert.Contains("FoodHarvest=\"[009900]+20\" FoodEaten=\"-1990\" FoodBalance=\"[990000]-1970\"", s);
        Assert.Contains("MineralsMined=\"[009900]+792\"", s); // 99 x (5 + 3 levels)
    }

    [Fact]
    public void ArmyIsRecruitedAtItsCostUpToTenAndDismissedForItsPeople()
    {
        City(2000);
        Res.Gold = 30000;
        Res.Minerals = 15000;
        int gold = Res.Gold, minerals = Res.Minerals;
        string s = Do("click Manage", "click Footman+", "click Archer+");
        // Recruiting a footman and an archer costs 3000 gold and 1500 minerals together and takes
        // 100 farmers each, so 2000 farmers drop to 1800.
        Assert.Equal(gold - 3000, Res.Gold);
        Assert.Equal(minerals - 1500, Res.Minerals);
        Assert.Equal(1800, Res.Farmers);
        Assert.Contains("Soldiers=\"2\" ArmyGoldUpkeep=\"-400\" ArmyFoodUpkeep=\"-9000\"", s);
        s = Do("hold Horseman+ 3");
        // Holding Horseman+ stops at eight, because one footman, one archer and eight horsemen
        // make the cap of ten, which also disables Footman+.
        Assert.Equal(new[] { 1, 1, 8, 0 }, Res.Army);
        Assert.Contains("[Footman+ disabled]", s);
        Assert.Contains("[Horseman+ disabled]", s);
        Assert.Equal(1f, Bar("ArmyOfTen2"));
        s = Do("click Footman-");
        Assert.Equal(new[] { 0, 1, 8, 0 }, Res.Army);
        // Ten soldiers took 1000 farmers; dismissing one footman gives back its 100, so 1000 rises
        // to 1100.
        Assert.Equal(1100, Res.Farmers); // people come back, gold and minerals don't
        Assert.Contains("[Footman+] [Footman- disabled]", s);

        Res.Gold = 2999; // a footman's and an archer's worth, not a horseman's
        s = Do("wait 0.1");
        Assert.Contains("[Archer+]", s);
        Assert.Contains("[Horseman+ disabled]", s);
        // With 2999 gold the horseman's gold cost turns red, and its minerals cost does not.
        Assert.Equal(Color.red, GameObject.Find("HorsemanGoldCost").GetComponent<UILabel>().color);
        Assert.NotEqual(Color.red, GameObject.Find("HorsemanMineralsCost").GetComponent<UILabel>().color);
    }

    [Fact]
    public void ScientistsInAFieldShowItsPaceRaiseItsLevelByTurnAndItsInfoOpens()
    {
        City(200);
        Assert.Contains("FreeFarmers=\"0\"", Do("click Manage", "hold Scientists+ 3"));
        string s = Do("click Science", "hold Taxes+ 3", "click TaxesInfo");
        Assert.Contains("IdleScientists=\"0\"", s);
        // 200 x (0.01 + 0.001 x science level 1) / 2 ^ level 1
        Assert.Contains("Taxes=\"200\" [Taxes+ disabled] [Taxes-] TaxesLevel=\"1\" TaxesPerTurn=\"110.0%\"", s);
        // Worked through: 200 x 0.011 = 2.2, halved to 1.1, shown as 110.0%. TaxesInfo opens the
        // info panel, and TaxesClose shuts it.
        Assert.Contains("TaxesInfoPanel:", s);
        Assert.DoesNotContain("TaxesInfoPanel:", Do("click TaxesClose"));

        // Ending a turn on the map and coming back applies one turn of research.
        s = Do("click Back", "click EndTurn", "click City", "click Science");
        Assert.Contains("TaxesLevel=\"2\" TaxesPerTurn=\"55.0%\"", s); // a whole level, then half the pace
        Assert.Equal(0.55f, Bar("TaxesProgress"), 3);
    }

    [Fact]
    public void ARacePaysTheStakeByTheChosenHorsesPlaceAndAgainResets()
    {
        City(100);
        int gold = Res.Gold;
        string s = Do("click Horses", "click Bet3", "click Stake+", "click Stake+", "click Stake+", "click Stake+", "click Race");
        Assert.Contains("YourStake=\"4\"", s);
        Assert.Equal(gold - 4, Res.Gold);
        s = Do("wait 8");
        Gambling g = Object.FindObjectOfType<Gambling>();
        // The payout is indexed by the chosen horse's place, with 0 as first: a stake of 4 wins 12
        // for first, 6 for second, 2 for third and 0 for last. If horse 3 comes second, for
        // example, the gold ends 2 above the start.
        int won = new[] { 12, 6, 2, 0 }[g.winningHorse[2]];
        Assert.Contains("[Again] WonText=\"You won:\" Won=\"" + won + "\"", s);
        Assert.Equal(gold - 4 + won, Res.Gold);
        for (int i = 0; i < 4; i++)
            if (g.winningHorse[i] < 3) Assert.Contains("Place" + (g.winningHorse[i] + 1) + "=\"horse" + (i + 1) + "\"", s);

        s = Do("click Again");
        Assert.Contains("[Bet3 on]", s);
        Assert.Contains("Stake=\"0\" [Stake+] [Stake- disabled]", s);
        Assert.Contains("[Race]", s);
        Assert.DoesNotContain("Place1", s);
        // Again sends horse 3 back to its start and leaves the gold as it was.
        Assert.Equal(g.start[2].transform.position, g.horses[2].transform.position);
        Assert.Equal(gold - 4 + won, Res.Gold);
    }

    [Fact]
    public void GoldSpentOnTheWonderFillsItsBarAndAFinishedWonderWins()
    {
        City(100);
        int gold = Res.Gold;
        string s = Do("click Wonder", "click Spend+", "click Spend+");
        Assert.Contains("Spend=\"2\"", s);
        Assert.Equal(gold - 2, Res.Gold);
        Res.ScienceLevel[(int)Game_Resources.ScienceEnum.Wonder] = 2.5f; // each gold counts twice
        s = Do("click BuildWonder");
        // Two gold counted twice give a progress of 4, and the spend goes back to 0.
        Assert.Contains("WonderProgress=\"4\"", s);
        Assert.Contains("Spend=\"0\"", s);
        Assert.Equal(4f / Res.WonderMax, Bar("WonderBuilt"), 6);
        Assert.Equal("CityScene", Scene);

        Res.WonderProgress = Res.WonderMax - 2;
        // Two short of WonderMax, one gold counted twice finishes the wonder: the game returns to
        // the main menu and unlocks the cultural victory achievement.
        Do("click Spend+", "click BuildWonder");
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("emg.culturalvictory", Services.UnlockedAchievements);
    }

    [Fact]
    public void BackButtonAndBackKeyReturnToTheMap()
    {
        City(100);
        Do("click Back");
        Assert.Equal("MapScene", Scene);
        Do("click City", "back");
        Assert.Equal("MapScene", Scene);
    }
}
