// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, positions, scale, z spin).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, scale and z rotation in a parent/child tree. The world position is the parent's world
    /// position plus the parent's world scale times the local position (rotation only spins the object).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal float localAngle;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        float WorldAngle => parentTransform is null ? localAngle : parentTransform.WorldAngle + localAngle;

        public Quaternion rotation
        {
            get { return Quaternion.FromZ(WorldAngle); }
            set { localAngle = value.ZAngle - (parentTransform is null ? 0 : parentTransform.WorldAngle); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(WorldAngle, 360f)); }
            set { localAngle = value.z - (parentTransform is null ? 0 : parentTransform.WorldAngle); }
        }

        /// <summary>
        /// Unlike Unity, whose TransformPoint also applies the object's rotation, this stub only
        /// scales and offsets the point, so a rotated parent does not turn the positions of its
        /// children.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 d = point - position, s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        /// <summary>Turns the object about point; only an axis along z has an effect here.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Unity rotates about any axis; this stub ignores an axis with no z part, and
            // otherwise turns only in the xy plane by the angle signed by axis.z, ignoring the
            // axis's x and y.
            if (axis.z == 0) return;
            float a = angle * Math.Sign(axis.z);
            double rad = a * Math.PI / 180.0;
            Vector3 d = position - point;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            position = point + new Vector3(d.x * cos - d.y * sin, d.x * sin + d.y * cos, d.z);
            localAngle += a;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves under parent (null: a scene root); keeps world position, scale and spin when worldPositionStays.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; !(t is null); t = t.parentTransform)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make " + name + " a child of itself."); return; }
            if (ReferenceEquals(parent, parentTransform)) return;

            Vector3 worldPos = position, worldScale = lossyScale;
            float worldAngle = WorldAngle;
            List<GameObject> liveBefore = Engine.LiveSubtree(go);
            RootKind kind = go.Root.rootKind;

            if (parentTransform is null) Engine.RemoveRoot(go);
            else parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent is null) Engine.AddRoot(go, kind);
            else parent.children.Add(this);

            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : worldScale.x / ps.x, ps.y == 0 ? 0 : worldScale.y / ps.y, ps.z == 0 ? 0 : worldScale.z / ps.z);
                localAngle = worldAngle - (parent is null ? 0 : parent.WorldAngle);
            }
            Engine.HierarchyChanged(go, liveBefore);
        }

        List<Transform> Siblings => parentTransform is null ? null : parentTransform.children;

        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? Engine.RootsOf(go).IndexOf(go);

        public void SetSiblingIndex(int index)
        {
            if (Siblings is null)
            {
                List<GameObject> roots = Engine.RootsOf(go);
                roots.Remove(go);
                roots.Insert(Mathf.Clamp(index, 0, roots.Count), go);
                return;
            }
            Siblings.Remove(this);
            Siblings.Insert(Mathf.Clamp(index, 0, Siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>A descendant by name or by a path of names ("a/b").</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// A UI transform: anchoredPosition is the local x and y, the rect is sizeDelta around the pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// In Unity the rect also grows with the parent's size when the anchors are apart; this
        /// stub takes sizeDelta as the whole size.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
