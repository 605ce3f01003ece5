// Stand-in for Unity's UnityEngine.Transform and RectTransform: place, scale and the parent/child tree (no rotation).
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        private Vector3 _localScale = new Vector3(1f, 1f, 1f);

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        /// <summary>
        /// Unlike Unity's Transform, localScale has no setter here; it changes only through
        /// SetParent or CopyLocal.
        /// </summary>
        public Vector3 localScale => _localScale;

        /// <summary>World position: the parent's position plus the local one scaled by the parent's world scale.</summary>
        public Vector3 position
        {
            get
            {
                if (_parent == null)
                {
                    return _localPosition;
                }
                return _parent.position + Multiply(_parent.lossyScale, _localPosition);
            }
            set
            {
                _localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale);
            }
        }

        /// <summary>
        /// This is internal here, while Unity's lossyScale is public; with no rotation it is just
        /// the product of the local scales up the tree.
        /// </summary>
        internal Vector3 lossyScale => _parent == null ? _localScale : Multiply(_parent.lossyScale, _localScale);

        /// <summary>
        /// This is read-only here, while Unity's parent can also be set; this stub re-parents only
        /// through SetParent or Link.
        /// </summary>
        public Transform parent => _parent;

        /// <summary>`screen` shows where an object was moved to (its local position, when not zero).</summary>
        protected internal override string Describe()
        {
            if (_localPosition.x == 0f && _localPosition.y == 0f && _localPosition.z == 0f)
            {
                return null;
            }
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "pos ({0:0.##}, {1:0.##})", _localPosition.x, _localPosition.y);
        }

        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Moves this under the new parent (null: a root) keeping its world position and scale.</summary>
        public void SetParent(Transform parent)
        {
            if (parent == _parent)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t._parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + go.name + " a child of its own descendant.");
                    return;
                }
            }
            Vector3 world = position;
            Vector3 worldScale = lossyScale;
            string scene = go.Scene;
            Link(parent);
            if (parent == null)
            {
                go.sceneName = scene;
            }
            position = world;
            _localScale = _parent == null ? worldScale : Divide(worldScale, _parent.lossyScale);
            Lifecycle.RefreshTree(go);
        }

        /// <summary>Puts this under the parent as its last child, keeping local values.</summary>
        internal void Link(Transform parent)
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        internal virtual void CopyLocal(Transform from)
        {
            _localPosition = from._localPosition;
            _localScale = from._localScale;
        }

        private static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    /// <summary>A UI transform: a size around its position (pivot in the centre).</summary>
    public class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Rect rect => new Rect(_sizeDelta.x, _sizeDelta.y);

        /// <summary>Bottom-left, top-left, top-right, bottom-right in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Vector3 p = position;
            Vector3 scale = lossyScale;
            float w = _sizeDelta.x / 2f * scale.x;
            float h = _sizeDelta.y / 2f * scale.y;
            fourCornersArray[0] = new Vector3(p.x - w, p.y - h, p.z);
            fourCornersArray[1] = new Vector3(p.x - w, p.y + h, p.z);
            fourCornersArray[2] = new Vector3(p.x + w, p.y + h, p.z);
            fourCornersArray[3] = new Vector3(p.x + w, p.y - h, p.z);
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform rt)
            {
                _sizeDelta = rt._sizeDelta;
            }
        }
    }
}
