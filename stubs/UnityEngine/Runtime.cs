// Stand-in for Unity's runtime services the scripts call: PlayerPrefs, Debug, Application, Screen,
// QualitySettings, Resources, scene loading, Social, the Inspector attributes, and the UI and Audio
// namespaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is discarded in this stub. Unity keeps it to draw a heading in the
        /// Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// Missing keys read 0; Save writes every key to Engine.PrefsPath, which a later run reads back.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }

        public static void Save()
        {
            if (Engine.PrefsPath == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string value = pair.Value is float f ? "f " + f.ToString("R", CultureInfo.InvariantCulture) : "i " + pair.Value;
                lines.Add(pair.Key + "=" + value);
            }
            File.WriteAllLines(Engine.PrefsPath, lines);
        }

        internal static void Load()
        {
            values.Clear();
            if (Engine.PrefsPath == null || !File.Exists(Engine.PrefsPath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(Engine.PrefsPath))
            {
                int eq = line.LastIndexOf('=');
                string value = line.Substring(eq + 3);
                values[line.Substring(0, eq)] = line[eq + 1] == 'f'
                    ? float.Parse(value, CultureInfo.InvariantCulture) : (object)int.Parse(value, CultureInfo.InvariantCulture);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write(message?.ToString()); }
        public static void LogWarning(object message) { Engine.Write("Warning: " + message); }
        public static void LogError(object message) { Engine.Write("Error: " + message); }

        /// <summary>
        /// A gizmo in the editor's scene view; nothing is drawn here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Engine.Write("Open URL: " + url);
        }

        public static void Quit()
        {
            Engine.Write("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// This is a writable field fixed at 1920 here. Unity's Screen.height is read-only and
        /// reports the current screen's pixel height.
        /// </summary>
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
        public static int antiAliasing;
        public static int shadowCascades;
        public static float shadowDistance;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public class AsyncOperation
    {
        internal int buildIndex;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public static class Social
    {
        /// <summary>
        /// This is null until assigned in this stub, so each Social call before that throws a
        /// NullReferenceException. Unity supplies a platform default for Active.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        /// <summary>
        /// Stays not done while allowSceneActivation is false, then loads that scene.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation { buildIndex = sceneBuildIndex };
            Engine.asyncLoads.Add(operation);
            return operation;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// AudioManager names this namespace; the game uses none of its mixers.
    /// </summary>
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call)
            {
                listeners += call;
            }

            public void Invoke()
            {
                listeners?.Invoke();
            }
        }
    }
}
