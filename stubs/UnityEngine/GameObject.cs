// Stand-in of UnityEngine.GameObject: components, hierarchy (through its Transform), names, tags,
// active flags, Find by name or path, tags, SendMessage/BroadcastMessage by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_dontDestroyOnLoad;
        Transform m_transform;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, where setting a tag that is not
        /// defined in the Tag Manager throws.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform))
        {
            PlayerLoop.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name, typeof(Transform))
        {
            PlayerLoop.Register(this);
            foreach (Type t in components)
                AddComponent(t);
        }

        // Builds the object with its Transform only; the public constructors register it.
        GameObject(string name, Type transformType)
        {
            this.name = name;
            m_transform = (Transform)Activator.CreateInstance(transformType, true);
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                Transform parent = m_transform.parent;
                return (object)parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            RefreshActive();
        }

        // Runs Awake/OnEnable/OnDisable on this object and its children as their state now asks.
        internal void RefreshActive()
        {
            foreach (Component c in m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null) b.Refresh();
            }
            foreach (Transform child in m_transform.m_children.ToArray())
                child.gameObject.RefreshActive();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // RequireComponent and DisallowMultipleComponent attributes are not checked here:
            // required components are not added and duplicates are allowed, unlike Unity.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Behaviour b = c as Behaviour;
            if ((object)b != null) b.Refresh();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T && !c.m_destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (c.GetType().Name == type && !c.m_destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
                if (c is T && !c.m_destroyed) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in m_transform.m_children)
                child.gameObject.CollectInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; (object)t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Finds an active object by name, or by a path "a/b/c" ("/a/..." starts at a root object).
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool fromRoot = name.StartsWith("/");
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in PlayerLoop.AllGameObjects())
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (fromRoot && (object)go.transform.parent != null) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.AllGameObjects())
                if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // Every primitive gets a BoxCollider and no mesh in this stub, unlike Unity. There,
            // for example, a Sphere gets a SphereCollider, a Capsule a CapsuleCollider and a Plane
            // or Quad a MeshCollider.
            go.AddComponent<BoxCollider>();
            return go;
        }

        // Calls the method on every MonoBehaviour of this object (non-public ones too, as Unity does).
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.m_destroyed && PlayerLoop.CallMessage(mb, methodName, value))
                    received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // Each object is sent the message with DontRequireReceiver, so a broadcast never logs
            // a missing receiver here. Unity logs an error when options is RequireReceiver and no
            // object in the hierarchy has the method.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in m_transform.m_children.ToArray())
                child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // Copies this object, its components and its children; references inside the copied
        // hierarchy are pointed at the copies. Awake/OnEnable run later, on RefreshActive.
        internal GameObject CloneHierarchy(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name, m_transform.GetType());
            PlayerLoop.Register(copy);
            copy.tag = tag;
            copy.layer = layer;
            copy.m_activeSelf = m_activeSelf;
            map[this] = copy;
            map[m_transform] = copy.m_transform;
            m_transform.CopyTo(copy.m_transform);
            if ((object)parent != null) copy.m_transform.AttachTo(parent);
            foreach (Component c in m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = c.CloneComponent(copy);
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in m_transform.m_children)
                child.gameObject.CloneHierarchy(copy.m_transform, map);
            if ((object)parent == null)
                PlayerLoop.RemapReferences(map);
            return copy;
        }

        internal override Object CloneAsset()
        {
            return Instantiate(this);
        }
    }
}
