/*
 * Floats a tappable bonus bubble: enabling it picks a random bonus and sends it sideways with
 * random vertical drifts, while Update keeps it inside a vertical band. A tap fades it, passes
 * bonus type and position to Game, and deactivates it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BonusBubble : MonoBehaviour, IPointerClickHandler
{
    public BonusItem[] items;
    public Image bubble;
    private BonusItem randomItem;

    private Rigidbody2D rigid;
    private Game game;
    private RectTransform rectTrans;

    private bool isMoving = false;

    private float bottomLine = 0f;
    private float upperLine = 0f;
    private float bubbleTransparency = 0f;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        rectTrans = GetComponent<RectTransform>();
        game = GetComponentInParent<Game>();

        // The band comes from the parent's height: for 1000 units, bottomLine is 750 and upperLine
        // 250, so Update turns the bubble up below y = -750 and down above y = -250.
        float scale = game.transform.parent.GetComponent<RectTransform>().sizeDelta.y;
        bottomLine = scale * 0.75f;
        upperLine = scale * 0.25f;
        bubbleTransparency = bubble.color.a;
    }

    private void OnEnable()
    {
        GetRandomItem();
        rigid.gravityScale = 0f;
        float velocityX = Random.Range(1.5f, 3f);
        // The bubble heads toward the other side: one on the right (x > 0) moves left, otherwise
        // right, at a speed from 1.5 to 3.
        rigid.velocity = new Vector2((rectTrans.localPosition.x > 0f) ? -1 : 1, 0) * velocityX;
        isMoving = true;

        StartCoroutine(MoveBubble());
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        rigid.velocity = Vector2.zero;
        StartCoroutine(PerformProperAction());
    }

    private IEnumerator PerformProperAction()
    {
        SoundManager.Instance.PlayClip(Sounds.bonusBubble);
        yield return StartCoroutine(Functions.ChangeUIImageAlpha(bubble, bubble.color.a, 0f, 0.1f));
        game.PerformBubbleBonusAction(randomItem.bonusType, rectTrans.anchoredPosition);
        Disable();
    }

    public void SendBubble()
    {
        GetRandomItem();
        isMoving = true;
        float velocityX = Random.Range(1.5f, 3f);
        rigid.velocity = Vector2.right * velocityX;
        rigid.gravityScale = 1f;
    }

    private void GetRandomItem()
    {
        // The int overload of Random.Range excludes the upper bound, so any index of a non-empty
        // items array can be chosen; only the chosen item stays active.
        randomItem = items[Random.Range(0, items.Length)];

        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(items[i] == randomItem);
        }
    }

    private void Update()
    {
        if (isMoving)
        {
            if (rectTrans.anchoredPosition.y < -bottomLine)
            {
                rigid.velocity = new Vector2(rigid.velocity.x, Random.Range(0f, 2f));
            }
            if (rectTrans.anchoredPosition.y > -upperLine)
            {
                rigid.velocity = new Vector2(rigid.velocity.x, Random.Range(-2f, 0f));
            }
        }
    }

    private IEnumerator MoveBubble()
    {
        float yDirection = Random.Range(-2f, 2f);
        while (true)
        {
            rigid.velocity = new Vector2(rigid.velocity.x, yDirection);
            // The next vertical speed is picked opposite in sign to the current one, so the bubble
            // bobs up and down, changing every 1 to 2 seconds.
            yDirection = rigid.velocity.y < 0f ? Random.Range(0f, 2f) : Random.Range(-2f, 0f);
            float jumpTime = Random.Range(1f, 2f);
            yield return new WaitForSeconds(jumpTime);
        }
    }

    void OnBecameInvisible()
    {
        Debug.Log("invisible");
        Disable();
    }

    private void Disable()
    {
        rigid.gravityScale = 0f;
        rigid.velocity = Vector2.zero;
        isMoving = false;
        Color c = bubble.color;
        // Restores the alpha recorded in Awake, undoing the tap fade so the next activation starts
        // visible; deactivating the object also stops MoveBubble.
        c.a = bubbleTransparency;
        bubble.color = c;
        gameObject.SetActive(false);
    }
}
