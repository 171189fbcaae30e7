// The system: progress across starts, tap masks, sounds and the internet check.
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemTests
{
    // A round's result and gold added in the shop survive quitting and starting again on the same data.
    [Fact]
    public void ProgressIsSavedAndLoadedAcrossStarts()
    {
        // A full round clears level 0. Then 10000 gold is added in the shop before quitting.
        Play.Start();
        Play.Level(0);
        Play.Round();
        int gold = GameData.Instance.moneyAmount;
        Play.Click("Canvas/Game/winWindow/window/btn_shop");
        Play.Click("Canvas/btn_addGold");
        Play.Do("quit");

        // This restarts on the same data folder, so the state must come from what was saved.
        Play.Start(Play.DataPath);
        Assert.Equal(gold + 10000, GameData.Instance.moneyAmount);
        // The launch counter is 2 because two starts have run on this folder.
        Assert.Equal(2, GameData.Instance.gameLaunchCounter);
        Play.Click("Canvas/btn_new_game");
        Play.Click("Canvas/choose_game_mode/btn_normal_mode");
        Play.Click("Canvas/choose_game_mode/btn_start");
        // Clearing level 0 unlocked level 1. Level 2 stays locked.
        Assert.False(Play.Active("Canvas/levelMap/scroll/levels/levelPick#1/lockIcon"));
        Assert.True(Play.Active("Canvas/levelMap/scroll/levels/levelPick#2/lockIcon"));
        Assert.Equal(3, GameData.Instance.starsPerLevel[0]);
    }

    // Rule: a save that is not Base64 text starts a new game instead of stopping the start.
    [Fact]
    public void ADamagedSaveStartsANewGame()
    {
        Play.Start();
        // Gives the first start some progress other than the defaults, so the test can see whether
        // it is kept.
        GameData.Instance.moneyAmount = 77;
        Play.Do("quit");
        // Replaces the save with text that is not Base64. Save writes the change out before the
        // next start reads it.
        AEDatabase.SetString("playerProgress", "damaged!");
        PlayerPrefs.Save();
        Play.Start(Play.DataPath);
        Assert.Equal(0, GameData.Instance.moneyAmount);
        // The counter is 1, not 2, so the whole save was dropped and a new one started.
        Assert.Equal(1, GameData.Instance.gameLaunchCounter);
    }

    // The web page's collider mask, the cup's collider filter, and ButtonMask on simple and sliced images.
    [Fact]
    public void TapMasks()
    {
        Play.Start();
        Assert.Contains("open url", Play.Click("Canvas/btn_web_page"));
        // Moves the collider 100 units off the button, so the host refuses the same click and
        // names the UIColliderMask filter.
        Play.Find("Canvas/btn_web_page").GetComponent<BoxCollider2D>().offset = new Vector2(0, 100);
        Assert.Contains("filter UIColliderMask", Play.Do("click Canvas/btn_web_page"));

        Play.Level(0);
        Play.UntilCupsOpen();
        // The host refuses a click on this cup object through the Cup filter, even while the cups
        // take taps.
        Assert.Contains("filter Cup", Play.Do("click Canvas/Game/cupsToShow/cup_0(Clone)/cup"));
        Play.Round();

        string home = "Canvas/Game/winWindow/window/buttons/btn_home";
        // The 32×32 texture is opaque only in its lower-left 12×12 pixels.
        var texture = new Texture2D(32, 32);
        for (int x = 0; x < 32; x++)
            for (int y = 0; y < 32; y++)
                texture.SetPixel(x, y, x < 12 && y < 12 ? Color.white : Color.clear);
        Image image = Play.Find(home).GetComponent<Image>();
        // The border is 4 left, 4 bottom, 20 right and 20 top. As a simple image, the image's
        // centre maps to pixel (16,16), which is clear, so ButtonMask refuses the click.
        image.sprite = Sprite.Create(texture, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect, new Vector4(4, 4, 20, 20));
        Assert.Contains("filter ButtonMask", Play.Do("click " + home));
        // A sliced image stretches the centre slice, pixels 4 to 12 on both axes, over its middle.
        // That slice is all opaque, so the same click goes through.
        image.type = Image.Type.Sliced;
        Play.Click(home);
        Play.Until(() => EngineHost.ActiveScene == "mainMenu", 10);
    }

    // Button clicks play on pooled sources; the game's pause holds the sounds and resuming plays them on.
    [Fact]
    public void Sounds()
    {
        Play.Start();
        SoundManager sounds = SoundManager.Instance;
        Assert.True(sounds.music.isPlaying);
        Play.Click("Canvas/btn_sound_options");
        // Button clicks play on a pooled child source named TmpAudio.
        AudioSource button = sounds.transform.Find("TmpAudio").GetComponent<AudioSource>();
        Assert.Equal("standardButton", button.clip.name);
        Assert.True(button.isPlaying);
        // The click sound has ended after 0.3 seconds. The next click then plays on the same
        // source again, so the pool stays at four sources.
        Play.Do("wait 0.3");
        Assert.False(button.isPlaying);
        Play.Click("Canvas/startOptions/btn_back");
        Assert.True(button.isPlaying);
        Assert.Equal(4, sounds.GetComponentsInChildren<AudioSource>().Length);

        Play.Level(0);
        // Takes the source that is playing the cup's lift sound when the round opens.
        AudioSource cup = System.Array.Find(sounds.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "cupUp");
        Play.Do("pause");
        Assert.True(Play.Active("Canvas/Game/optionsWindow"));
        // The sound stays held through a second of waiting while the game is paused. Back in the
        // options window resumes it.
        Play.Do("wait 1");
        Assert.False(cup.isPlaying);
        Play.Click("Canvas/Game/optionsWindow/start/btn_back");
        Assert.True(cup.isPlaying);
    }

    // Rule: the loading scene's second SoundManager gives way to the first, whose music plays on.
    [Fact]
    public void OneSoundManagerAcrossLoadingScenes()
    {
        Play.Start();
        SoundManager first = SoundManager.Instance;
        Play.Click("Canvas/btn_new_game");
        // Starting challenge mode goes through the loading scene, which brings its own
        // SoundManager.
        Play.Click("Canvas/choose_game_mode/btn_challenge_mode");
        Play.Click("Canvas/choose_game_mode/btn_start");
        Assert.Equal("loading", EngineHost.ActiveScene);
        // Describe lists the scene's objects one per line. Exactly one line is SoundManager, so
        // the second one removed itself.
        Assert.Single(EngineHost.Describe().Split('\n'), line => line == "SoundManager");
        Assert.Same(first, SoundManager.Instance);
        Assert.True(first.music.isPlaying);
    }

    /// <summary>
    /// Runs the check on the SoundManager's coroutines and pumps frames for up to 20 real seconds,
    /// sleeping 5 ms between frames. It returns null if the callback never fires, and the null
    /// fails both Assert.True and Assert.False.
    /// </summary>
    static bool? Check()
    {
        bool? result = null;
        SoundManager.Instance.StartCoroutine(Functions.CheckInternetConnection(fetched => result = fetched));
        var clock = Stopwatch.StartNew();
        while (result == null && clock.Elapsed.TotalSeconds < 20)
        {
            EngineHost.Frame();
            Thread.Sleep(5);
        }
        return result;
    }

    // A page answered through the proxy counts as online; a proxy nobody listens on as offline.
    [Fact]
    public void InternetCheck()
    {
        Play.Start();
        // Keeps the default proxy so the finally block can restore it.
        IWebProxy proxy = HttpClient.DefaultProxy;
        // Port 0 lets the system choose a free loopback port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Requests that use HttpClient's default proxy now go to this listener.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try
        {
            // Takes one connection, reads the request headers up to the blank line, answers 200
            // with an empty body and closes the connection.
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
            });
            Assert.True(Check());
            // Once the listener is stopped, nothing is listening on the proxy's port, so the
            // second check has to report offline.
            listener.Stop();
            Assert.False(Check());
        }
        finally
        {
            listener.Stop();
            // Restores the proxy so later tests are not sent to the stopped port.
            HttpClient.DefaultProxy = proxy;
        }
    }
}
