using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void NewGameOpensTheMapWithAFreshEmpireOfTheChosenRace()
    {
        Do("click Play", "click New1", "click Gauls", "click GaulsStart");
        Assert.Equal("MapScene", Scene);
        Assert.Equal(ArmySettings.Race.Gauls, Res.playerRace);
    }
}
