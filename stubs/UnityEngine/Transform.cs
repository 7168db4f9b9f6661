// Stands in for Unity's Transform, RectTransform and RectTransformUtility: the hierarchy, with positions, rotations and sizes as plain stored values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        #region Hierarchy

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t._parent != null)
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, _parent))
            {
                return;
            }
            for (var t = newParent; t != null; t = t._parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: " + name + " can't be its own ancestor.");
                    return;
                }
            }
            var worldPosition = position;
            var worldRotation = rotation;
            var oldRoot = root.gameObject;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else if (newParent != null)
            {
                World.Unroot(gameObject);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
            }
            else
            {
                gameObject._kind = oldRoot._kind;
                World.Reroot(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            World.Refresh(gameObject);
        }

        public int GetSiblingIndex()
        {
            return _parent != null ? _parent._children.IndexOf(this) : World.RootIndex(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                World.SetRootIndex(gameObject, index);
                return;
            }
            var list = _parent._children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        #endregion

        #region Placement

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            // World position here ignores every parent's scale, unlike Unity: a child at local
            // (1,0,0) under an unrotated parent scaled by 2 ends up (1,0,0) from the parent here,
            // where Unity would put it (2,0,0) away.
            get { return _parent != null ? _parent.position + _parent.rotation * _localPosition : _localPosition; }
            set { _localPosition = _parent != null ? Quaternion.Inverse(_parent.rotation) * (value - _parent.position) : value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Quaternion rotation
        {
            get { return _parent != null ? _parent.rotation * _localRotation : _localRotation; }
            set { _localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        #endregion
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // This is always the x and y of localPosition, whatever the anchors, unlike Unity,
            // where it is measured from the anchor reference point inside the parent's rectangle.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        // The pivot is the middle (the game moves no pivot).
        public Rect rect
        {
            // The size is sizeDelta alone, unlike Unity, where anchors set apart add that share of
            // the parent's size.
            get { return new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }

    public static class RectTransformUtility
    {
        // No screen here: a screen point is a world point on the rectangle's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect != null ? rect.position.z : 0f);
            return rect != null;
        }
    }
}
