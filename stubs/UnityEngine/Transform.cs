// Stand-in of UnityEngine.Transform: the hierarchy (parent, children, sibling order, Find by path)
// and position, rotation and scale, local and in the world.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        protected Transform()
        {
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return (object)m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = lossyScale;
            if ((object)m_parent != null) m_parent.m_children.Remove(this);
            m_parent = null;
            // No check keeps the new parent from being this transform or one of its own children,
            // which Unity refuses.
            if ((object)parent != null) AttachTo(parent);
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                Vector3 parentScale = (object)m_parent == null ? Vector3.one : m_parent.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            gameObject.RefreshActive();
        }

        internal void AttachTo(Transform parent)
        {
            m_parent = parent;
            parent.m_children.Add(this);
        }

        internal void CopyTo(Transform copy)
        {
            copy.localPosition = localPosition;
            copy.localRotation = localRotation;
            copy.localScale = localScale;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; (object)t != null; t = t.m_parent)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public int GetSiblingIndex()
        {
            // A root gives 0 here, and SetSiblingIndex leaves a root where it is, whereas Unity
            // orders root transforms within their scene.
            return (object)m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)m_parent == null) return;
            List<Transform> siblings = m_parent.m_children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // A child by name or path "a/b/c"; inactive children are found too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform child in t.m_children)
                {
                    if (child.gameObject.name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if ((object)found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Vector3 position
        {
            get { return (object)m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return (object)m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
            return (object)m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)m_parent == null ? position : m_parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
