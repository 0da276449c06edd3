// Stand-in for the Unity engine: objects, components, coroutines and the frame loop the host drives.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        // One transform for all the object's components; a RectTransform serves UI images too.
        public Transform transform = new RectTransform();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is MonoBehaviour behaviour)
            {
                Engine.Behaviours.Add(behaviour);
                // Awake waits here for the next Engine.Frame, unlike Unity, which calls it inside
                // AddComponent on an active object.
                Engine.Fresh.Add(behaviour);
            }
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { Routine = routine };
            if (coroutine.Step())
            {
                // A routine started during Update is resumed by this same frame's Resume, unlike
                // Unity, which resumes it on a later frame.
                Engine.Coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal IEnumerator Routine;
        internal bool Done;
        private float Until;

        internal bool Step()
        {
            Done = !Routine.MoveNext();
            WaitForSeconds wait = Routine.Current as WaitForSeconds;
            Until = wait == null ? 0 : Time.time + wait.Seconds;
            return !Done;
        }

        internal bool Ready(bool endOfFrame)
        {
            object wait = Routine.Current;
            return (wait is WaitForEndOfFrame) == endOfFrame && !(wait is Coroutine nested && !nested.Done) && Time.time >= Until;
        }
    }

    public class WaitForSeconds
    {
        internal float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Engine
    {
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> Fresh = new List<MonoBehaviour>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();

        public static void NewScene()
        {
            Behaviours.Clear();
            Fresh.Clear();
            Coroutines.Clear();
            Time.time = 0;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            MonoBehaviour[] fresh = Fresh.ToArray();
            Fresh.Clear();
            Call(fresh, "Awake", false);
            // Start runs for every new behaviour, enabled or not, unlike Unity, which calls Start
            // only once the behaviour is enabled.
            Call(fresh, "Start", false);
            Call(Behaviours.ToArray(), "Update", true);
            Resume(false);
            Call(Behaviours.ToArray(), "LateUpdate", true);
            Resume(true);
        }

        private static void Call(MonoBehaviour[] behaviours, string name, bool enabledOnly)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null && (behaviour.enabled || !enabledOnly))
                {
                    method.Invoke(behaviour, null);
                }
            }
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.Ready(endOfFrame))
                {
                    coroutine.Step();
                }
            }
            Coroutines.RemoveAll(coroutine => coroutine.Done);
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable fields and are zero until set, unlike Unity's read-only Screen.width
        /// and height.
        /// </summary>
        public static int width;
        public static int height;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Abs(float value)
        {
            return System.Math.Abs(value);
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
