using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// One class over several files, so that the tests, which share the engine's state, run in turn.
public partial class GameTests
{
    static GameTests()
    {
        Scenes.Register();
    }

    // Loads a scene as the example builds it and runs 0.3 s; the turret stays off unless a test
    // turns it on.
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Turret turret = Find<Turret>();
        if (turret)
        {
            turret.enabled = false;
        }
        Engine.Run(0.3F);
    }

    // One full press of the trigger for a single frame.
    static void FireOnce()
    {
        Input.Set("Fire", 1F);
        Engine.Step();
        Input.Set("Fire", 0F);
    }

    static T Find<T>() => Object.FindObjectOfType<T>();
    static Laser[] Lasers => Object.FindObjectsOfType<Laser>();
    static PlayerInput Input => Find<PlayerInput>();
    static Destructible Named(string name) => Object.FindObjectsOfType<Destructible>().First(d => d.gameObject.name == name);
}
