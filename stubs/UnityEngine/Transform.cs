// Stand-in for UnityEngine.Transform and RectTransform (Unity engine, not rebuilt): parent,
// children and sibling order; a child's position follows its parent's (translation only, since
// no renderer needs rotation or scale here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }

        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public void Rotate(float xAngle, float yAngle, float zAngle) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            bool was = m_GameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
            Engine.ParentChanged(m_GameObject, was);
        }

        /// <summary>
        /// Only direct children whose name matches exactly are found, while Unity also accepts a
        /// path such as "a/b".
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in m_Children)
                if (child.name == name) return child;
            return null;
        }

        /// <summary>
        /// A root object gives 0 here, while Unity reports its place among the scene's root
        /// objects; SetSiblingIndex below likewise does nothing for a root.
        /// </summary>
        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            var siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        // The size is the parent's anchored span plus sizeDelta, as Unity lays it out.
        public Rect rect
        {
            get
            {
                Vector2 parentSize = m_Parent is RectTransform p ? p.rect.size : Vector2.zero;
                var size = new Vector2(parentSize.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                                       parentSize.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>
        /// A null array or one shorter than four throws here, whereas Unity logs an error and
        /// returns.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position;
            fourCornersArray[0] = p + new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = p + new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = p + new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = p + new Vector3(r.xMax, r.yMin, 0f);
        }
    }
}
