// Stand-in for Unity's UnityEngine.Transform and RectTransform: position and scale in a parent hierarchy (no rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        private Vector3 local;
        private Vector3 scale = Vector3.one;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>World position: the parent's position plus the parent's world scale times localPosition.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + Multiply(parentTransform.LossyScale, local); }
            set { local = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.LossyScale); }
        }

        /// <summary>Setting it keeps the world position and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (ReferenceEquals(value, parentTransform))
                {
                    return;
                }
                Vector3 worldPosition = position;
                Vector3 worldScale = LossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                scale = value == null ? worldScale : Divide(worldScale, value.LossyScale);
                gameObject.RefreshTree();
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the List's ArgumentOutOfRangeException here, where
            // Unity throws a UnityException.
            return children[index];
        }

        /// <summary>The children as they are when the loop starts.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// Unity has this as the public lossyScale; here it is private.
        /// </summary>
        private Vector3 LossyScale
        {
            get { return parentTransform == null ? scale : Multiply(parentTransform.LossyScale, scale); }
        }

        internal override void ResetClone()
        {
            parentTransform = null;
            children = new List<Transform>();
        }

        // Takes the place of the object's old Transform (AddComponent<RectTransform>), with its parent and children.
        internal void TakeOver(Transform old)
        {
            local = old.local;
            scale = old.scale;
            parentTransform = old.parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
            children = old.children;
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            old.parentTransform = null;
            old.children = new List<Transform>();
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

    public class RectTransform : Transform
    {
        /// <summary>
        /// These only store values: unlike Unity, setting anchoredPosition, sizeDelta or offsetMin
        /// here moves and sizes nothing.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; }

        public Vector2 offsetMin { get; set; }
    }
}
