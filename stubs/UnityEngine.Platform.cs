// Stand-in for Unity's platform services (UnityEngine): the application, saved preferences, touch
// input and the log. The host sets the touch position and the network state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// This stub does not act on it; Unity aims for this frame rate.
        /// </summary>
        public static int targetFrameRate;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    /// <summary>
    /// Values live in playerprefs.txt in the current folder, read at first use and written at each set.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            string[] pair = line.Split('=');
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// A missing key reads 0.
        /// </summary>
        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FileName, lines);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Prints to the console, where Unity writes to its log.
            Console.WriteLine("Log: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
