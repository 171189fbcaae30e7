/*
 * Runs one shop category window. It shows a single ShopItem from itemsToBuy at a time and moves
 * between them with the next and previous buttons or a horizontal swipe. It owns the price, name,
 * count and buy/confirm widgets, which the active ShopItem fills in: activating an item runs that
 * item's own OnEnable, which calls RefreshItemInfo and sets the buttons. Buy and SetItem forward
 * to the active item. On disable the window hands the item just set, if any, to the parent Shop
 * and asks it to redraw its category buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections; 

public class ShopWindow : MonoBehaviour
{
    public ItemType itemType; 
    public Text itemPrice;
    public Text itemCount;
    public Text itemNameBig; 
    public Text itemNameSmall;
    public CircleOutline priceOutline; 
    public Image confirmImage;
    public GameObject btn_buy;
    public Sprite itemIsSeted;
    public Sprite setItem;
    public Button btn_confirm;
    public GameObject btn_next;
    public GameObject btn_previous;
    public GameObject descriptionWindow; 

    /// <summary>
    /// Sprites chosen by SetItemInGame during this visit; newItemExtra is used only for the right
    /// ribbon. OnDisable clears both.
    /// </summary>
    public Sprite newItem;
    public Sprite newItemExtra;

    private int currentPrice;
    private string currentName; 

    private Shop shop;
    
    public GameObject[] itemsToBuy;

    //shops nav
    private GameObject currentItem;
    /// <summary>
    /// Starts at 0 and is not reset in OnEnable, so reopening the window shows the item that was
    /// last viewed.
    /// </summary>
    private int index; 

    //Swipe
    bool couldBeSwipe;
    float startTime;
    Vector2 startPos;
    float minSwipeDist = 14f; // 20pt * 0.7 = 14f; 
    float maxSwipeTime = 1f; // in seconds
    /// <summary>
    /// Vertical drift beyond this many pixels stops a touch from counting as a horizontal swipe.
    /// </summary>
    float comfortZone = 70f; // in pixels

    void Awake()
    {
        shop = GetComponentInParent<Shop>();
    }

    void OnEnable()
    {
        // Set on every enable, as it is cleared on every disable.
        shop.buying = true; 
        TurnOffItems();
        SetCurrentItem();
        // A new swipe loop is started on every enable.
        StartCoroutine(HorizontalSwipes());
    }

    void TurnOffItems()
    {
        foreach (GameObject item in itemsToBuy)
        {
            item.SetActive(false); 
        }
        btn_buy.SetActive(false);
        btn_confirm.gameObject.SetActive(false);
        // The navigation buttons are hidden when the window has one item or none.
        bool btnNavActive = itemsToBuy.Length > 1;
        btn_next.SetActive(btnNavActive);
        btn_previous.SetActive(btnNavActive);
    }

    void SetCurrentItem()
    {
        // Activating the item runs its OnEnable, which fills the price, name and buttons through
        // RefreshItemInfo.
        currentItem = itemsToBuy[index];
        currentItem.SetActive(true);
    }

    public void ShowBtnConfirm()
    {
        btn_confirm.gameObject.SetActive(true);
    }

    public void RefreshItemInfo(int _price, string _name)
    {
        currentPrice = _price;
        string spaceToSplit = " ";
        currentName = string.Empty;
        // Names are split into a big first word and a small remainder: "Golden Cup Deluxe" gives
        // "Golden" and "Cup Deluxe". A name with no space, or whose first space is at index 0,
        // goes whole into the big label.
        int indexOfFirstSpace = _name.IndexOf(spaceToSplit);
        if(indexOfFirstSpace > 0)
        {
            // Split breaks the name at every space, and the loop rejoins the parts from the second
            // onward with single spaces.
            string[] nameParts = _name.Split(spaceToSplit[0]);
            itemNameBig.text = nameParts[0];
            for(int i = 1; i < nameParts.Length; i++)
            {
                currentName += nameParts[i];
                if(i < (nameParts.Length - 1))
                {
                    currentName += " "; 
                }
            }
            itemNameSmall.text = currentName;
        }
        else
        {
            currentName = _name; 
            itemNameBig.text = _name;
            itemNameSmall.text = string.Empty; 
        }
        // The count label is refreshed on each item change; windows without an itemCount label
        // skip it in UpdateItemCount.
        UpdateBoost();
        itemPrice.text = currentPrice.ToString();
        // Only windows that have a description window show it, filled with the boost description
        // text.
        if(descriptionWindow != null)
        {
            descriptionWindow.SetActive(true);
            Text description = descriptionWindow.GetComponentInChildren<Text>();
            description.text = Functions.BoostDescription();
        }
    }


    public void Buy()
    {
        currentItem.GetComponent<ShopItem>().BuyItem();
    }

    public void SetItem()
    {
        currentItem.GetComponent<ShopItem>().SetItemInGame(); 
    }

    //swipe nav
    IEnumerator HorizontalSwipes()
    {
        while (true)
        {
            if(Input.touchCount > 0)
            {
                // Only the first touch is tracked.
                Touch touch = Input.touches[0];
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        couldBeSwipe = true;
                        startPos = touch.position;
                        startTime = Time.time;
                        break;
                    case TouchPhase.Moved:
                        // Moving more than comfortZone pixels vertically, or holding still at any
                        // point, rules the touch out as a swipe until the next Began phase.
                        if (Mathf.Abs(touch.position.y - startPos.y) > comfortZone)
                        {
                            couldBeSwipe = false;
                        }
                        break;
                    case TouchPhase.Stationary:
                        couldBeSwipe = false;
                        break;
                    case TouchPhase.Ended:
                        float swipeTime = Time.time - startTime;
                        float swipeDist = Mathf.Abs(touch.position.x - startPos.x);
                        // A swipe needs under 1 second and over 14 pixels of horizontal travel.
                        if (couldBeSwipe && (swipeTime < maxSwipeTime) && (swipeDist > minSwipeDist))
                        {
                            couldBeSwipe = false;
                            // Positive x travel goes to the previous item. A touch from x 100 to x
                            // 130 in 0.3 s travels 30 pixels and calls PreviousItem. Sign is never
                            // 0 here because the travel exceeds minSwipeDist.
                            float swipeDirection = Mathf.Sign(touch.position.x - startPos.x);
                            // swipe left to right
                            if (swipeDirection == 1f)
                            {
                                Debug.Log("prev");
                                PreviousItem();
                            } // swipe right to lef
                            else
                            {
                                Debug.Log("next");
                                NextItem();
                            }
                        }
                        break;
                }
            }
            yield return null;
        }
    }

    public void NextItem()
    {
        currentItem.SetActive(false);
        // Wraps around: with three items, NextItem from index 2 returns to 0.
        if (index < itemsToBuy.Length -1)
        {
            index++;
        }
        else
        {
            index = 0; 
        }
        currentItem = itemsToBuy[index];
        currentItem.SetActive(true);
    }

    public void PreviousItem()
    {
        currentItem.SetActive(false);
        // Wraps the other way: PreviousItem from index 0 goes to the last item.
        if (index > 0)
        {
            index--;
        }
        else
        {
            index = itemsToBuy.Length - 1; 
        }
        currentItem = itemsToBuy[index];
        currentItem.SetActive(true);
    }

    public void UpdateItemCount(int count)
    {
        if(itemCount != null)
        {
            itemCount.text = count.ToString(); 
        }
    }

    public void UpdateBoost()
    {
        UpdateItemCount(GameData.Instance.slowMoValue);
    }

    void OnDisable()
    {
        // Passes this visit's chosen sprite to Shop by category. When nothing was set, newItem is
        // null and Shop falls back to the saved names. Boost windows pass nothing.
        shop.buying = false;
        switch(itemType)
        {
            case ItemType.image:
                shop.SetCurrentBackground(newItem);
                break; 
            case ItemType.board: 
                shop.SetCurrentBoard(newItem);
                break; 
            case ItemType.cup:
                shop.SetCurrentCup(newItem);
                break;
            case ItemType.ribbon:
                shop.SetCurrentRibbon(newItem, newItemExtra);
                break;
        }
        // Cleared before the redraw, so the next visit starts with no pending choice.
        newItem = null; 
        newItemExtra = null; 
        shop.SetCurrentGraphic(); 
    }
}
