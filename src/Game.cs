/*
 * Runs one screen of a cups-and-items guessing game: items are hidden under randomly chosen cups,
 * a CupsMixer shuffles the cups, and the player must click the cups holding real items before a
 * countdown ends. Start either begins a fresh game through StartGame and StartGameStep, or
 * rebuilds the board after a shop visit. Each round then runs GoRound, NextCupMix and MixCups, and
 * clicks flow through Click and GoodOrBadItemInCup into GoodCupsClicked or WrongClick and then
 * NextSample. Progress state lives in the GameData singleton, while this component holds UI
 * references, pooled cups and the bonus-bubble schedule.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// Most steps are coroutines. A step that uses yield return StartCoroutine waits for its child,
/// while a bare StartCoroutine runs alongside it, so choosing between the two forms decides which
/// animations overlap and which finish first.
/// </summary>
public class Game : MonoBehaviour
{

    public Text rounds;                             //text locked in top left corner
    public Text bonus_text;                         //text locked under bonus item
    public Slider timer;                            //path form top of the screen

    public RectTransform[] items;                    //items to put randomly under cups at the beggining of each round 
    public BonusItem[] bonusItems;                  //bonus items
    public RectTransform fakeItem;                   //fake item box
    public RectTransform frontItems;                 //front items part in world
    public Sprite[] fakeItemSprites;                //fake item sprites, to not everytime show the same fake item

    //cups box
    public RectTransform[] cups2;
    public RectTransform[] cups3;
    public RectTransform[] cups4;
    public RectTransform[] cups5;
    public RectTransform[] cups6;
    public RectTransform[] cups7;
    public RectTransform setOfCups;
    public RectTransform cupsToShow;

    public RectTransform bonus_bubble;

    public Image background;
    public Image board;
    public Image ribbons_L;
    public Image ribbons_R;

    public Text goldValue;                          //Gold value locked at the top of the screen, top right corner

    public CupsMixer mixer;                         //cups mixer

    public GameObject masterAnswer;                 //show game solution button in board
    public GameObject optionsWindow;                //options window prefab
    public WindowWin winWindow;                     //win window prefab
    public GameObject winGameWindow;                //game completly ended prefab

    public ChallengeWindow challengeWindow;         //challenge window promp showed at Challenge and daily challenge game mode

    public Button btn_slowMo;                       //slow motion/thinking time button
    private Text slowMo_value;                      //how many time are left
    /// <summary>
    /// While true, neither Escape nor an application pause opens the options window. StartGameStep
    /// sets it when it shows the challenge prompt.
    /// </summary>
    public bool windowVisible = false;

    private Transform itemsParent;
    /// <summary>
    /// Because MixCups clears this flag when a mix ends, the button can be used at most once per
    /// mix.
    /// </summary>
    public bool slowMoActive = false;               //if slowMo was clicked in this round

    public ParticleSystem[] clickParticles;         //cup click hand effect positions in world
    /// <summary>
    /// Holds the RectTransforms of clickParticles at matching indexes, cached in Awake.
    /// </summary>
    private RectTransform[] clickParticleRects; 
    /// <summary>
    /// Rect of the particle most recently taken by GetClickParticle. GoodOrBadItemInCup positions
    /// it right after taking the particle, so the two calls must stay together.
    /// </summary>
    private RectTransform clickParticleRect;


    public bool winOptions;                         //button status after wining or lossing round so player can decide what to do next
    /// <summary>
    /// StartGameStep polls this every frame and holds the game start until it becomes true.
    /// </summary>
    public bool challengeInfo;                      //button status from challenge info text window prompt
    /// <summary>
    /// Written only by ShowWindowWin, from its second argument.
    /// </summary>
    public bool challengeCompleted;
    /// <summary>
    /// Pool of instantiated cups that is reused across rounds. ShowCups adds to it when a layout
    /// needs more cups and never removes entries, so it only grows.
    /// </summary>
    private List<RectTransform> currentCups = new List<RectTransform>();

    //for cup moving animation
    //for drawing and moving
    private float cupUpOffset = 250F;

    //for slow mo button value change
    private readonly int moveHorizontalMultiplier = 3;

    //for challenge version point calculation
    private float challengePointsMultiplier = 1F;

    //bonus bubble sending to board
    private int successfulSamples = 0;
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the wait between bubbles is 13 to
    /// 22 successful samples.
    /// </summary>
    private int minSuccessfulSamples = 13;
    private int maxSuccessfulSamples = 23;
    /// <summary>
    /// Value of the game-wide successfulSamples counter when the last bubble was sent. That counter
    /// is kept on this component and is separate from GameData's count, which GoRound resets every
    /// round.
    /// </summary>
    private int lastSuccessfulSample;
    private int samplesToWaitForSendBubble;
    /// <summary>
    /// The bubble's scene position, captured in Awake before the bubble is hidden. Its x gives one
    /// of the two spawn columns, and ResetBonusBubble restores the whole position.
    /// </summary>
    private Vector3 bonus_bubble_position;

    //random gold value to get when coin bonus
    private int minRandomGold = 5;
    /// <summary>
    /// Since the int upper bound is exclusive, a coin bonus gives 5 to 29 times 10, that is 50 to
    /// 290 gold.
    /// </summary>
    private int maxRandomGold = 30;

    //children cups in box all the time
    private RectTransform[] lastChildren;

    /// <summary>
    /// CanvasGroup on the cup container. Toggling its interactable flag enables or blocks clicks on
    /// every cup at once.
    /// </summary>
    private CanvasGroup interactableCups;

    private RectTransform goldRect;
    /// <summary>
    /// Candidate y offsets for the bubble in steps of 20, built once by FillBubbleYPos.
    /// </summary>
    private List<float> possibleBubbleYPos = new List<float>();
    /// <summary>
    /// Working copy of the candidates. GetBubbleYPos removes each value it uses and refills the
    /// copy only when it is empty.
    /// </summary>
    private List<float> tmpBubbleYPos = new List<float>();

    private RectTransform bonus_text_rect;
    private CircleOutline bonus_text_outline;
    /// <summary>
    /// Size of the parent RectTransform, read in Start. FillBubbleYPos, ShowBonusText and
    /// SendBonusBubble rely on these values, so they must be read before any of those run.
    /// </summary>
    private float gameHeight;
    private float gameWidth;

    /// <summary>
    /// ShowCups appends the selected cup name to this Resources prefix to load the cup prefab.
    /// </summary>
    private string cupsFolder = "GameCups/";


    /// <summary>
    /// Caches component references and hides particles, bonus UI, options and end windows.
    /// winWindow and challengeWindow are switched on instead, and Start then hides winWindow
    /// through EnableWinWindow(false).
    /// </summary>
    private void Awake()
    {
        Resources.UnloadUnusedAssets();
        slowMo_value = btn_slowMo.GetComponentInChildren<Text>();
        clickParticleRects = new RectTransform[clickParticles.Length];
        // Each particle plays at 1.5x speed and starts inactive. GetClickParticle treats an
        // inactive particle as free.
        for (int i = 0; i < clickParticles.Length; i++)
        {
            clickParticles[i].playbackSpeed = 1.5F;
            clickParticleRects[i] = clickParticles[i].GetComponent<RectTransform>();
            clickParticles[i].gameObject.SetActive(false);
        }

        bonus_text_rect = bonus_text.GetComponent<RectTransform>();
        bonus_text_outline = bonus_text.GetComponent<CircleOutline>();
        bonus_text.enabled = false;

        interactableCups = cupsToShow.GetComponent<CanvasGroup>();

        goldRect = goldValue.GetComponent<RectTransform>();
        // Remembers the items' original parent so ResetItemsParent can pull them back out of the
        // cups. This line needs items to hold at least one element.
        itemsParent = items[0].parent;

        // Read before the bubble is deactivated so the scene position is kept.
        bonus_bubble_position = bonus_bubble.localPosition;
        bonus_bubble.gameObject.SetActive(false);
        winWindow.gameObject.SetActive(true);
        optionsWindow.SetActive(false);
        winGameWindow.SetActive(false);

        challengeWindow.gameObject.SetActive(true);

        masterAnswer.SetActive(false);      //show game solution button main window
    }

    private void Start()
    {

        GameData.Instance.StartGame();

        // Restores normal mixing speed. SlowMoClick raises the multiplier to
        // moveHorizontalMultiplier, which is 3.
        GameData.Instance.moveHorizontalyMultiplier = 1;

        // Must be read before FillBubbleYPos below, which divides gameHeight into bubble
        // positions.
        gameHeight = transform.parent.GetComponent<RectTransform>().sizeDelta.y;
        gameWidth = transform.parent.GetComponent<RectTransform>().sizeDelta.x;

        winWindow.EnableWinWindow(false);
        DisableBonusItems();
        FillBubbleYPos();

        //if load shop from game was true we don't need to restart the game. For example "next round" after losing we show shop and after leaving it we continue the game with "try again" message
        if (GameData.Instance.loadShopFromGame)
        {
            // Cleared at once so the next scene load starts a new game. This branch rebuilds
            // amounts, graphics and a cup layout but inserts no items and starts no mix; it only
            // shows the win window instantly, which leaves the next step to that window.
            GameData.Instance.loadShopFromGame = false;

            GameData.Instance.SetInitialAmounts(GameData.Instance.difficultyLevel, GameData.Instance.gameMode);
            Animations.Instance.SetAnimation(GameData.Instance.difficultyLevel);

            UpdateGold();
            UpdateRounds();
            SetGraphics();
            ResetTimer();

            GameData.Instance.SetCupsAmount();

            ShowProperAmountOfCups(GameData.Instance.cupAmount, setOfCups);

            winWindow.ShowInstantWindowWin();
        }
        else
        {
            StartGame(true);
        }

        // The first bubble is scheduled from the current counter of zero, so it appears after 13
        // to 22 good clicks counted across the whole game.
        samplesToWaitForSendBubble = NextStepToSendBonusBubble();
        lastSuccessfulSample = successfulSamples;
    }

    /// <summary>
    /// Lists y values starting at half the bubble height and rising in steps of 20. For example, a
    /// gameHeight of 1920 and a bubble height of 200 give (1920 - 200) / 20 = 86, so i runs from 0
    /// to 85 and the values are 100, 120, up to 1800. A fractional count adds one more step,
    /// because the int i is compared against a float.
    /// </summary>
    private void FillBubbleYPos()
    {
        float minYPos = bonus_bubble.sizeDelta.y / 2F;
        float possibleYPositons = (gameHeight - bonus_bubble.sizeDelta.y) / 20;


        for (int i = 0; i < possibleYPositons; i++)
        {
            if (i > 0)
            {
                possibleBubbleYPos.Add(possibleBubbleYPos[i - 1] + 20);
            }
            else
            {
                possibleBubbleYPos.Add(minYPos);
            }
        }

        // Fills the working pool for the first draws.
        tmpBubbleYPos.AddRange(possibleBubbleYPos);
    }

    /// <summary>
    /// Sets the slider's range and value to GameData.timeToClick so the bar shows a full countdown.
    /// Update then lowers the bar from timeLeftToClick.
    /// </summary>
    private void ResetTimer()
    {
        GameManager.Instance.TimeToClick(false);
        timer.maxValue = GameData.Instance.timeToClick;
        timer.value = GameData.Instance.timeToClick;
    }

    private void DisableBonusItems()
    {
        for (int i = 0; i < bonusItems.Length; i++)
        {
            bonusItems[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves every real item and the fake item out of whatever cup they were inserted into, back
    /// under their original parent, and resets their scale. This must run before items are
    /// reinserted, because Click counts the Item children of a cup and a leftover item would be
    /// counted.
    /// </summary>
    private void ResetItemsParent()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetParent(itemsParent);
            items[i].localScale = Vector3.one;
        }
        fakeItem.SetParent(itemsParent);
        fakeItem.localScale = Vector3.one;
    }

    /// <summary>
    /// Triggers a bonus from the bubble. startPosition becomes the anchoredPosition of the matching
    /// bonus item, and a Bonus value outside these three cases does nothing.
    /// </summary>
    public void PerformBubbleBonusAction(Bonus bonus, Vector2 startPosition)
    {
        switch (bonus)
        {
            case Bonus.coin:
                {
                    StartCoroutine(MoveCoinBonus(startPosition));
                    break;
                }
            case Bonus.bomb:
                {
                    StartCoroutine(BombExplode(startPosition));
                    break;
                }
            case Bonus.slow_mo:
                {
                    StartCoroutine(MoveSlowMoBonus(startPosition));
                    break;
                }
        }
    }

    /// <summary>
    /// Shows the amount and flies the coin to the gold display in 0.5 s. It then pulses the gold
    /// text and adds the gold between the grow and the shrink, so the number changes at the peak of
    /// the pulse.
    /// </summary>
    private IEnumerator MoveCoinBonus(Vector2 startPosition)
    {
        RectTransform bonusItem = GetBonusItem(Bonus.coin);

        int goldAmount = (UnityEngine.Random.Range(minRandomGold, maxRandomGold)) * 10;

        bonusItem.anchoredPosition = startPosition;
        StartCoroutine(ShowBonusText(bonusItem.localPosition, goldAmount.ToString()));

        // The target is the anchored position of the gold text's parent, shifted right by half the
        // width of the gold text.
        Vector2 endPos = goldValue.transform.parent.GetComponent<RectTransform>().anchoredPosition;
        endPos.x += (goldRect.sizeDelta.x / 2);
        yield return StartCoroutine(Functions.MoveUIObject(bonusItem, bonusItem.anchoredPosition, endPos, 0.5F));

        bonusItem.gameObject.SetActive(false);


        SoundManager.Instance.PlayClip(Sounds.singleCoin);
        yield return StartCoroutine(Functions.RescaleObject(goldRect, goldRect.localScale, Vector2.one * 1.2F, 0.2F));
        GameData.Instance.moneyAmount += goldAmount;
        UpdateGold();
        yield return StartCoroutine(Functions.RescaleObject(goldRect, goldRect.localScale, Vector2.one, 0.2F));

    }

    /// <summary>
    /// After 0.2 s it shakes each active pooled cup, fires the explosion triggers on the ribbons
    /// and the board, and sets Time.timeScale to 0. With a time scale of 0, Time.deltaTime is 0 and
    /// WaitForSeconds stops advancing, so the countdown in Update and every scaled wait stay frozen
    /// until the scale is set again.
    /// </summary>
    private IEnumerator BombExplode(Vector2 startPosition)
    {
        RectTransform bonusItem = GetBonusItem(Bonus.bomb);
        bonusItem.anchoredPosition = startPosition;

        StartCoroutine(ShowBonusText(bonusItem.localPosition, "BOOM"));
        yield return new WaitForSeconds(0.2F);

        SoundManager.Instance.PlayClip(Sounds.bombExplosion);
        for (int i = 0; i < currentCups.Count; i++)
        {
            if (currentCups[i].gameObject.activeSelf)
            {
                // Inactive pooled cups are skipped because they are not part of the current
                // layout.
                StartCoroutine(currentCups[i].GetComponentInChildren<Cup>().ShakeExplosion());
            }
        }

        bonusItem.gameObject.SetActive(false);

        ribbons_L.GetComponent<Animator>().SetTrigger("explosion");
        ribbons_R.GetComponent<Animator>().SetTrigger("explosion");
        board.GetComponent<Animator>().SetTrigger("explosion");
        Time.timeScale = 0;
    }

    /// <summary>
    /// Flies the bonus icon to the slow-motion button and adds one charge at the peak of the value
    /// text's pulse. UpdateSlowMo then refreshes the label and may re-enable the button.
    /// </summary>
    private IEnumerator MoveSlowMoBonus(Vector2 startPosition)
    {
        RectTransform bonusItem = GetBonusItem(Bonus.slow_mo);

        bonusItem.anchoredPosition = startPosition;
        StartCoroutine(ShowBonusText(bonusItem.localPosition, MultiLangauge.Instance.Get("ExtraGameSlowDown")));
        RectTransform slowMoValueRect = slowMo_value.GetComponent<RectTransform>();

        // Gives the button's position relative to the bonus item's parent by subtracting that
        // parent's local offset.
        Vector2 endPos = btn_slowMo.transform.localPosition - bonusItem.parent.localPosition;

        yield return StartCoroutine(Functions.MoveObjectLocaly(bonusItem, bonusItem.localPosition, endPos, Vector3.zero, 0.5F));
        bonusItem.gameObject.SetActive(false);

        SoundManager.Instance.PlayClip(Sounds.bonus_tick_tack);
        yield return StartCoroutine(Functions.RescaleObject(slowMoValueRect, slowMoValueRect.localScale, Vector2.one * 1.2F, 0.2F));
        GameData.Instance.slowMoValue++;

        UpdateSlowMo();
        yield return StartCoroutine(Functions.RescaleObject(slowMoValueRect, slowMoValueRect.localScale, Vector2.one, 0.2F));
    }

    /// <summary>
    /// Pops the text in above the bonus position, then drifts it to y 0 while fading it over 2 s.
    /// ForceUpdateCanvases and the end-of-frame wait let a layout pass run on the new text before
    /// its sizeDelta is read for the clamp below.
    /// </summary>
    private IEnumerator ShowBonusText(Vector2 startPosition, string text)
    {
        bonus_text.text = text;

        ChangeBonusTextOutlineAlpha(1F);

        bonus_text.enabled = true;
        Canvas.ForceUpdateCanvases();
        yield return new WaitForEndOfFrame();

        // A duration of 0 makes the text fully opaque at once.
        StartCoroutine(Functions.ChangeUITextAlpha(bonus_text, bonus_text.color.a, 1F, 0F));

        startPosition.y += (bonus_bubble.sizeDelta.y / 2);
        // Keeps the text inside the screen horizontally. With a text width of 300 and a gameWidth
        // of 1080, x is clamped to the range 180 to 900.
        startPosition.x = Mathf.Clamp(startPosition.x, 0.6F * bonus_text_rect.sizeDelta.x, gameWidth - 0.6F * bonus_text_rect.sizeDelta.x);
        bonus_text_rect.anchoredPosition = startPosition;

        yield return StartCoroutine(Functions.RescaleObject(bonus_text_rect, bonus_text_rect.localScale, Vector2.one * 1.2F, 0.2F));
        yield return new WaitForSeconds(0.1F);
        yield return StartCoroutine(Functions.RescaleObject(bonus_text_rect, bonus_text_rect.localScale, Vector2.one, 0.2F));

        Vector2 endPos = bonus_text_rect.anchoredPosition;
        endPos.y = 0;

        // The outline is hidden before the fade starts, because ChangeUITextAlpha fades only the
        // text colour.
        ChangeBonusTextOutlineAlpha(0F);

        StartCoroutine(Functions.MoveUIObject(bonus_text_rect, bonus_text_rect.anchoredPosition, endPos, 2F));
        yield return StartCoroutine(Functions.ChangeUITextAlpha(bonus_text, bonus_text.color.a, 0F, 2F));

    }

    private void ChangeBonusTextOutlineAlpha(float alpha)
    {
        Color color = bonus_text_outline.effectColor;
        color.a = alpha;
        bonus_text_outline.effectColor = color;
    }

    /// <summary>
    /// Activates and returns the first bonus item of the given type, or returns null when none
    /// matches. Callers use the result without checking for null.
    /// </summary>
    private RectTransform GetBonusItem(Bonus bonus)
    {
        for (int i = 0; i < bonusItems.Length; i++)
        {
            if (bonusItems[i].bonusType == bonus)
            {
                bonusItems[i].gameObject.SetActive(true);
                return bonusItems[i].GetComponent<RectTransform>();
            }
        }
        return null;
    }

    /// <summary>
    /// Before the first mix, currentSample is 0 and is shown as 1. For example, 0 of 10 samples
    /// displays the localized round label followed by 1/10. In daily mode the label is hidden.
    /// </summary>
    public void UpdateRounds()
    {
        if (GameData.Instance.gameMode != GameMode.daily)
        {
            rounds.enabled = true;
            int current = GameData.Instance.currentSample > 0 ? GameData.Instance.currentSample : 1;
            rounds.text = MultiLangauge.Instance.Get("GameRound") + " " + current + "/" + GameData.Instance.maxSamples;
        }
        else
        {
            rounds.enabled = false;
        }


    }

    private void UpdateGold()
    {
        goldValue.text = GameData.Instance.moneyAmount.ToString();
    }

    /// <summary>
    /// The button is clickable only when charges remain and slow motion has not been used in the
    /// current mix.
    /// </summary>
    private void UpdateSlowMo()
    {
        btn_slowMo.interactable = GameData.Instance.slowMoValue > 0 && !slowMoActive;
        slowMo_value.text = GameData.Instance.slowMoValue.ToString();
    }

    /// <summary>
    /// Draws a wait of 13 to 22 samples. Outside daily mode it draws again whenever the bubble
    /// would fall on a multiple of maxSamples. For example, with 7 successes and a maxSamples of
    /// 10, a draw of 13 gives 20 % 10 == 0, so it is redrawn.
    /// </summary>
    private int NextStepToSendBonusBubble()
    {
        int randomSmaplesToWait = UnityEngine.Random.Range(minSuccessfulSamples, maxSuccessfulSamples);

        if (GameData.Instance.gameMode != GameMode.daily)
        {
            if ((randomSmaplesToWait + successfulSamples) % GameData.Instance.maxSamples == 0)
            {
                randomSmaplesToWait = NextStepToSendBonusBubble();
            }
        }

        return randomSmaplesToWait;
    }

    /// <summary>
    /// Challenge mode hides the slow-motion button, and the other modes show it. The mixer is
    /// reactivated here because Update deactivates it when time runs out.
    /// </summary>
    public void StartGame(bool challengeRepeat)
    {
        mixer.gameObject.SetActive(true);

        if(GameData.Instance.gameMode == GameMode.challenge)
        {
            btn_slowMo.gameObject.SetActive(false);
        }
        else
        {
            btn_slowMo.gameObject.SetActive(true);
        }
        
        StartCoroutine(StartGameStep(challengeRepeat));
    }

    /// <summary>
    /// Resets amounts, visuals and the cup layout for a new game, with cups non-interactive until
    /// MixCups ends. In challenge and daily mode with challengeRepeat set, it shows the challenge
    /// prompt and waits frame by frame for challengeInfo before hiding items.
    /// </summary>
    private IEnumerator StartGameStep(bool challengeRepeat)
    {
       

        GameData.Instance.SetInitialAmounts(GameData.Instance.difficultyLevel, GameData.Instance.gameMode);
        Animations.Instance.SetAnimation(GameData.Instance.difficultyLevel);
        ResetItemsParent();
        ResetTimer();
        UpdateSlowMo();
        UpdateGold();
        SetGraphics();
        UpdateRounds();
        ShowProperAmountOfCups(GameData.Instance.cupAmount, setOfCups);
        InteractableCups(false);

        if (GameData.Instance.gameMode == GameMode.normal)
        {
            // Only normal mode marks the game as in progress, while the other modes reset their
            // temporary values instead.
            GameData.Instance.inGame = true;
        }
        else
        {
            //set to proper amounts at the beggining of new game like score etc.
            GameData.Instance.ResetTempValuesNotNormal();

            if (GameData.Instance.gameMode == GameMode.challenge || GameData.Instance.gameMode == GameMode.daily)
            {
                if (challengeRepeat)
                {
                    StartCoroutine(challengeWindow.ShowChallengeWindow());
                    windowVisible = true;
                    while (!challengeInfo)
                    {
                        yield return null;
                    }
                }
            }

        }

        // The items must be fully hidden before GoRound, which zeroes the sample counters that
        // NextCupMix then increments to 1.
        yield return StartCoroutine(InsertItemToRandomCup(items, fakeItem, GameData.Instance.cupsToShow, GameData.Instance.childList));
        GoRound();

    }

    /// <summary>
    /// While timing runs, clickTime grows for the challenge speed bonus and the slider follows
    /// timeLeftToClick. Once the time runs out, the mixer, sounds and timing stop, and the ending
    /// depends on the mode: challenge counts it as a wrong click, daily opens the win window with
    /// both flags true, and normal reveals the items and judges the round.
    /// </summary>
    private void Update()
    {
        if (GameData.Instance.isTiming)
        {
            GameData.Instance.clickTime += Time.deltaTime;

            if (GameData.Instance.timeLeftToClick > 0f)
            {
                GameData.Instance.timeLeftToClick -= Time.deltaTime;
                timer.value = GameData.Instance.timeLeftToClick;
            }
            else
            {
                mixer.gameObject.SetActive(false);
                SoundManager.Instance.StopSounds();
                SoundManager.Instance.StopTiming();
                GameData.Instance.isTiming = false;

                if (GameData.Instance.gameMode == GameMode.challenge)
                {
                    StartCoroutine(WrongClick(GameData.Instance.cupsWithItem));
                }
                else if (GameData.Instance.gameMode == GameMode.daily)
                {
                    ShowWindowWin(true, true);
                }
                else
                {
                    StartCoroutine(NormalGameTimeIsUp());
                }
            }
        }

        // Opens the options window unless a window already covers the game.
        if (Input.GetKeyDown(KeyCode.Escape) && !windowVisible) //escape key - do it only of window is not visible
        {
            optionsWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Normal mode uses the player's chosen board, while daily and challenge use fixed special
    /// boards.
    /// </summary>
    private void SetBoard()
    {
        string boardName = string.Empty;

        switch (GameData.Instance.gameMode)
        {
            case GameMode.normal:
                boardName = GameData.Instance.boardInGame;
                break;
            case GameMode.daily:
                boardName = SpritesReferences.Instance.GetSpecialBoard(SpritesReferences.GameType.daily);
                break;
            case GameMode.challenge:
                boardName = SpritesReferences.Instance.GetSpecialBoard(SpritesReferences.GameType.challenge);
                break;
        }

        Functions.SetBoard(board, boardName);
    }

    private void SetBackground()
    {
        // This local variable shadows the background field, which is why the assignment below uses
        // this.background.
        Sprite background = null;

        switch (GameData.Instance.gameMode)
        {
            case GameMode.normal:
                background = SpritesReferences.Instance.GetBackground(GameData.Instance.backgroundInGame);
                break;
            case GameMode.daily:
                background = SpritesReferences.Instance.GetSpecialBackground(SpritesReferences.GameType.daily);
                break;
            case GameMode.challenge:
                background = SpritesReferences.Instance.GetSpecialBackground(SpritesReferences.GameType.challenge);
                break;
        }

        this.background.sprite = background;
    }

    private void SetRibbons()
    {
        // Replaces the sprites when both images are empty or when neither current name matches the
        // selected ribbon. Each side falls back to the standard ribbon when the selected one is
        // not found, and SetNativeSize resizes each image to its new sprite.
        if ((ribbons_L.sprite == null && ribbons_R.sprite == null) || (ribbons_L.sprite.name != GameData.Instance.ribbonLInGame && ribbons_R.sprite.name != GameData.Instance.ribbonRInGame))
        {
            ribbons_L.sprite = (SpritesReferences.Instance.GetRibbon(GameData.Instance.ribbonLInGame) != null) ?
            SpritesReferences.Instance.GetRibbon(GameData.Instance.ribbonLInGame) : SpritesReferences.Instance.GetRibbon(GameData.Instance.standardRibbonLInGame);

            ribbons_R.sprite = (SpritesReferences.Instance.GetRibbon(GameData.Instance.ribbonRInGame) != null) ?
            SpritesReferences.Instance.GetRibbon(GameData.Instance.ribbonRInGame) : SpritesReferences.Instance.GetRibbon(GameData.Instance.standardRibbonRInGame);

            ribbons_L.SetNativeSize();
            ribbons_R.SetNativeSize();
        }
    }

    private void SetGraphics()
    {
        SetBoard();
        SetBackground();
        SetRibbons();
    }

    /// <summary>
    /// Starts another normal or repeated round without resetting the game. In normal mode it first
    /// recomputes the moving time and round money, then refreshes the UI and hands over to
    /// SetProperCups.
    /// </summary>
    public void SetCups()
    {
        mixer.gameObject.SetActive(true);

        if (GameData.Instance.gameMode == GameMode.normal)
        {
            GameData.Instance.SetMovingCupsTime();
            GameData.Instance.SetRoundMoney();
        }
        UpdateGold();
        UpdateRounds();

       StartCoroutine(SetProperCups());
    }

    /// <summary>
    /// Refills the timer, recomputes the cup count, lays out cups and hides items before starting
    /// the round. These are the same steps as StartGameStep, without the initial amounts or the
    /// challenge prompt.
    /// </summary>
    private IEnumerator SetProperCups()
    {
        ResetTimer();
        
        GameData.Instance.SetCupsAmount();

       

        ShowProperAmountOfCups(GameData.Instance.cupAmount, setOfCups);

        yield return StartCoroutine(InsertItemToRandomCup(items, fakeItem, GameData.Instance.cupsToShow, GameData.Instance.childList));
        GoRound();
    }

    /// <summary>
    /// Amounts 2 to 7 each map to a layout array, from which Functions.GetRandomCups picks one. The
    /// cup container is then stored in GameData.cupsToShow for the mixing and insertion steps.
    /// </summary>
    public void ShowProperAmountOfCups(int cupsAmount, RectTransform possibleCups)
    {
        RectTransform cupPlaces = null;

        switch (cupsAmount)
        {
            case 2:
                {
                    cupPlaces = Functions.GetRandomCups(cups2);
                    break;
                }
            case 3:
                {
                    cupPlaces = Functions.GetRandomCups(cups3);
                    break;
                }
            case 4:
                {
                    cupPlaces = Functions.GetRandomCups(cups4);
                    break;
                }
            case 5:
                {
                    cupPlaces = Functions.GetRandomCups(cups5);
                    break;
                }
            case 6:
                {
                    cupPlaces = Functions.GetRandomCups(cups6);
                    break;
                }
            case 7:
                {
                    cupPlaces = Functions.GetRandomCups(cups7);
                    break;
                }
        }
        ShowCups(cupPlaces);
        GameData.Instance.cupsToShow = cupsToShow;
    }

    /// <summary>
    /// Hides every pooled cup, then puts the first ones into the layout's CupPlace slots in order.
    /// When the layout has more slots than the pool, new cups are instantiated for the extra slots;
    /// for example, a pool of 3 and a 5-cup layout reuse 3 cups and create 2.
    /// </summary>
    private void ShowCups(RectTransform cupPlaces)
    {
        //show proper amount of cups
        GameObject cupPrefab = Resources.Load<GameObject>(cupsFolder + GameData.Instance.cupInGame);
        CupPlace[] cupsToShow = cupPlaces.GetComponentsInChildren<CupPlace>();

        for (int i = 0; i < currentCups.Count; i++)
        {
            currentCups[i].gameObject.SetActive(false);
        }

        if (cupsToShow.Length <= currentCups.Count)
        {
            for (int i = 0; i < cupsToShow.Length; i++)
            {
                Functions.SetCupInPlace(currentCups[i], cupsToShow[i], this.cupsToShow);
            }
        }
        else
        {
            for (int i = 0; i < currentCups.Count; i++)
            {
                Functions.SetCupInPlace(currentCups[i], cupsToShow[i], this.cupsToShow);
            }

            for (int i = currentCups.Count; i < cupsToShow.Length; i++)
            {
                GameObject go = Instantiate(cupPrefab, transform.position, Quaternion.identity);
                RectTransform goRect = go.GetComponent<RectTransform>();
                currentCups.Add(goRect);
                // With the pivot at the bottom centre, a cup's position refers to its base.
                goRect.pivot = new Vector2(0.5F, 0);

                Functions.SetCupInPlace(goRect, cupsToShow[i], this.cupsToShow);
            }
        }
    }

    /// <summary>
    /// Collects the container's children into the list, then for each of the itemsUnderCupsNumber
    /// items picks a random cup and removes it from the list, so no cup gets two items. Insertions
    /// run one after another. In the fake-item cases one more cup is drawn from the remaining ones,
    /// and the cups left after that become emptyCups. It needs enough items and cups for these
    /// draws.
    /// </summary>
    private IEnumerator InsertItemToRandomCup(RectTransform[] items, RectTransform fakeItem, RectTransform parent, List<RectTransform> childList)
    {
        GameData.Instance.emptyCups.Clear();

        // Both callers pass GameData.Instance.childList, so the parameter and the singleton field
        // below refer to the same list.
        Functions.AddChildrenToList(parent, childList);
        ResetItemsParent();

        GameData.Instance.cupsWithItem = new RectTransform[GameData.Instance.itemsUnderCupsNumber];
        GameData.Instance.itemsUnderCups = new RectTransform[GameData.Instance.itemsUnderCupsNumber];

        for (int i = 0; i < GameData.Instance.cupsWithItem.Length; i++)
        {
            GameData.Instance.itemsUnderCups[i] = items[i];
            RectTransform randomCup = GameData.Instance.childList[UnityEngine.Random.Range(0, GameData.Instance.childList.Count)];
            GameData.Instance.childList.Remove(randomCup);
            GameData.Instance.cupsWithItem[i] = randomCup;
            GameData.Instance.cupsWithItemToClick.Add(randomCup);
        }

        if (GameData.Instance.cupsWithItem.Length == GameData.Instance.itemsUnderCups.Length)
        {
            for (int i = 0; i < GameData.Instance.cupsWithItem.Length; i++)
            {
                yield return StartCoroutine(InsertItemToCup(GameData.Instance.cupsWithItem[i], GameData.Instance.itemsUnderCups[i]));
            }
        }

        // A fake item is added on the anteater difficulty when the game was not loaded from the
        // menu, and in daily games with more than 3 cups. It gets a random sprite each time.
        if ((GameData.Instance.difficultyLevel == DifficultyLevel.anteater && !GameData.Instance.loadFromMenu) || (GameData.Instance.gameMode == GameMode.daily && GameData.Instance.cupAmount > 3))
        {
            fakeItem.GetChild(0).GetComponent<Image>().sprite = fakeItemSprites[UnityEngine.Random.Range(0, fakeItemSprites.Length)];
            yield return StartCoroutine(SetCupWithFakeItem(childList, fakeItem));
        }

        for (int i = 0; i < childList.Count; i++)
        {
            GameData.Instance.emptyCups.Add(childList[i]);
        }
    }

    /// <summary>
    /// Zeroes the round's sample and success counts; NextCupMix then makes this sample number 1.
    /// </summary>
    private void GoRound()
    {
        GameData.Instance.currentSample = 0;
        GameData.Instance.successfulSamples = 0;
        NextCupMix();
    }

    /// <summary>
    /// Starts one sample: advances currentSample, resets the click count and refreshes the
    /// slow-motion button so it can be used during the mix. It then rebuilds the list of cups still
    /// to click from cupsWithItem before mixing.
    /// </summary>
    public void NextCupMix()
    {
        GameData.Instance.currentSample++;
        GameData.Instance.clickCounter = 0;
        UpdateSlowMo();
        UpdateRounds();

        GameData.Instance.cupsWithItemToClick.Clear();
        for (int i = 0; i < GameData.Instance.cupsWithItem.Length; i++)
        {
            GameData.Instance.cupsWithItemToClick.Add(GameData.Instance.cupsWithItem[i]);
        }

        //move cups
        StartCoroutine(MixCups(GameData.Instance.cupsToShow, GameData.Instance.mixingMoves));
    }

    /// <summary>
    /// Stops timing and cup interaction first so no second click lands during the reveal. A cup
    /// with exactly one Item child goes to GoodOrBadItemInCup. A cup with none is lifted to show
    /// that it is empty and then counts as a wrong click.
    /// </summary>
    public IEnumerator Click(RectTransform cup)
    {

        InteractableCups(false);
        GameData.Instance.isTiming = false;
        SoundManager.Instance.StopTiming();

        if (GameData.Instance.gameMode != GameMode.daily)
        {
            SoundManager.Instance.PauseSoundsClip();
        }

        Item[] items = cup.GetComponentsInChildren<Item>();

        if (items.Length == 1)
        {
            GameData.Instance.cupsWithItemToClick.Remove(cup);
            StartCoroutine(GoodOrBadItemInCup(items[0], cup));
        }
        else if (items.Length < 1)
        {
            yield return StartCoroutine(MoveObjectVerticalUpAndDown(cup, GameData.Instance.moveTimeVerticaly, cupUpOffset));
            StartCoroutine(WrongClick(GameData.Instance.cupsWithItem));
        }
    }

    /// <summary>
    /// For a real item it plays a click particle, shakes and lifts the cup, and counts the click.
    /// It then ends the sample directly when only one item is hidden, or defers to
    /// MoreThanOneToClick when more are hidden. A fake item is revealed and counts as a wrong
    /// click.
    /// </summary>
    private IEnumerator GoodOrBadItemInCup(Item _item, RectTransform cup)
    {
        RectTransform item = _item.transform as RectTransform;


        if (!_item.fakeItem)
        {
            ParticleSystem pS = GetClickParticle();
            if (pS)
            {
                Vector3 pos = cup.anchoredPosition;
                // Places the particle at the cup's anchored y plus half the height of the cup's
                // Button. For example, a y of 300 and a height of 400 give 500.
                pos.y = (pos.y + ((cup.GetComponentInChildren<Button>().GetComponent<RectTransform>().sizeDelta.y) / 2));
                clickParticleRect.anchoredPosition = pos;
                pS.Play();
            }

            yield return StartCoroutine(cup.GetComponentInChildren<Cup>().ShakeCup());

            if (GameData.Instance.currentSample < GameData.Instance.maxSamples)
            {
                UpdateSlowMo();
            }

            yield return StartCoroutine(ShowItemInCup(item, cup, GameData.Instance.moveTimeVerticaly));
            // clickTime counts the seconds of timing before this click. The multiplier below
            // rewards speed: 0.8 s gives 1.5, 1.2 s gives 1.25 and 2 s gives 1.
            GameData.Instance.clickCounter++;

            //for challenge points calculation
            if (GameData.Instance.clickTime < 1F)
            {
                challengePointsMultiplier = 1.5F;
            }
            else if (GameData.Instance.clickTime >= 1F && GameData.Instance.clickTime < 1.5F)
            {
                challengePointsMultiplier = 1.25F;
            }
            else
            {
                challengePointsMultiplier = 1F;
            }



            // Cups become clickable again only while more items remain to be found in this sample.
            if (GameData.Instance.clickCounter < GameData.Instance.itemsUnderCups.Length)
            {
                InteractableCups(true);
            }

            if (GameData.Instance.itemsUnderCupsNumber > 1)
            {
                MoreThanOneToClick(cup, item);
            }
            else
            {
                SoundManager.Instance.StopSounds();

                if (GameData.Instance.gameMode != GameMode.daily)
                {
                    SoundManager.Instance.StopTiming();
                }

                StartCoroutine(GoodCupsClicked(cup));
            }
        }
        else //cup with fake item
        {
            yield return StartCoroutine(ShowItemInCup(item, cup, GameData.Instance.moveTimeVerticaly));
            StartCoroutine(WrongClick(GameData.Instance.cupsWithItem));
        }
    }

    /// <summary>
    /// Returns the first inactive particle after activating it, and also records its rect in
    /// clickParticleRect. It returns null when all of them are active, and then no effect plays.
    /// </summary>
    private ParticleSystem GetClickParticle()
    {
        for (int i = 0; i < clickParticles.Length; i++)
        {
            if (!clickParticles[i].gameObject.activeSelf)
            {
                clickParticles[i].gameObject.SetActive(true);
                clickParticleRect = clickParticleRects[i];
                return clickParticles[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The first item found resumes the sounds and the timer so the player can look for the next
    /// cup. The second item ends the sample through ClickTheSameCupOrNot and stops the sounds.
    /// </summary>
    private void MoreThanOneToClick(RectTransform cup, RectTransform item)
    {
        GameData.Instance.clickedItems.Add(item);

        if (GameData.Instance.clickedItems.Count <= 1)
        {
            SoundManager.Instance.ResumeSoundsClip();
            SoundManager.Instance.PlayTiming();
            GameData.Instance.isTiming = true;
        }
        else
        {
            ClickTheSameCupOrNot(cup);
            SoundManager.Instance.StopSounds();
            if (GameData.Instance.gameMode != GameMode.daily)
            {
                SoundManager.Instance.StopTiming();
            }
        }
    }

    private void ClickTheSameCupOrNot(RectTransform cup)
    {
        // Click does not block clicking the same cup twice, so two recorded items with the same
        // world x are treated as one cup found twice and count as wrong. Either way the list is
        // cleared for the next sample.
        if (GameData.Instance.clickedItems[0].position.x != GameData.Instance.clickedItems[1].position.x)
        {
            GameData.Instance.clickedItems.Clear();
            StartCoroutine(GoodCupsClicked(cup));
        }
        else
        {
            GameData.Instance.clickedItems.Clear();
            StartCoroutine(WrongClick(GameData.Instance.cupsWithItem));
        }
    }

    /// <summary>
    /// Plays the success sound, reveals the fake cup if there is one, and counts the success both
    /// in GameData and in the game-wide counter. Outside normal mode it also speeds up the cup
    /// movement down to its minimum and adds the round money. Daily mode skips the win animation.
    /// </summary>
    private IEnumerator GoodCupsClicked(RectTransform cup)
    {
        StartCoroutine(SoundManager.Instance.PlayClipSound(Sounds.goodCup));
        yield return new WaitForSeconds(0.5F);

        RectTransform fakeCup = GameData.Instance.cupWithFakeItem;
        if (fakeCup != null)
        {
            RectTransform fakeItem = fakeCup.GetComponentInChildren<Item>().transform as RectTransform;
            yield return StartCoroutine(ShowItemInCup(fakeItem, fakeCup, GameData.Instance.moveTimeVerticaly));
        }

        GameData.Instance.successfulSamples++;
        successfulSamples++;

        if (GameData.Instance.gameMode != GameMode.normal) //if not normal game
        {
            if (GameData.Instance.moveTimeHorizontaly > GameData.Instance.minMoveTimeHorizontaly)
            {
                GameData.Instance.moveTimeHorizontaly -= GameData.Instance.MoveTimeIncreaseStep;
            }

            GameData.Instance.moneyTmp += GameData.Instance.moneyRound;

            if (GameData.Instance.gameMode == GameMode.challenge && GameData.Instance.loadFromMenu)  //normal challenge game after loading from menu
            {
                // Points grow by 10% per earlier sample and are then scaled by the speed
                // multiplier. For example, 100 points in sample 3 at 1.5 give (100 + (int)(0.1 × 2
                // × 100)) × 1.5 = 180.
                GameData.Instance.scoresTmp += (int)((GameData.Instance.pointsInLevel + (int)(0.1F * (GameData.Instance.currentSample - 1) * GameData.Instance.pointsInLevel)) * challengePointsMultiplier);
            }
        }
        //time to first bomb is long and the game can be pretty long. After good cup click we are waiting step to next bomb to be sure.
        if (successfulSamples - lastSuccessfulSample == samplesToWaitForSendBubble)
        {
            // The bubble is sent when the good clicks since the last bubble reach the drawn wait.
            // On a round's last sample the wait grows by 1, which moves the bubble to the next
            // success.
            if (GameData.Instance.currentSample != GameData.Instance.maxSamples)
            {
                SendBonusBubble();
                samplesToWaitForSendBubble = NextStepToSendBonusBubble();
                lastSuccessfulSample = successfulSamples;
            }
            else
            {
                samplesToWaitForSendBubble++;
            }
        }

        if (GameData.Instance.gameMode != GameMode.daily)
        {
            yield return StartCoroutine(Animations.Instance.AnimateWin());
        }

        NextSample();
    }

    /// <summary>
    /// Blocks clicks, clears any half-finished pair of clicks and plays the failure feedback. It
    /// then reveals each real item and the fake item one by one. Normal and daily games continue to
    /// the next sample, while challenge mode opens the end window with repeat set.
    /// </summary>
    private IEnumerator WrongClick(RectTransform[] cups)
    {
        InteractableCups(false);
        SoundManager.Instance.StopSounds();

        GameData.Instance.clickedItems.Clear();

        yield return StartCoroutine(SoundManager.Instance.PlayClipSound(Sounds.badCup));

        if (GameData.Instance.gameMode != GameMode.daily)
        {
            yield return StartCoroutine(Animations.Instance.AnimateLoose());
        }

        // On the last sample the slow-motion button is not refreshed.
        if (GameData.Instance.currentSample < GameData.Instance.maxSamples)
        {
            UpdateSlowMo();
        }

        foreach (RectTransform cupToShow in cups)
        {
            Item[] itemsToShow = cupToShow.GetComponentsInChildren<Item>();
            if (itemsToShow.Length == 1)
            {
                yield return StartCoroutine(ShowItemInCup(itemsToShow[0].transform as RectTransform, cupToShow, GameData.Instance.moveTimeVerticaly));
            }
        }

        RectTransform fakeCup = GameData.Instance.cupWithFakeItem;
        if (fakeCup != null)
        {
            RectTransform fakeItem = fakeCup.GetComponentInChildren<Item>().transform as RectTransform;
            yield return StartCoroutine(ShowItemInCup(fakeItem, fakeCup, GameData.Instance.moveTimeVerticaly));
        }

        if (GameData.Instance.gameMode == GameMode.normal || GameData.Instance.gameMode == GameMode.daily)
        {
            NextSample();
        }
        else if (GameData.Instance.gameMode == GameMode.challenge)
        {
            ShowWindowWin(true, false);
        }
    }

    /// <summary>
    /// Normal mode, and challenge mode not loaded from the menu, follow the round rules of
    /// NextRoundOrWinLoose. A challenge started from the menu keeps mixing until maxSamples and
    /// then opens the window as completed. Daily mode restarts the timing and mixes again without
    /// ending, so there only the timeout in Update ends the game.
    /// </summary>
    private void NextSample()
    {
        if (GameData.Instance.gameMode == GameMode.normal)
        {
            NextRoundOrWinLoose();
        }
        else if (GameData.Instance.gameMode == GameMode.challenge)
        {
            if (GameData.Instance.loadFromMenu)
            {
                ResetTimer();

                if (GameData.Instance.currentSample < GameData.Instance.maxSamples)
                {
                    NextCupMix();
                }
                else
                {
                    ShowWindowWin(false, true);
                }
            }
            else
            {
                NextRoundOrWinLoose();
            }
        }
        else //daily
        {
            GameData.Instance.isTiming = true;
            SoundManager.Instance.PlayTiming();
            NextCupMix();
        }
    }

    /// <summary>
    /// Continues until the round's last sample, then judges the round. For example, a maxSamples of
    /// 10 and a samplesToWin of 7 with 6 successes counts as a lost round.
    /// </summary>
    private void NextRoundOrWinLoose()
    {
        if (GameData.Instance.currentSample < GameData.Instance.maxSamples)
        {
            NextCupMix();
        }
        else
        {
            if (GameData.Instance.successfulSamples < GameData.Instance.samplesToWin)
            {
                LooseRound();
                NextRound(false);
            }
            else
            {
                NextRound(true);
            }
        }
    }

    private void LooseRound()
    {
        // Resets the round so a repeat starts from the first sample.
        GameData.Instance.currentSample = 0;
    }

    /// <summary>
    /// Normal games at the three levels in the first test show the window with repeat set to the
    /// opposite of success. Any game at the three levels in the second test opens it as completed,
    /// and other levels open it plain after zeroing the sample.
    /// </summary>
    private void NextRound(bool successful)
    {
        ResetTimer();

        if ((GameData.Instance.currentLevel == GameData.Instance.monkeyLevels - 1 ||
            GameData.Instance.currentLevel == GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels ||
            GameData.Instance.currentLevel == GameData.Instance.maxLevel - 1) &&
            GameData.Instance.gameMode == GameMode.normal)
        {
            ShowWindowWin(!successful, false);
        }
        else if (GameData.Instance.currentLevel == GameData.Instance.monkeyLevels ||
            GameData.Instance.currentLevel == GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels + 1 ||
            GameData.Instance.currentLevel == GameData.Instance.maxLevel)
        {
            ShowWindowWin(false, true);
        }
        else
        {
            GameData.Instance.currentSample = 0;
            ShowWindowWin(false, false);
        }
    }

    /// <summary>
    /// When time runs out in normal mode, the items are shown, and the round is lost unless enough
    /// samples have already succeeded.
    /// </summary>
    private IEnumerator NormalGameTimeIsUp()
    {
        yield return StartCoroutine(ShowAllItemsInCups());
        bool losedRound = false;
        if (GameData.Instance.successfulSamples < GameData.Instance.samplesToWin)
        {
            // Resets the round's progress the same way as LooseRound.
            GameData.Instance.currentSample = 0;
            losedRound = true;
        }

        ShowWindowWin(losedRound, false);
    }

    /// <summary>
    /// The repeat flag goes to GameData.repeatGame and the completion flag to challengeCompleted.
    /// The round label and the solution button are hidden while the window is shown.
    /// </summary>
    private void ShowWindowWin(bool _repeat,bool _challengeCompleted)
    {
        GameData.Instance.repeatGame = _repeat;
        challengeCompleted = _challengeCompleted;
        winWindow.ShowWindowWin();

        rounds.enabled = false;
        masterAnswer.SetActive(false);
    }

    /// <summary>
    /// Swaps the win window for the options window.
    /// </summary>
    public void WinOptions()
    {
        winWindow.EnableWinWindow(false);
        optionsWindow.SetActive(true);
    }

    /// <summary>
    /// Lifts the cup's Button child, not the cup root, so the cup keeps its place in the layout.
    /// The shadow fades while the cup rises, the cup stays up for moveTime, and then it drops back.
    /// The whole motion takes 3 × moveTime, for example 0.9 s when moveTime is 0.3.
    /// </summary>
    private IEnumerator MoveObjectVerticalUpAndDown(RectTransform cup, float moveTime, float objectOffset)
    {
        Transform cupToMove = cup.GetComponentInChildren<Button>().transform;
        Image cupShadow = cup.GetComponentInChildren<Cup>().GetComponent<Image>();
        Vector3 startPos = cupToMove.localPosition;
        Vector3 endPos = startPos;
        endPos.y += objectOffset;

        SoundManager.Instance.PlayClip(Sounds.cupUp);

        StartCoroutine(Functions.ChangeUIImageAlpha(cupShadow, cupShadow.color.a, 0F, moveTime));
        yield return StartCoroutine(Functions.MoveObjectLocaly(cupToMove, startPos, endPos, Vector3.zero, moveTime));
        yield return new WaitForSeconds(moveTime);

        SoundManager.Instance.PlayClip(Sounds.cupDown);

        StartCoroutine(Functions.ChangeUIImageAlpha(cupShadow, cupShadow.color.a, 1F, moveTime));
        yield return StartCoroutine(Functions.MoveObjectLocaly(cupToMove, endPos, startPos, Vector3.zero, moveTime));
    }

    /// <summary>
    /// Places the fake item first in the fake-item cases if no fake cup has been chosen yet. The
    /// mixer runs only while it is active, which it is not after a timeout. Afterwards the cups
    /// accept clicks and the slow-motion button turns off, so slow motion can only be used during a
    /// mix.
    /// </summary>
    private IEnumerator MixCups(RectTransform cupsToMove, int moves)
    {
        InteractableCups(false);

        if ((GameData.Instance.difficultyLevel == DifficultyLevel.anteater && !GameData.Instance.loadFromMenu) || (GameData.Instance.gameMode == GameMode.daily && GameData.Instance.cupAmount > 3))
        {
            if (GameData.Instance.cupWithFakeItem == null)
            {
                yield return StartCoroutine(SetCupWithFakeItem(GameData.Instance.emptyCups, fakeItem));
            }
        }

        if (mixer.gameObject.activeSelf)
        {
            Animations.Instance.AnimateMixing(true);
            yield return StartCoroutine(mixer.MixCups(GameData.Instance.cupsToShow, GameData.Instance.mixingMoves));
            Animations.Instance.AnimateMixing(false);
        }

        InteractableCups(true);
        slowMoActive = false;
        btn_slowMo.interactable = false;
    }

    public IEnumerator SetCupWithFakeItem(List<RectTransform> cups, RectTransform fakeItem)
    {
        // With an empty list nothing happens and cupWithFakeItem keeps its value.
        if (cups.Count > 0)
        {
            GameData.Instance.cupWithFakeItem = cups[UnityEngine.Random.Range(0, cups.Count)];
            cups.Remove(GameData.Instance.cupWithFakeItem);
            yield return StartCoroutine(InsertItemToCup(GameData.Instance.cupWithFakeItem, fakeItem));
        }
    }

    /// <summary>
    /// Puts the item at the anchored position of the first child of the cup's Cup component. The
    /// item is shown only while the cup is raised and hidden again once it is down.
    /// </summary>
    private IEnumerator InsertItemToCup(RectTransform cup, RectTransform item)
    {
        Vector3 itemPosition = cup.GetComponentInChildren<Cup>().transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition;
        item.SetParent(cup);
        // As the first sibling, the item is drawn behind the cup's other children.
        item.SetAsFirstSibling();
        item.anchoredPosition = itemPosition;

        HideShowItem(item, true);
        yield return StartCoroutine(MoveObjectVerticalUpAndDown(cup, GameData.Instance.moveTimeVerticaly, cupUpOffset));
        HideShowItem(item, false);
    }

    /// <summary>
    /// The item's images are enabled only for the length of the lift.
    /// </summary>
    private IEnumerator ShowItemInCup(RectTransform item, RectTransform cup, float moveVerticalyTime)
    {
        HideShowItem(item, true);
        yield return StartCoroutine(MoveObjectVerticalUpAndDown(cup, moveVerticalyTime, cupUpOffset));
        HideShowItem(item, false);
    }

    /// <summary>
    /// Reveals every real item in turn and then the fake one, with clicks blocked. Each cup in
    /// cupsWithItem needs to still hold an Item.
    /// </summary>
    public IEnumerator ShowAllItemsInCups()
    {
        UpdateSlowMo();
        InteractableCups(false);

        foreach (RectTransform cup in GameData.Instance.cupsWithItem)
        {
            RectTransform item = cup.GetComponentInChildren<Item>().transform as RectTransform;
            yield return StartCoroutine(ShowItemInCup(item, cup, GameData.Instance.moveTimeVerticaly));
        }

        RectTransform fakeCup = GameData.Instance.cupWithFakeItem;
        if (fakeCup != null)
        {
            RectTransform fakeItem = fakeCup.GetComponentInChildren<Item>().transform as RectTransform;
            yield return StartCoroutine(ShowItemInCup(fakeItem, fakeCup, GameData.Instance.moveTimeVerticaly));
        }
    }

    public void HideShowItem(RectTransform item, bool show)
    {
        // Toggles every Image in the item, including its children, instead of the GameObject, so
        // the item keeps its parent and position.
        Image[] images = item.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].enabled = show;
        }
    }

    public void InteractableCups(bool interact)
    {
        interactableCups.interactable = interact;
    }

    /// <summary>
    /// Resets temporary values and the sample count, then starts again: normal mode reuses SetCups,
    /// and challenge mode restarts without showing the prompt again. Daily mode gets only the
    /// reset.
    /// </summary>
    public void RepeatRoundButton()
    {
        GameData.Instance.ResetTempValues();
        GameData.Instance.currentSample = 0;

        ResetTimer();

        if (GameData.Instance.gameMode == GameMode.normal)
        {
            SetCups();
        }
        else if (GameData.Instance.gameMode == GameMode.challenge)
        {
            StartGame(false);
        }
    }

    /// <summary>
    /// Uses one charge and disables the button at once, so it cannot be clicked twice. It then
    /// slows the horizontal moves through the multiplier and tells the mixer to switch its sound.
    /// </summary>
    public void SlowMoClick()
    {
        btn_slowMo.interactable = false;
        GameData.Instance.slowMoValue--;
        slowMo_value.text = GameData.Instance.slowMoValue.ToString();

        GameData.Instance.moveHorizontalyMultiplier = moveHorizontalMultiplier;

        slowMoActive = true;
        mixer.MovingCupsSlowSlound();
    }

    /// <summary>
    /// Shows the solution button if it is hidden. ShowWindowWin hides it again.
    /// </summary>
    public void ShowMasterAnswer()
    {
        if (!masterAnswer.activeSelf)
        {
            masterAnswer.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the mixer's volume and the win window's coin audio together.
    /// </summary>
    public void ChangeSoundsVolume(float volume)
    {
        mixer.ChangeSoundsVolume(volume);
        winWindow.coinsAudio.volume = volume;
    }

    /// <summary>
    /// Pauses or resumes both the shared SoundManager and the mixer's own sounds.
    /// </summary>
    public void PauseSounds(bool pause)
    {
        if (pause)
        {
            SoundManager.Instance.PauseSounds();
            mixer.PauseSounds();
        }
        else
        {
            SoundManager.Instance.ResumeSounds();
            mixer.ResumeSounds();
        }
    }

    private void SendBonusBubble()
    {
        Vector2 bubblePos = Vector3.zero;
        // A Random.value above 0.5 uses the scene x, and any other value uses its mirror. For
        // example, an x of 100 with a gameWidth of 1080 gives either 100 or 980.
        bubblePos.x = Random.value > 0.5 ? bonus_bubble_position.x : gameWidth - bonus_bubble_position.x;
        // The drawn offset is negated before it is used as the anchored y.
        bubblePos.y = -GetBubbleYPos();

        bonus_bubble.anchoredPosition = bubblePos;
        bonus_bubble.gameObject.SetActive(true);
    }

    private float GetBubbleYPos()
    {
        // Once every value has been drawn, the pool is refilled from the full list.
        if (tmpBubbleYPos.Count == 0)
        {
            tmpBubbleYPos.AddRange(possibleBubbleYPos);
        }

        float yPos = tmpBubbleYPos[Random.Range(0, tmpBubbleYPos.Count - 1)];

        // The values are distinct multiples of 20, so Remove drops exactly the value that was
        // drawn.
        tmpBubbleYPos.Remove(yPos);
        return yPos;
    }

    public void ResetBonusBubble()
    {
        // Puts the bubble back at the position saved in Awake.
        bonus_bubble.localPosition = bonus_bubble_position;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // The options window opens when the app is paused, unless another window is already
        // visible.
        if (pauseStatus && !windowVisible)
        {
            optionsWindow.SetActive(true);
        }
    }

    void OnDisable()
    {
        // Stops shared SoundManager playback when this component is disabled.
        SoundManager.Instance.StopSounds();
    }
}
