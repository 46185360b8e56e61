// Stand-in for the Unity engine, not the engine's own code: the log, the application's data folder
// and quit, PlayerPrefs kept in a file, and JsonUtility handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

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
        static string dataPath;

        /// <summary>
        /// A folder under the user's config folder unless the host or a test sets another; made
        /// when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Assembly-CSharp");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        /// <summary>
        /// Ends the host's loop.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("quit");
            Engine.Quitting = true;
        }
    }

    /// <summary>
    /// Values kept in a file in the persistent data path; a missing key reads 0.
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Read().TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> values = Read();
            values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        static Dictionary<string, float> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(FilePath)) : new Dictionary<string, float>();
        }
    }

    /// <summary>
    /// Public fields to and from JSON; text that does not parse throws ArgumentException.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }
}
