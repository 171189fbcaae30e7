using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Credits screen component
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class Credits : MonoBehaviour 
{
    private float _lastDragTime;
    private Vector3 startPosition;

    /// <summary>
    /// How fast will credits scroll (0 is not scroll)
    /// </summary>
    public float scrollSpeed = 1f;
    /// <summary>
    /// Scroleed directed
    /// </summary>
    public Vector2 scrollDirection = Vector2.down;
    /// <summary>
    /// Time before the scrolling begin
    /// </summary>
    public float delayAfterDrag = 1.5f;
    /// <summary>
    /// The range of velocity that can interrupt auto scrolling
    /// </summary>
    /// <value>The drag detection range.</value>
    public float dragDetectionRange = 10f;

    private bool _firstUpdate = true;
    private ScrollRect _scrollRect;

    /// <summary>
    /// Scrolling content
    /// </summary>
    public ScrollRect scrollRect
    {
        get
        {
            if (_scrollRect == null)
                _scrollRect = GetComponent<ScrollRect>();
            return _scrollRect;
        }
    }

    /// <summary>
    /// Init scroling
    /// </summary>
    void Awake()
    {
        // Places the last drag far enough in the past that auto scroll is eligible at once, e.g.
        // 1.5 gives -3.
        _lastDragTime = delayAfterDrag * -2;
        _firstUpdate = true;
        startPosition = scrollRect.content.localPosition;
    }

    void OnEnable()
    {
        // Each opening starts from the position captured in Awake.
        scrollRect.content.localPosition = startPosition;
    }

    /// <summary>
    /// Start scrolling
    /// </summary>
    void Update()
    {
        // Any motion faster than dragDetectionRange counts as a user drag and restarts the delay.
        if (scrollRect.velocity.magnitude > dragDetectionRange)
            _lastDragTime = Time.time;

        if (Time.time - _lastDragTime > delayAfterDrag)
        {
            // The first eligible frame is skipped once; the flag is only reset in Awake, not on
            // re-enable.
            if (_firstUpdate)
            {
                _firstUpdate = false;
                return;
            }

            Vector2 direciton = scrollDirection.normalized;
            // The step is scrollSpeed pixels per frame turned into normalized units, e.g. speed 1
            // on content 2000 high moves y by 0.0005. It is per frame, so speed follows frame
            // rate.
            Vector2 position = scrollRect.normalizedPosition +
                new Vector2(scrollSpeed / scrollRect.content.rect.width * direciton.x, scrollSpeed / scrollRect.content.rect.height * direciton.y);

            // Clamping stops the scroll at either end instead of overshooting.
            position.x = Mathf.Clamp01(position.x);
            position.y = Mathf.Clamp01(position.y);

            scrollRect.normalizedPosition = position;
        }
    }

    /// <summary>
    /// Return button. Close credits sceen
    /// </summary>
    public void BackToMenu()
    {
        gameObject.SetActive(false);
    }
}
