// Stand-in for the Unity engine: Rigidbody2D (velocity, gravity, OnBecameInvisible), Collider2D and BoxCollider2D.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    /// <summary>
    /// Each frame moves its object's world position by velocity (gravity adds to velocity), and sends
    /// OnBecameInvisible once when the object's rect stops overlapping its root canvas's rect.
    /// </summary>
    public class Rigidbody2D : Component
    {
        bool? visible;

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;

        internal void Step()
        {
            float dt = Time.deltaTime;
            if (dt > 0)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                transform.position += (Vector3)(velocity * dt);
            }
            bool? now = OverlapsScreen();
            bool wasVisible = visible == true;
            visible = now;
            if (wasVisible && now == false)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) Engine.Send(c, "OnBecameInvisible");
        }

        /// <summary>Whether the object's rect (root-canvas space) overlaps the root canvas's rect; null without a canvas.</summary>
        bool? OverlapsScreen()
        {
            Transform canvas = RectTransformUtility.RootCanvas(transform);
            if (!(canvas is RectTransform screen) || ReferenceEquals(canvas, transform)) return null;
            Vector2 a, b;
            if (transform is RectTransform rt)
            {
                a = RectTransformUtility.ToScreen(rt, rt.TransformPoint(rt.rect.min));
                b = RectTransformUtility.ToScreen(rt, rt.TransformPoint(rt.rect.max));
            }
            else a = b = RectTransformUtility.ToScreen(transform, transform.position);
            Rect r = screen.rect;
            return Mathf.Max(a.x, b.x) >= r.xMin && Mathf.Min(a.x, b.x) <= r.xMax && Mathf.Max(a.y, b.y) >= r.yMin && Mathf.Min(a.y, b.y) <= r.yMax;
        }

        internal override void OnEngineDeactivate() => visible = null;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>Whether the world point lies inside the collider (false when disabled or inactive).</summary>
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }

        /// <summary>The box is centred at the world position plus offset, both scaled by lossyScale.</summary>
        public override bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            Vector2 scale = transform.lossyScale;
            Vector2 centre = (Vector2)transform.position + Vector2.Scale(offset, scale);
            Vector2 half = Vector2.Scale(size, scale) / 2f;
            return Mathf.Abs(point.x - centre.x) <= Mathf.Abs(half.x) && Mathf.Abs(point.y - centre.y) <= Mathf.Abs(half.y);
        }
    }
}
