// Stand-in for Unity's Transform and RectTransform: the hierarchy (parent, children in sibling
// order, Find by name or path) and local position, rotation, scale. Anchors sit at the parent's
// centre, so anchoredPosition is the local position's x and y.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField]
        Vector3 m_LocalPosition;
        [SerializeField]
        Vector3 m_LocalEulerAngles;
        [SerializeField]
        Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        /// <summary>
        /// Reads and writes the local angles, unlike Unity, where eulerAngles is the world rotation
        /// and differs from localEulerAngles once a parent is rotated.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Transform parent
        {
            get { return parentT; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = parentT != null ? parentT.children : null;
            if (list != null)
            {
                list.Remove(this);
                list.Add(this);
            }
            else if (Engine.roots.Remove(gameObject))
            {
                Engine.roots.Add(gameObject);
            }
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField]
        Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
