// Stand-in for Unity: input, cameras, rendering and sound objects, storage and the device, as far as
// src/ calls them. There is no screen, GPU or audio device: what would be drawn or heard is kept, and
// sounds, opened URLs and logs are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Set by the caller (the example, the tests) as a player's touches and keys would.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly bool[] mouseButtons = new bool[3];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static void Release()
        {
            Array.Clear(mouseButtons);
            axes.Clear();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first live, active camera tagged MainCamera.</summary>
        public static Camera main => Engine.ActiveObjects().Where(go => go.tag == "MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);

        /// <summary>A plain linear map: 100 screen pixels to a world unit, from the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(position.x, position.y, 0) * 0.01f;
    }

    /// <summary>Plays no animation: it keeps the triggers that have been set.</summary>
    public class Animator : Behaviour
    {
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        /// <summary>One number a name, the same each time.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layers[layerName] = layer = 8 + layers.Count;
            }
            return layer;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>The app's saved values, for the life of the process, as on a fresh install.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;
        /// <summary>The clips that PlayOneShot has played, in order.</summary>
        public readonly List<string> oneShots = new List<string>();

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] play " + clip.name + (loop ? ", looping" : ""));
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("[sound] stop " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShots.Add(clip.name);
            Debug.Log("[sound] " + clip.name);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The device's state: reachable unless a caller sets it.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("[device] open " + url);
        }
    }

    /// <summary>Unity's bridge to Android's Java objects, answering from the stand-in device.</summary>
    public class AndroidJavaObject
    {
        /// <summary>The packages installed on the stand-in device; a caller installs them.</summary>
        public static readonly HashSet<string> installedPackages = new HashSet<string>();
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string methodName, params object[] args) where T : class
        {
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager") as T;
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    return installedPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent") as T : null;
            }
            throw new NotSupportedException(className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) where T : class =>
            fieldName == "currentActivity" ? new AndroidJavaObject("android.app.Activity") as T : throw new NotSupportedException(fieldName);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public int fontSize;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake()
        {
            current = this;
        }

        /// <summary>Whether the pointer is over an active UI rectangle.</summary>
        public bool IsPointerOverGameObject() =>
            Engine.ActiveObjects().Any(go => go.transform is RectTransform rect && rect.Contains(Input.mousePosition));
    }
}
