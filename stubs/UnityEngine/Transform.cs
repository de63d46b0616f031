// Unity engine stand-in: the transform hierarchy, with world positions composed through the parents.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // As in Unity, a new parent keeps the world position and rotation.
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                if (gameObject.activeInHierarchy) gameObject.Awaken();
            }
        }

        internal Vector3 lossyScale
        {
            get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + mParent.rotation * Vector3.Scale(mParent.lossyScale, localPosition); }
            set
            {
                if (mParent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 v = Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
                Vector3 s = mParent.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here; Unity
            // throws a UnityException for a child index out of bounds.
            return children[index];
        }

        // A '/' path of child names below this transform; inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}
