/*
 * Each test loads one of the example's scenes, drives it through the player's input actions or by
 * moving, damaging and destroying objects, and lets the stub engine run before checking what the
 * game shows or holds. Load destroys every object and rebuilds the scene, so no test sees
 * another's objects, though static state such as the cursor and the frame count carries over. At
 * the stub's 0.02 s a frame, a run of 0.3 s spans 15 frames. The turret stays disabled except
 * where a test turns it on, so its lasers do not mix with the player's.
 */
using System.Linq;
using Cinemachine;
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
        // The loading screen is active straight after StartGame, before any frame runs; 0.1 s
        // later the Main scene's ship and first objective are in place.
        Assert.True(Find<UI>().loadingScreen.activeSelf);
        Engine.Run(0.1F);
        Assert.NotNull(Find<PlayerShip>());
        Assert.Equal("Destroy the energy generator\nto stop the turret", Find<UI>().objectiveText.text);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        Load("Menu");
        int frame = Time.frameCount;
        // Quit only raises Application.quitting in the stub; the test expects Run to see it,
        // return true and advance no frame.
        Find<StartMenu>().Quit();
        Assert.True(Engine.Run(1));
        Assert.Equal(frame, Time.frameCount);
    }

    [Fact]
    public void DemoShipKeepsTheMenuPausedAndSpinsAboutItsNose()
    {
        Load("Menu");
        DemoPlayerShip demo = Find<DemoPlayerShip>();
        Vector3 spin = demo.GetComponent<Rigidbody>().angularVelocity;
        // The menu's demo ship leaves the UI paused.
        Assert.True(Find<UI>().paused);
        // The spin must be nonzero and within 1 degree of the ship's forward axis, so the ship
        // turns about its nose.
        Assert.True(spin.magnitude > 0 && Vector3.Angle(spin, demo.transform.forward) < 1);
        // The first exhaust particle system's start speed is expected at 0.5 × 8 = 4.
        Assert.Equal(0.5F * 8, demo.exhaust.particleSystems[0].main.startSpeed.constant);
    }

    [Fact]
    public void ShipFliesAlongItsNoseAtCappedSpeedAndTurns()
    {
        Load("Main");
        PlayerShip ship = Find<PlayerShip>();
        Rigidbody body = ship.GetComponent<Rigidbody>();
        // Move (0, 1) is full forward input; Set stores it and sends OnMove at once.
        Input.Set("Move", new Vector2(0, 1));
        Engine.Run(1);
        // After 1 s the speed along the nose has reached its cap of 5, to three decimals.
        Assert.Equal(5, Vector3.Dot(body.velocity, ship.transform.forward), 3);
        Assert.Equal(1, ship.cinemachine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain);
        // At that speed the exhaust's power ratio is 5 / 4 = 1.25, so the ratio can exceed 1.
        Assert.Equal(5F / 4, ship.GetComponent<PlayerShipExhaust>().GetPowerRatio(), 3);
        // Look (1, 0) turns the ship; after half a second the nose is over 10 degrees off world
        // forward, yet velocity still lies within 2 degrees of it, so the motion follows the nose.
        Input.Set("Look", new Vector2(1, 0));
        Engine.Run(0.5F);
        Assert.True(Vector3.Angle(Vector3.forward, ship.transform.forward) > 10);
        Assert.True(Vector3.Angle(body.velocity, ship.transform.forward) < 2);
    }

    [Fact]
    public void FireShootsFromEveryFlashWithAShotSound()
    {
        Load("Main");
        Gun gun = Find<PlayerShip>().gun;
        Input.Set("Fire", 1F);
        // One step with the trigger fully held fires once; two lasers means one from each flash.
        Engine.Step();
        Assert.Equal(2, Lasers.Length);
        AudioSource sound = gun.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && sound.clip == gun.shootClip);
        // Only the range of the pitch is checked, since it need not be exactly 1.
        Assert.InRange(sound.pitch, 0.9F, 1.1F);
        // The crosshair's scale must rise above 1 after a shot.
        Assert.True(Find<UI>().crosshair.transform.localScale.x > 1);
    }

    [Fact]
    public void PauseTogglesThePauseMenuAndTheMouse()
    {
        Load("Main");
        UI ui = Find<UI>();
        // Set sends OnPause at once, so each call toggles the pause without a step: the first
        // opens the menu and frees the mouse.
        Input.Set("Pause", 1F);
        Assert.True(ui.paused && ui.pauseMenu.activeSelf && Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The second call closes the menu and locks the cursor again.
        Input.Set("Pause", 1F);
        Assert.False(ui.paused || ui.pauseMenu.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // With the ship destroyed, one step is enough for the cursor to be freed.
        Object.Destroy(Find<PlayerShip>().gameObject);
        Engine.Step();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void CrosshairMarksADestructibleAhead()
    {
        Load("Main");
        UI ui = Find<UI>();
        // Right after loading a destructible lies ahead, so the crosshair shows lockColor.
        Assert.Equal(ui.lockColor, ui.crosshair.color);
        // Yawing 90 degrees to face +x leaves nothing marked ahead, and after a step the crosshair
        // turns white.
        Find<PlayerShip>().transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Step();
        Assert.Equal(new Color(1, 1, 1), ui.crosshair.color);
    }

    [Fact]
    public void LaserDamagesADestructibleWithAnExplosionAndIsGone()
    {
        Load("Main");
        FireOnce();
        // FireOnce holds the trigger for one step; 0.4 s then lets both lasers reach the
        // generator.
        Engine.Run(0.4F);
        // The generator starts at 5 health, as the rule tests check, so the two hits together cost
        // 2.
        Assert.Equal(3, Named("Energy generator").GetHealth());
        // Each hit on a destructible leaves one explosion effect.
        Assert.Equal(2, Object.FindObjectsOfType<VisualEffect>().Length);
        // Lasers that hit a destructible take impactSuccessClip as their sound.
        Assert.All(Lasers, l => Assert.Equal(l.impactSuccessClip, l.GetComponent<AudioSource>().clip));
        Engine.Run(1);
        // One more second and every laser is gone.
        Assert.Empty(Lasers);
    }

    [Fact]
    public void LaserOnTheForceFieldMakesRipplesForTwoSeconds()
    {
        Load("Main");
        Transform field = Find<ForceField>().transform;
        // Facing +x, the shots meet the force field, which the crosshair did not mark in the test
        // above.
        Find<PlayerShip>().transform.rotation = Quaternion.Euler(0, 90, 0);
        FireOnce();
        Engine.Run(0.3F);
        // The force field's first child holds a material with _SphereCenter; precision 0 rounds
        // both sides, so its x must round to 19.
        Vector4 center = field.Cast<Transform>().First().GetComponent<Renderer>().material.GetVector("_SphereCenter");
        Assert.Equal(19, center.x, 0);
        // A hit on the field makes no explosion and gives the lasers impactFailureClip.
        Assert.Empty(Object.FindObjectsOfType<VisualEffect>());
        Assert.All(Lasers, l => Assert.Equal(l.impactFailureClip, l.GetComponent<AudioSource>().clip));
        Engine.Run(2);
        // Enumerating a Transform walks its children, so an empty field means every ripple is
        // removed within 2 s.
        Assert.Empty(field);
    }

    [Fact]
    public void DamageDestroysAtZeroAndThePlayersHealthDrivesTheHud()
    {
        Load("Main");
        Destructible generator = Named("Energy generator");
        // 5 damage takes the generator from its 5 health to 0.
        generator.Damage(5);
        Engine.Step();
        // One step later the mesh is hidden and the destruction sound plays, but the object lasts
        // until about 1 s has passed; a destroyed Unity Object tests false as a bool.
        Assert.False(generator.GetComponent<MeshRenderer>().enabled);
        Assert.True(generator.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1);
        Assert.False(generator);
        UI ui = Find<UI>();
        // Half of the player's 10 health: the hurt flash reaches full alpha at once, and after a
        // step the shield bar shows 5 / 10 = 0.5.
        Find<PlayerShip>().GetComponent<Destructible>().Damage(5);
        Assert.Equal(1, ui.hurtFlash.color.a);
        Engine.Step();
        Assert.Equal(0.5, ui.shieldBar.fillAmount, 2);
    }

    [Fact]
    public void ShieldBlocksDamageUntilItsLastSourceIsGone()
    {
        Load("Main");
        Destructible core = Named("Core");
        GameObject shield = core.GetComponent<ShieldPowered>().shield;
        core.Damage(1);
        // With the shield up the hit changes nothing and health stays 5.
        Assert.Equal(5, core.GetHealth());
        Assert.True(shield.activeSelf);
        // Destroying the ShieldSource takes the shield object down within two frames (0.04 s),
        // after which damage lands: 5 - 1 = 4.
        Object.Destroy(Find<ShieldSource>().gameObject);
        Engine.Run(0.04F);
        Assert.False(shield);
        core.Damage(1);
        Assert.Equal(4, core.GetHealth());
    }

    [Fact]
    public void TurretStopsFiringOnceItsEnergySourceIsGone()
    {
        Load("Main");
        Turret turret = Find<Turret>();
        turret.enabled = true;
        // Enabled, the turret has lasers in flight within 2.5 s.
        Engine.Run(2.5F);
        Assert.NotEmpty(Lasers);
        // With the energy source gone, 4 s is long enough for every laser already fired to expire
        // and for no new one to appear.
        Object.Destroy(Find<EnergySource>().gameObject);
        Engine.Run(4);
        Assert.Empty(Lasers);
        // Exactly one child of the turret holds a ParticleSystem at the end.
        Assert.Single(turret.transform.Cast<Transform>(), t => t.GetComponent<ParticleSystem>());
    }

    [Fact]
    public void TurretAimsAtTheVisiblePlayerAndReturnsToIdle()
    {
        Load("Main");
        Turret turret = Find<Turret>();
        turret.enabled = true;
        Engine.Run(3);
        Transform gun = turret.gun.transform;
        // The gun aims along its local -y axis; after 3 s it points within 1 degree of the ship.
        Assert.True(Vector3.Angle(gun.rotation * -Vector3.up, Find<PlayerShip>().transform.position - gun.position) < 1);
        // At z 60 the ship is out of the turret's sight, and 3 s later the gun hangs straight down
        // again.
        Find<PlayerShip>().transform.position = new Vector3(0, 0, 60);
        Engine.Run(3);
        Assert.True(Vector3.Angle(gun.rotation * -Vector3.up, -Vector3.up) < 0.1);
    }

    [Fact]
    public void PlayerRespawnsAtFullHealthOneSecondAfterHealthReachesZero()
    {
        Load("Main");
        Destructible player = Find<PlayerShip>().GetComponent<Destructible>();
        // The ship is moved and given speed so that the respawn reset can be seen.
        player.transform.position = new Vector3(3, 0, 5);
        player.GetComponent<Rigidbody>().velocity = Vector3.forward;
        // 10 damage empties the full 10 health; a step later the ship is inactive.
        player.Damage(10);
        Engine.Step();
        Assert.False(player.gameObject.activeSelf);
        // After 1 s it is back at the origin, at rest and at 10 health.
        Engine.Run(1);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
        Assert.Equal(10, player.GetHealth());
        // Moving it again and waiting 0.5 s shows that the respawn does not repeat.
        player.transform.position = new Vector3(3, 0, 5);
        Engine.Run(0.5F);
        Assert.Equal(new Vector3(3, 0, 5), player.transform.position);
    }

    [Fact]
    public void ObjectivesAdvanceAsTargetsFallThenVictoryAndTheEnd()
    {
        Load("Main");
        UI ui = Find<UI>();
        Object.Destroy(Named("Energy generator").gameObject);
        // 2.1 s after the energy generator goes, the next objective shows.
        Engine.Run(2.1F);
        Assert.Equal("Destroy the shield generator", ui.objectiveText.text);
        Object.Destroy(Named("Shield generator").gameObject);
        Object.Destroy(Named("Core").gameObject);
        // With the last two targets gone, VICTORY shows within 4.1 s, and 3 s later an Ending
        // exists.
        Engine.Run(4.1F);
        Assert.Equal("VICTORY", ui.objectiveText.text);
        Engine.Run(3);
        Assert.NotNull(Find<Ending>());
    }

    [Fact]
    public void EndingExplodesTenTimesAtSpawnPointsThenRemovesTheShip()
    {
        Load("End");
        Ending ending = Find<Ending>();
        // At 4.5 s the ship is still there.
        Engine.Run(4.5F);
        Assert.True(ending.spaceShip);
        // By 5.5 s there are exactly ten explosions, each playing at its parent's position, and
        // the ship is gone.
        Engine.Run(1);
        VisualEffect[] explosions = Object.FindObjectsOfType<VisualEffect>();
        Assert.Equal(10, explosions.Length);
        Assert.All(explosions, e => Assert.True(e.isPlaying && e.transform.position == e.transform.parent.position));
        Assert.False(ending.spaceShip);
    }

    [Fact]
    public void CameraZoneTakesPriorityWhileTheShipIsInside()
    {
        Load("Main");
        CameraSwitch cameras = Find<CameraSwitch>();
        // The camera zone is moved rather than the ship; at z 8 the test expects the ship inside
        // it, giving the second camera priority 10.
        cameras.transform.position = new Vector3(0, 0, 8);
        Engine.Step();
        Assert.Equal(new[] { 0, 10 }, cameras.allCameras.Select(c => c.Priority));
        // At z -20 the zone no longer holds the ship, and the trigger exit gives the first camera
        // back priority 10.
        cameras.transform.position = new Vector3(0, 0, -20);
        Engine.Step();
        Assert.Equal(new[] { 10, 0 }, cameras.allCameras.Select(c => c.Priority));
    }
}
