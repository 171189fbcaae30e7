// The `gameScene` scene: the game canvas with Game and everything its fields name, wired as Unity's inspector held them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds `gameScene`. The canvas is 1080 x 1920 at scale 0.01 (a Screen Space - Camera canvas, so a
    /// Rigidbody2D's world unit is 100 px). Game sits at the canvas origin, so its children lie in canvas pixels
    /// (origin bottom-left). Where the scripts use a top-left frame (the bonus bubble, the bonus items, the bonus
    /// text, the gold panel), the objects lie under `topLeft`, a container at (0, 1920).
    /// </summary>
    public static class GameScene
    {
        const float Width = 1080f, Height = 1920f;
        /// <summary>Height of the cups' places above the bottom of the screen.</summary>
        const float CupsY = 620f;

        public static void Build()
        {
            Shared.SpritesReferences();
            GameObject canvas = Kit.Canvas("Canvas", Width, Height, 0.01f);
            GameObject gameRoot = Kit.Node(canvas.transform, "Game", 0, 0, Width, Height);
            Game game = gameRoot.AddComponent<Game>();
            Transform root = gameRoot.transform;

            // Background, master, board and ribbons (back to front).
            game.background = Kit.Image(root, "background", "Backgrounds/background_0", Width / 2, Height / 2, Width, Height);
            BuildMasters(root, game);
            BuildBoard(root, game);

            // Cups: the layouts of places, the cups' parent, the items, the front items and the click effects.
            BuildCupLayouts(root, game);
            GameObject cupsToShow = Kit.Node(root, "cupsToShow", 0, 0, Width, Height);
            cupsToShow.AddComponent<CanvasGroup>();
            game.cupsToShow = (RectTransform)cupsToShow.transform;
            BuildItems(root, game);
            game.frontItems = (RectTransform)Kit.Node(root, "frontItems", 0, 0, Width, Height).transform;
            BuildClickParticles(root, game);
            BuildMixer(root, game);

            // The top of the screen: timer, options button, slow motion.
            Slider timer = Kit.Node(root, "timer", Width / 2, Height - 40, 1000, 30).AddComponent<Slider>();
            timer.interactable = false;
            game.timer = timer;
            Button options = Kit.SoundButton(root, "btn_options", null, null, 90, Height - 180, 120, 120);
            BuildSlowMo(root, game);

            BuildTopLeft(root, game);

            // Windows, front-most last.
            BuildMasterAnswer(root, game);
            game.winWindow = BuildWinWindow(root);
            game.winGameWindow = BuildWinGameWindow(root);
            game.challengeWindow = BuildChallengeWindow(root);
            game.optionsWindow = BuildOptionsWindow(root);
            options.onClick.AddPersistentListener(game.optionsWindow, "SetActive", true);
        }

        /// <summary>Animations with its three positions (the masters are loaded there), and the master's spot (MasterClick).</summary>
        static void BuildMasters(Transform root, Game game)
        {
            GameObject animationsObject = Kit.Node(root, "Animations", Width / 2, 1380, 400, 400);
            Animations animations = animationsObject.AddComponent<Animations>();
            animations.goodChoice = Sounds.masterHappy;
            animations.badChoice = Sounds.masterSad;
            animations.monkeyPosition = Kit.Node(animationsObject.transform, "monkeyPosition", 0, 0, 400, 400).transform;
            animations.capybaraPosition = Kit.Node(animationsObject.transform, "capybaraPosition", 0, 0, 400, 400).transform;
            animations.anteaterPosition = Kit.Node(animationsObject.transform, "anteaterPosition", 0, 0, 400, 400).transform;

            Image spot = Kit.Image(root, "masterSpot", null, Width / 2, 1380, 400, 400);
            spot.color = Color.clear;
            spot.gameObject.AddComponent<MasterClick>();
        }

        /// <summary>The board (Functions.SetBoard places it at (0, 160) of its parent, the bottom centre) and the ribbons.</summary>
        static void BuildBoard(Transform root, Game game)
        {
            Transform boardParent = Kit.Node(root, "boardParent", Width / 2, 0, Width, 600).transform;
            game.board = Kit.Image(boardParent, "board", "Boards/board_0", 0, 160, 1000, 320);
            Kit.Animator(game.board.gameObject, Kit.State("explosion", 0.5f));
            game.ribbons_L = Kit.Image(boardParent, "ribbons_L", null, -440, 330, 200, 120);
            Kit.Animator(game.ribbons_L.gameObject, Kit.State("explosion", 0.5f));
            game.ribbons_R = Kit.Image(boardParent, "ribbons_R", null, 440, 330, 200, 120);
            Kit.Animator(game.ribbons_R.gameObject, Kit.State("explosion", 0.5f));
        }

        /// <summary>
        /// `setOfCups` holds the layouts `cups2_0`.. `cups7_1`: each has that many CupPlace children spread across the
        /// width, sized for the count (the cup's shown width is CupPlace.CupScale times the cup's width).
        /// </summary>
        static void BuildCupLayouts(Transform root, Game game)
        {
            Transform setOfCups = Kit.Node(root, "setOfCups", 0, 0, Width, Height).transform;
            game.setOfCups = (RectTransform)setOfCups;
            game.cups2 = CupLayouts(setOfCups, 2, 2, CupSize.big);
            game.cups3 = CupLayouts(setOfCups, 3, 3, CupSize.big);
            game.cups4 = CupLayouts(setOfCups, 4, 3, CupSize.normal);
            game.cups5 = CupLayouts(setOfCups, 5, 3, CupSize.small);
            game.cups6 = CupLayouts(setOfCups, 6, 2, CupSize.tiny);
            game.cups7 = CupLayouts(setOfCups, 7, 2, CupSize.tiny);
        }

        static RectTransform[] CupLayouts(Transform setOfCups, int count, int layouts, CupSize size)
        {
            var result = new RectTransform[layouts];
            for (int l = 0; l < layouts; l++)
            {
                GameObject layout = Kit.Node(setOfCups, "cups" + count + "_" + l, 0, 0, Width, Height);
                result[l] = (RectTransform)layout.transform;
                for (int i = 0; i < count; i++)
                {
                    float x = Width * (i + 0.5f) / count;
                    float y = CupsY;
                    if (l == 1) y += (i % 2 == 0 ? -40 : 40);                            // zigzag
                    if (l == 2) y += 60 * Mathf.Sin(Mathf.PI * (i + 0.5f) / count);     // arc
                    GameObject place = Kit.Node(layout.transform, "place_" + i, x, y, 200, 200);
                    place.AddComponent<CupPlace>().cupSize = size;
                }
            }
            return result;
        }

        /// <summary>
        /// `items` (the items' parent): `item_0`, `item_1` (Item with a child Image) and `fakeItem` (Item marked fake).
        /// Their pictures start hidden: Game shows them only while a cup is lifted.
        /// </summary>
        static void BuildItems(Transform root, Game game)
        {
            Transform items = Kit.Node(root, "items", Width / 2, 300, 200, 200).transform;
            game.items = new RectTransform[2];
            for (int i = 0; i < 2; i++)
                game.items[i] = MakeItem(items, "item_" + i, "item_" + i, false);
            game.fakeItem = MakeItem(items, "fakeItem", "fake_item_0", true);
            game.fakeItemSprites = new[] { Prefabs.NamedSprite("fake_item_0"), Prefabs.NamedSprite("fake_item_1"), Prefabs.NamedSprite("fake_item_2") };
        }

        static RectTransform MakeItem(Transform parent, string name, string sprite, bool fake)
        {
            GameObject go = Kit.Node(parent, name, 0, 0, 150, 150);
            go.AddComponent<Item>().fakeItem = fake;
            Image image = Kit.Image(go.transform, "image", null, 0, 0, 150, 150);
            image.sprite = Prefabs.NamedSprite(sprite);
            image.enabled = false;
            return (RectTransform)go.transform;
        }

        /// <summary>The hand effects on cup clicks, in the cups' frame (Game places them at the clicked cup).</summary>
        static void BuildClickParticles(Transform root, Game game)
        {
            Transform parent = Kit.Node(root, "clickParticles", 0, 0, Width, Height).transform;
            game.clickParticles = new ParticleSystem[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject go = Kit.Node(parent, "clickParticle_" + i, 0, 0, 100, 100);
                game.clickParticles[i] = go.AddComponent<ParticleSystem>();
                go.AddComponent<ParticleDisabler>();
            }
        }

        static void BuildMixer(Transform root, Game game)
        {
            GameObject mixerObject = Kit.Node(root, "mixer", 0, 0, 10, 10);
            CupsMixer mixer = mixerObject.AddComponent<CupsMixer>();
            mixer.normalAudio = Kit.Plain(mixerObject.transform, "normalAudio").AddComponent<AudioSource>();
            mixer.normalAudio.loop = true;
            mixer.slowAudio = Kit.Plain(mixerObject.transform, "slowAudio").AddComponent<AudioSource>();
            mixer.slowAudio.loop = true;
            game.mixer = mixer;
        }

        /// <summary>
        /// The slow-motion button: Button + BoostButton (press and release; no onClick), its value as the first Text
        /// under it, and the boost's description panel beside it, hidden as the scene holds it.
        /// </summary>
        static void BuildSlowMo(Transform root, Game game)
        {
            Button button = Kit.Button(root, "btn_slowMo", null, null, Width - 110, 1100, 160, 160);
            BoostButton boost = button.gameObject.AddComponent<BoostButton>();
            boost.delay = 0.5f;
            boost.boost_value = Kit.Text(button.transform, "boost_value", "0", 50, -50, 80, 60);
            Kit.Text(button.transform, "label", "Slow motion", 0, -110, 240, 50);

            GameObject description = Kit.Image(root, "boosterDescription", "Other/description_field", Width / 2, 1100, 700, 300).gameObject;
            boost.boosterDescription = description;
            boost.description = Kit.Text(description.transform, "description", "", 0, 0, 640, 260);
            description.SetActive(false);
            game.btn_slowMo = button;
        }

        /// <summary>
        /// `topLeft` at (0, 1920): the rounds text, the gold panel (`gold` holding goldValue), the bonus items that fly
        /// from the bubble, the bonus text and the bonus bubble (starting just off-screen left; Game mirrors it to the
        /// right side half of the time).
        /// </summary>
        static void BuildTopLeft(Transform root, Game game)
        {
            Transform topLeft = Kit.Node(root, "topLeft", 0, Height, 10, 10).transform;

            game.rounds = Kit.Text(topLeft, "rounds", "", 330, -150, 300, 60);

            Image goldPanel = Kit.Image(topLeft, "gold", null, 880, -150, 240, 70);
            goldPanel.sprite = Prefabs.NamedSprite("gold_panel");
            game.goldValue = Kit.Text(goldPanel.transform, "goldValue", "0", 0, 0, 200, 60);

            game.bonusItems = new BonusItem[3];
            game.bonusItems[0] = MakeBonusItem(topLeft, "coin", Bonus.coin);
            game.bonusItems[1] = MakeBonusItem(topLeft, "bomb", Bonus.bomb);
            game.bonusItems[2] = MakeBonusItem(topLeft, "slow_mo", Bonus.slow_mo);

            game.bonus_text = Kit.Text(topLeft, "bonus_text", "", 540, -600, 400, 80);
            game.bonus_text.gameObject.AddComponent<CircleOutline>();

            GameObject bubbleObject = Kit.Node(topLeft, "bonus_bubble", -70, -900, 120, 120);
            BonusBubble bubble = bubbleObject.AddComponent<BonusBubble>();
            bubbleObject.AddComponent<Rigidbody2D>();
            bubble.items = new BonusItem[3];
            bubble.items[0] = MakeBonusItem(bubbleObject.transform, "coin", Bonus.coin, 90);
            bubble.items[1] = MakeBonusItem(bubbleObject.transform, "bomb", Bonus.bomb, 90);
            bubble.items[2] = MakeBonusItem(bubbleObject.transform, "slow_mo", Bonus.slow_mo, 90);
            bubble.bubble = Kit.Image(bubbleObject.transform, "bubble", null, 0, 0, 120, 120);
            bubble.bubble.sprite = Prefabs.NamedSprite("bubble");
            game.bonus_bubble = (RectTransform)bubbleObject.transform;
        }

        static BonusItem MakeBonusItem(Transform parent, string name, Bonus type, float size = 100)
        {
            Image image = Kit.Image(parent, name, null, 0, 0, size, size);
            image.sprite = Prefabs.NamedSprite("bonus_" + name);
            BonusItem item = image.gameObject.AddComponent<BonusItem>();
            item.bonusType = type;
            return item;
        }

        /// <summary>The master's answer: two lines for 3 s, from the language keys MasterAnswer1..5.</summary>
        static void BuildMasterAnswer(Transform root, Game game)
        {
            Image panel = Kit.Image(root, "masterAnswer", "Other/description_field", Width / 2, 1700, 800, 220);
            MasterAnswer answer = panel.gameObject.AddComponent<MasterAnswer>();
            answer.text1 = Kit.Text(panel.transform, "text1", "", 0, 40, 700, 70);
            answer.text2 = Kit.Text(panel.transform, "text2", "", 0, -40, 700, 70);
            answer.masterAnswers = new[] { "MasterAnswer1", "MasterAnswer2", "MasterAnswer3", "MasterAnswer4", "MasterAnswer5" };
            game.masterAnswer = panel.gameObject;
        }

        /// <summary>
        /// WindowWin: `background` and `window` are its children (the visible parts it switches); the window holds
        /// the level, the stars, score and gold (each with a child Text), the coins' parent, the coin particles, the
        /// shop and rate buttons and the `buttons` group (home, repeat, next: the script sets their listeners).
        /// </summary>
        static WindowWin BuildWinWindow(Transform root)
        {
            GameObject winObject = Kit.Node(root, "winWindow", Width / 2, Height / 2, Width, Height);
            WindowWin win = winObject.AddComponent<WindowWin>();
            Transform w = winObject.transform;

            Image background = Kit.Image(w, "background", null, 0, 0, Width, Height);
            background.color = new Color(0, 0, 0, 0.6f);
            Image window = Kit.Image(w, "window", "Other/pop_up_window", 0, 0, 900, 1100);
            Transform p = window.transform;
            win.children = new[] { background.gameObject, window.gameObject };

            win.level = Kit.Text(p, "level", "", 0, 420, 600, 80);

            Transform starsParent = Kit.Node(p, "stars", 0, 220, 700, 200).transform;
            Sounds[] starSounds = { Sounds.star1, Sounds.star2, Sounds.star3 };
            win.stars = new Star[3];
            for (int i = 0; i < 3; i++)
                win.stars[i] = MakeStar(starsParent, "star_" + i, (i - 1) * 220, i == 1 ? 40 : 0, starSounds[i]);

            GameObject score = Kit.Node(p, "score", 0, -20, 500, 80);
            Kit.Text(score.transform, "text", "", 0, 0, 500, 80);
            win.score = score;
            GameObject gold = Kit.Node(p, "gold", 0, -120, 500, 80);
            Kit.Text(gold.transform, "text", "", 0, 0, 500, 80);
            win.gold = gold;

            win.coinsParent = (RectTransform)Kit.Node(p, "coinsParent", 0, -300, 100, 100).transform;
            win.coins = new RectTransform[10];
            for (int i = 0; i < 10; i++)
            {
                Image coin = Kit.Image(win.coinsParent, "coin_" + i, null, 0, 0, 60, 60);
                coin.sprite = Prefabs.NamedSprite("coin");
                win.coins[i] = coin.rectTransform;
            }
            Transform particles = Kit.Node(p, "coinParticles", 0, -120, 100, 100).transform;
            win.coinParticles = new ParticleSystem[3];
            for (int i = 0; i < 3; i++)
                win.coinParticles[i] = Kit.Node(particles, "coinParticle_" + i, 0, 0, 100, 100).AddComponent<ParticleSystem>();
            win.coinsAudio = Kit.Plain(w, "coinsAudio").AddComponent<AudioSource>();

            win.btn_shop = Kit.SoundButton(p, "btn_shop", win, "Shop", 330, -330, 160, 100).gameObject;
            win.btn_rate = Kit.SoundButton(p, "btn_rate", win, "RateGame", 330, 470, 160, 80).gameObject;

            GameObject buttons = Kit.Node(p, "buttons", 0, -440, 800, 160);
            win.buttons = buttons.AddComponent<CanvasGroup>();
            win.next_next = Prefabs.NamedSprite("next_next", true);
            win.next_shop = Prefabs.NamedSprite("next_shop", true);
            win.home_levels = Prefabs.NamedSprite("home_levels", true);
            win.home_menu = Prefabs.NamedSprite("home_menu", true);
            win.repeat = Prefabs.NamedSprite("repeat", true);
            // Round buttons: ButtonMask ignores taps on the transparent corners of their (round) pictures.
            win.btn_home = RoundButton(buttons.transform, "btn_home", -250, win.home_levels);
            win.btn_repeat = RoundButton(buttons.transform, "btn_repeat", 0, win.repeat);
            win.btn_next = RoundButton(buttons.transform, "btn_next", 250, win.next_next);
            return win;
        }

        static Button RoundButton(Transform parent, string name, float x, Sprite sprite)
        {
            Button button = Kit.SoundButton(parent, name, null, null, x, 0, 160, 160);
            button.GetComponent<Image>().sprite = sprite;
            button.gameObject.AddComponent<ButtonMask>();
            return button;
        }

        /// <summary>A star: Star with its Animator (`start` when earned, `instant` when redrawn).</summary>
        static Star MakeStar(Transform parent, string name, float x, float y, Sounds sound)
        {
            Image image = Kit.Image(parent, name, "Other/star", x, y, 180, 180);
            Kit.Animator(image.gameObject, Kit.State("start", 0.5f), Kit.State("instant", 0.3f));
            Star star = image.gameObject.AddComponent<Star>();
            star.starSound = sound;
            return star;
        }

        /// <summary>WinGameWindow: shown after the last level, with the total gold and a home button (set by the script).</summary>
        static GameObject BuildWinGameWindow(Transform root)
        {
            GameObject go = Kit.Node(root, "winGameWindow", Width / 2, Height / 2, Width, Height);
            WinGameWindow window = go.AddComponent<WinGameWindow>();
            window.background_green = Kit.Image(go.transform, "background_green", null, 0, 0, Width, Height);
            Kit.Image(go.transform, "window", "Other/pop_up_window", 0, 0, 900, 1100);
            Kit.Text(go.transform, "title", "Congratulations! You finished the game!", 0, 400, 800, 100);
            window.totalGold = Kit.Text(go.transform, "totalGold", "", 0, -60, 500, 80);
            Transform stars = Kit.Node(go.transform, "stars", 0, 180, 700, 200).transform;
            window.stars = new Star[3];
            for (int i = 0; i < 3; i++)
                window.stars[i] = MakeStar(stars, "star_" + i, (i - 1) * 220, i == 1 ? 40 : 0, Sounds.star1 + i);
            window.btn_home = Kit.SoundButton(go.transform, "btn_home", null, null, 0, -400, 200, 160);
            return go;
        }

        /// <summary>
        /// ChallengeWindow: `background` (its child), `window` (the timed description with the small gepardogrys) and
        /// `infoWindow` (ChallengeInfoWindow: title, info, the big gepardogrys, start and replay).
        /// </summary>
        static ChallengeWindow BuildChallengeWindow(Transform root)
        {
            GameObject go = Kit.Node(root, "challengeWindow", Width / 2, Height / 2, Width, Height);
            ChallengeWindow challenge = go.AddComponent<ChallengeWindow>();
            Transform c = go.transform;

            Image background = Kit.Image(c, "background", null, 0, 0, Width, Height);
            background.color = new Color(0, 0, 0, 0.6f);
            challenge.children = new[] { background.gameObject };

            GameObject window = Kit.Node(c, "window", 0, 0, 900, 700);
            challenge.window = window;
            challenge.descriptionField = Kit.Image(window.transform, "descriptionField", null, 0, -50, 900, 500);
            challenge.description = Kit.Text(window.transform, "description", "", 0, -50, 800, 400);
            challenge.smallGepadrogrys = Kit.Node(window.transform, "smallGepardogrys", 0, 320, 200, 200).transform;

            Image infoPanel = Kit.Image(c, "infoWindow", "Other/pop_up_window", 0, 0, 900, 1000);
            GameObject infoWindow = infoPanel.gameObject;
            challenge.infoWindow = infoWindow;
            challenge.bigGepardogrys = Kit.Node(infoWindow.transform, "bigGepardogrys", 0, 380, 300, 300).transform;
            Text title = Kit.Text(infoWindow.transform, "challengeInfoTitle", "", 0, 120, 800, 80);
            Text info = Kit.Text(infoWindow.transform, "challengeInfo", "", 0, -80, 800, 300);
            challenge.challengeInfoTitle = title;
            challenge.challengeInfo = info;

            challenge.challenge = "ChallengeDescription";
            challenge.grandChallenge = "GrandChallengeDescription";
            challenge.dailyChallenge = "DailyChallengeDescription";
            challenge.normalChallengeName = "ChallengeName";
            challenge.grandChallengeName = "GrandChallengeName";
            challenge.dailyChallengeName = "DailyChallengeName";
            challenge.tipNormalChallenge = "ChallengeTip";
            challenge.tipGrandChallenge = "GrandChallengeTip";
            challenge.tipDailyChallenge = "DailyChallengeTip";

            ChallengeInfoWindow infoScript = infoWindow.AddComponent<ChallengeInfoWindow>();
            infoScript.challengeInfoTitle = title;
            infoScript.challengeInfo = info;
            infoScript.normalChallengeName = "ChallengeName";
            infoScript.grandChallengeName = "GrandChallengeName";
            infoScript.dailyChallengeName = "DailyChallengeName";
            infoScript.tipsNormalChallenge = new[] { "ChallengeTip" };
            infoScript.tipsGrandChallenge = new[] { "GrandChallengeTip" };
            infoScript.tipsDailyChallenge = new[] { "DailyChallengeTip" };
            infoScript.doYouWantToPlay = "DoYouWantToPlay";

            // "Wanna play": the info window's own handler and ChallengeWindow.StartChallenge, which hides the whole
            // prompt (its background too) and drops the gepardogrys.
            Button start = Kit.SoundButton(infoWindow.transform, "btn_start", infoScript, "StartChallenge", 0, -380, 300, 120);
            start.onClick.AddPersistentListener(challenge, "StartChallenge");
            Kit.Text(start.transform, "text", "Play", 0, 0, 280, 80);
            infoScript.btn_replay = Kit.SoundButton(infoWindow.transform, "btn_replay", infoScript, "Replay", 300, -380, 120, 120).gameObject;
            return challenge;
        }

        /// <summary>
        /// GameOptions (the pause window): wings, the `start` panel (back, home, sound on/off, the button into the
        /// sounds panel) and the `sounds` panel (the two sliders and a way back). GameOptions has no handler that
        /// switches panels, so those buttons switch them with GameObject.SetActive as wired in the inspector.
        /// </summary>
        static GameObject BuildOptionsWindow(Transform root)
        {
            GameObject go = Kit.Node(root, "optionsWindow", Width / 2, Height / 2, Width, Height);
            GameOptions options = go.AddComponent<GameOptions>();
            Transform o = go.transform;
            Image background = Kit.Image(o, "background", null, 0, 0, Width, Height);
            background.color = new Color(0, 0, 0, 0.6f);
            options.left_wing = Kit.Image(o, "left_wing", null, -400, 0, 200, 900);
            options.right_wing = Kit.Image(o, "right_wing", null, 400, 0, 200, 900);
            options.soundOn = Prefabs.NamedSprite("sound_on");
            options.soundOff = Prefabs.NamedSprite("sound_off");
            options.home_levels = Prefabs.NamedSprite("home_levels");
            options.home_menu = Prefabs.NamedSprite("home_menu");

            GameObject start = Kit.Image(o, "start", "Other/pop_up_window", 0, 0, 700, 900).gameObject;
            GameObject sounds = Kit.Image(o, "sounds", "Other/pop_up_window", 0, 0, 700, 900).gameObject;
            options.start = start;
            options.sounds = sounds;

            Kit.Text(start.transform, "title", "Pause", 0, 350, 500, 80);
            Button back = Kit.SoundButton(start.transform, "btn_back", options, "BackToGame", 0, 180, 400, 120);
            Kit.Text(back.transform, "text", "Resume", 0, 0, 380, 80);
            Button soundsButton = Kit.SoundButton(start.transform, "btn_sounds", null, null, 0, 20, 400, 120);
            soundsButton.onClick.AddPersistentListener(start, "SetActive", false);
            soundsButton.onClick.AddPersistentListener(sounds, "SetActive", true);
            Kit.Text(soundsButton.transform, "text", "Sound options", 0, 0, 380, 80);
            Button soundButton = Kit.SoundButton(start.transform, "btn_sound", options, "Volume", -120, -160, 140, 140);
            options.btn_sound = soundButton.GetComponent<Image>();
            options.btn_sound.sprite = options.soundOn;
            options.btn_main_menu = Kit.SoundButton(start.transform, "btn_main_menu", null, null, 120, -160, 140, 140);

            Kit.Text(sounds.transform, "title", "Sound options", 0, 350, 500, 80);
            Kit.Text(sounds.transform, "soundsLabel", "Sounds", 0, 200, 400, 60);
            options.soundsSlider = Kit.Slider(sounds.transform, "soundsSlider", options, "Sounds", 0, 130);
            Kit.Text(sounds.transform, "musicLabel", "Music", 0, 20, 400, 60);
            options.musicSlider = Kit.Slider(sounds.transform, "musicSlider", options, "Music", 0, -50);
            Button soundsBack = Kit.SoundButton(sounds.transform, "btn_back", null, null, 0, -300, 300, 120);
            soundsBack.onClick.AddPersistentListener(sounds, "SetActive", false);
            soundsBack.onClick.AddPersistentListener(start, "SetActive", true);
            Kit.Text(soundsBack.transform, "text", "Back", 0, 0, 280, 80);
            return go;
        }
    }
}
