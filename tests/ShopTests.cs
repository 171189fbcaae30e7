// The shop: browsing, buying, setting items in the game, boosts, gold, and where back leads.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Returns the name of the sprite on the Image at the path. Play.Find fails the test first if
    /// no object is there.
    /// </summary>
    static string Sprite(string path) => Play.Find(path).GetComponent<Image>().sprite.name;

    /// <summary>
    /// Returns the sprite name of the first active ShopItem under the window, which is the item the
    /// window is showing.
    /// </summary>
    static string Shown(string window) => Play.Find("Canvas/" + window).GetComponentInChildren<ShopItem>().GetComponent<Image>().sprite.name;

    /// <summary>
    /// Goes from the main menu through new game to the shop button. The scene check runs with no
    /// wait, so the click itself has to have loaded the shop.
    /// </summary>
    static void ToShop()
    {
        Play.Click("Canvas/btn_new_game");
        Play.Click("Canvas/choose_game_mode/btn_shop");
        Assert.Equal("shop", EngineHost.ActiveScene);
    }

    // Every category browses, buys and sets; boosts add charges; back to the menu; the set items show in play.
    [Fact]
    public void Shop()
    {
        Play.Start();
        ToShop();
        Play.Click("Canvas/btn_addGold");
        Assert.Equal("10000", Play.Text("Canvas/goldAmount"));
        // Each category has a window named after its lowercased name. Next moves to the second
        // item, buy pays for it, confirm sets it, and back returns to the shop.
        foreach (string kind in new[] { "Backgrounds", "Boards", "Cups", "Ribbons" })
        {
            string window = "Canvas/" + kind.ToLower() + "Window/";
            Play.Click("Canvas/btn_buy" + kind);
            Play.Click(window + "btn_next");
            Play.Click(window + "btn_buy");
            // Once an item is owned, its buy button hides.
            Assert.False(Play.Active(window + "btn_buy"));
            Play.Click(window + "btn_confirm");
            Play.Click(window + "btn_back");
        }
        // The four purchases cost 4350 in total, since 10000 - 4350 = 5650.
        Assert.Equal("5650", Play.Text("Canvas/goldAmount"));
        // The shop's category buttons now show the items that were set.
        Assert.Equal("cup_1", Sprite("Canvas/btn_buyCups"));
        Assert.Equal("ribbon_1_P", Sprite("Canvas/btn_buyRibbons/btn_ribbon_R"));

        Play.Click("Canvas/btn_buyCups");
        // The window opens on the item that is set, cup_1. A swipe left moves one item on and a
        // swipe right moves back.
        Assert.Equal("cup_1", Shown("cupsWindow"));
        Play.Do("swipe left");
        Assert.Equal("cup_2", Shown("cupsWindow"));
        Play.Do("swipe right");
        Play.Click("Canvas/cupsWindow/btn_previous");
        Play.Click("Canvas/cupsWindow/btn_previous");
        // From cup_1, two steps back land on cup_24, so browsing wraps from the first item to the
        // last.
        Assert.Equal("cup_24", Shown("cupsWindow"));
        Play.Click("Canvas/cupsWindow/btn_back");

        Play.Click("Canvas/btn_buyBoosts");
        Play.Click("Canvas/boostersWindow/btn_buy");
        Play.Click("Canvas/boostersWindow/btn_buy");
        // Each buy adds one slow-motion charge. The two charges cost 600 together (5650 - 5050),
        // so 300 each.
        Assert.Equal("2", Play.Text("Canvas/boostersWindow/itemCount"));
        Assert.Equal(2, GameData.Instance.slowMoValue);
        Assert.Equal(5050, GameData.Instance.moneyAmount);

        // The shop was entered from the game-mode chooser, so back returns to the menu with that
        // chooser still open.
        Play.Click("Canvas/btn_back");
        Assert.Equal("mainMenu", EngineHost.ActiveScene);
        Assert.True(Play.Active("Canvas/choose_game_mode"));
        Play.Level(0);
        // The items set in the shop show in the game scene. The cup prefab set in the shop is
        // spawned as cup_1(Clone).
        Assert.Equal("background_1", Sprite("Canvas/Game/background"));
        Assert.Equal("board_1", Sprite("Canvas/Game/boardParent/board"));
        Assert.Equal("ribbon_1_L", Sprite("Canvas/Game/boardParent/ribbons_L"));
        Assert.True(Play.Active("Canvas/Game/cupsToShow/cup_1(Clone)"));
    }

    // Rule: the buy button shows only while the gold covers the price; buying at exactly the price leaves 0.
    [Fact]
    public void BuyingNeedsEnoughGold()
    {
        Play.Start();
        // The gold is set before the shop opens, so the shop shows 750.
        GameData.Instance.moneyAmount = 750;
        ToShop();
        Play.Click("Canvas/btn_buyCups");
        Play.Click("Canvas/cupsWindow/btn_next");
        Play.Click("Canvas/cupsWindow/btn_next");
        // The third item costs 1000, which is more than 750, so its buy button is hidden.
        Assert.Equal("1000", Play.Text("Canvas/cupsWindow/itemPrice"));
        Assert.False(Play.Active("Canvas/cupsWindow/btn_buy"));
        Play.Click("Canvas/cupsWindow/btn_previous");
        // The second item costs exactly 750, so buying it leaves 0.
        Play.Click("Canvas/cupsWindow/btn_buy");
        Assert.Equal("0", Play.Text("Canvas/goldAmount"));
        Play.Click("Canvas/cupsWindow/btn_back");
        Play.Click("Canvas/btn_buyBoosts");
        // With 0 gold, the boosts window hides its buy button as well, and no charge is added.
        Assert.False(Play.Active("Canvas/boostersWindow/btn_buy"));
        Assert.Equal(0, GameData.Instance.moneyAmount);
        Assert.Equal(0, GameData.Instance.slowMoValue);
    }

    // Rule: the shop opened from the round's window returns to that window, not to a new round.
    [Fact]
    public void ShopReturnsToTheRoundsWindow()
    {
        Play.Start();
        Play.Level(0);
        Play.Round();
        // Records the gold won in the round so the test can show that a return from the shop does
        // not award it again.
        int gold = GameData.Instance.moneyAmount;
        Play.Click("Canvas/Game/winWindow/window/btn_shop");
        Assert.Equal("shop", EngineHost.ActiveScene);
        Play.Click("Canvas/btn_back");
        Assert.Equal("gameScene", EngineHost.ActiveScene);
        // The test waits for the window's buttons to take taps again after the scene comes back.
        Play.Until(() => Play.Game.winWindow.buttons.interactable, 10);
        Assert.True(Play.Active("Canvas/Game/winWindow/window/level"));
        // The timer is not running, which shows that coming back did not start a new round.
        Assert.False(GameData.Instance.isTiming);
        Assert.Equal(gold, GameData.Instance.moneyAmount);
        Play.Click("Canvas/Game/winWindow/window/buttons/btn_next");
        // Next leaves the window, and the test waits until the next level's timer starts.
        Play.Until(() => GameData.Instance.isTiming, 30);
        Assert.Equal(1, GameData.Instance.currentLevel);
    }
}
