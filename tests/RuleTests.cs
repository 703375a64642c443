/*
 * Each test takes a rule that the job tests rely on to its edge or its failing side: input too
 * weak or arriving while paused, a range of zero, a laser that starts inside its target,
 * collisions below and above a harmful speed, an objective with no names and a line of sight that
 * a wall blocks. Like the job tests, each loads a fresh scene, then sets fields and input directly
 * and runs the stub engine before reading the result.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public partial class GameTests
{
    [Fact]
    public void FlightCapsSpeedByDirectionShakesWithSpeedRollsAndHoldsWhilePaused()
    {
        Load("Main");
        PlayerShip ship = Find<PlayerShip>();
        Rigidbody body = ship.GetComponent<Rigidbody>();
        CinemachineBasicMultiChannelPerlin noise = ship.cinemachine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        // Full reverse caps speed at 2, not 5, and gives the exhaust no power.
        Input.Set("Move", new Vector2(0, -1));
        Engine.Run(1);
        Assert.Equal(2, body.velocity.magnitude, 3);
        Assert.Equal(0, ship.GetComponent<PlayerShipExhaust>().GetPowerRatio());
        Input.Set("Move", Vector2.zero);
        // With Move back at zero and velocity set directly, a speed of 0.8 gives no shake and 2.5
        // gives an amplitude of 1.
        body.velocity = new Vector3(0, 0, 0.8F);
        Engine.Step();
        Assert.Equal(0, noise.m_AmplitudeGain);
        body.velocity = new Vector3(0, 0, 2.5F);
        Engine.Step();
        Assert.Equal(1, noise.m_AmplitudeGain, 3);
        // Sideways input rolls the ship: its angular velocity points against the nose.
        Input.Set("Move", new Vector2(1, 0));
        Engine.Step();
        Assert.True(Vector3.Dot(body.angularVelocity, ship.transform.forward) < 0);
        // Pause toggles on; a paused step leaves velocity as it was and stops the shake.
        Input.Set("Pause", 1F);
        Vector3 velocity = body.velocity;
        Engine.Step();
        Assert.Equal(velocity, body.velocity);
        Assert.Equal(0, noise.m_AmplitudeGain);
    }

    [Fact]
    public void GunFiresOnlyAtAFullPressUnpausedAfterItsCooldownWithinItsRange()
    {
        Load("Main");
        Gun gun = Find<PlayerShip>().gun;
        // A half press fires nothing, and neither does a full press while paused.
        Input.Set("Fire", 0.5F);
        Engine.Step();
        Input.Set("Pause", 1F);
        Input.Set("Fire", 1F);
        Engine.Step();
        Assert.Empty(Lasers);
        // Unpausing with the trigger still at 1 fires two lasers within 0.1 s.
        Input.Set("Pause", 1F);
        Engine.Run(0.1F);
        Assert.Equal(2, Lasers.Length);
        // With no maxRange the laser reaches 100; 30 caps it at 30, and 0 counts as unset, giving
        // 100 again.
        Assert.Equal(100, gun.GetLaserMaxDistance());
        gun.maxRange = 30;
        Assert.Equal(30, gun.GetLaserMaxDistance());
        gun.maxRange = 0;
        Assert.Equal(100, gun.GetLaserMaxDistance());
    }

    [Fact]
    public void LaserPassesIgnoredAndShieldLayerObjectsAndStopsPastItsRange()
    {
        Load("Main");
        Gun gun = Find<PlayerShip>().gun;
        // With the energy generator ignored and the shield generator moved aside to x -20, the
        // generator keeps its 5 health and every explosion sits at z 68 to 70, at the core's front
        // face.
        gun.ignoreCollisionsWith.Add(Named("Energy generator").gameObject);
        Named("Shield generator").transform.position = new Vector3(-20, 0, 50);
        FireOnce();
        Engine.Run(1);
        Assert.Equal(5, Named("Energy generator").GetHealth());
        Assert.All(Object.FindObjectsOfType<UnityEngine.VFX.VisualEffect>(), e => Assert.InRange(e.transform.position.z, 68, 70));

        // A laser that starts inside a target ignores it; past maxDistance and its margin it stops.
        gun.ignoreCollisionsWith.Clear();
        gun.maxRange = 20;
        Named("Energy generator").transform.position = new Vector3(0, 0, 1);
        // Two seconds since the first shot let its lasers expire, as the damage test sees them
        // gone within 1.4 s, so Lasers[0] comes from the new shot.
        Engine.Run(1);
        FireOnce();
        Laser laser = Lasers[0];
        // Steps at least once, then until the laser's velocity drops to zero, at most 100 steps (2
        // s).
        for (int i = 0; i < 100 && (i == 0 || laser.GetComponent<Rigidbody>().velocity != Vector3.zero); i++)
        {
            Engine.Step();
        }
        // The laser stops 28.2 to 30.3 from initialPosition, past maxRange 20, and has still not
        // hurt the generator.
        Assert.InRange(Vector3.Distance(laser.transform.position, laser.initialPosition), 28.2F, 30.3F);
        Assert.Equal(5, Named("Energy generator").GetHealth());
        // 0.2 s after stopping, the laser is destroyed.
        Engine.Run(0.2F);
        Assert.False(laser);
    }

    [Fact]
    public void CrosshairSkipsTheShieldLayerAndStopsAtGunRange()
    {
        Load("Main");
        UI ui = Find<UI>();
        PlayerShip ship = Find<PlayerShip>();
        // From z 60 the core's front face at 68 is 8 ahead and the crosshair locks; a range of 7
        // falls short and the lock goes.
        ship.transform.position = new Vector3(0, 0, 60);
        Engine.Step();
        Assert.Equal(ui.lockColor, ui.crosshair.color);
        ship.gun.maxRange = 7;
        Engine.Step();
        Assert.NotEqual(ui.lockColor, ui.crosshair.color);
    }

    [Fact]
    public void DestructibleIgnoresHitsWhenDeadCapsRegenerationAndSparesSlowCollisions()
    {
        Load("Main");
        Destructible generator = Named("Energy generator");
        // Damage on a dead destructible is ignored, so health stays at 0 rather than -1.
        generator.Damage(5);
        generator.Damage(1);
        Assert.Equal(0, generator.GetHealth());
        Destructible player = Find<PlayerShip>().GetComponent<Destructible>();
        // After a 1-point hit the player regenerates to 10 within 3 s and no higher.
        player.Damage(1);
        Engine.Run(3);
        Assert.Equal(10, player.GetHealth());

        // Paused, the ship keeps the speed set here; the core's front face is at z 68.
        Input.Set("Pause", 1F);
        player.transform.position = new Vector3(0, 0, 65.5F);
        // At speed 10 from z 65.5 the test expects no damage; from z 60 at speed 20 it expects a
        // loss of about 2, leaving 8 to 8.2.
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Engine.Run(0.1F);
        Assert.Equal(10, player.GetHealth());
        player.transform.position = new Vector3(0, 0, 60);
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Engine.Run(0.3F);
        Assert.InRange(player.GetHealth(), 8, 8.2F);
    }

    [Fact]
    public void ObjectiveWithoutNamesNeverCompletes()
    {
        Load("Main");
        // An objective with an empty name list never completes, so after 2.1 s, when the first
        // objective would otherwise have advanced, its text still shows.
        Find<ObjectivesManager>().objectives.objectives[0].requiresDestroyingGameObjectNames.Clear();
        Engine.Run(2.1F);
        Assert.StartsWith("Destroy the energy generator", Find<UI>().objectiveText.text);
    }

    [Fact]
    public void TurretDoesNotSeeThePlayerBehindAWall()
    {
        Load("Main");
        Turret turret = Find<Turret>();
        turret.enabled = true;
        // The generator at (0, 10, 5) stands between turret and ship; for 1 s the gun keeps its
        // idle rotation and fires nothing.
        Named("Energy generator").transform.position = new Vector3(0, 10, 5);
        Engine.Run(1);
        Assert.Equal(Quaternion.identity, turret.gun.transform.rotation);
        Assert.Empty(Lasers);
    }
}
