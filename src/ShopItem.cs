/*
 * Represents one buyable item inside a category window and keeps that window's shared price, name
 * and buttons in step with it. When the item becomes active it loads its sprite, pushes its price
 * and localised name into the parent ShopWindow, and sets the buy and confirm buttons from whether
 * the item is owned, in use and affordable. Non-ribbon items are identified by their Image
 * sprite's name, which is the key for purchases and for the in-game selection in GameData. Ribbons
 * delegate these checks to a RibbonInShop component. ShopWindow forwards its buy and set buttons
 * to BuyItem and SetItemInGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Chooses which of the type fields below this item uses; boost items use none of them.
    /// </summary>
    public ItemType itemType;
    public SpritesReferences.BackgroundType backgroundType;
    public SpritesReferences.BoardType boardType;
    public SpritesReferences.CupType cupType;
    public SpritesReferences.RibbonType ribbonType; 
    public int price;
    public string itemName;

    private Image itemImage;
    private RibbonInShop ribbonInShop;

    private ShopWindow shopWindow;

    //green price
    private Color32 canBuyColor = new Color32(206, 226, 15, 255);
    private Color32 canBuyOutline = new Color32(119, 132, 14, 255);
    //blue price 
    private Color32 cantBuyColor = new Color32(40, 185, 180, 255);
    private Color32 cantBuyOutline = new Color32(11, 38, 169, 255);

    void Awake()
    {
        // Only one of itemImage and ribbonInShop is fetched, so later code must branch on ribbon
        // the same way before using either.
        if(itemType != ItemType.ribbon)
        {
            itemImage = GetComponent<Image>();
        }
        else
        {
            ribbonInShop = GetComponent<RibbonInShop>();
        }
        shopWindow = GetComponentInParent<ShopWindow>();
    }

    void OnEnable()
    {
        // The sprite must be loaded before SetItemAndPriceColor, because ownership and selection
        // are looked up by the sprite's name.
        SetItemSprite();
        shopWindow.RefreshItemInfo(price, MultiLangauge.Instance.Get(itemName));
        SetItemAndPriceColor();
    }

    void SetItemSprite()
    {
        string itemSpriteName = string.Empty;
        // Boost items match no case and keep whatever sprite they already have.
        switch(itemType)
        {
            case ItemType.image:
                itemSpriteName = SpritesReferences.Instance.GetBackgroundName(backgroundType);
                // The sprite is reloaded only when it is missing or named differently, so
                // re-enabling an item that already shows the right sprite skips the lookup.
                if(itemImage.sprite == null || itemImage.sprite.name != itemSpriteName)
                {
                    itemImage.sprite = SpritesReferences.Instance.GetBackground(itemSpriteName);
                }
                break;
            case ItemType.board:
                itemSpriteName = SpritesReferences.Instance.GetBoardName(boardType);
                if(itemImage.sprite == null || itemImage.sprite.name != itemSpriteName)
                {
                    itemImage.sprite = SpritesReferences.Instance.GetBoard(itemSpriteName);
                }
                break;
            case ItemType.cup:
                itemSpriteName = SpritesReferences.Instance.GetCupName(cupType);
                if(itemImage.sprite == null || itemImage.sprite.name != itemSpriteName)
                {
                    itemImage.sprite = SpritesReferences.Instance.GetCup(itemSpriteName);
                }
                break;
            case ItemType.ribbon:
                itemSpriteName = SpritesReferences.Instance.GetRibbonName(ribbonType);
                // One ribbon name yields two sprite names, the base name with _L appended and with
                // _P appended, which go to RibbonInShop as a pair.
                string ribbon_L = itemSpriteName + "_L"; 
                string ribbon_P = itemSpriteName + "_P"; 
                ribbonInShop.SetRibbons(ribbon_L, ribbon_P); 
                break;
        }
    }

    private bool CheckIfBought()
    {
        if(itemType == ItemType.ribbon)
        {
            if (ribbonInShop.IsRibbonBought())
            {
                return true; 
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Ownership of non-ribbon items is stored under the sprite name, so two items sharing
            // a sprite share one purchase.
            return GameData.Instance.IsItemBought(itemImage.sprite.name);
        }
    }

    private void SetItemAndPriceColor()
    {
        // Owned items show the confirm button instead of a price. It is disabled with the
        // itemIsSeted sprite when the item is already in use, and enabled with the setItem sprite
        // otherwise.
        if(CheckIfBought())
        {
            if(CheckIfSeted())
            {
                shopWindow.btn_confirm.enabled = false;
                shopWindow.confirmImage.sprite = shopWindow.itemIsSeted;
            }
            else
            {
                shopWindow.btn_confirm.enabled = true;
                shopWindow.confirmImage.sprite = shopWindow.setItem;
            }

            // For boosts the price and buy button are left as they were; BuyItem never records a
            // boost as bought, so it can be bought again.
            if(itemType != ItemType.boost)
            {
                shopWindow.itemPrice.enabled = false; 
                shopWindow.btn_confirm.gameObject.SetActive(true);
                shopWindow.btn_buy.SetActive(false);
            }
        }
        else
        {
            shopWindow.itemPrice.enabled = true;
            // Affordability is inclusive: with 500 gold, an item priced 500 gets the green price
            // and the buy button, while one priced 501 gets the blue price and no buy button.
            if(price <= GameData.Instance.moneyAmount)
            {
                shopWindow.btn_buy.SetActive(true);
                shopWindow.itemPrice.color = canBuyColor;
                shopWindow.priceOutline.effectColor = canBuyOutline;
            }
            else
            {
                shopWindow.btn_buy.SetActive(false);
                shopWindow.itemPrice.color = cantBuyColor;
                shopWindow.priceOutline.effectColor = cantBuyOutline;
            }
            shopWindow.itemPrice.text = price.ToString();
            shopWindow.btn_confirm.gameObject.SetActive(false);
        }
    }

    public void BuyItem()
    {
        // BuyItem does not check the balance itself; it relies on the buy button being active only
        // when price <= moneyAmount.
        if(itemType != ItemType.boost)
        {
            if(itemType != ItemType.ribbon)
            {
                GameData.Instance.BuyItem(itemImage.sprite.name);
            }
            else
            {
                ribbonInShop.SetRibbonBought(); 
            }
            shopWindow.btn_buy.SetActive(false);
        }
        else
        {
            BuyBoost();  
        }
        // The price is deducted after the purchase is recorded, and the buttons are then
        // re-evaluated against the new balance. For example, 1200 gold and a price of 500 leave
        // 700 before the colours and the gold label are refreshed.
        GameData.Instance.moneyAmount -= price;
        SetItemAndPriceColor();
        GetComponentInParent<Shop>().RefreshGoldAmount();
    }

    private bool CheckIfSeted()
    {
        switch(itemType)
        {
            case ItemType.cup:
                // An item counts as in use when its sprite name equals the name stored for its
                // category in GameData; boosts always return false.
                if(itemImage.sprite.name == GameData.Instance.cupInGame)
                {
                    return true;
                }
                break;
            case ItemType.board:
                if(itemImage.sprite.name == GameData.Instance.boardInGame)
                {
                    return true;
                }
                break;
            case ItemType.image:
                if(itemImage.sprite.name == GameData.Instance.backgroundInGame)
                {
                    return true;
                }
                break;
            case ItemType.ribbon:
                if(ribbonInShop.IsRibbonSeted())
                {
                    return true; 
                }
                break;
        }
        return false; 
    }

    public void SetItemInGame()
    {
        switch(itemType)
        {
            case ItemType.cup:
                GameData.Instance.cupInGame = itemImage.sprite.name;
                break;
            case ItemType.board:
                GameData.Instance.boardInGame = itemImage.sprite.name;
                break;
            case ItemType.image:
                GameData.Instance.backgroundInGame = itemImage.sprite.name;
                break;
            case ItemType.ribbon:
                ribbonInShop.SaveRibbon(); 
                break;
        }

         // The chosen sprite is handed to ShopWindow, which passes it to Shop on disable so the
         // category button shows the new item. Ribbons send their left and right sprites.
         if(itemType != ItemType.ribbon)
        {
            shopWindow.newItem = itemImage.sprite;
        }
        else
        {
            shopWindow.newItem = ribbonInShop.ribbon_L.sprite;
            shopWindow.newItemExtra = ribbonInShop.ribbon_R.sprite;
        }

        shopWindow.btn_confirm.enabled = false;
        shopWindow.confirmImage.sprite = shopWindow.itemIsSeted;
        // The category is recorded by its enum value and only once, so setedInShopItems holds each
        // category at most a single time.
        int itemToInt = (int)itemType; 
        if(!GameData.Instance.setedInShopItems.Contains(itemToInt))
        {
            GameData.Instance.setedInShopItems.Add(itemToInt);
        }
    }

    private void BuyBoost()
    {
        // Boosts add one to slowMoValue instead of being marked bought, and the window's count
        // label is refreshed.
        GameData.Instance.slowMoValue++;
        shopWindow.UpdateBoost();
    }

}
