// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's scripts call,
// each doing the plain part that lets the scripts run on .NET. PlayerPrefs is the process's own store, in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public bool keptOnLoad;

        /// <summary>
        /// Only sets a flag; Unity's keeping of the object across scene loads has no counterpart
        /// here.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            target.keptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Unlike Unity, adding a component sends it no Awake or other message; Scene.Send does
        /// that.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
    }

    public class Mesh : Object
    {
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }

    public class SkinnedMeshRenderer : Component
    {
        // A renderer is not rebuilt: there is no skinned geometry to write into the mesh.
        public void BakeMesh(Mesh mesh)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // The build copies src/Assets/Resources beside the program; a name that is not there gives null.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".json");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file))
                return null;
            return new TextAsset { text = File.ReadAllText(file) } as T;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue)
        {
            return prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return prefs.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return prefs.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            prefs[key] = value;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    /// <summary>
    /// Unlike Unity's JsonUtility, this also reads and writes Dictionary fields, and ToJson also
    /// writes public properties; Unity's serializer skips both.
    /// </summary>
    public static class JsonUtility
    {
        // As Unity's: public fields, enums as numbers.
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// A plain stored field; unlike Unity, setting it paces no frames.
        /// </summary>
        public static int targetFrameRate;
    }
}

namespace UnityEngine.UI
{
}
