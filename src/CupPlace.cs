using UnityEngine;

/// <summary>
/// Cup's place componenet (game object where cups are "heldin hand" )
/// </summary>
public class CupPlace : MonoBehaviour 
{
    /// <summary>
    /// Cup's size depends on how many cups are available and canvas' width.
    /// </summary>
    public CupSize cupSize;

    /// <summary>
    /// Scale of cup depends on how many cups are available and canvas' width. 
    /// Call this when canvas width is different then orignal size. 
    /// </summary>
    /// <param name="width"></param>
    /// <returns></returns>
    public float CupScale(float width)
    {
        float scaleValue = 0;

        // Scale is a fixed cup width over the given width, e.g. big cup at width 612 gives 0.5. An
        // unmatched size returns 0.
        switch (cupSize)
        {
            case CupSize.big:
                scaleValue = 306f / width;
                break;
            case CupSize.normal:
                scaleValue = 260f / width;
                break;
            case CupSize.small:
                scaleValue = 240f / width;
                break;
            case CupSize.tiny:
                scaleValue = 208f / width;
                break;
            default:
                break;
        }
        return scaleValue;
    }
}
