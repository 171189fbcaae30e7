/*
 * Runs the end-of-round window: Awake caches components, the layout's starting anchored positions
 * and the pulse sizes; ShowWindowWin runs the animated path, and ShowInstantWindowWin redraws from
 * stored GameData values without computing a payout. On the animated path, ShowProperStars works
 * out payout and stars per game mode, saves progress, reveals stars, flies coins into the gold
 * counter through FlyingCoins and StartCoin, then wires the buttons and fades them in. coinsNumber
 * and coinValue are shared between that computation and the coin coroutines. Both paths call
 * SetNextHomeButtons before ProperButtonsImages, which reads the home and next handlers from
 * GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WindowWin : MonoBehaviour
{
    public Star[] stars;
    public GameObject score;
    public GameObject gold;

    public GameObject btn_shop;

    public GameObject btn_rate;

    public Button btn_repeat;
    public Button btn_next;
    public Button btn_home;

    public Sprite next_next;
    public Sprite next_shop;

    public Sprite home_levels;
    public Sprite home_menu;

    public Sprite repeat;

    /// <summary>
    /// Cached in Awake; ProperButtonsImages swaps their sprites per game mode.
    /// </summary>
    Image btn_next_image;
    Image btn_home_image;
    Image btn_repeat_iamge;


    public AudioSource coinsAudio;

    // per level
    public RectTransform[] coins;
    /// <summary>
    /// Idle coins live under coinsParent; StartCoin moves each one under gold only for its flight.
    /// </summary>
    public RectTransform coinsParent;
    public Text level;

    /// <summary>
    /// How many coins fly; set by ShowProperStars and read by FlyingCoins and StartCoin.
    /// </summary>
    int coinsNumber;
    /// <summary>
    /// Gold added to the counter per landed coin; it comes from integer division, so the last coin
    /// makes up the remainder.
    /// </summary>
    int coinValue;

    // while showing window win
    int tempGoldValue;

    /// <summary>
    /// Seconds between star reveals; ShowProperStars also waits starsAmount times this when no
    /// coins fly.
    /// </summary>
    float showStarDealy = 0.5f;
    /// <summary>
    /// Where each coin is placed in coinsParent's space before its flight.
    /// </summary>
    Vector3 coinStartPos = Vector3.zero;



    /// <summary>
    /// Everything that EnableWinWindow switches on or off together.
    /// </summary>
    public GameObject[] children;
    public CanvasGroup buttons;

    // for update gold
    public ParticleSystem[] coinParticles;

    // components
    RectTransform goldTrans;

    RectTransform levelTrans;
    RectTransform scoreTrans;

    Text goldText;
    Text scoreText;

    Game game;

    /// <summary>
    /// The counter's normal font and size, and the 10% larger ones used while coins land.
    /// </summary>
    float startFontSize;
    float tempFonstSize;
    Vector2 startSize;
    Vector2 tempSize;


    // start components positions
    Vector3 scorePos;
    /// <summary>
    /// Starting anchored positions from Awake; every layout shift is measured from these, so
    /// showing the window again doesn't stack offsets.
    /// </summary>
    Vector3 goldPos;
    Vector3 levelPos;
    Vector3[] starsPos;

    /// <summary>
    /// Passed to MoveObjectLocaly with every coin flight.
    /// </summary>
    Vector3 bending;




    void Awake()
    {
        // Game is looked up on a parent; its windowVisible flag and RepeatRoundButton are used
        // later.
        game = GetComponentInParent<Game>();

        goldTrans = gold.GetComponent<RectTransform>();

        levelTrans = level.GetComponent<RectTransform>();
        scoreTrans = score.GetComponent<RectTransform>();

        goldText = gold.GetComponentInChildren<Text>();
        scoreText = score.GetComponentInChildren<Text>();


        scorePos = scoreTrans.anchoredPosition;
        goldPos = goldTrans.anchoredPosition;
        levelPos = levelTrans.anchoredPosition;

        // starsPos is indexed in step with stars; SetStarsPosition relies on the two having equal
        // length.
        starsPos = new Vector3[stars.Length];
        for (int i = 0; i < starsPos.Length; i++)
        {
            starsPos[i] = stars[i].GetComponent<RectTransform>().anchoredPosition;
        }



        startFontSize = goldText.fontSize;
        // Font 40 and size 200x60 pulse to 44 and 220x66; the font size is truncated to int when
        // applied.
        tempFonstSize = startFontSize * 1.1f;
        startSize = goldTrans.sizeDelta;
        tempSize = startSize * 1.1f;

        bending = Vector3.down * 5f; // start position of each coin



        btn_home_image = btn_home.GetComponent<Image>();
        btn_next_image = btn_next.GetComponent<Image>();
        btn_repeat_iamge = btn_repeat.GetComponent<Image>();
    }




    /// <summary>
    /// Redraws the window from values already stored in GameData: no payout is computed and no
    /// coins fly.
    /// </summary>
    public void ShowInstantWindowWin()
    {
        DisableStars();
        EnableWinWindow(true);

        int starsToShow = 0;
        // A grand challenge (a challenge started from the menu) always shows three stars;
        // otherwise the level's stored stars are shown.
        if (GameData.Instance.gameMode == GameMode.challenge && GameData.Instance.loadFromMenu)
        {
            starsToShow = 3;
        }
        else
        {
            starsToShow = GameData.Instance.starsPerLevel[GameData.Instance.currentLevel];
        }


        // Instant mode activates every star in the same frame and passes staggered delays of i *
        // 0.3, which gives 0, 0.3 and 0.6.
        StartCoroutine(HideShowStars(starsToShow, true));




        level.text = MultiLangauge.Instance.Get("Level") + " " + (GameData.Instance.currentLevel + 1);



        scoreText.text = MultiLangauge.Instance.Get("GameScore") + " " + GameData.Instance.scoresTmp;


        HideShowGoldPoints();
        // The stored payout is shown directly instead of counting up.
        UpdateGold(GameData.Instance.moneyTmp);
        DisableCoins();

        SetNextHomeButtons();
        ProperButtonsImages();

        StartCoroutine(Functions.EnableCanvasGroup(buttons, 0, true));

    }




    /// <summary>
    /// On the animated path the counter starts at 0. The buttons group is switched with false here
    /// and with true only at the end of ShowProperStars.
    /// </summary>
    public void ShowWindowWin()
    {
        DisableStars();
        EnableWinWindow(true);

        level.text = MultiLangauge.Instance.Get("Level") + " " + (GameData.Instance.currentLevel + 1);


        UpdateGold(0);

        DisableCoins();

        StartCoroutine(Functions.EnableCanvasGroup(buttons, 0, false));
        StartCoroutine(ShowProperStars(game.challengeCompleted));
    }





    /// <summary>
    /// Hides every star so stars from an earlier show don't remain; HideShowStars then turns on
    /// only the first ones needed.
    /// </summary>
    void DisableStars()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
    }


    // by buttons prefab
    void ProperButtonsImages()
    {
        // Home and next take whatever handlers GameManager holds, so SetNextHomeButtons must run
        // first; the repeat handler is picked per mode below.
        SetHomeButton(GameManager.Instance.functionToSetBtnHome);
        SetNextButton(GameManager.Instance.functionToSetBtnNext);


        // if challenge mode
        // 3 states (small challenge, grand challenge, grand challent after grand challege)
        if (GameData.Instance.gameMode == GameMode.challenge)
        {
            // if grand challenge
            if (GameData.Instance.loadFromMenu)
            {
                SetRepeatButton(RepeatRound);

                //nexe level to shop
                btn_next_image.sprite = next_shop;
                btn_home_image.sprite = home_menu;
                //menu
                //image - from menu to repeat

                btn_repeat_iamge.sprite = repeat;
                btn_next.interactable = true;
                btn_repeat.interactable = true;
            }
            else
            {
                btn_next_image.sprite = next_next;
                btn_home_image.sprite = home_levels;

                // A small challenge that is already starred or was just completed turns the repeat
                // button into a shop-sprite button that calls GameManager.NextAfterGrandChallenge.
                if (GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] > 0 || game.challengeCompleted)
                {
                    btn_next.interactable = true;
                    btn_repeat_iamge.sprite = next_shop;
                    SetRepeatButton(GameManager.Instance.NextAfterGrandChallenge);
                }
                else
                {
                    // Failed with no stars: next stays usable unless repeatGame is set.
                    btn_next.interactable = !GameData.Instance.repeatGame;
                    btn_repeat_iamge.sprite = repeat;
                    SetRepeatButton(RepeatRound);
                }

                btn_repeat.interactable = true;
            }

            btn_shop.SetActive(false);
        }

        // if daily mode
        else if (GameData.Instance.gameMode == GameMode.daily)
        {
            SetRepeatButton(RepeatRound);

            btn_next_image.sprite = next_next;
            btn_home_image.sprite = home_menu;

            btn_repeat_iamge.sprite = repeat;

            btn_next.interactable = true;
            // Daily mode: repeat is shown but disabled, and the shop button is hidden.
            btn_repeat.interactable = false;
            btn_shop.SetActive(false);
        }

        // if normal mode
        else
        {
            SetRepeatButton(RepeatRound);

            btn_next_image.sprite = next_next;
            btn_home_image.sprite = home_levels;
            btn_repeat_iamge.sprite = repeat;



            // Normal mode: next unlocks when the level holds stars or this round reached the
            // one-star threshold.
            if (GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] > 0 || GameData.Instance.successfulSamples >= GameData.Instance.samplesToWin1Star)
            {
                btn_next.interactable = true;
            }
            else
            {
                btn_next.interactable = !GameData.Instance.repeatGame;
            }

            btn_repeat.interactable = true;
            btn_shop.SetActive(true);

        }
    }

    /// <summary>
    /// A null delegate leaves the current listeners as they are. Otherwise the runtime listeners
    /// are replaced so a click calls only this handler. Listeners set in the Inspector are not
    /// removed by RemoveAllListeners.
    /// </summary>
    void SetHomeButton(GameManager.BtnDelegate btn)
    {
        if (btn != null)
        {
            btn_home.onClick.RemoveAllListeners();
            btn_home.onClick.AddListener(delegate { btn(); });
        }

    }
    void SetNextButton(GameManager.BtnDelegate btn)
    {
        if (btn != null)
        {
            btn_next.onClick.RemoveAllListeners();
            btn_next.onClick.AddListener(delegate { btn(); });
        }
    }
    void SetRepeatButton(GameManager.BtnDelegate btn)
    {
        if (btn != null)
        {
            btn_repeat.onClick.RemoveAllListeners();
            btn_repeat.onClick.AddListener(delegate { btn(); });
        }
    }



    /// <summary>
    /// Marks the shop as opened from a game before loading it.
    /// </summary>
    public void Shop()
    {
        GameData.Instance.loadShopFromGame = true;
        Functions.LoadShop();
    }
    /// <summary>
    /// Returns every coin to coinsParent and hides it, so none stay under gold, where StartCoin's
    /// size pulse counts children.
    /// </summary>
    void DisableCoins()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].SetParent(coinsParent);
            coins[i].gameObject.SetActive(false);
        }
    }
    IEnumerator HideShowStars(int starsToShow, bool instant)
    {
        // Out-of-range counts show nothing rather than being clamped: a count of 4 with three
        // stars shows none.
        if (starsToShow == 0 || starsToShow > stars.Length)
        {
            yield break;
        }


        int i = 0;
        while (i < starsToShow)
        {
            stars[i].gameObject.SetActive(true);
            if (instant)
            {
                stars[i].ShowStarInstant(i * 0.3f);
            }
            else
            {
                // The animated reveal waits showStarDealy between stars, so three stars take 1.5
                // seconds.
                stars[i].ShowStar();
                yield return new WaitForSeconds(showStarDealy);
            }

            i++;
        }
    }

    /// <summary>
    /// Sets which of gold, score and level are visible and shifts them per mode, always measured
    /// from the Awake positions.
    /// </summary>
    void HideShowGoldPoints()
    {
        // setup state level to start. Revert to default
        gold.SetActive(true);

        if (GameData.Instance.gameMode == GameMode.normal)
        {
            score.SetActive(false);

            level.enabled = true;
            // In normal mode and small challenges, a goldPos.y of -80 moves gold, score and level
            // down 80 and the stars down 40.
            int diffY = Mathf.Abs((int)goldPos.y);
            SetItemsPosition(diffY, diffY / 2);
        }

        // if challenge
        else if (GameData.Instance.gameMode == GameMode.challenge)
        {
            // grandChallenge
            if (GameData.Instance.loadFromMenu)
            {
                // A grand challenge shows score instead of level and keeps the original layout.
                level.enabled = false;
                score.SetActive(true);

                SetItemsPosition(0, 0);

            }
            // normal challeneg
            else
            {
                level.enabled = true;
                score.SetActive(false);
                int diffY = Mathf.Abs((int)goldPos.y);
                SetItemsPosition(diffY, diffY / 2);
            }
        }
        else if (GameData.Instance.gameMode == GameMode.daily)
        {
            score.SetActive(false);

            // Daily mode hides both score and level; the stars move down the full amount.
            level.enabled = false;
            int diffY = Mathf.Abs((int)goldPos.y);
            SetItemsPosition(diffY, diffY);
        }

    }


    /// <summary>
    /// Each item is set from its cached position, so repeated calls give the same layout.
    /// </summary>
    void SetItemsPosition(int standardDiff, int starsDiff)
    {
        Vector3 v3 = goldPos;
        v3.y -= standardDiff;
        goldTrans.anchoredPosition = v3;

        v3 = scorePos;
        v3.y -= standardDiff;
        scoreTrans.anchoredPosition = v3;

        v3 = levelPos;
        v3.y -= standardDiff;
        levelTrans.anchoredPosition = v3;

        SetStarsPosition(starsDiff);

    }
    void SetStarsPosition(int diff)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            Vector3 v3 = starsPos[i];
            v3.y -= diff;
            stars[i].GetComponent<RectTransform>().anchoredPosition = v3;
        }
    }


    /// <summary>
    /// Computes this round's payout and stars per mode and records them in GameData. It then saves,
    /// plays the stars and coins, and enables the buttons.
    /// </summary>
    IEnumerator ShowProperStars(bool challengeCompleted)
    {
        int starsAmount = 0;
        Sounds sound = Sounds.winRound;


        HideShowGoldPoints();


        if (GameData.Instance.gameMode == GameMode.normal)
        {
            // The normal payout counts only gold above the level's best: moneyRound 10, 8
            // successes and a best of 50 give 30; a result below the best is clamped to 0.
            GameData.Instance.moneyTmp = GameData.Instance.moneyRound * GameData.Instance.successfulSamples - GameData.Instance.topGoldPerLevel[GameData.Instance.currentLevel];
            if (GameData.Instance.moneyTmp < 0)
            {
                GameData.Instance.moneyTmp = 0;
            }


            // A full-score round is worth ten coins. With moneyRound 10 and 10 rounds, coinValue
            // is 10, so moneyTmp 30 flies 3 coins; a payout below one coin value flies one.
            coinValue = GameData.Instance.moneyRound * GameData.Instance.numberOfRounds / 10;
            coinsNumber = Mathf.Max(GameData.Instance.moneyTmp / coinValue, GameData.Instance.moneyTmp > 0 ? 1 : 0);

            // Stars follow the sample thresholds: 0 below samplesToWin1Star, then 1, 2 or 3 as
            // each higher threshold is reached.
            starsAmount = 0;
            if (GameData.Instance.successfulSamples < GameData.Instance.samplesToWin1Star)
            {
                starsAmount = 0;
            }

            else if (GameData.Instance.successfulSamples >= GameData.Instance.samplesToWin1Star && GameData.Instance.successfulSamples < GameData.Instance.samplesToWin2Star)
            {
                starsAmount = 1;
            }
            else if (GameData.Instance.successfulSamples >= GameData.Instance.samplesToWin2Star && GameData.Instance.successfulSamples < GameData.Instance.samplesToWin3Star)
            {
                starsAmount = 2;
            }
            else if (GameData.Instance.successfulSamples >= GameData.Instance.samplesToWin3Star)
            {
                starsAmount = 3;
            }

            // dont update lower values
            if (GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] > starsAmount)
            {
                starsAmount = GameData.Instance.starsPerLevel[GameData.Instance.currentLevel];
            }

            if (starsAmount > 0)
            {
                // Runs for any result with stars, including a replayed level that already had
                // them.
                GameData.Instance.IncreaseLastUnlockedLevel();
                sound = Sounds.winRound;
            }
            else
            {
                sound = Sounds.looseRound;
            }
            CheckIfUpdateStarsAmount(starsAmount);
        }

        else if (GameData.Instance.gameMode == GameMode.challenge)
        {
            // The score shows 0 during the animation; the final figure is written after the coins
            // fly.
            scoreText.text = MultiLangauge.Instance.Get("GameScore") + " " + 0;

            if (GameData.Instance.loadFromMenu)
            {
                // A grand challenge pays only the gain over the previous record and then raises
                // the record. Money 120 against 100 pays 20 and stores 120; money 80 pays 0 and
                // keeps 100. Scores work the same way.
                starsAmount = 3;
                int money = GameData.Instance.moneyTmp;
                int scores = GameData.Instance.scoresTmp;

                GameData.Instance.moneyTmp -= GameData.Instance.grandChallengeMoney;
                if (money > GameData.Instance.grandChallengeMoney)
                {
                    GameData.Instance.grandChallengeMoney = money;
                }
                if (GameData.Instance.moneyTmp < 0)
                {
                    GameData.Instance.moneyTmp = 0;
                }

                GameData.Instance.scoresTmp -= GameData.Instance.grandChallengeScores;
                if (scores > GameData.Instance.grandChallengeScores)
                {
                    GameData.Instance.grandChallengeScores = scores;
                }
                if (GameData.Instance.scoresTmp < 0)
                {
                    GameData.Instance.scoresTmp = 0;
                }



                // All coins fly when anything is paid; with 20 gold and 6 coins, coinValue is 3
                // and the counter reads 3, 6, 9, 12, 15, then 20.
                coinsNumber = GameData.Instance.moneyTmp > 0 ? coins.Length : 0;
                if (coinsNumber > 0)
                {
                    coinValue = GameData.Instance.moneyTmp / coinsNumber;
                }

                sound = Sounds.winRound;
            }
            else
            {
                // A small challenge pays only gold above the level's best, clamped to 0.
                GameData.Instance.moneyTmp -= GameData.Instance.topGoldPerLevel[GameData.Instance.currentLevel];
                if (GameData.Instance.moneyTmp < 0)
                {
                    GameData.Instance.moneyTmp = 0;
                }

                if (challengeCompleted)
                {
                    starsAmount = 3;
                    coinsNumber = GameData.Instance.moneyTmp > 0 ? coins.Length : 0;
                    if (coinsNumber > 0)
                    {
                        coinValue = GameData.Instance.moneyTmp / coins.Length;
                    }
                    else
                    {
                        // Completed with nothing to pay: the score is cleared too.
                        GameData.Instance.scoresTmp = 0;
                    }


                    GameData.Instance.IncreaseLastUnlockedLevel();
                }
                else
                {
                    // Failed challenge: the temporary values are reset and no coins or stars are
                    // given, unless the level already stored stars.
                    GameData.Instance.ResetTempValues();

                    starsAmount = 0;
                    coinsNumber = 0;
                }




                // no fall after win challenge
                if (GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] > starsAmount)
                {
                    starsAmount = GameData.Instance.starsPerLevel[GameData.Instance.currentLevel];
                }

                if (starsAmount > 0)
                {
                    sound = Sounds.winRound;
                }
                else
                {
                    sound = Sounds.looseRound;
                }

                CheckIfUpdateStarsAmount(starsAmount);
            }
        }



        else if (GameData.Instance.gameMode == GameMode.daily)
        {
            // Daily mode: any payout flies every coin and gives three stars.
            if (GameData.Instance.moneyTmp > 0)
            {
                coinsNumber = coins.Length;
                coinValue = GameData.Instance.moneyTmp / coinsNumber;
                sound = Sounds.winRound;

                starsAmount = 3;
            }
            else
            {
                sound = Sounds.looseRound;
                starsAmount = 0;
            }


        }





        // save new fonds and sperlevel
        GameData.Instance.AddMoneyAndScoresToAccount();
        GameData.Instance.SavePlayerProgress();



        // show start
        StartCoroutine(HideShowStars(starsAmount, false));

        // fly coins
        yield return StartCoroutine(FlyingCoins());

        scoreText.text = MultiLangauge.Instance.Get("GameScore") + " " + GameData.Instance.scoresTmp;

        // buttons
        SetNextHomeButtons();
        ProperButtonsImages();



        // With no payout no coins flew, so this waits for the stars to finish; three stars wait
        // 1.5 seconds before the sound and buttons.
        if (GameData.Instance.moneyTmp == 0)
        {
            yield return new WaitForSeconds(starsAmount * showStarDealy);
        }

        SoundManager.Instance.PlayClip(sound);

        StartCoroutine(Functions.EnableCanvasGroup(buttons, 0.3f, true));

    }


    /// <summary>
    /// Stored stars only ever rise.
    /// </summary>
    void CheckIfUpdateStarsAmount(int amount)
    {
        if (GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] < amount)
        {
            GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] = amount;
        }
    }

    /// <summary>
    /// Launches one StartCoin every 0.3 seconds without waiting for each one, then lets the audio
    /// run one more second. Five coins launch from 0 to 1.2 seconds, and the audio stops at 2.5.
    /// </summary>
    IEnumerator FlyingCoins()
    {
        if (coinsNumber > 0)
        {
            coinsAudio.clip = SoundManager.Instance.Clip(Sounds.coins);
            coinsAudio.volume = GameData.Instance.soundsVolume;
            coinsAudio.Play();


            // The counter rebuilds the payout: each landing coin adds coinValue and the last one the rest.
            tempGoldValue = 0; // to update

            // how fast coins numbers show up
            int ci = 0;
            while (ci < coinsNumber)
            {
                StartCoroutine(StartCoin(ci));
                yield return new WaitForSeconds(0.3f);
                ci++;
            }

            yield return new WaitForSeconds(1f);

            coinsAudio.Stop();
        }
    }

    /// <summary>
    /// The coin is placed at coinStartPos under coinsParent, then reparented while keeping its
    /// world position, so it flies from there to gold's local origin.
    /// </summary>
    IEnumerator StartCoin(int index)
    {
        coins[index].gameObject.SetActive(true);
        coins[index].anchoredPosition = coinStartPos;
        coins[index].SetParent(gold.transform);

        yield return StartCoroutine(Functions.MoveObjectLocaly(coins[index], coins[index].localPosition, Vector3.zero, bending, 1));

        // Back under coinsParent after landing, which lowers gold's child count for the pulse
        // check below.
        coins[index].gameObject.SetActive(false);
        coins[index].SetParent(coinsParent);

        // The last coin writes the exact payout so the integer-division remainder is not lost.
        tempGoldValue = index == coinsNumber - 1 ? GameData.Instance.moneyTmp : tempGoldValue + coinValue;
        UpdateGold(tempGoldValue);

        // Uses an idle particle system if there is one; when all are playing, the burst is
        // skipped.
        ParticleSystem pS = GetClickParticle();
        if (pS)
        {

            pS.Play();
        }

        // for effect update gold
        if (gold.transform.childCount > 1)
        {
            goldTrans.sizeDelta = tempSize;
            goldText.fontSize = (int)tempFonstSize;
        }
        // last coin
        if (index == coinsNumber - 1)
        {
            goldTrans.sizeDelta = startSize;
            goldText.fontSize = (int)startFontSize;
        }

    }

    /// <summary>
    /// Returns the first coin particle system that isn't playing, or null when all are busy.
    /// </summary>
    ParticleSystem GetClickParticle()
    {
        for (int i = 0; i < coinParticles.Length; i++)
        {
            if (!coinParticles[i].isPlaying)
            {
                return coinParticles[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Writes the localized gold label followed by the value.
    /// </summary>
    void UpdateGold(int goldValue)
    {
        goldText.text = MultiLangauge.Instance.Get("GameGold") + " " + goldValue.ToString();
    }



    // button function
    public void RepeatRound()
    {
        // Hides the window, which also clears game.windowVisible, before asking Game to repeat the
        // round.
        EnableWinWindow(false);
        game.RepeatRoundButton();
    }

    public void EnableWinWindow(bool enable)
    {


        // Game sees whether the window is open through this flag.
        game.windowVisible = enable;

        // show only if you like it not only when window open
        btn_rate.SetActive(enable && GameData.Instance.rateWindowVisible);


        foreach (GameObject go in children)
        {
            go.SetActive(enable);
        }
    }

    public void RateGame()
    {
        Functions.RateApp();
    }

    /// <summary>
    /// Picks GameManager's button set for this mode and result; ProperButtonsImages then reads the
    /// handlers it leaves.
    /// </summary>
    void SetNextHomeButtons()
    {
        if (GameData.Instance.gameMode == GameMode.normal)
        {
            // Normal mode uses BtnsToNormalChallenge at levels monkeyLevels - 1, monkeyLevels +
            // capybaraLevels and maxLevel - 1; with 10, 10 and 30, that is levels 9, 20 and 29.
            if (
                       (GameData.Instance.currentLevel == GameData.Instance.monkeyLevels - 1) ||
                        (GameData.Instance.currentLevel == GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels) ||
                        GameData.Instance.currentLevel == (GameData.Instance.maxLevel - 1)
               )
            {
                GameManager.Instance.BtnsToNormalChallenge();
            }
            // if can be in normal
            else if (GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] > 0)
            {
                GameManager.Instance.BtnsNextRound();
            }
            // after loose
            else
            {
                GameManager.Instance.BtnsFailRound();
            }
        }
        else if (GameData.Instance.gameMode == GameMode.challenge)
        {
            // if grand challenge
            if (GameData.Instance.loadFromMenu)
            {
                // A grand challenge always gets the after-grand-challenge set.
                GameManager.Instance.BtnsAfterGrandChallenge();
            }
            // small challenge
            else
            {
                // can go to the next level
                if (GameData.Instance.starsPerLevel[GameData.Instance.currentLevel] > 0)
                {
                    GameManager.Instance.BtnsAfterNormalChallenge();
                }
                // fail
                else
                {
                    GameManager.Instance.BtnsAfterNormalChallengeFail();
                }
            }
        }
        // if daily mode
        else
        {
            GameManager.Instance.BtnsAfterDaily();
        }

    }


}
