// Stand-in for the Unity engine: Application, SystemLanguage, SceneManager, Scene and AsyncOperation.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static bool isPlaying => true;

        /// <summary>Prints "open url: URL" to standard output.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

        /// <summary>Runs OnApplicationQuit on the active scripts and sets EngineHost.QuitRequested.</summary>
        public static void Quit() => EngineHost.ApplicationQuit();

        /// <summary>From the current UI culture's English language name; English when unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !Equals(culture.Parent, CultureInfo.InvariantCulture) && !Equals(culture, CultureInfo.InvariantCulture))
                    culture = culture.Parent;
                string language = culture.EnglishName.Split(' ', '(')[0];
                return Enum.TryParse(language, out SystemLanguage found) && found != SystemLanguage.Unknown ? found : SystemLanguage.English;
            }
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    /// <summary>A scene load (or a finished job): isDone; a held scene load waits at progress 0.9.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal string sceneName;

        public bool isDone => done;
        public float progress => done ? 1f : 0.9f;
        /// <summary>While false the scene waits; once true it loads at the end of the frame.</summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame; an unknown name is logged as an error.</summary>
        public static void LoadScene(string sceneName)
        {
            if (EngineHost.HasScene(sceneName)) EngineHost.RequestScene(sceneName);
        }

        /// <summary>Null (and an error) for an unknown name.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!EngineHost.HasScene(sceneName)) return null;
            var op = new AsyncOperation { sceneName = sceneName };
            EngineHost.pendingAsync.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveScene };
    }
}
