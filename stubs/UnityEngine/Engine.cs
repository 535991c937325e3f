// Stand-in for the Unity engine (UnityEngine): clock, logging, application calls that print a line,
// PlayerPrefs kept in memory, assets as blank placeholders, and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>The stand-in's clock, advanced by Host.Step.</summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = unscaledDeltaTime = dt;
            time += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception);
            Write("Exception", exception);
        }

        static void Write(string kind, object message)
        {
            string line = kind + ": " + message;
            lock (Host.Logs)
            {
                Host.Logs.Add(line);
                if (Host.Logs.Count > 2000) Host.Logs.RemoveRange(0, 1000);
            }
            if (Host.Echo) Console.WriteLine(line);
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-persistent")).FullName; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void ExternalEval(string script)
        {
            Debug.Log("Application.ExternalEval: " + script);
        }
    }

    /// <summary>Preferences kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    /// <summary>The device the game runs on: the stand-in describes a current Android phone.</summary>
    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return "Android OS 9 / API-28 (stand-in device)"; }
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A blank sprite; its name says which piece of art it stands for.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture != null ? texture.name : "sprite" };
        }
    }

    public class Material : Object
    {
    }

    /// <summary>
    /// An asset bundle: any bundle opens, and each asset asked by name comes back as a blank placeholder
    /// carrying that name (a prefab is a blank object outside the scene).
    /// </summary>
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            return new AssetBundle { name = path };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return (T)(Object)new GameObject(name, false) { m_Placeholder = true };
            var asset = (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return (T)asset;
        }
    }

    public static class Resources
    {
        /// <summary>A blank asset named after its path; the folder says its kind.</summary>
        public static Object Load(string path)
        {
            Object asset = path.StartsWith("Material") ? (Object)new Material() : path.StartsWith("Texture") ? new Texture2D(8, 8) : new Sprite();
            asset.name = path;
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
