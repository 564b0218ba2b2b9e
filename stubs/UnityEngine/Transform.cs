// Stand-in for the Unity engine: transforms with position and rotation (no scale), and the UI's
// RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get
            {
                return parentTransform;
            }
        }

        public int childCount
        {
            get
            {
                return children.Count;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get
            {
                return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            }
            set
            {
                localPosition = parentTransform is null ? value : parentTransform.rotation.Inverse() * (value - parentTransform.position);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            }
            set
            {
                localRotation = parentTransform is null ? value : parentTransform.rotation.Inverse() * value;
            }
        }

        public Vector3 forward
        {
            get
            {
                return rotation * Vector3.forward;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = null;
            if (!(newParent is null))
            {
                Attach(newParent);
            }
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        internal override Component Copy(GameObject owner)
        {
            Transform copy = (Transform)base.Copy(owner);
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        /// <summary>
        /// These are plain fields here that never move the transform, whereas in Unity
        /// anchoredPosition places the RectTransform relative to its anchors.
        /// </summary>
        public Vector2 anchoredPosition;
    }
}
