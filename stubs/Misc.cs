// A plain stand-in for the Unity engine, not the engine itself: time, logging, the application
// and cursor, coroutine waits, assets, and renderers, particles and audio that only record what
// the scripts set and play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
        /// <summary>
        /// Every frame lasts a fixed 0.02 s here and time is counted from frameCount, unlike Unity,
        /// where deltaTime follows each frame's real length.
        /// </summary>
        public static float deltaTime => 0.02F;
        public static float fixedDeltaTime => 0.02F;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);

        // Draws nothing: the stand-in has no renderer.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        internal static bool quitting;

        /// <summary>
        /// Quit only sets a flag in this stub, whereas Unity closes the running player.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForFixedUpdate
    {
    }

    public class WaitForEndOfFrame
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class Material : Object
    {
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public Material()
        {
        }

        public Material(Material source)
        {
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector(string name) => vectors[name];
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();

        // A copied renderer gets its own material.
        internal override Component Copy()
        {
            Renderer r = (Renderer)base.Copy();
            r.material = new Material(material);
            return r;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        MinMaxCurve startSpeed;

        public MainModule main => new MainModule { system = this };
        public void Play() => isPlaying = true;

        // Writes through to its system.
        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxCurve startSpeed
            {
                get => system.startSpeed;
                set => system.startSpeed = value;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once Play is called, unlike Unity, which clears it when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}
