using UnityEngine;
using UnityEngine.VFX;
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

    [Fact]
    public void PlayerRespawnsAtFullHealthOneSecondAfterHealthReachesZero()
    {
        Load("Main");
        Destructible player = Find<PlayerShip>().GetComponent<Destructible>();
        player.transform.position = new Vector3(3, 0, 5);
        player.GetComponent<Rigidbody>().velocity = Vector3.forward;
        player.Damage(10);
        Engine.Step();
        Assert.False(player.gameObject.activeSelf);
        Engine.Run(1);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
        Assert.Equal(10, player.GetHealth());
    }

    [Fact]
    public void EndingExplodesTenTimesAtSpawnPointsThenRemovesTheShip()
    {
        Load("End");
        Ending ending = Find<Ending>();
        Engine.Run(4.5F);
        Assert.True(ending.spaceShip);
        Engine.Run(1);
        VisualEffect[] explosions = Object.FindObjectsOfType<VisualEffect>();
        Assert.Equal(10, explosions.Length);
        Assert.All(explosions, e => Assert.True(e.isPlaying && e.transform.position == e.transform.parent.position));
        Assert.False(ending.spaceShip);
    }
}
