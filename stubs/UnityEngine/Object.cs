// Stand-in of UnityEngine.Object: names, Destroy at the end of the frame, Instantiate, DontDestroyOnLoad,
// FindObjectOfType, and Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID()
        {
            // RuntimeHelpers.GetHashCode is not guaranteed to be unique, so two live objects can
            // share an instance ID here, unlike Unity's IDs.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_destroyed;
            bool yNull = (object)y == null || y.m_destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.m_destroyed;
        }

        // Destroy takes effect at the end of the frame (or t seconds later).
        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj == null) return;
            PlayerLoop.ScheduleDestroy(obj, Time.time + t);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if ((object)obj == null) return;
            PlayerLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            // This stub marks the root of whatever object it is given. Unity applies
            // DontDestroyOnLoad only to root objects, or components on them, and only warns for
            // any other object.
            if ((object)go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate<Object>(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate<Object>(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            if ((object)go == null && original is Component) go = ((Component)(Object)original).gameObject;
            if ((object)go == null) return (T)original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = go.CloneHierarchy(null, map);
            copy.name = go.name + "(Clone)";
            copy.RefreshActive();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        // Assets (materials, textures ...) are copied field by field.
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.name = name + "(Clone)";
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }

        // Active objects only, as Unity does.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in PlayerLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
