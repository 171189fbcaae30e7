// Test support: starts the host with a fresh data folder and plays through its commands, as a user would.
using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public static class Play
{
    public static string DataPath;

    /// <summary>Starts the host on a fresh data folder (or the given one) and waits for the main menu.</summary>
    public static void Start(string dataPath = null)
    {
        DataPath = dataPath ?? NewFolder();
        Host.Start(DataPath);
        Until(() => EngineHost.ActiveScene == "mainMenu", 10);
        EngineHost.Frame();
    }

    /// <summary>A fresh, empty data folder.</summary>
    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "cups-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(path);
        return path;
    }

    public static string Do(string command)
    {
        return Host.Execute(command);
    }

    /// <summary>Taps the object and fails when the tap is refused.</summary>
    public static string Click(string path)
    {
        string output = Do("click " + path);
        Assert.Contains("clicked " + path, output);
        return output;
    }

    public static GameObject Find(string path)
    {
        GameObject go = EngineHost.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    public static bool Active(string path)
    {
        GameObject go = EngineHost.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>Runs frames until the condition holds; fails after the given game seconds.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!condition())
        {
            Assert.True(Time.realtimeSinceStartup < end, "timed out");
            EngineHost.Frame();
        }
    }

    /// <summary>From the main menu: new game, normal, start, then the level on the map and play, until the round deals.</summary>
    public static void Level(int level)
    {
        Click("Canvas/btn_new_game");
        Click("Canvas/choose_game_mode/btn_normal_mode");
        Click("Canvas/choose_game_mode/btn_start");
        Click("Canvas/levelMap/scroll/levels/levelPick#" + level);
        Until(() => Active("Canvas/levelMap/popup"), 5);
        Click("Canvas/levelMap/popup/btn_play");
        Until(() => EngineHost.ActiveScene == "gameScene", 10);
        EngineHost.Frame();
    }

    /// <summary>The game scene's Game.</summary>
    public static Game Game
    {
        get { return UnityEngine.Object.FindObjectOfType<Game>(); }
    }

    /// <summary>Whether the cups take taps: a mix is over and the click timer runs.</summary>
    public static bool CupsOpen()
    {
        return GameData.Instance.isTiming && Game.cupsToShow.GetComponent<CanvasGroup>().interactable;
    }

    /// <summary>Waits until the cups take taps after a mix.</summary>
    public static void UntilCupsOpen()
    {
        Until(CupsOpen, 60);
    }

    /// <summary>Waits until the round's window is open and its buttons take taps.</summary>
    public static void UntilWindow()
    {
        WindowWin window = Game.winWindow;
        Until(() => window.level.gameObject.activeInHierarchy && window.buttons.interactable, 60);
    }

    /// <summary>Taps the button of the cup in the given slot.</summary>
    public static string TapCup(RectTransform slot)
    {
        string refused = EngineHost.Click(slot.GetComponentInChildren<Button>().gameObject);
        Assert.Null(refused);
        return refused;
    }

    /// <summary>An empty cup of this deal, neither holding an item nor the fake one.</summary>
    public static RectTransform EmptyCup()
    {
        foreach (RectTransform cup in GameData.Instance.emptyCups)
            return cup;
        throw new InvalidOperationException("no empty cup");
    }

    /// <summary>Finds every item of the coming mix: taps each cup with an item once its cups open.</summary>
    public static void FindItems()
    {
        UntilCupsOpen();
        RectTransform[] cups = GameData.Instance.cupsWithItem;
        for (int i = 0; i < cups.Length; i++)
        {
            if (i > 0)
                UntilCupsOpen();
            TapCup(cups[i]);
        }
    }

    /// <summary>Plays mixes until the round's window opens, finding the items in the first `right` mixes and tapping an empty cup in the others.</summary>
    public static void Round(int right = int.MaxValue)
    {
        WindowWin window = Game.winWindow;
        int mix = 0;
        while (!window.level.gameObject.activeInHierarchy)
        {
            UntilCupsOpen();
            if (mix++ < right)
                FindItems();
            else
                TapCup(EmptyCup());
            Until(() => !GameData.Instance.isTiming || window.level.gameObject.activeInHierarchy, 30);
            Until(() => window.level.gameObject.activeInHierarchy || CupsOpen(), 60);
        }
        UntilWindow();
    }
}
