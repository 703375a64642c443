// The start: does the engine's part on the stand-in, building the scenes and running the frames,
// and plays the game from the menu through Main to the End scene, printing what a player sees.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.VFX;
using Object = UnityEngine.Object;

Scenes.Register();
foreach (var scene in SceneManager.builders.ToList())
{
    SceneManager.builders[scene.Key] = () =>
    {
        Console.WriteLine("scene " + scene.Key + " loaded");
        scene.Value();
    };
}

string shown = "";

// Runs the frames in half seconds and prints what changed on screen.
void Play(float seconds)
{
    for (int i = 0; i < seconds * 2; i++)
    {
        Engine.Run(0.5F);
        UI ui = Object.FindObjectOfType<UI>();
        Ending ending = Object.FindObjectOfType<Ending>();
        string now = ending
            ? "explosions: " + Object.FindObjectsOfType<VisualEffect>().Length + (ending.spaceShip ? "" : ", the ship is gone")
            : "objective: " + ui.objectiveText.text?.Replace("\n", " / ") + " | shield " + ui.shieldBar.fillAmount.ToString("0.0")
                + (ui.paused ? " | paused" : " | playing");
        if (now != shown)
        {
            Console.WriteLine(Time.time.ToString("0.0").PadLeft(5) + "s  " + now);
            shown = now;
        }
    }
}

SceneManager.LoadScene("Menu");
Play(1);
// Pressed as the menu's button would be.
Object.FindObjectOfType<StartMenu>().StartGame();
Play(1);

PlayerInput input = Object.FindObjectOfType<PlayerInput>();
// Forward into the camera zone, then brake.
input.Set("Move", new Vector2(0, 1));
Play(1);
input.Set("Move", new Vector2(0, -1));
Play(0.5F);
input.Set("Move", Vector2.zero);
Console.WriteLine("camera: " + Object.FindObjectOfType<CameraSwitch>().allCameras.First(c => c.Priority == 10).gameObject.name);

input.Set("Pause", 1F);
Play(0.5F);
input.Set("Pause", 1F);
Play(0.5F);

// Turn right and shoot at the force field, then turn back; each turn eases in and out.
void Turn(float direction)
{
    input.Set("Look", new Vector2(direction, 0));
    Play(0.5F);
    input.Set("Look", new Vector2(-direction, 0));
    Play(0.5F);
    input.Set("Look", Vector2.zero);
}
Turn(1);
input.Set("Fire", 1F);
Play(1);
Console.WriteLine("force field ripples: " + Object.FindObjectOfType<ForceField>().transform.Cast<Transform>().Count());
input.Set("Fire", 0F);
Turn(-1);

// Fire ahead at the objectives until the End scene loads, then let it play out.
input.Set("Fire", 1F);
for (int i = 0; i < 60 && !Object.FindObjectOfType<Ending>(); i++)
{
    Play(0.5F);
}
bool ended = Object.FindObjectOfType<Ending>();
Play(6);

SceneManager.LoadScene("Menu");
Object.FindObjectOfType<StartMenu>().Quit();
bool quit = Engine.Run(10);
Console.WriteLine(quit ? "quit" : "the game did not quit");
return ended && quit ? 0 : 1;
