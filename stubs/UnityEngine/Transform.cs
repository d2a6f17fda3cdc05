// Stand-in for Unity's Transform and RectTransform: a child's position follows its parent's; its
// world angles (eulerAngles, rotation) are its parent's plus its own, which is exact for turns
// about one axis; the parents' rotation and scale don't move a child's position. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localEuler;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // Keeps the world position and angles, as Unity's parent setter does.
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position, worldAngles = eulerAngles;
            Detach();
            parentTransform = value;
            if (value != null) value.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = worldAngles;
            }
            Engine.ActivationChanged(gameObject, wasActive);
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        public Transform root { get { return parent == null ? this : parent.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return localEuler; }
            set { localEuler = Wrap(value); }
        }

        public Vector3 eulerAngles
        {
            get { return parent == null ? localEuler : Wrap(parent.eulerAngles + localEuler); }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

        public void LookAt(Transform target) { LookAt(target.position); }

        /// <summary>Turns (yaw and pitch) so that forward points at the target.</summary>
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        static Vector3 Wrap(Vector3 angles) { return new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)); }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
