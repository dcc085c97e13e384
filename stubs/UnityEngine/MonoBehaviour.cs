// Stand-in of UnityEngine.MonoBehaviour: the base of the game's scripts. Its messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy ...) are found by name and run by the PlayerLoop;
// coroutines and Invoke are run there too.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public bool useGUILayout = true;

        internal override void OnLifecycle(string message)
        {
            PlayerLoop.CallMessage(this, message, null);
        }

        // Deactivating the object stops its coroutines, as in Unity.
        internal override void OnDeactivated()
        {
            StopAllCoroutines();
        }

        internal override Component CloneComponent(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneComponent(owner);
            copy.m_started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = PlayerLoop.FindMethod(GetType(), methodName, value);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            PlayerLoop.StartCoroutine(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutines(this, c => c.m_routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, c => c.m_methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return PlayerLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
