// Stand-in for Unity's Transform and RectTransform: the object tree, local and world position
// (world = parent's world position + local; no rotation or scale passed down for positions),
// rotation, scale, path lookup and the few helpers the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }

        public Vector3 position
        {
            // Only the parents' positions are added, so a parent's rotation and scale never move
            // or stretch a child here, unlike Unity, which applies the parent's full transform.
            get { return mParent is null ? mLocalPosition : mParent.position + mLocalPosition; }
            set { mLocalPosition = mParent is null ? value : value - mParent.position; }
        }

        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }

        public Quaternion rotation
        {
            get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Vector3 lossyScale { get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform root { get { return mParent is null ? this : mParent.root; } }
        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, mParent))
            {
                return;
            }
            Detach();
            Engine.sRoots.Remove(gameObject);
            Attach(p, worldPositionStays);
            if (p is null && gameObject.isInScene)
            {
                Engine.sRoots.Add(gameObject);
            }
            gameObject.RefreshTree();
        }

        // Direct children by name, "a/b" for deeper ones; inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.mChildren)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Rotate(Vector3 eulers) { mLocalRotation = mLocalRotation * Quaternion.Euler(eulers); }

        // Sets the parent without messages; the local values are kept unless the world ones should stay.
        internal void Attach(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            mParent = p;
            if (!(p is null))
            {
                p.mChildren.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        internal void Detach()
        {
            if (!(mParent is null))
            {
                mParent.mChildren.Remove(this);
                mParent = null;
            }
        }

        internal virtual void CopyTo(Transform t)
        {
            t.mLocalPosition = mLocalPosition;
            t.mLocalRotation = mLocalRotation;
            t.mLocalScale = mLocalScale;
        }

        // Puts a RectTransform in this transform's place in the tree and on the object.
        internal void ReplaceWith(Transform r)
        {
            CopyTo(r);
            r.mParent = mParent;
            r.mChildren = mChildren;
            foreach (Transform c in mChildren)
            {
                c.mParent = r;
            }
            if (!(mParent is null))
            {
                mParent.mChildren[mParent.mChildren.IndexOf(this)] = r;
            }
            GameObject go = gameObject;
            r.mGameObject = go;
            go.mComponents[go.mComponents.IndexOf(this)] = r;
            go.mTransform = r;
            mDestroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These three values are stored on their own and never change one another or the position,
        /// unlike Unity, where offsets, size and anchors are linked.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Always centred on the local origin and built from sizeDelta alone, unlike Unity, where
        /// rect depends on the pivot and, with stretched anchors, on the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }

        public Vector2 anchoredPosition
        {
            // These are the x and y of localPosition, unlike Unity, which measures
            // anchoredPosition from the anchors and pivot.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r)
            {
                r.offsetMin = offsetMin;
                r.offsetMax = offsetMax;
                r.sizeDelta = sizeDelta;
            }
        }
    }
}
