using UnityEngine;
using Xunit;

// One test for each job in the game, run from the scenes that the example builds.
public partial class GameTests
{
    [Fact]
    public void StartGameLoadsMainAndShowsTheFirstObjective()
    {
        Load("Menu");
        Find<StartMenu>().StartGame();
        Assert.True(Find<UI>().loadingScreen.activeSelf);
        Engine.Run(0.1F);
        Assert.NotNull(Find<PlayerShip>());
        Assert.Equal("Destroy the energy generator\nto stop the turret", Find<UI>().objectiveText.text);
    }
}
