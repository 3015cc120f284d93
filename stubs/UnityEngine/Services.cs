// Stand-in for the Unity engine's services (UnityEngine, UnityEngine.SceneManagement): time, input, saved
// preferences, the application and scene loading. Preferences are kept in memory while the program runs;
// a quit, an opened URL and a loaded scene each write one line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.step; } }
        public static float time { get { return Engine.frame * Engine.step; } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // The host touches the screen for one frame at a time: Fire1 and one touch that begins.
    public static class Input
    {
        public static int touchCount { get { return Engine.touching ? 1 : 0; } }

        public static bool GetButton(string buttonName)
        {
            return buttonName == "Fire1" && Engine.touching;
        }

        public static Touch GetTouch(int index)
        {
            return new Touch { phase = TouchPhase.Began };
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static string GetString(string key)
        {
            return saved.TryGetValue(key, out object value) && value is string text ? text : "";
        }

        public static int GetInt(string key)
        {
            return saved.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static void SetString(string key, string value)
        {
            saved[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            saved[key] = value;
        }

        public static void DeleteKey(string key)
        {
            saved.Remove(key);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // A load takes effect at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}
