// The start: the host's first scene, the main menu, and a normal round played to its window.
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsAtTheMenuAndPlaysANormalRoundToItsWindow()
    {
        Play.Start();
        Assert.True(Play.Active("Canvas/btn_new_game"));

        Play.Level(0);
        Play.Round();

        WindowWin window = Play.Game.winWindow;
        Assert.Equal(10, GameData.Instance.successfulSamples);
        Assert.Equal(3, GameData.Instance.starsPerLevel[0]);
        Assert.Equal(1, GameData.Instance.lastUnlockedLevel);
        Assert.Equal("Gold " + GameData.Instance.moneyAmount, Play.Text("Canvas/Game/winWindow/window/gold/text"));
        Assert.True(GameData.Instance.moneyAmount > 0);
    }
}
