// Stand-in of UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject; a Behaviour
// can be enabled, and gets Awake/OnEnable/OnDisable as its object and its flag change.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            m_gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            m_gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            m_gameObject.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            m_gameObject.BroadcastMessage(methodName, parameter);
        }

        // A field-by-field copy on another object, without the state of the frame loop.
        internal virtual Component CloneComponent(GameObject owner)
        {
            // MemberwiseClone copies every field, private and unserialized ones included, and
            // shares any object a field refers to. Unity's Instantiate copies only serialized
            // fields, and gives serialized plain classes and lists their own copies.
            Component copy = (Component)MemberwiseClone();
            copy.m_gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_live;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Refresh();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_live; }
        }

        // Awake once the object is first active, then OnEnable/OnDisable as enabled && activeInHierarchy changes.
        internal void Refresh()
        {
            if (m_destroyed) return;
            bool active = m_gameObject.activeInHierarchy;
            if (active && !m_awoken)
            {
                m_awoken = true;
                OnLifecycle("Awake");
                if (m_destroyed || !m_gameObject.activeInHierarchy) return;
            }
            bool live = m_enabled && m_gameObject.activeInHierarchy;
            if (live == m_live) return;
            m_live = live;
            OnLifecycle(live ? "OnEnable" : "OnDisable");
            if (!live && !m_gameObject.activeInHierarchy) OnDeactivated();
        }

        internal virtual void OnLifecycle(string message)
        {
        }

        internal virtual void OnDeactivated()
        {
        }

        internal override Component CloneComponent(GameObject owner)
        {
            Behaviour copy = (Behaviour)base.CloneComponent(owner);
            copy.m_awoken = false;
            copy.m_live = false;
            return copy;
        }
    }
}
