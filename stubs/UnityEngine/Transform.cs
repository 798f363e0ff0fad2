// Stand-in for Unity's engine: Transform and RectTransform as a hierarchy of local poses, with
// world positions for re-parenting. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Read-only here, while Unity's Transform.position can also be set.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation, while Unity's lossyScale also takes
        /// parent rotation into account.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        /// <summary>
        /// Private here, while Unity's TransformPoint is public.
        /// </summary>
        Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// By default the object keeps its world position, rotation and scale under the new parent.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (!worldPositionStays || newParent == null)
            {
                if (worldPositionStays) { localPosition = worldPosition; localRotation = worldRotation; localScale = worldScale; }
                return;
            }
            Vector3 parentScale = newParent.lossyScale;
            localPosition = Divide(Quaternion.Inverse(newParent.rotation) * (worldPosition - newParent.position), parentScale);
            localRotation = Quaternion.Inverse(newParent.rotation) * worldRotation;
            localScale = Divide(worldScale, parentScale);
        }

        static Vector3 Divide(Vector3 v, Vector3 by)
        {
            return new Vector3(by.x == 0 ? v.x : v.x / by.x, by.y == 0 ? v.y : v.y / by.y, by.z == 0 ? v.z : v.z / by.z);
        }

        /// <summary>
        /// Does nothing on a root object, whereas Unity also reorders root objects in the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(System.Math.Min(index, parentTransform.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Rect rect { get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }
}
