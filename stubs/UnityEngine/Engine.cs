// A plain stand-in for the UnityEngine host, which these machines lack: the objects and behaviours that
// the scripts call, and Engine, a small frame loop with which the example plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }

        public static void Destroy(Object obj)
        {
            // Destroy removes a GameObject at once and throws on a component, whereas Unity also
            // accepts components and delays destruction until after the current Update loop.
            Engine.objects.Remove((GameObject)obj);
        }

        /// <summary>
        /// Only a GameObject is accepted here; Unity also takes a component and keeps that
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        internal bool active = true;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if(value && !active)
            {
                Console.WriteLine("shown " + name);
            }
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.active && o.name == name);
        }

        // Sends a message to this object's behaviours while the object lives.
        internal void Send(string message, params object[] parameters)
        {
            foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList().Where(b => Engine.objects.Contains(this)))
            {
                behaviour.Send(message, parameters);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// This returns nothing, whereas Unity returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        // Sends a message by name, public or private, as the engine does.
        internal void Send(string message, params object[] parameters)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, parameters, null);
        }
    }

    public class Collider2D : Component
    {
        // A box of this size around the object's position.
        public Vector2 size;
    }

    public class Animator : Component
    {
        private List<(float time, string function, string parameter)> events = new List<(float, string, string)>();
        private float elapsed;

        /// <summary>
        /// SetTrigger only writes the trigger's name and changes no animation state, unlike Unity.
        /// </summary>
        public void SetTrigger(string name)
        {
            Console.WriteLine("trigger " + name);
        }

        // An animation event: at this time of the clip, the object's behaviours get the call.
        public void AddEvent(float time, string function, string parameter = null)
        {
            events.Add((time, function, parameter));
        }

        internal void Advance()
        {
            float before = elapsed;
            elapsed += Time.deltaTime;
            foreach(var e in events.Where(e => e.time >= before && e.time < elapsed))
            {
                gameObject.Send(e.function, e.parameter == null ? new object[0] : new object[] { e.parameter });
            }
        }
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static Action[] scenes;
        private static float time;
        internal static int scene;
        internal static int pending = -1;
        internal static KeyCode[] held = new KeyCode[0];
        internal static KeyCode[] heldBefore = new KeyCode[0];
        public static bool quit;

        // Starts a run afresh with the scenes' layouts by build index and a seed, in scene 0.
        public static void Begin(Action[] layouts, int seed)
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            PlayerPrefs.floats.Clear();
            time = 0;
            quit = false;
            held = new KeyCode[0];
            scenes = layouts;
            Random.InitState(seed);
            Load(0);
        }

        // Runs one frame of this length with these keys held.
        public static void Frame(float length, params KeyCode[] keys)
        {
            Time.deltaTime = length;
            time += length;
            heldBefore = held;
            held = keys;
            foreach(MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach(MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                behaviour.Send("Update");
            }
            routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
            foreach(var due in routines.Where(r => r.wake <= time).ToList())
            {
                routines.Remove(due);
                Resume(due.owner, due.routine);
            }
            foreach(Animator animator in Live<Animator>())
            {
                animator.Advance();
            }
            List<Collider2D> colliders = Live<Collider2D>().ToList();
            foreach(Collider2D a in colliders)
            {
                foreach(Collider2D b in colliders.Where(b => b != a))
                {
                    Vector3 p = a.transform.position, q = b.transform.position;
                    // Any two overlapping boxes send OnTriggerEnter2D to both objects here; Unity
                    // also needs one collider to be a trigger and a Rigidbody2D on one of them.
                    if(Math.Abs(p.x - q.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(p.y - q.y) >= (a.size.y + b.size.y) / 2)
                    {
                        touching.Remove((a, b));
                    }
                    else if(touching.Add((a, b)))
                    {
                        a.gameObject.Send("OnTriggerEnter2D", b);
                    }
                }
            }
            if(pending >= 0)
            {
                Load(pending);
            }
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.ToList().Where(o => o.active && objects.Contains(o)).SelectMany(o => o.components.OfType<T>().ToList());
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if(routine.MoveNext())
            {
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        private static void Load(int index)
        {
            pending = -1;
            scene = index;
            objects.RemoveAll(o => !o.kept);
            int before = objects.Count;
            Console.WriteLine("scene " + index);
            scenes[index]();
            foreach(GameObject created in objects.Skip(before).ToList())
            {
                created.Send("Awake");
            }
            foreach(MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                behaviour.Send("OnLevelWasLoaded", index);
            }
        }
    }
}
