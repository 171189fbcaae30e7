using UnityEngine;

/// <summary>
/// Cup's holder component
/// </summary>
public class CupHolder : MonoBehaviour 
{
    /// <summary>
    /// Original parent of this cup holder
    /// </summary>
    private Transform cupParent;

    /// <summary>
    /// Sets original parent for cup holder
    /// </summary>
    /// <param name="parent"></param>
    public void SetParenthood(Transform parent)
    {
        cupParent = parent; 
    }

    /// <summary>
    /// Set cup holder as child of cup
    /// </summary>
    public void ReparentCupHolder()
    {
        // Reparent first: while under frontItems, GetComponentInParent would not find the Cup.
        // SetParenthood must have been called before.
        transform.SetParent(cupParent);
        StartCoroutine(transform.GetComponentInParent<Cup>().AfterExplosionShake());
    }
}
