// The host's start: plays Unity's part for the game. It loads the first scene, then runs the typed commands
// of the command table (click, down, up, key, swipe, slider, wait, show, pause, resume, quit) one a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataPath = Environment.GetEnvironmentVariable("CUPS_DATA");
            if (string.IsNullOrEmpty(dataPath))
                dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cups-game");
            Directory.CreateDirectory(dataPath);

            Host.Start(dataPath);
            // One frame so the first scene's scripts have started (the loading window shows) before the first command.
            EngineHost.Frame();

            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string output = Host.Execute(line);
                if (output.Length > 0)
                    Console.Write(output);
                Console.Out.Flush();
            }
            return 0;
        }
    }

    /// <summary>The host as the tests drive it: start the game, then run commands one at a time.</summary>
    public static class Host
    {
        /// <summary>Screen centre and swipe length, in root-canvas pixels (the menu and shop canvases are 1080 x 1920).</summary>
        const float ScreenWidth = 1080f, ScreenHeight = 1920f, SwipeLength = 300f;

        /// <summary>Resets the engine, registers the scenes and prefabs and loads the first scene, `loading`.</summary>
        public static void Start(string dataPath)
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = dataPath;
            EngineHost.SceneLoaded -= OnSceneLoaded;
            EngineHost.SceneLoaded += OnSceneLoaded;
            Scenes.Register();
            EngineHost.LoadScene("loading");
        }

        static int loadedFrame = -1;

        static void OnSceneLoaded(string name)
        {
            loadedFrame = Time.frameCount;
            Console.WriteLine("scene " + name);
        }

        /// <summary>The frame after a command.</summary>
        static void Step()
        {
            EngineHost.Frame();
        }

        /// <summary>Runs one command line and returns what it printed (scene loads and opened addresses included). When
        /// the command's last frame loaded a scene, one more frame runs so the new scene's scripts have started (as the
        /// first frame Unity shows of it) before the next command.</summary>
        public static string Execute(string line)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter(CultureInfo.InvariantCulture);
            Console.SetOut(output);
            try
            {
                Run(line);
                if (loadedFrame == Time.frameCount)
                    EngineHost.Frame();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        static void Run(string line)
        {
            int hash = line.IndexOf('#');
            // `#` starts a comment, but `name#N` inside a path is a child index: only a `#` at the start of a word counts.
            while (hash > 0 && !char.IsWhiteSpace(line[hash - 1]))
                hash = line.IndexOf('#', hash + 1);
            if (hash >= 0)
                line = line.Substring(0, hash);
            line = line.Trim();
            if (line.Length == 0)
                return;

            string command = line;
            string argument = "";
            int space = line.IndexOfAny(new[] { ' ', '\t' });
            if (space > 0)
            {
                command = line.Substring(0, space);
                argument = line.Substring(space + 1).Trim();
            }

            switch (command.ToLowerInvariant())
            {
                case "click":
                    Tap(argument, "clicked", EngineHost.Click);
                    break;
                case "down":
                    Tap(argument, "down", EngineHost.PointerDown);
                    break;
                case "up":
                    Tap(argument, "up", EngineHost.PointerUp);
                    break;
                case "key":
                    Key(argument);
                    break;
                case "swipe":
                    Swipe(argument);
                    break;
                case "slider":
                    SetSlider(argument);
                    break;
                case "wait":
                    Wait(argument);
                    break;
                case "show":
                    Show(argument);
                    break;
                case "pause":
                    EngineHost.ApplicationPause(true);
                    Console.WriteLine("paused");
                    Step();
                    break;
                case "resume":
                    EngineHost.ApplicationPause(false);
                    Console.WriteLine("resumed");
                    Step();
                    break;
                case "quit":
                    EngineHost.ApplicationQuit();
                    Console.WriteLine("quit");
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }

        static void Tap(string path, string done, Func<GameObject, string> deliver)
        {
            if (path.Length == 0)
            {
                Console.WriteLine("usage: " + (done == "clicked" ? "click" : done) + " PATH");
                return;
            }
            GameObject go = EngineHost.Find(path);
            if (go == null)
            {
                Console.WriteLine("no object " + path);
                return;
            }
            string refused = deliver(go);
            Console.WriteLine(refused == null ? done + " " + path : "refused " + path + ": " + refused);
            Step();
        }

        static void Key(string name)
        {
            if (!Enum.TryParse(name, true, out KeyCode key) || int.TryParse(name, out _))
            {
                Console.WriteLine("unknown key: " + name);
                return;
            }
            EngineHost.KeyDown(key);
            Console.WriteLine("key " + name.ToLowerInvariant());
            Step();
        }

        /// <summary>A quick horizontal touch: began at the centre, moved, ended 300 px to the side, over a few frames.</summary>
        static void Swipe(string direction)
        {
            float sign;
            if (direction == "left") sign = -1f;
            else if (direction == "right") sign = 1f;
            else
            {
                Console.WriteLine("usage: swipe left|right");
                return;
            }
            var centre = new Vector2(ScreenWidth / 2, ScreenHeight / 2);
            var half = new Vector2(sign * SwipeLength / 2, 0);
            EngineHost.SetTouches(new Touch { fingerId = 0, position = centre, deltaPosition = Vector2.zero, phase = TouchPhase.Began });
            EngineHost.Frame();
            EngineHost.SetTouches(new Touch { fingerId = 0, position = centre + half, deltaPosition = half, phase = TouchPhase.Moved });
            EngineHost.Frame();
            EngineHost.SetTouches(new Touch { fingerId = 0, position = centre + half * 2, deltaPosition = half, phase = TouchPhase.Ended });
            EngineHost.Frame();
            EngineHost.SetTouches();
            Console.WriteLine("swiped " + direction);
            Step();
        }

        static void SetSlider(string argument)
        {
            int space = argument.LastIndexOf(' ');
            float value;
            if (space <= 0 || !float.TryParse(argument.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                Console.WriteLine("usage: slider PATH VALUE");
                return;
            }
            string path = argument.Substring(0, space).Trim();
            GameObject go = EngineHost.Find(path);
            if (go == null)
            {
                Console.WriteLine("no object " + path);
                return;
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider == null)
            {
                Console.WriteLine("refused " + path + ": not a slider");
                return;
            }
            if (!go.activeInHierarchy)
            {
                Console.WriteLine("refused " + path + ": inactive");
                return;
            }
            if (!slider.IsInteractable())
            {
                Console.WriteLine("refused " + path + ": not interactable");
                return;
            }
            slider.value = value;
            Console.WriteLine("slider " + path + " value=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            Step();
        }

        static void Wait(string argument)
        {
            float seconds;
            if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
            {
                Console.WriteLine("usage: wait SECONDS");
                return;
            }
            EngineHost.Run(seconds);
        }

        static void Show(string path)
        {
            if (path.Length > 0 && EngineHost.Find(path) == null)
            {
                Console.WriteLine("no object " + path);
                return;
            }
            string listing = EngineHost.Describe(path.Length > 0 ? path : null);
            if (listing.Length > 0)
                Console.Write(listing.EndsWith("\n") ? listing : listing + "\n");
        }
    }
}
