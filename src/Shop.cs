/*
 * Runs the shop's top-level screen. On enable it hides every category window, shows the category
 * buttons and the gold balance, and paints each category button with the item currently in use. A
 * closing category window hands over the item just chosen through the SetCurrent methods and then
 * calls SetCurrentGraphic. That method shows the pending sprite once and clears it; with nothing
 * pending it falls back to the sprite named in GameData. BackToMenu picks the scene to return to
 * from a GameData flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public GameObject boostersWindow;
    public GameObject boardsWindow; 
    public GameObject cupsWindow; 
    public GameObject backgroundsWindow; 
    public GameObject ribbonsWindow; 
    
    public Image btn_buyBackgrounds; 
    public Image btn_buyBoards;
    public Image btn_buyCups;  
    public Image btn_ribbon_L;
    public Image btn_ribbon_R;
    public GameObject btn_buyBoosts;
    public GameObject btn_buyRibbons;

    public Text goldAmount; 

    /// <summary>
    /// Pending sprites handed over by a closing ShopWindow; SetCurrentGraphic consumes each one and
    /// resets it to null.
    /// </summary>
    private Sprite currentBG; 
    private Sprite currentBoard; 
    private Sprite currentCup; 
    private Sprite currentRibbonL;
    private Sprite currentRibbonR;

    public bool buying; 
    
    void OnEnable()
    {
        GameData.Instance.inMainMenu = false; 
        // Windows are hidden before the buttons are shown, so the shop opens on the category
        // buttons even if a window was active when it was last left.
        TurnOffItems();
        btn_buyCups.gameObject.SetActive(true);
        btn_buyBoards.gameObject.SetActive(true);
        btn_buyRibbons.SetActive(true); 
        btn_buyBackgrounds.gameObject.SetActive(true);
        btn_buyBoosts.SetActive(true); 
        RefreshGoldAmount();
        SetCurrentGraphic();
    }

    public void RefreshGoldAmount()
    {
        goldAmount.text = GameData.Instance.moneyAmount.ToString();
    }


    void TurnOffItems()
    {
        boostersWindow.SetActive(false); 
        boardsWindow.SetActive(false);
        cupsWindow.SetActive(false); 
        backgroundsWindow.SetActive(false);
        ribbonsWindow.SetActive(false);
    }

    public void SetCurrentBackground(Sprite _background)
    {
        currentBG = _background; 
    }

    public void SetCurrentBoard(Sprite _board)
    {
        currentBoard = _board; 
    }

    public void SetCurrentCup(Sprite _cup)
    {
        currentCup = _cup; 
    }

    public void SetCurrentRibbon(Sprite _ribbonL, Sprite _ribbonR)
    {
        currentRibbonL = _ribbonL;
        currentRibbonR = _ribbonR;
    }

    public void SetCurrentGraphic()
    {
        // A pending sprite wins over the saved name and is then cleared, so the next refresh reads
        // from GameData again.
        if(currentBG != null)
        {
            btn_buyBackgrounds.sprite = currentBG; 
            currentBG = null; 
        }
        else
        {
            btn_buyBackgrounds.sprite = SpritesReferences.Instance.GetBackground(GameData.Instance.backgroundInGame);
        }

        if(currentBoard != null)
        {
            btn_buyBoards.sprite = currentBoard;
            currentBoard = null;
        }
        else
        {
            btn_buyBoards.sprite = SpritesReferences.Instance.GetBoard(GameData.Instance.boardInGame);
        }
        // Board and ribbon buttons resize to their sprite's pixel size, while background and cup
        // buttons keep their layout size.
        btn_buyBoards.SetNativeSize();

        if(currentCup != null)
        {
            btn_buyCups.sprite = currentCup; 
            currentCup = null; 
        }
        else
        {
            btn_buyCups.sprite = SpritesReferences.Instance.GetCup(GameData.Instance.cupInGame); 
        }

        // Ribbons are applied only as a pair: if either pending side is null, both sides are
        // reloaded from the saved left and right names.
        if(currentRibbonL != null && currentRibbonR != null)
        {
            btn_ribbon_L.sprite = currentRibbonL;
            btn_ribbon_R.sprite = currentRibbonR;
            currentRibbonL = null; 
            currentRibbonR = null; 
        }
        else
        {
            btn_ribbon_L.sprite = SpritesReferences.Instance.GetRibbon(GameData.Instance.ribbonLInGame);
            btn_ribbon_R.sprite = SpritesReferences.Instance.GetRibbon(GameData.Instance.ribbonRInGame);
        }

        btn_ribbon_L.SetNativeSize(); 
        btn_ribbon_R.SetNativeSize(); 

    }

    public void BackToMenu()
    {
        // True returns to the game scene and false to the main menu.
        if(GameData.Instance.loadShopFromGame)
        {
            Functions.LoadGame();
        }
        else
        {
            Functions.LoadMainMenu();
        }
    }

    public void AddGold()
    {
        // Adds a fixed 10000 and refreshes the label so the displayed balance matches GameData.
        GameData.Instance.moneyAmount += 10000; 
        RefreshGoldAmount();
    }
}
