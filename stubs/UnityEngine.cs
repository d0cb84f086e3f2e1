// Stand-in for the Unity engine, which is not rebuilt here: only the members the game's scripts
// and the start call, enough to create, wake and start MonoBehaviours and to show what they log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Only null counts as false here; Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        // There are no scene loads here, so nothing needs keeping alive.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class MonoBehaviour : Object
    {
        // Runs the coroutine to its end on the caller's thread, one frame per null yield.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                Thread.Sleep(TimeSpan.FromSeconds(wait != null ? wait.seconds : Time.deltaTime));
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            // Only Awake is called; Unity also calls OnEnable on an active object.
            Call(component, "Awake");
            return component;
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour component in components)
                Call(component, methodName);
        }

        static void Call(MonoBehaviour component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            // A missing method is skipped silently; Unity's SendMessage logs an error when no
            // component has it.
            if (method != null)
                method.Invoke(component, null);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second, unlike Unity, where it varies frame by frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// There is no carrier-data value, so any available network counts as local area; Unity
        /// also has ReachableViaCarrierDataNetwork.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application] OpenURL " + url);
        }
    }

    // Keeps the values in PlayerPrefs.txt in the working folder, one key=value a line.
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int split = line.LastIndexOf('=');
                            values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(path, lines);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string line = "[Analytics] CustomEvent " + customEventName;
            if (eventData != null)
                foreach (KeyValuePair<string, object> pair in eventData)
                    line += " " + pair.Key + "=" + pair.Value;
            Console.WriteLine(line);
        }
    }
}
