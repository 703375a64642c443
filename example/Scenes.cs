/*
 * Fills SceneManager.builders with one method per scene name, "Menu", "Main" and "End", and each
 * method creates that scene's objects and wires their fields to one another. All three builders
 * start from new GameObjects made through the helpers at the bottom: Add creates and places an
 * object with one component, Box gives it a sized collider, Prefab makes an inactive template, and
 * Target, Gun, Exhaust and Explosion assemble the pieces used more than once. No state is shared
 * between scenes, so Menu and Level each build their own HUD through Hud. The level's objectives
 * name their targets by the same strings passed to Target, so those strings must stay in step.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VFX;

/// <summary>
/// Builds the menu, "Main" and "End" scenes as the engine would load them. Sounds and art are
/// blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before the first scene load, because these three keys are the only scene names
    /// given a builder here.
    /// </summary>
    public static void Register()
    {
        SceneManager.builders["Menu"] = Menu;
        SceneManager.builders["Main"] = Level;
        SceneManager.builders["End"] = End;
    }

    static void Menu()
    {
        // The demo ship takes this scene's HUD as its ui, so Hud has to run before the ship is
        // wired.
        UI ui = Hud();
        Add<StartMenu>("Start menu", Vector3.zero);
        DemoPlayerShip demo = Add<DemoPlayerShip>("Demo ship", Vector3.zero);
        demo.gameObject.AddComponent<Rigidbody>();
        demo.ui = ui;
        demo.powerRatio = 0.5F;
        demo.rotationSpeed = 30;
        demo.exhaust = Exhaust(demo.gameObject);
    }

    static void Level()
    {
        UI ui = Hud();

        CinemachineVirtualCamera mainCamera = Add<CinemachineVirtualCamera>("Main camera", Vector3.zero);
        mainCamera.gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
        CinemachineVirtualCamera zoneCamera = Add<CinemachineVirtualCamera>("Zone camera", Vector3.zero);
        // Only the zone camera's priority is set here; going by CameraZone's comment, CameraSwitch
        // is what brings it forward while the ship is inside the zone.
        zoneCamera.Priority = 0;
        // Goes on layer 2. Its 4-unit trigger box is centred on z 8 and so spans z 6 to 10 and x
        // and y -2 to 2, which puts it in the path of a ship flying +z from the origin.
        CameraZone zone = Add<CameraZone>("Camera zone", new Vector3(0, 0, 8), 2);
        zone.gameObject.tag = "CameraZone";
        zone.forceCamera = zoneCamera;
        Box(zone.gameObject, new Vector3(4, 4, 4)).isTrigger = true;

        // The player ship, layer 8, with its gun, facing +z from the respawn point.
        Destructible health = Target("Ship", Vector3.zero, new Vector3(2, 2, 4), 10);
        GameObject s = health.gameObject;
        // Layer 8 is shared with the core's shield further down.
        s.layer = 8;
        health.regenPerSecond = 0.5F;
        health.collisionDamagePerSpeedUnit = 0.1F;
        health.uiForPlayerHealth = ui;
        health.disableAutoDestroy = true;
        s.AddComponent<Rigidbody>();
        s.AddComponent<PlayerInput>();
        Exhaust(s);
        CameraSwitch cameras = s.AddComponent<CameraSwitch>();
        cameras.allCameras = new List<CinemachineVirtualCamera> { mainCamera, zoneCamera };
        cameras.defaultCamera = mainCamera;
        PlayerShip ship = s.AddComponent<PlayerShip>();
        ship.cinemachine = mainCamera;
        ship.ui = ui;
        ship.acceleration = new Vector2(10, 10);
        ship.maxSpeedForward = 5;
        ship.maxSpeedBackwards = 2;
        ship.torque = new Vector3(100, 100, 100);
        ship.gun = Gun(s, Quaternion.identity, 0.2F);
        // Respawn gets the same Destructible that the ship uses for its health.
        Add<Respawn>("Respawn", Vector3.zero).destructible = health;

        // A turret above the path, its model facing down, powered by the energy generator.
        Turret turret = Add<Turret>("Turret", new Vector3(0, 20, 10));
        turret.rotationSpeed = 180;
        turret.gun = Gun(turret.gameObject, Quaternion.Euler(90, 0, 0), 2);
        EnergyPowered power = turret.gameObject.AddComponent<EnergyPowered>();
        power.noEnergyPrefab = Prefab("No energy").AddComponent<ParticleSystem>();
        // The generator sits at z 30 with 5 health and is the turret's only energy source.
        EnergySource generator = Target("Energy generator", new Vector3(0, 0, 30), Vector3.one * 4, 5).gameObject.AddComponent<EnergySource>();
        power.energySources = new List<EnergySource> { generator };

        // The core behind its shield, powered by the shield generator in front of it.
        Destructible core = Target("Core", new Vector3(0, 0, 70), Vector3.one * 4, 5);
        ShieldPowered shielded = core.gameObject.AddComponent<ShieldPowered>();
        // Starts inactive on layer 8. Its 8-unit trigger box around the core at z 70 spans z 66 to
        // 74, twice the core's own 4-unit box.
        shielded.shield = new GameObject("Shield") { layer = 8 };
        shielded.shield.transform.position = core.transform.position;
        shielded.shield.SetActive(false);
        Box(shielded.shield, Vector3.one * 8).isTrigger = true;
        ShieldSource source = Target("Shield generator", new Vector3(0, 0, 50), Vector3.one * 4, 5).gameObject.AddComponent<ShieldSource>();
        shielded.shieldSources = new List<ShieldSource> { source };

        // A force field wall off to the right of the path.
        ForceField field = Add<ForceField>("Force field", new Vector3(20, 0, 30));
        field.forceFieldRenderer = field.gameObject.AddComponent<MeshRenderer>();
        // With its centre at x 20, the box spans x 19 to 21, y -10 to 10 and z -45 to 105, so the
        // ship's path along x 0 stays 19 units clear of it.
        Box(field.gameObject, new Vector3(2, 20, 150)).isTrigger = true;
        // The ripple template is an inactive prefab that carries only a MeshRenderer.
        field.ripplesVFX = Prefab("Ripples");
        field.ripplesVFX.AddComponent<MeshRenderer>();

        ObjectivesManager objectives = Add<ObjectivesManager>("Objectives", Vector3.zero);
        objectives.ui = ui;
        // Each goal names one target. In the first message the doubled backslash puts a backslash
        // and an n into the text rather than a line break.
        objectives.objectives = new Objectives
        {
            objectives = new List<Objective>
            {
                Goal("Destroy the energy generator\\nto stop the turret", "Energy generator"),
                Goal("Destroy the shield generator", "Shield generator"),
                Goal("Destroy the core", "Core")
            }
        };
    }

    static void End()
    {
        Ending ending = Add<Ending>("Ending", Vector3.zero);
        ending.spaceShip = new GameObject("Ship");
        ending.explosion = Explosion();
        ending.spawnPoints = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1, 2, x is -5, 0 and 5, all at y 2 and z 10. Add<Transform> makes each
            // point a bare object.
            ending.spawnPoints.Add(Add<Transform>("Spawn point", new Vector3(i * 5 - 5, 2, 10)).gameObject);
        }
    }

    static UI Hud()
    {
        UI ui = Add<UI>("HUD", Vector3.zero);
        ui.objectiveText = ui.gameObject.AddComponent<Text>();
        ui.shieldBar = ui.gameObject.AddComponent<Image>();
        ui.hurtFlash = ui.gameObject.AddComponent<Image>();
        // The crosshair gets its own object because UI scales crosshair.transform on every kick.
        // On the HUD object that scaling would reach the whole HUD.
        ui.crosshair = Add<Image>("Crosshair", Vector3.zero);
        // UI.Awake saves this colour as the one SetCursorLock goes back to when no target is
        // locked.
        ui.crosshair.color = new Color(1, 1, 1);
        ui.pauseMenu = new GameObject("Pause menu");
        ui.loadingScreen = new GameObject("Loading screen");
        // Only the loading screen starts hidden; DoLoadScene turns it on.
        ui.loadingScreen.SetActive(false);
        return ui;
    }

    // Adds T to a new object; T as Transform gives a bare object.
    static T Add<T>(string name, Vector3 position, int layer = 0) where T : Component, new()
    {
        GameObject g = new GameObject(name) { layer = layer };
        g.transform.position = position;
        // A new object holds only its Transform. For T as Transform, GetComponent returns that
        // Transform. For any other T it returns null, and AddComponent adds a fresh one.
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    static BoxCollider Box(GameObject g, Vector3 size)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    // A prefab is an inactive object that only its copies bring into play.
    static GameObject Prefab(string name)
    {
        GameObject g = new GameObject(name);
        // Because the template is inactive, FindObjectOfType and frame messages skip it, and so do
        // any children added under it.
        g.SetActive(false);
        return g;
    }

    static Destructible Target(string name, Vector3 position, Vector3 size, int health)
    {
        Destructible d = Add<Destructible>(name, position);
        // Every target gets the same tag, mesh renderer, audio source and destruction clip. Only
        // name, position, box size and maxHealth differ.
        d.gameObject.tag = "Destructible";
        d.maxHealth = health;
        d.destructionClip = new AudioClip();
        d.gameObject.AddComponent<MeshRenderer>();
        d.gameObject.AddComponent<AudioSource>();
        Box(d.gameObject, size);
        return d;
    }

    static PlayerShipExhaust Exhaust(GameObject ship)
    {
        ParticleSystem flame = Add<ParticleSystem>("Flame", ship.transform.position);
        // The parent setter keeps the world pose. The flame was created at the ship's position, so
        // it ends up at local zero.
        flame.transform.parent = ship.transform;
        ParticleSystem.MainModule main = flame.main;
        main.startSpeed = new ParticleSystem.MinMaxCurve(8);
        PlayerShipExhaust exhaust = ship.AddComponent<PlayerShipExhaust>();
        exhaust.particleSystems = new[] { flame };
        return exhaust;
    }

    // A gun on its owner with two flashes turned by flashRotation, ignoring its owner.
    static Gun Gun(GameObject owner, Quaternion flashRotation, float cooldown)
    {
        Gun gun = Add<Gun>("Gun", owner.transform.position);
        // As with the flame, the gun was created at its owner's position, so parenting leaves it
        // at local zero.
        gun.transform.parent = owner.transform;
        gun.gameObject.AddComponent<AudioSource>();
        gun.shootClip = new AudioClip();
        gun.cooldown = cooldown;
        gun.ignoreCollisionsWith = new List<GameObject> { owner };
        gun.flashes = new ParticleSystem[2];
        for (int i = 0; i < 2; i++)
        {
            // Offsets are (-0.5, 0, 1) and (0.5, 0, 1) turned by flashRotation. With identity they
            // sit 1 ahead of the ship. The turret's Euler(90, 0, 0) turns (±0.5, 0, 1) into (±0.5,
            // -1, 0), so its flashes sit at (±0.5, 19, 10).
            gun.flashes[i] = Add<ParticleSystem>("Flash", owner.transform.position + flashRotation * new Vector3(i - 0.5F, 0, 1));
            gun.flashes[i].transform.rotation = flashRotation;
            gun.flashes[i].transform.parent = gun.transform;
        }

        // The laser template goes on layer 2 and is left unparented and inactive; the gun reaches
        // it only through laserPrefab.
        Laser laser = Add<Laser>("Laser", Vector3.zero, 2);
        laser.gameObject.tag = "Laser";
        laser.gameObject.SetActive(false);
        laser.gameObject.AddComponent<Rigidbody>();
        laser.gameObject.AddComponent<MeshRenderer>();
        laser.gameObject.AddComponent<AudioSource>();
        Box(laser.gameObject, new Vector3(0.2F, 0.2F, 1)).isTrigger = true;
        laser.speed = 100;
        laser.maxDistance = 100;
        // Both fields get one and the same prefab object, so a change to one changes the other.
        laser.explosionVFX = laser.explosionDestructibleVFX = Explosion().gameObject;
        laser.impactSuccessClip = new AudioClip();
        laser.impactFailureClip = new AudioClip();
        gun.laserPrefab = laser;
        return gun;
    }

    static VisualEffect Explosion()
    {
        // Each call makes a new inactive template, one per gun and one for the ending.
        return Prefab("Explosion").AddComponent<VisualEffect>();
    }

    static Objective Goal(string message, string target)
    {
        return new Objective { message = message, requiresDestroyingGameObjectNames = new List<string> { target } };
    }
}
