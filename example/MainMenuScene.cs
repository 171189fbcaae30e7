// The host's `mainMenu` scene: the menu canvas with MainMenu, its windows (options, credits, choose mode, continue,
// quit) and the level map with a LevelPick for every level, laid out as the editor would hold them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class MainMenuScene
    {
        /// <summary>Horizontal distance between neighbouring level picks on the map (three fit the screen).</summary>
        public const float LevelSpacing = 360f;
        const float LevelWidth = 300f, LevelHeight = 420f;

        public static void Build()
        {
            Shared.SpritesReferences();

            GameObject canvas = Kit.Canvas("Canvas", 1080, 1920);
            MainMenu menu = canvas.AddComponent<MainMenu>();
            Transform root = canvas.transform;

            Kit.Image(root, "background", "Backgrounds/background_0", 540, 960, 1080, 1920);
            Kit.Text(root, "title", "Cups", 540, 1600, 800, 200);

            // Menu buttons; the windows they open are built below and wired after.
            Button newGame = MenuButton(root, "btn_new_game", "New game", menu, "NewGame", 1250);
            Button continueGame = MenuButton(root, "btn_continue", "Continue", null, null, 1100);
            Button soundOptions = MenuButton(root, "btn_sound_options", "Options", menu, "SoundOptions", 950);
            Button credits = MenuButton(root, "btn_credits", "Credits", null, null, 800);
            Button webPage = MenuButton(root, "btn_web_page", "Web page", menu, "GameWebPage", 650);
            // The web page button takes taps only inside its collider (UIColliderMask).
            webPage.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(500, 120);
            webPage.gameObject.AddComponent<UIColliderMask>();
            MenuButton(root, "btn_rate", "Rate", menu, "RateApp", 500);

            menu.levelMap = BuildLevelMap(root);
            menu.choose_game_mode = BuildChooseGameMode(root);
            GameObject continueWindow = BuildContinueWindow(root);
            menu.startOptions = BuildStartOptions(root, menu);
            menu.credits = BuildCredits(root);
            menu.quit_window = BuildQuitWindow(root, menu);

            // Windows without a handler of their own open the way the inspector wires it: GameObject.SetActive(true).
            continueGame.onClick.AddPersistentListener(continueWindow, "SetActive", true);
            credits.onClick.AddPersistentListener(menu.credits, "SetActive", true);
        }

        static Button MenuButton(Transform parent, string name, string label, Object target, string method, float y)
        {
            Button button = Kit.SoundButton(parent, name, target, method, 540, y, 500, 120);
            Shared.Label(button.transform, label);
            return button;
        }

        // ------------------------------------------------------------------ level map

        /// <summary>The map: LevelMap on a full-screen object under the menu canvas; its visible parts (background, scroll
        /// view, back button) start hidden and LevelMap shows them; the popup starts inactive under it.</summary>
        static LevelMap BuildLevelMap(Transform root)
        {
            GameObject mapObject = Kit.Node(root, "levelMap", 540, 960, 1080, 1920);
            LevelMap map = mapObject.AddComponent<LevelMap>();
            Transform mapTransform = mapObject.transform;

            Image mapBackground = Kit.Image(mapTransform, "mapBackground", "Backgrounds/background_1", 0, 0, 1080, 1920);

            // The scroll view spans the screen's width with its local origin at the left edge, so the level content's
            // anchored position 0 shows the first level at the left and LevelMap's centring arithmetic holds.
            GameObject scrollObject = Kit.Node(mapTransform, "scroll", -540, 0, 1080, 700);
            RectTransform scrollRect = (RectTransform)scrollObject.transform;
            scrollRect.pivot = new Vector2(0, 0.5f);
            ScrollRect scroll = scrollObject.AddComponent<ScrollRect>();

            int levelCount = GameData.Instance.maxLevel + 1;
            GameObject levelsObject = Kit.Node(scrollObject.transform, "levels", 0, 0, levelCount * LevelSpacing, LevelHeight + 80);
            RectTransform levels = (RectTransform)levelsObject.transform;
            levels.pivot = new Vector2(0, 0.5f);
            levelsObject.AddComponent<GridLayoutGroup>().padding = new RectOffset(0, 0, 0, 0);
            scroll.content = levels;
            scroll.viewport = scrollRect;

            map.levelPicks = new LevelPick[levelCount];
            for (int i = 0; i < levelCount; i++)
                map.levelPicks[i] = BuildLevelPick(levels, i);

            // The pointer starts under the scroll view (its travel parent) and sits on the picked level.
            GameObject pointer = Kit.Node(scrollObject.transform, "pointer", LevelSpacing / 2, 0, 120, 120);
            Image pointerHead = Kit.Image(pointer.transform, "pointerHead", null, 0, 0, 120, 120);

            Button back = Kit.SoundButton(mapTransform, "btn_back", map, "CloseMap", -400, 820, 200, 120);
            Shared.Label(back.transform, "Back");

            map.popup = BuildPopup(mapTransform, map);
            map.pointer = pointer.transform;
            map.levels = levels;
            map.scroll = scroll;
            map.scrollRectTrans = scrollRect;
            map.pointerHead = pointerHead;
            pointerHead.sprite = Shared.MakeSprite("monkeyHead", 120, 120);
            map.star = Resources.Load<Sprite>("Other/star");
            map.monkeyHead = pointerHead.sprite;
            map.capybaraHead = Shared.MakeSprite("capybaraHead", 130, 120);
            map.anteaterHead = Shared.MakeSprite("anteaterHead", 140, 110);
            map.monkey1 = Shared.MakeSprite("monkey1", 200, 200);
            map.monkey2 = Shared.MakeSprite("monkey2", 200, 200);
            map.capybar1 = Shared.MakeSprite("capybar1", 200, 200);
            map.capybar2 = Shared.MakeSprite("capybar2", 200, 200);
            map.anteater1 = Shared.MakeSprite("anteater1", 200, 200);
            map.anteater2 = Shared.MakeSprite("anteater2", 200, 200);
            map.btn_back = back.gameObject;
            map.levelmapContent = new[] { mapBackground.gameObject, scrollObject, back.gameObject };

            foreach (GameObject part in map.levelmapContent)
                part.SetActive(false);
            return map;
        }

        /// <summary>One level: Button and LevelPick on the pick, its number as the first Text child, the cup with its
        /// pulsation, the lock icon and three stars. Picks lie at even spacing from the left edge of `levels`.</summary>
        static Sprite LockSprite;

        static LevelPick BuildLevelPick(RectTransform levels, int level)
        {
            if (LockSprite == null)
                LockSprite = Shared.MakeSprite("lock", 100, 120);
            GameObject go = Kit.Node(levels, "levelPick", LevelSpacing * level + LevelSpacing / 2, 0, LevelWidth, LevelHeight);
            go.AddComponent<Image>().sprite = Resources.Load<Sprite>("Other/description_field");
            go.AddComponent<Button>();
            LevelPick pick = go.AddComponent<LevelPick>();
            pick.level = level;
            pick.sound = Sounds.selectLevel;

            pick.levelText = Kit.Text(go.transform, "levelText", (level + 1).ToString(), 0, 150, 120, 80);

            Image cup = Kit.Image(go.transform, "cup", "Cups/cup_0", 0, 20, 160, 160);
            Kit.Animator(cup.gameObject, Kit.State("start", 0.6f), Kit.State("stop", 0.1f));
            LevelCupPulsation pulsation = cup.gameObject.AddComponent<LevelCupPulsation>();
            GameObject pulsator = Kit.Node(cup.transform, "pulsator", 0, 0, 160, 160);
            pulsation.pulsator = pulsator.AddComponent<Pulsator>();
            pulsator.SetActive(false);
            pick.cup = cup;

            Image lockIcon = Kit.Image(go.transform, "lockIcon", null, 0, 20, 100, 120);
            lockIcon.sprite = LockSprite;
            pick.lockIcon = lockIcon.gameObject;

            GameObject stars = Kit.Node(go.transform, "stars", 0, -130, 270, 80);
            pick.stars = new Image[3];
            for (int i = 0; i < 3; i++)
                pick.stars[i] = Kit.Image(stars.transform, "star", "Other/star", (i - 1) * 90, 0, 80, 80);

            pick.children = new[] { (RectTransform)cup.transform, (RectTransform)stars.transform };
            return pick;
        }

        static Popup BuildPopup(Transform map, LevelMap levelMap)
        {
            Image window = Kit.Image(map, "popup", "Other/pop_up_window", 0, -300, 800, 600);
            Popup popup = window.gameObject.AddComponent<Popup>();
            popup.levelMap = levelMap;
            popup.levelText = Kit.Text(window.transform, "levelText", "", 0, 150, 600, 100);
            Button play = Kit.SoundButton(window.transform, "btn_play", popup, "Play", 0, -50, 300, 120);
            Shared.Label(play.transform, "Play");
            Button close = Kit.SoundButton(window.transform, "btn_close", popup, "Close", 330, 230, 100, 100);
            Shared.Label(close.transform, "X", 0, 0, 80, 60);
            window.gameObject.SetActive(false);
            return popup;
        }

        // ------------------------------------------------------------------ windows

        /// <summary>ChooseGameMode with its mode buttons in both states (the unselected ones with an Image and a child Text),
        /// start, shop and back; inactive until new game (or the way back from the shop) opens it.</summary>
        static GameObject BuildChooseGameMode(Transform root)
        {
            GameObject window = Kit.Node(root, "choose_game_mode", 540, 960, 1080, 1920);
            ChooseGameMode choose = window.AddComponent<ChooseGameMode>();
            Kit.Image(window.transform, "window", "Other/pop_up_window", 0, 0, 900, 1300);
            Kit.Text(window.transform, "title", "Choose game mode", 0, 550, 700, 100);

            choose.btn_normal_mode = ModeButton(window.transform, "btn_normal_mode", "Normal", choose, "NormalMode", 300);
            choose.btn_normal_mode_selected = ModeButton(window.transform, "btn_normal_mode_selected", "Normal", null, null, 300);
            choose.btn_challenge_mode = ModeButton(window.transform, "btn_challenge_mode", "Challenge", choose, "ChallengeMode", 100);
            choose.btn_challenge_mode_selected = ModeButton(window.transform, "btn_challenge_mode_selected", "Challenge", null, null, 100);
            choose.btn_daily_mode = ModeButton(window.transform, "btn_daily_mode", "Daily challenge", choose, "DailyMode", -100);
            choose.btn_daily_mode_selected = ModeButton(window.transform, "btn_daily_mode_selected", "Daily challenge", null, null, -100);

            Button start = Kit.SoundButton(window.transform, "btn_start", choose, "ChooseMode", 0, -350, 400, 120);
            Shared.Label(start.transform, "Start");
            Button shop = Kit.SoundButton(window.transform, "btn_shop", choose, "Shop", 300, -500, 200, 120);
            Shared.Label(shop.transform, "Shop");
            choose.btn_shop = shop.gameObject;
            Button back = Kit.SoundButton(window.transform, "btn_back", choose, "Back", -300, -500, 200, 120);
            Shared.Label(back.transform, "Back");

            choose.btn_normal_mode_selected.SetActive(false);
            choose.btn_challenge_mode_selected.SetActive(false);
            choose.btn_daily_mode_selected.SetActive(false);
            window.SetActive(false);
            return window;
        }

        /// <summary>A mode button: an Image, a Button and its label as a child Text. Selected-state buttons have no handler.</summary>
        static GameObject ModeButton(Transform parent, string name, string label, Object target, string method, float y)
        {
            Button button = Kit.Button(parent, name, target, method, 0, y, 600, 150);
            button.gameObject.AddComponent<ButtonSound>().sound = Sounds.selectGameMode;
            Shared.Label(button.transform, label, 0, 0, 500, 80);
            return button.gameObject;
        }

        /// <summary>The continue window: ChooseModeLoad offers normal mode only (both states) and start; Escape closes it.</summary>
        static GameObject BuildContinueWindow(Transform root)
        {
            GameObject window = Kit.Node(root, "continue_window", 540, 960, 1080, 1920);
            ChooseModeLoad load = window.AddComponent<ChooseModeLoad>();
            Kit.Image(window.transform, "window", "Other/pop_up_window", 0, 0, 900, 900);
            Kit.Text(window.transform, "title", "Continue", 0, 350, 700, 100);
            load.btn_normal_mode = ModeButton(window.transform, "btn_normal_mode", "Normal", load, "NormalMode", 100);
            load.btn_normal_mode_selected = ModeButton(window.transform, "btn_normal_mode_selected", "Normal", null, null, 100);
            Button start = Kit.SoundButton(window.transform, "btn_start", load, "ChooseMode", 0, -250, 400, 120);
            Shared.Label(start.transform, "Start");
            load.btn_normal_mode_selected.SetActive(false);
            window.SetActive(false);
            return window;
        }

        /// <summary>StartOptions: the start panel (the sound and music sliders and the rate button), the sounds panel and back.</summary>
        static GameObject BuildStartOptions(Transform root, MainMenu menu)
        {
            GameObject window = Kit.Node(root, "startOptions", 540, 960, 1080, 1920);
            StartOptions options = window.AddComponent<StartOptions>();
            Kit.Image(window.transform, "window", "Other/pop_up_window", 0, 0, 900, 1100);
            Kit.Image(window.transform, "options_left_wing", "Other/options_left_wing", -500, 300, 150, 300);
            Kit.Image(window.transform, "options_right_wing", "Other/options_right_wing", 500, 300, 150, 300);
            Kit.Text(window.transform, "title", "Options", 0, 450, 700, 100);

            GameObject start = Kit.Node(window.transform, "start", 0, 0, 900, 800);
            Kit.Text(start.transform, "soundsLabel", "Sounds", 0, 250, 400, 60);
            options.soundsSlider = Kit.Slider(start.transform, "soundsSlider", options, "Sounds", 0, 180);
            Kit.Text(start.transform, "musicLabel", "Music", 0, 50, 400, 60);
            options.musicSlider = Kit.Slider(start.transform, "musicSlider", options, "Music", 0, -20);
            Button rate = Kit.SoundButton(start.transform, "btn_rate", menu, "RateApp", 0, -200, 300, 120);
            Shared.Label(rate.transform, "Rate");
            options.btn_rate = rate.gameObject;
            options.start = start;

            GameObject sounds = Kit.Node(window.transform, "sounds", 0, 0, 900, 800);
            Kit.Text(sounds.transform, "text", "Sounds", 0, 0, 400, 60);
            sounds.SetActive(false);
            options.sounds = sounds;

            Button back = Kit.SoundButton(window.transform, "btn_back", options, "Back", 0, -450, 300, 120);
            Shared.Label(back.transform, "Back");
            window.SetActive(false);
            return window;
        }

        /// <summary>Credits on an object with a ScrollRect whose content (taller than the view) starts at the top.</summary>
        static GameObject BuildCredits(Transform root)
        {
            GameObject window = Kit.Node(root, "credits", 540, 960, 1080, 1920);
            Kit.Image(window.transform, "background", "Other/pop_up_window", 0, 0, 1080, 1920);
            ScrollRect scroll = window.AddComponent<ScrollRect>();
            Credits credits = window.AddComponent<Credits>();
            credits.scrollSpeed = 5f;

            // Content 3000 high with its top edge at the view's top edge (pivot at the top centre).
            GameObject content = Kit.Node(window.transform, "content", 0, 960, 1080, 3000);
            ((RectTransform)content.transform).pivot = new Vector2(0.5f, 1f);
            string[] lines = { "Cups", "", "Game design", "The cups team", "", "Programming", "The cups team", "",
                "Graphics", "The cups team", "", "Music and sounds", "The cups team", "", "Thanks for playing!" };
            for (int i = 0; i < lines.Length; i++)
                Kit.Text(content.transform, "line", lines[i], 0, -100 - i * 180, 900, 80);
            scroll.content = (RectTransform)content.transform;
            scroll.viewport = (RectTransform)window.transform;

            Button back = Kit.SoundButton(window.transform, "btn_back", credits, "BackToMenu", -400, 850, 200, 120);
            Shared.Label(back.transform, "Back");
            window.SetActive(false);
            return window;
        }

        /// <summary>The quit prompt: exit quits, cancel closes it (GameObject.SetActive(false) as the inspector wires it).</summary>
        static GameObject BuildQuitWindow(Transform root, MainMenu menu)
        {
            GameObject window = Kit.Node(root, "quit_window", 540, 960, 1080, 1920);
            Kit.Image(window.transform, "window", "Other/pop_up_window", 0, 0, 800, 500);
            Kit.Text(window.transform, "text", "Do you want to quit?", 0, 100, 700, 100);
            Button exit = Kit.SoundButton(window.transform, "btn_exit", menu, "ExitGame", -180, -100, 300, 120);
            Shared.Label(exit.transform, "Exit");
            Button cancel = Kit.SoundButton(window.transform, "btn_cancel", null, null, 180, -100, 300, 120);
            cancel.onClick.AddPersistentListener(window, "SetActive", false);
            Shared.Label(cancel.transform, "Cancel");
            window.SetActive(false);
            return window;
        }
    }
}
