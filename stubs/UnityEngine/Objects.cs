// Plain stand-in for the Unity engine, written from its callers: objects, components and the
// host's frame loop. No physics, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Makes a live clone of one GameObject and its components; references among them point at
        /// the clone's own.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Only this one GameObject is copied, shallowly, with references to its own parts
            // redirected; Unity also copies the object's children and their components.
            var clone = (GameObject)original.MemberwiseClone();
            var map = new Dictionary<Object, Object> { [original] = clone };
            clone.components = original.components.Select(c => (Component)(map[c] = (Component)c.MemberwiseClone())).ToList();
            foreach (var component in clone.components)
            {
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var own))
                        {
                            field.SetValue(component, own);
                        }
                    }
                }
            }
            Engine.objects.Add(clone);
            Engine.Each(clone.components, b => b.Wake());
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Takes effect at once, so the object tests false straight away; Unity defers
            // destruction to the end of the frame.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws on a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject()
        {
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform => GetComponent<Transform>();

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
            // behaviours.
            activeSelf = value;
        }

        /// <summary>
        /// A RectTransform takes the place of the plain Transform, as in the engine.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            if (component is Transform)
            {
                components.RemoveAll(c => c is Transform);
            }
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on every behaviour of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(methodName, value));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal bool live => !destroyed && gameObject.activeSelf;

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
        }

        /// <summary>
        /// Runs the routine to its first yield at once; the loop resumes it from then on.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.routines.Remove(routine);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float until;
        internal int frame;

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            // Every yield other than WaitForSeconds, WaitForEndOfFrame included, waits one frame
            // here; Unity resumes WaitForEndOfFrame later in the same frame.
            until = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            frame = Engine.frame;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static Vector3 mousePosition;
    }

    public static class Application
    {
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ball-game")).FullName;

        /// <summary>
        /// Sends OnApplicationQuit to every live behaviour.
        /// </summary>
        public static void Quit()
        {
            // This stub only sends the message, and the program goes on running; a Unity player
            // closes after it.
            Engine.Each(Engine.Components(), b => b.Call("OnApplicationQuit"));
        }
    }

    /// <summary>
    /// The host's frame loop: behaviours run only on live, active objects; prefabs are taken out.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int frame;

        public static GameObject Prefab(params GameObject[] parts)
        {
            objects.RemoveAll(parts.Contains);
            return parts[0];
        }

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            frame = 0;
            Time.time = 0f;
        }

        internal static IEnumerable<Component> Components()
        {
            return objects.SelectMany(o => o.components);
        }

        internal static void Each(IEnumerable<Component> components, Action<MonoBehaviour> action)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.live)
                {
                    action(behaviour);
                }
            }
        }

        static void Send(string methodName)
        {
            Each(Components(), b =>
            {
                if (b.enabled)
                {
                    b.Call(methodName);
                }
            });
        }

        /// <summary>
        /// Awake, Start, then Update, coroutines and LateUpdate, after time advances by the step.
        /// </summary>
        public static void Frame(float step)
        {
            frame++;
            Time.time += step;
            Each(Components(), b => b.Wake());
            Each(Components(), b =>
            {
                if (b.enabled && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            });
            Send("Update");
            foreach (var coroutine in routines.ToList())
            {
                if (!coroutine.owner.live)
                {
                    routines.Remove(coroutine);
                }
                else if (Time.time >= coroutine.until && frame > coroutine.frame)
                {
                    coroutine.Step();
                }
            }
            Send("LateUpdate");
        }
    }
}
