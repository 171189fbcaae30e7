using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Cup component. Holding cup moving animation. 
/// </summary>
public class Cup : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// Cup-type
    /// </summary>
    public SpritesReferences.CupType cupType;

    /// <summary>
    /// Cup's button
    /// </summary>
    private Button button;
    /// <summary>
    /// Game object
    /// </summary>
    private Game game;
    /// <summary>
    /// Collider of cup
    /// </summary>
    private Collider2D cupCollider;
    private RectTransform rectTrans;
    private RectTransform holderCupRectTrans;
    /// <summary>
    /// Animator component of cut holder
    /// </summary>
    private Animator anim;
    /// <summary>
    /// Animator component of this cup
    /// </summary>
    private Animator cupAnim;
    private Transform startParent;
    private int startIndex;
    private CupHolder cupHolder;
    private Vector2 explosionPos;
    
	void Awake () 
    {       
        anim = GetComponent<Animator>();
        // Both animators stay off until ShakeCup or ShakeExplosion enables them.
        anim.enabled = false;
        cupHolder = GetComponentInChildren<CupHolder>();
        holderCupRectTrans = cupHolder.GetComponent<RectTransform>();
        game = FindObjectOfType<Game>();
        cupCollider = GetComponentInChildren<Collider2D>();
        button = GetComponentInChildren<Button>();
        if (button != null)
        {
            cupAnim = button.GetComponent<Animator>();
            cupAnim.enabled = false;
            rectTrans = button.GetComponent<RectTransform>();
        }
	
	}

    /// <summary>
    /// Add listener if this cup is a Cup (if cup is vegan there is no button)
    /// </summary>
    void Start()
    {
        if (button == null)
        {
            return;
        }
        button.onClick.AddListener(() => ClickOnCup());
    }

    /// <summary>
    /// Rect transform of a cup
    /// </summary>
    public RectTransform CupRectTrans
    {
        get
        {
            return rectTrans;
        }
    }

    /// <summary>
    /// First part of explosion - going up before explosion.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShakeExplosion()
    {
        // save position of a cup holder childer - when holder is animating up, hide it, so we saving position
        // after reparenting holder childer (item) we can't call HideShowItem - 
        // need position of a cup and parent of a cup for hiding it correctly
        explosionPos = holderCupRectTrans.anchoredPosition;

        // The holder's home parent is recorded before it moves to frontItems, so ReparentCupHolder
        // can put it back.
        startParent = transform;
        cupHolder.SetParenthood(startParent);        
        cupHolder.transform.SetParent(game.frontItems.transform);
        Item cupItem = transform.parent.GetComponentInChildren<Item>();
        if (cupItem != null)
        {
            game.HideShowItem(cupItem.transform as RectTransform, true);
        }
        // Lifts the cup to y 250 over 0.1 s before starting the explosion trigger.
        yield return StartCoroutine(Functions.MoveUIObjectInRealTime(rectTrans, rectTrans.anchoredPosition, new Vector2(0, 250), 0.1f));             
        cupAnim.enabled = true;
        cupAnim.SetTrigger("dingling");
    }

    /// <summary>
    /// After explosion anim - going back
    /// </summary>
    /// <returns></returns>
    public IEnumerator AfterExplosionShake()
    {
        // Restores the holder position saved before it was moved to frontItems.
        holderCupRectTrans.anchoredPosition = explosionPos;
         yield return StartCoroutine(Functions.MoveUIObjectInRealTime(rectTrans, rectTrans.anchoredPosition, Vector2.zero, 0.1f)); 
        
        Item cupItem = transform.parent.GetComponentInChildren<Item>();
        if (cupItem != null)
        {
            game.HideShowItem(cupItem.transform as RectTransform, false);
        }      

        // Time scale is set back to 1 here regardless of its earlier value.
        Time.timeScale = 1;                
    }

    /// <summary>
    /// Use mouse position that overlaps cup's collider to trigger it's event
    /// </summary>
    /// <param name="screenPosition"></param>
    /// <param name="raycastEventCamera"></param>
    /// <returns></returns>
    public bool IsRaycastLocationValid(Vector2 screenPosition, Camera raycastEventCamera)
    {
        if (cupCollider == null)
        {
            return false;
        }

        Vector3 globalMousePos = Vector3.zero;
        // A point that cannot be projected onto the cup's plane rejects the click; otherwise only
        // points inside the collider shape count, not the whole rect.
        bool valid = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTrans, screenPosition, raycastEventCamera, out globalMousePos);
        if (valid)
        {
            valid = cupCollider.OverlapPoint(globalMousePos);
        }
        return valid;            
    }

    /// <summary>
    /// Invoked by click on cup's button;
    /// </summary>
    public void ClickOnCup()
    {
        // The cup's parent slot is passed, not the cup itself.
        StartCoroutine(game.Click(transform.parent as RectTransform));
    }

    /// <summary>
    /// Plays shake animation and waits until it has finished.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShakeCup()
    {
        anim.enabled = true;     
        anim.SetTrigger("shakeIt");
        // First wait until the trigger has taken effect; without it the next loop could exit
        // before the shake starts.
        while (anim.IsInTransition(0) || !anim.GetCurrentAnimatorStateInfo(0).IsTag("shake"))
        {
            yield return null;
        }
        // Then wait until the animator leaves the shake-tagged state.
        while (anim.GetCurrentAnimatorStateInfo(0).IsTag("shake"))
        {
            yield return null;
        }
    }


}
