// Stand-in for the Unity engine's values, settings, application and scenes: what the launcher and its player call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a shader here; Unity's Shader.Find gives null for a name it does not know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public enum RuntimePlatform { OSXEditor, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string dataPath;
        public static string persistentDataPath;
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting here; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        private static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /** Scenes are engine data: the player (or a test) registers what builds each one. */
        public static void Register(string name, Action build) => builders[name] = build;

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            // Runs at once here, while Unity's LoadScene completes in the next frame and keeps
            // objects marked DontDestroyOnLoad.
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObject.live.ToArray()) Object.Destroy(go);
            }
            builders[name]();
        }
    }
}
