// The host's `loading` scene: the loading windows (Loading) and the game's sound manager (SoundManager, kept across scenes).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the loading scene's objects in code. Build is the entry point, and BuildSoundManager
    /// and Source are its helpers.
    /// </summary>
    public static class LoadingScene
    {
        /// <summary>Seconds the loading window stays up at least.</summary>
        public const float LoadingTime = 2f;

        /// <summary>
        /// The sprites references and the sound manager are set up before any canvas object.
        /// Loading is attached first, and it gets its two windows and the minimum time only at the
        /// end, once they exist.
        /// </summary>
        public static void Build()
        {
            Shared.SpritesReferences();
            BuildSoundManager();

            // The canvas is 1080 x 1920 and positions are centres in its pixels, so 540, 960 with
            // the full size makes the background cover it exactly.
            GameObject canvas = Kit.Canvas("Canvas", 1080, 1920);
            Loading loading = canvas.AddComponent<Loading>();
            Kit.Image(canvas.transform, "background", "Backgrounds/background_0", 540, 960, 1080, 1920);

            // Children of a node use coordinates relative to its centre, so the window at 0, 0
            // inside this node sits at canvas point 540, 960.
            GameObject normalWindows = Kit.Node(canvas.transform, "normalWindows", 540, 960, 1080, 1920);
            Kit.Image(normalWindows.transform, "window", "Other/pop_up_window", 0, 0, 800, 500);
            Kit.Text(normalWindows.transform, "text", "Loading...", 0, 0, 600, 100);

            // This window has the same frame as the normal window. The title is 60 above and the
            // text 60 below the window's centre, so both fit inside its 500 height.
            GameObject dailyWindow = Kit.Node(canvas.transform, "dailyWindow", 540, 960, 1080, 1920);
            Kit.Image(dailyWindow.transform, "window", "Other/pop_up_window", 0, 0, 800, 500);
            Kit.Text(dailyWindow.transform, "title", "Daily challenge", 0, 60, 600, 100);
            Kit.Text(dailyWindow.transform, "text", "Loading...", 0, -60, 600, 100);

            // These strings name fields on Loading and must match them exactly.
            Kit.Set(loading, "normalWindows", normalWindows);
            Kit.Set(loading, "dailyWindow", dailyWindow);
            Kit.Set(loading, "loadingTime", LoadingTime);
        }

        /// <summary>SoundManager with its three sources and a clip for each clip field; the script keeps the first one
        /// across scene loads and later copies remove themselves.</summary>
        static void BuildSoundManager()
        {
            // The sound manager is created outside the canvas, as its own root object.
            var go = new GameObject("SoundManager");
            SoundManager manager = go.AddComponent<SoundManager>();

            // The music and timer sources loop with a clip already set, while the sounds source
            // starts with no clip and no loop.
            manager.music = Source(go, "music", Kit.Clip("music", 60f), true);
            manager.sounds = Source(go, "sounds", null, false);
            manager.timer = Source(go, "timer", Kit.Clip("timer", 1f), true);

            // Each clip field gets its own clip, named after the field.
            manager.standardButton = Kit.Clip("standardButton", 0.2f);
            manager.badCup = Kit.Clip("badCup", 0.6f);
            manager.goodCup = Kit.Clip("goodCup", 0.6f);
            manager.cupUp = Kit.Clip("cupUp", 0.3f);
            manager.cupDown = Kit.Clip("cupDown", 0.3f);
            manager.normalMoveCup_SuperSlow = Kit.Clip("normalMoveCup_SuperSlow", 2f);
            manager.normalMoveCup_Slow = Kit.Clip("normalMoveCup_Slow", 1.6f);
            manager.normalMoveCup_NormalButSlow = Kit.Clip("normalMoveCup_NormalButSlow", 1.2f);
            manager.normalMoveCup_NormalButFast = Kit.Clip("normalMoveCup_NormalButFast", 1f);
            manager.normalMoveCup_Fast = Kit.Clip("normalMoveCup_Fast", 0.8f);
            manager.normalMoveCup_SuperFast = Kit.Clip("normalMoveCup_SuperFast", 0.5f);
            manager.slowMoveCup_SuperSlow = Kit.Clip("slowMoveCup_SuperSlow", 2f);
            manager.slowMoveCup_Slow = Kit.Clip("slowMoveCup_Slow", 2f);
            manager.slowMoveCup_NormalButSlow = Kit.Clip("slowMoveCup_NormalButSlow", 1.8f);
            manager.slowMoveCup_NormalButFast = Kit.Clip("slowMoveCup_NormalButFast", 1.6f);
            manager.slowMoveCup_Fast = Kit.Clip("slowMoveCup_Fast", 1.4f);
            manager.slowMoveCup_SuperFast = Kit.Clip("slowMoveCup_SuperFast", 1.2f);
            manager.winRound = Kit.Clip("winRound", 1.5f);
            manager.looseRound = Kit.Clip("looseRound", 1.5f);
            manager.pointer = Kit.Clip("pointer", 0.3f);
            manager.setItem = Kit.Clip("setItem", 0.4f);
            manager.buyItem = Kit.Clip("buyItem", 0.5f);
            manager.ticTac = Kit.Clip("ticTac", 1f);
            manager.star1 = Kit.Clip("star1", 0.5f);
            manager.star2 = Kit.Clip("star2", 0.5f);
            manager.star3 = Kit.Clip("star3", 0.5f);
            manager.selectGameMode = Kit.Clip("selectGameMode", 0.3f);
            manager.selectLevel = Kit.Clip("selectLevel", 0.3f);
            manager.coins = Kit.Clip("coins", 1f);
            manager.single_coin = Kit.Clip("single_coin", 0.2f);
            manager.bonus_bubble = Kit.Clip("bonus_bubble", 0.5f);
            manager.bomb_explosion = Kit.Clip("bomb_explosion", 1f);
            manager.bonus_time = Kit.Clip("bonus_time", 1f);
            // The happy and sad lists hold two clips each, built the same way as the single clip
            // fields.
            manager.masterHappy = new List<AudioClip> { Kit.Clip("masterHappy1", 1f), Kit.Clip("masterHappy2", 1.2f) };
            manager.masterSad = new List<AudioClip> { Kit.Clip("masterSad1", 1f), Kit.Clip("masterSad2", 1.2f) };
        }

        /// <summary>
        /// Each source gets its own child object under the manager, named after the source, so the
        /// three sources stay on separate objects in the hierarchy.
        /// </summary>
        static AudioSource Source(GameObject manager, string name, AudioClip clip, bool loop)
        {
            AudioSource source = Kit.Plain(manager.transform, name).AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = loop;
            return source;
        }
    }
}
