// The host's `shop` scene: Shop with its category buttons and five ShopWindows holding an item for every background,
// board, cup and ribbon type and the slow-motion boost.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the shop scene in code: the canvas, Shop, the five category buttons and five
    /// ShopWindows, and the fields that Shop and each window read.
    /// </summary>
    public static class ShopScene
    {
        public static void Build()
        {
            // Made first and kept at the root rather than under the canvas, so the scene has its
            // SpritesReferences object.
            Shared.SpritesReferences();

            GameObject canvas = Kit.Canvas("Canvas", 1080, 1920);
            Shop shop = canvas.AddComponent<Shop>();
            Transform root = canvas.transform;

            Kit.Image(root, "background", "Backgrounds/background_2", 540, 960, 1080, 1920);
            Kit.Text(root, "title", "Shop", 540, 1750, 600, 120);

            // Gold and the add-gold button.
            Kit.Image(root, "goldIcon", "Other/green", 700, 1600, 80, 80);
            shop.goldAmount = Kit.Text(root, "goldAmount", "0", 860, 1600, 240, 80);
            // The target and method name reach Kit.SoundButton as a string, so the compiler does
            // not check that Shop still has a method named AddGold.
            Button addGold = Kit.SoundButton(root, "btn_addGold", shop, "AddGold", 900, 1480, 200, 100);
            Shared.Label(addGold.transform, "+ gold", 0, 0, 180, 60);

            Button back = Kit.SoundButton(root, "btn_back", shop, "BackToMenu", 150, 1750, 200, 120);
            Shared.Label(back.transform, "Back");

            // The category buttons show what is set in the game (Shop.SetCurrentGraphic).
            Image backgrounds = CategoryButton(root, "btn_buyBackgrounds", "Backgrounds", 300, 1200, 400, 500);
            Image boards = CategoryButton(root, "btn_buyBoards", "Boards", 780, 1200, 400, 200);
            Image cups = CategoryButton(root, "btn_buyCups", "Cups", 300, 700, 300, 300);
            Image ribbons = CategoryButton(root, "btn_buyRibbons", "Ribbons", 780, 700, 400, 300);
            Image boosts = CategoryButton(root, "btn_buyBoosts", "Boosts", 540, 300, 400, 200);
            // Backgrounds, boards and cups are handed to Shop as their button Images, while
            // ribbons and boosts are handed over as GameObjects.
            shop.btn_buyBackgrounds = backgrounds;
            shop.btn_buyBoards = boards;
            shop.btn_buyCups = cups;
            shop.btn_buyRibbons = ribbons.gameObject;
            shop.btn_buyBoosts = boosts.gameObject;
            // The ribbon button gets two child Images, 100 units either side of its centre, with
            // no sprite loaded here.
            shop.btn_ribbon_L = Kit.Image(ribbons.transform, "btn_ribbon_L", null, -100, 0, 150, 250);
            shop.btn_ribbon_R = Kit.Image(ribbons.transform, "btn_ribbon_R", null, 100, 0, 150, 250);

            // The windows, each opened by its category button (GameObject.SetActive(true) as the inspector wires it).
            shop.backgroundsWindow = BuildWindow(root, "backgroundsWindow", ItemType.image, "Backgrounds", 10, (window, i) =>
                Item(window, "Background" + (i + 1), 1000 + 500 * i, ItemType.image, 600, 1000, item => item.backgroundType = (SpritesReferences.BackgroundType)i));
            // Item i costs a base price plus a step times i. Boards run from 800 for Board1 to 800
            // + 400 * 14 = 6400 for Board15, backgrounds from 1000 to 5500, and cups from 500 to
            // 6500. The index is cast straight to the type enum, so item i stands for enum value
            // i.
            shop.boardsWindow = BuildWindow(root, "boardsWindow", ItemType.board, "Boards", 15, (window, i) =>
                Item(window, "Board" + (i + 1), 800 + 400 * i, ItemType.board, 800, 350, item => item.boardType = (SpritesReferences.BoardType)i));
            shop.cupsWindow = BuildWindow(root, "cupsWindow", ItemType.cup, "Cups", 25, (window, i) =>
                Item(window, "Cup" + (i + 1), 500 + 250 * i, ItemType.cup, 400, 400, item => item.cupType = (SpritesReferences.CupType)i));
            // Ribbons are built by RibbonItem, which sets its own price and name from the index.
            shop.ribbonsWindow = BuildWindow(root, "ribbonsWindow", ItemType.ribbon, "Ribbons", 10, (window, i) =>
                RibbonItem(window, i));
            // With a count of 1 the boosts window holds a single item, and the callback ignores
            // the index.
            shop.boostersWindow = BuildWindow(root, "boostersWindow", ItemType.boost, "Boosts", 1, (window, i) =>
                Item(window, "BoostSlowMo", 300, ItemType.boost, 300, 300, null));

            // Each window opens through a SetActive(true) listener on its category button. Nothing
            // shown here closes another window that is already open.
            Open(backgrounds, shop.backgroundsWindow);
            Open(boards, shop.boardsWindow);
            Open(cups, shop.cupsWindow);
            Open(ribbons, shop.ribbonsWindow);
            Open(boosts, shop.boostersWindow);
        }

        /// <summary>
        /// The button gets a null target and no method, so its only click action is the one Open
        /// adds later. The label hangs below the button: for boards, h = 200 puts it at y = -140
        /// from the centre.
        /// </summary>
        static Image CategoryButton(Transform parent, string name, string label, float x, float y, float w, float h)
        {
            Button button = Kit.SoundButton(parent, name, null, null, x, y, w, h);
            Shared.Label(button.transform, label, 0, -h / 2 - 40, 300, 60);
            return button.GetComponent<Image>();
        }

        static void Open(Image categoryButton, GameObject window)
        {
            // The listener is persistent and found by the method name "SetActive", with true as
            // its argument.
            categoryButton.GetComponent<Button>().onClick.AddPersistentListener(window, "SetActive", true);
        }

        /// <summary>A ShopWindow with its items and its buy, set (btn_confirm), next, previous and back buttons, the price
        /// with its outline and the item's two name lines; the boosts window also has the charge count and the description.</summary>
        static GameObject BuildWindow(Transform root, string name, ItemType type, string title, int count, Func<Transform, int, GameObject> item)
        {
            // A full-screen node centred at 540, 960 on the 1080 by 1920 canvas, so every child
            // position below is measured from the screen centre.
            GameObject go = Kit.Node(root, name, 540, 960, 1080, 1920);
            ShopWindow window = go.AddComponent<ShopWindow>();
            window.itemType = type;
            Transform t = go.transform;

            Kit.Image(t, "window", "Other/pop_up_window", 0, 0, 1000, 1700);
            Kit.Text(t, "title", title, 0, 750, 600, 100);

            // The array has one slot per item. Each item is built by the callback from the window
            // transform and its index, then hidden.
            window.itemsToBuy = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                window.itemsToBuy[i] = item(t, i);
                window.itemsToBuy[i].SetActive(false);
            }

            window.itemNameBig = Kit.Text(t, "itemNameBig", "", 0, -420, 700, 90);
            window.itemNameSmall = Kit.Text(t, "itemNameSmall", "", 0, -500, 700, 60);
            window.itemPrice = Kit.Text(t, "itemPrice", "", 0, -580, 300, 80);
            // The outline is added to the price text's own object.
            window.priceOutline = window.itemPrice.gameObject.AddComponent<CircleOutline>();

            Button buy = Kit.SoundButton(t, "btn_buy", window, "Buy", 0, -700, 300, 120);
            buy.GetComponent<ButtonSound>().sound = Sounds.buyItem;
            Shared.Label(buy.transform, "Buy");
            window.btn_buy = buy.gameObject;

            // Has the same position and size as btn_buy, so the two buttons overlap.
            Button confirm = Kit.SoundButton(t, "btn_confirm", window, "SetItem", 0, -700, 300, 120);
            confirm.GetComponent<ButtonSound>().sound = Sounds.setItem;
            Shared.Label(confirm.transform, "Set");
            window.btn_confirm = confirm;
            window.confirmImage = confirm.GetComponent<Image>();
            // Resources.Load returns null for a path it cannot find, which would leave these two
            // sprites unset.
            window.itemIsSeted = Resources.Load<Sprite>("Other/green");
            window.setItem = Resources.Load<Sprite>("Other/description_field");

            Button next = Kit.SoundButton(t, "btn_next", window, "NextItem", 420, 0, 120, 200);
            Shared.Label(next.transform, ">", 0, 0, 80, 80);
            window.btn_next = next.gameObject;
            Button previous = Kit.SoundButton(t, "btn_previous", window, "PreviousItem", -420, 0, 120, 200);
            Shared.Label(previous.transform, "<", 0, 0, 80, 80);
            window.btn_previous = previous.gameObject;

            // Closes the window by calling SetActive(false) on its node, without going through any
            // ShopWindow method.
            Button close = Kit.SoundButton(t, "btn_back", null, null, 420, 750, 120, 120);
            close.onClick.AddPersistentListener(go, "SetActive", false);
            Shared.Label(close.transform, "X", 0, 0, 80, 80);

            // Only the boosts window assigns itemCount and descriptionWindow; the other four
            // windows leave them unset.
            if (type == ItemType.boost)
            {
                Kit.Text(t, "itemCountLabel", "You have", -120, 300, 300, 60);
                window.itemCount = Kit.Text(t, "itemCount", "0", 120, 300, 150, 60);
                Image description = Kit.Image(t, "descriptionWindow", "Other/description_field", 0, 500, 800, 200);
                Kit.Text(description.transform, "text", "", 0, 0, 760, 180);
                window.descriptionWindow = description.gameObject;
            }

            // The window starts inactive, and only its category button's listener from Open
            // activates it.
            go.SetActive(false);
            return go;
        }

        /// <summary>A background, board, cup or boost item: ShopItem with its own Image (the sprite's name identifies it).</summary>
        static GameObject Item(Transform window, string itemName, int price, ItemType type, float w, float h, Action<ShopItem> kind)
        {
            // The sprite path is null, so only the boost item gets a sprite here: a 300 by 300
            // texture made in code.
            Image image = Kit.Image(window, "item", null, 0, 50, w, h);
            if (type == ItemType.boost)
                image.sprite = Shared.MakeSprite("boost_slow_mo", 300, 300);
            ShopItem item = image.gameObject.AddComponent<ShopItem>();
            item.itemType = type;
            // All four type fields are reset to none before kind sets one of them. The boost item
            // passes a null kind, so it keeps all four as none.
            item.backgroundType = SpritesReferences.BackgroundType.none;
            item.boardType = SpritesReferences.BoardType.none;
            item.cupType = SpritesReferences.CupType.none;
            item.ribbonType = SpritesReferences.RibbonType.none;
            item.price = price;
            item.itemName = itemName;
            if (kind != null)
                kind(item);
            return image.gameObject;
        }

        /// <summary>A ribbon item: no Image of its own, RibbonInShop with its two ribbon Images as children.</summary>
        static GameObject RibbonItem(Transform window, int index)
        {
            // A plain node stands in for an Image here, with RibbonInShop and ShopItem on the same
            // object.
            GameObject go = Kit.Node(window, "item", 0, 50, 600, 500);
            RibbonInShop ribbon = go.AddComponent<RibbonInShop>();
            ribbon.ribbon_L = Kit.Image(go.transform, "ribbon_L", null, -150, 0, 200, 400);
            ribbon.ribbon_R = Kit.Image(go.transform, "ribbon_R", null, 150, 0, 200, 400);
            ShopItem item = go.AddComponent<ShopItem>();
            item.itemType = ItemType.ribbon;
            item.backgroundType = SpritesReferences.BackgroundType.none;
            item.boardType = SpritesReferences.BoardType.none;
            item.cupType = SpritesReferences.CupType.none;
            item.ribbonType = (SpritesReferences.RibbonType)index;
            // The price is 600 plus 300 per index. For example, index 2 gives 1200 and the name
            // "Ribbon3".
            item.price = 600 + 300 * index;
            item.itemName = "Ribbon" + (index + 1);
            return go;
        }
    }
}
