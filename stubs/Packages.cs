// A plain stand-in for the Unity engine's scene loading and its packages Input System, Visual
// Effect Graph, uGUI and Cinemachine, not the packages themselves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers a builder for each scene by its name.
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            while (Engine.objects.Count > 0)
            {
                Engine.DestroyNow(Engine.objects[0]);
            }
            Engine.doomed.Clear();
            builders[sceneName]();
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : Behaviour
    {
        public InputActionAsset actions = new InputActionAsset();

        /// <summary>
        /// Sets an action's value, as a device would, and sends On plus its name to the object's
        /// scripts, as the Send Messages behaviour does.
        /// </summary>
        public void Set(string action, object value)
        {
            actions.FindAction(action).value = value;
            gameObject.Send("On" + action);
        }
    }

    public class InputActionAsset
    {
        Dictionary<string, InputAction> map = new Dictionary<string, InputAction>();

        public InputAction FindAction(string name) => map.TryGetValue(name, out InputAction a) ? a : map[name] = new InputAction();
    }

    public class InputAction
    {
        internal object value;

        public T ReadValue<T>() where T : struct => value is T t ? t : default;
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color;
        public float fillAmount = 1;
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority = 10;

        // The stand-in keeps the pipeline's components on the camera's own object.
        public T GetCinemachineComponent<T>() => GetComponent<T>();
    }

    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
        public float m_AmplitudeGain;
    }
}
