/*
 * Tells a short tap from a long press by timing the hold in Update. A release before delay seconds
 * calls Game.SlowMoClick when the button is interactable. Holding past delay pauses the game and
 * shows a description, which is hidden and unpaused on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoostButton : MonoBehaviour,
IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
{
    public float delay;
    public Text boost_value;
    public GameObject boosterDescription;
    public Text description;

    private bool isClicked;
    private bool isLongPress = false;
    private bool isShortPress = false;
    private float pressedTime = 0;
    private Game game;
    private Button button;

    private void Awake()
    {
        game = GetComponentInParent<Game>();
        button = GetComponent<Button>();
    }

    private void Start()
    {
        boosterDescription.SetActive(false);
    }

    private void ShowBoostDescription(string message)
    {
        // Text is set only when the panel opens, so a repeated call while it is open keeps the
        // first message.
        if (!boosterDescription.activeSelf)
        {
            boosterDescription.SetActive(true);
            description.text = message;
        }
    }

    private void Update()
    {
        if (isClicked)
        {
            pressedTime += Time.deltaTime;
            // With delay 0.5, a 0.3 s hold ends as a short press, while a 0.7 s hold becomes a
            // long press at 0.5 s, so its release only hides the description.
            if (pressedTime > delay && !isLongPress)
            {
                isLongPress = true;
                isShortPress = false;
                ShowBoostDescription();
            }
            else if (pressedTime > 0 && (pressedTime <= delay) && !isShortPress)
            {
                isShortPress = true;
            }
        }
        else
        {
            if (!isClicked && isLongPress)
            {
                HideBoostDescription();
                isLongPress = false;
            }
            else if (!isClicked && isShortPress)
            {
                // A release while the button is not interactable ends the press without slow motion.
                isShortPress = false;
                if (button.interactable)
                {
                    game.SlowMoClick();
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Every press starts from zero time and cleared flags, so the outcome depends on this hold
        // alone.
        pressedTime = 0;
        isClicked = true;
        isLongPress = false;
        isShortPress = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isClicked = false;
    }

    public void ShowBoostDescription()
    {
        game.PauseSounds(true);
        // With slow-motion boosts left the boost description is shown; with none the text points
        // to the shop.
        var msg = GameData.Instance.slowMoValue > 0 ? MultiLangauge.Instance.Get("BoostSlowMoDescription") : MultiLangauge.Instance.Get("BuyBoostInShop");
        ShowBoostDescription(msg);
        Functions.PauseGame();
    }

    public void HideBoostDescription()
    {
        // PauseGame toggles the pause state, so show and hide both call it; the two calls must
        // stay paired.
        Functions.PauseGame();
        game.PauseSounds(false);
        boosterDescription.SetActive(false);
    }
}
