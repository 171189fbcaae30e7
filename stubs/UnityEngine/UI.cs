// Stand-in for the Unity engine: UI components (Image, Text, Button, Slider, ScrollRect, ...), Canvas, CanvasGroup, RectTransformUtility.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        /// <summary>Layout is not computed here, so this has nothing to do.</summary>
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        /// <summary>When false, Selectables below it are not interactable and taps below it are refused.</summary>
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Camera : Behaviour { }

    /// <summary>A screen point is a point in the root canvas's local space (the top-most ancestor with a Canvas).</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Transform canvas = RootCanvas(rect);
            worldPoint = canvas is null ? (Vector3)screenPoint : canvas.TransformPoint(screenPoint);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        internal static Transform RootCanvas(Transform t)
        {
            Transform found = null;
            for (; !(t is null); t = t.parentTransform)
                if (!(t.go.GetComponent<Canvas>() is null)) found = t;
            return found;
        }

        internal static Vector2 ToScreen(Transform any, Vector3 world)
        {
            Transform canvas = RootCanvas(any);
            return canvas is null ? (Vector2)world : (Vector2)canvas.InverseTransformPoint(world);
        }

        /// <summary>The screen point of the centre of the object's rect (its position when not a UI object).</summary>
        internal static Vector2 ScreenPointOfCentre(Transform t) =>
            ToScreen(t, t is RectTransform rt ? rt.TransformPoint(rt.rect.center) : t.position);
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite { get; set; }
        public Type type { get; set; }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>interactable, and no enabled CanvasGroup on it or above it has interactable off.</summary>
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; !(t is null); t = t.parentTransform)
                foreach (Component c in t.go.components)
                    if (c is CanvasGroup group && group.enabled && !group.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float min, max = 1f, current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }

        /// <summary>Clamped to minValue..maxValue; onValueChanged fires whenever it changes, also from code.</summary>
        public float value { get { return current; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (current == v) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        /// <summary>The visible area; the ScrollRect's own rect when not set.</summary>
        public RectTransform viewport { get; set; }
        public Vector2 velocity { get; set; }

        RectTransform View => viewport ? viewport : (RectTransform)transform;

        /// <summary>0..1 per axis: where the view lies along the content (0 at its left/bottom edge).</summary>
        public Vector2 normalizedPosition
        {
            get
            {
                Bounds(out Rect view, out Rect box);
                var result = Vector2.zero;
                for (int axis = 0; axis < 2; axis++)
                {
                    float hidden = box.size[axis] - view.size[axis];
                    result[axis] = hidden > 0.0001f ? (view.min[axis] - box.min[axis]) / hidden : (view.min[axis] > box.min[axis] ? 1 : 0);
                }
                return result;
            }
            set
            {
                Bounds(out Rect view, out Rect box);
                Vector2 shift = Vector2.zero;
                for (int axis = 0; axis < 2; axis++)
                    shift[axis] = view.min[axis] - value[axis] * (box.size[axis] - view.size[axis]) - box.min[axis];
                Vector3 world = Vector3.Scale(View.lossyScale, shift);
                Vector3 scale = content.parentTransform is null ? Vector3.one : content.parentTransform.lossyScale;
                content.localPosition += new Vector3(scale.x == 0 ? 0 : world.x / scale.x, scale.y == 0 ? 0 : world.y / scale.y, 0);
            }
        }

        /// <summary>The view's rect and the content's rect, both in the view's local space.</summary>
        void Bounds(out Rect view, out Rect box)
        {
            RectTransform v = View;
            view = v.rect;
            Rect r = content.rect;
            Vector2 a = v.InverseTransformPoint(content.TransformPoint(r.min));
            Vector2 b = v.InverseTransformPoint(content.TransformPoint(r.max));
            box = new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    /// <summary>Holds the grid's padding; children are placed by whoever builds them (no layout pass).</summary>
    public class GridLayoutGroup : LayoutGroup { }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}
