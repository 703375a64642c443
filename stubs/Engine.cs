// A plain stand-in for the Unity engine, not the engine itself: objects, components, the
// transform hierarchy, coroutines and the frame loop. It renders nothing; it keeps the state that
// the scripts set and calls their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry: each step is one frame of 0.02 s.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(GameObject target, float due)> doomed = new List<(GameObject, float)>();

        /// <summary>
        /// Steps for the given seconds; true when Application.Quit ended the run first.
        /// </summary>
        public static bool Run(float seconds)
        {
            for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0 && !Application.quitting; i--)
            {
                Step();
            }

            bool quit = Application.quitting;
            Application.quitting = false;
            return quit;
        }

        public static void Step()
        {
            Time.frameCount++;
            // Awake waits for the next Step, unlike Unity, which calls it as soon as an active
            // object's script is added or instantiated.
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started && b.enabled).ToList())
            {
                b.started = true;
                b.Send("Start");
            }

            // Runs FixedUpdate exactly once per frame, unlike Unity, where the number of fixed
            // steps per frame varies with frame time.
            Broadcast("FixedUpdate");
            foreach (Rigidbody r in Live<Rigidbody>().ToList())
            {
                r.Move();
            }
            Physics.Overlaps();
            Resume(r => r.body.Current is WaitForFixedUpdate);

            Broadcast("Update");
            Resume(r => r.body.Current == null && r.frame < Time.frameCount
                || r.body.Current is WaitForSeconds && r.due <= Time.time + 0.001F);
            Resume(r => r.body.Current is WaitForEndOfFrame);

            foreach (var d in doomed.Where(d => d.due <= Time.time + 0.001F).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.target);
            }
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started && b.enabled).ToList())
            {
                b.Send(message);
            }
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine r in routines.Where(ready).ToList())
            {
                if (routines.Contains(r) && !r.Next())
                {
                    routines.Remove(r);
                }
            }
        }

        // A coroutine ends with its object's deactivation or destruction.
        internal static void Prune() => routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);

        internal static void DestroyNow(GameObject g)
        {
            if (g.destroyed)
            {
                return;
            }

            foreach (Transform child in g.transform)
            {
                DestroyNow(child.gameObject);
            }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
            {
                b.Call("OnDestroy", null);
            }

            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.SetParent(null);
            objects.Remove(g);
            Prune();
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public int frame;
        public float due;

        // Runs to the next yield; false once the body has ended.
        public bool Next()
        {
            if (!body.MoveNext())
            {
                return false;
            }

            frame = Time.frameCount;
            due = body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object counts as null.
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent) => Copy(original, parent);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject g = Copy(original, parent);
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Component
        {
            return Instantiate(original.gameObject, position, rotation, parent).GetComponent<T>();
        }

        // The copy keeps the original's local pose under its new parent; children keep their state.
        static GameObject Copy(GameObject original, Transform parent)
        {
            // The copy's root is always active here, even from an inactive prefab. Unity gives an
            // inactive original an inactive clone.
            GameObject g = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localRotation = original.transform.localRotation;
            g.transform.localScale = original.transform.localScale;
            g.transform.SetParent(parent);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies fields shallowly. Unity remaps references to the
                // original's own objects onto the copies; here they still point at the original.
                g.Add(c.Copy());
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, g.transform).activeSelf = child.gameObject.activeSelf;
            }
            return g;
        }

        public static void Destroy(GameObject obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

        public static T FindObjectOfType<T>() => Engine.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Sends no OnEnable or OnDisable, unlike Unity.
            activeSelf = value;
            Engine.Prune();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Sends a message to every script on this object.
        internal void Send(string message, object arg = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Send(message, arg);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield at once.
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { owner = this, body = routine };
            if (r.Next())
            {
                Engine.routines.Add(r);
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour b = (MonoBehaviour)base.Copy();
            b.awoken = b.started = false;
            return b;
        }

        // No message reaches a script on an inactive or destroyed object.
        internal void Send(string message, object arg = null)
        {
            if (gameObject.activeInHierarchy)
            {
                Call(message, arg);
            }
        }

        // Finds the message by its exact name, private ones included.
        internal void Call(string message, object arg)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform holder;
        List<Transform> children = new List<Transform>();

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => holder;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            holder?.children.Remove(this);
            holder = value;
            holder?.children.Add(this);
        }

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where a parent's lossyScale also scales
            // the child's offset.
            get => holder ? holder.position + holder.rotation * localPosition : localPosition;
            set => localPosition = holder ? holder.rotation.inverse * (value - holder.position) : value;
        }

        public Quaternion rotation
        {
            get => holder ? holder.rotation * localRotation : localRotation;
            set => localRotation = holder ? holder.rotation.inverse * value : value;
        }

        public Vector3 lossyScale => holder ? Vector3.Scale(holder.lossyScale, localScale) : localScale;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
