#region

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


#endregion

/// <summary>
/// adds a place where a UI button can NOT react
/// </summary>
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class ButtonMask : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// sprite used for masking
    /// </summary>
    private Image _image;

    /// <summary>
    /// sprite used for masking
    /// </summary>
    private Sprite _sprite;

    private void Start()
    {
        _image = GetComponent<Image>();
    }

    /// <summary>
    /// needed to respond to masked area
    /// </summary>
    /// <param name="sp"></param>
    /// <param name="eventCamera"></param>
    /// <returns></returns>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // The sprite is read again on every raycast, so changing the Image sprite takes effect
        // right away.
        _sprite = _image.sprite;

        //calculate transparent pixel and reaction or not
        var rectTrans = (RectTransform)transform;
        Vector2 lp;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, sp,
            eventCamera, out lp);
        // The local point is measured from the rect's pivot; adding pivot times size moves it to
        // the bottom-left corner. For example, with pivot 0.5 and width 200, -100 becomes 0.
        var lpx = lp.x + rectTrans.pivot.x*rectTrans.rect.width;
        //for mask's pivot is 0.5 rather than 0
        var lpy = lp.y + rectTrans.pivot.y*rectTrans.rect.height;

        //where is local point in scaled image(but bigger than sprite size)
        var lp2 = new Vector2(lpx, lpy);

        //get position between sprite and scaled bigger sprite
        var tr = _sprite.textureRect;
        var rt = rectTrans.rect;
        int x = 0, y = 0;
        switch (_image.type)
        {
            case Image.Type.Simple:
            default:
                // For Simple and any other type, the rect is mapped proportionally onto the
                // sprite's texture region.
                x = Mathf.FloorToInt(tr.x + tr.width*lp2.x/rt.width);
                y = Mathf.FloorToInt(tr.y + tr.height*lp2.y/rt.height);
                break;
            case Image.Type.Sliced:
                var borders = _sprite.border;
                // For Sliced images, the borders map one to one in pixels, and only the center
                // band is stretched proportionally.
                if (lp2.x < borders.x)
                {
                    x = Mathf.FloorToInt(tr.x + lp2.x);
                }
                else if (lp2.x > rt.width - borders.z)
                {
                    x = Mathf.FloorToInt(tr.x + tr.width - (rt.width - lp2.x));
                }
                else
                {
                    x =
                        Mathf.FloorToInt(tr.x + borders.x + (lp2.x - borders.x)/(rt.width - borders.x - borders.z)*
                                         (tr.width - borders.x - borders.z));
                }

                if (lp2.y < borders.y)
                {
                    y = Mathf.FloorToInt(tr.y + lp2.y);
                }
                else if (lp2.y > rt.height - borders.w)
                {
                    y = Mathf.FloorToInt(tr.y + tr.height - (rt.height - lp2.y));
                }
                else
                {
                    y =
                        Mathf.FloorToInt(tr.y + borders.y +
                                         (lp2.y - borders.y)/(rt.height - borders.y - borders.w)*
                                         (tr.height - borders.y - borders.w));
                }

                break;
        }

        try
        {
            // GetPixel throws unless the texture is readable. Only pixels with alpha above zero
            // accept the click.
            var color = _sprite.texture.GetPixel(x, y);
            return color.a > 0;
        }
        catch
        {
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            // After a failure the component removes itself, so the button reacts across its whole
            // rect again.
            Destroy(this);
        }
        return false;
    }
}
