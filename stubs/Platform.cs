// Stand-in for what the game engine takes from the phone (UnityEngine): the log, the application's
// settings and URLs, PlayerPrefs kept in a plain text file, and the Java bridge, which prints each
// call instead of reaching Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string identifier { get; set; }
        public static string companyName { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    /// <summary>
    /// Kept in the file that the environment variable PLAYERPREFS names, else PlayerPrefs.txt in the
    /// working directory: one "key, type, value" line each, tab-separated.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; }
        }

        /// <summary>
        /// Host side: every key and value, for the example's show.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, object>> all
        {
            get { return Prefs.OrderBy(p => p.Key); }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    foreach (string[] line in File.Exists(path) ? File.ReadLines(path).Select(l => l.Split('\t')) : new string[0][])
                    {
                        prefs[line[0]] = Convert.ChangeType(line[2], Type.GetType("System." + line[1]), CultureInfo.InvariantCulture);
                    }
                }
                return prefs;
            }
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out object value) && value is int found ? found : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out object value) && value is float found ? found : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out object value) && value is string found ? found : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, object>();
            Save();
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value.GetType().Name + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>
    /// A Java object on the phone: each call is printed with its arguments. A call that returns an
    /// object or a string gives one named after the call.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string name;

        public AndroidJavaObject(string className, params object[] args)
        {
            name = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("Android " + name + "." + methodName + "(" + string.Join(", ", args) + ")");
            return Result<T>(name + "." + methodName + "()");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>(name + "." + fieldName);
        }

        static T Result<T>(string value)
        {
            return (T)(typeof(T) == typeof(string) ? value : typeof(T) == typeof(AndroidJavaObject) ? (object)new AndroidJavaObject(value) : null);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
