// Stand-in of Unity's player loop: the frame loop that the Unity player runs between the scripts.
//
// Entry points (for stubs/Player and tests):
//   PlayerLoop.RunFrame(float deltaTime)  advances one frame: Time, then coroutines waiting for
//       WaitForFixedUpdate, Start of scripts not started yet, Update, Invoke/InvokeRepeating that are
//       due, coroutines (yield null, WaitForSeconds, WWW, AsyncOperation, nested ones), LateUpdate,
//       coroutines waiting for WaitForEndOfFrame, Destroy calls that are due, a level asked for by
//       Application.LoadLevel, and OnApplicationQuit once Application.Quit() was called.
//   PlayerLoop.LevelLoaded  (index, name) after Application.LoadLevel has destroyed the objects of the
//       old level (all but DontDestroyOnLoad ones): the Player builds the new level's objects here.
//       Index is -1 when the level was asked for by name, name is null when asked for by index.
//   Application.persistentDataPath (settable) holds the PlayerPrefs file; Application.quitRequested
//       tells that the game called Application.Quit().
// An exception thrown by a script's callback is logged with Debug.LogException and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static event Action<int, string> LevelLoaded;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static AsyncOperation s_levelLoad;
        static int s_levelIndex;
        static string s_levelName;
        static bool s_quitSent;

        class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float time;
            internal float repeatRate;
        }

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            // No FixedUpdate message or physics step runs in this loop. WaitForFixedUpdate
            // coroutines resume once per frame here, whereas Unity resumes them after each fixed
            // step, which can happen zero or several times a frame.
            ResumeCoroutines(typeof(WaitForFixedUpdate));
            foreach (MonoBehaviour mb in Scripts())
                if (mb.m_live && !mb.m_started) CallStart(mb);
            foreach (MonoBehaviour mb in Scripts())
            {
                if (!mb.m_live) continue;
                if (!mb.m_started) CallStart(mb);
                if (mb.m_live) CallMessage(mb, "Update", null);
            }
            RunInvokes();
            ResumeCoroutines(null);
            foreach (MonoBehaviour mb in Scripts())
                if (mb.m_live && mb.m_started) CallMessage(mb, "LateUpdate", null);
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            RunDestroys();
            if (s_levelLoad != null) LoadLevelNow();
            if (Application.quitRequested && !s_quitSent)
            {
                s_quitSent = true;
                foreach (MonoBehaviour mb in Scripts())
                    CallMessage(mb, "OnApplicationQuit", null);
            }
        }

        static void CallStart(MonoBehaviour mb)
        {
            mb.m_started = true;
            CallMessage(mb, "Start", null);
        }

        // The scripts of every object, in the order the objects were made.
        static List<MonoBehaviour> Scripts()
        {
            // The order in which objects were made fixes the order of Start, Update and LateUpdate
            // calls here. Unity promises no order between scripts unless a script execution order
            // is set.
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in AllGameObjects())
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour && !c.m_destroyed) scripts.Add((MonoBehaviour)c);
            return scripts;
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static GameObject[] AllGameObjects()
        {
            return s_objects.ToArray();
        }

        // Finds an instance method by name on the type or its bases (non-public too), with no parameter
        // or with one that takes the value.
        internal static MethodInfo FindMethod(Type type, string methodName, object value)
        {
            (Type, string, Type) key = (type, methodName, value == null ? null : value.GetType());
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        found = m;
                        if (value != null) break;
                    }
                    else if (ps.Length == 0 && (found == null || value == null))
                    {
                        found = m;
                        if (value == null) break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        // Calls a message on a script; false when it has no such method. A method returning an
        // IEnumerator is started as a coroutine, as Unity does for Start.
        internal static bool CallMessage(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo method = FindMethod(mb.GetType(), methodName, value);
            if (method == null) return false;
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new object[] { value });
                // Here any message method that returns IEnumerator is started as a coroutine,
                // Update and LateUpdate included. Unity allows this only for some messages, such
                // as Start, and rejects an Update coroutine.
                if (result is IEnumerator && method.ReturnType == typeof(IEnumerator)) mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void StartCoroutine(Coroutine coroutine)
        {
            s_coroutines.Add(coroutine);
            Step(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (ReferenceEquals(c.m_owner, owner) && match(c)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_coroutines.Remove(c);
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine c)
        {
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_done) return;
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) Finish(c);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is Coroutine && ((Coroutine)y).m_done) continue;
                c.m_waitFor = y;
                c.m_waitFrame = Time.frameCount;
                if (y is WaitForSeconds) c.m_resumeTime = Time.time + ((WaitForSeconds)y).m_seconds;
                return;
            }
        }

        // phase: typeof(WaitForFixedUpdate), typeof(WaitForEndOfFrame), or null for the rest.
        static void ResumeCoroutines(Type phase)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                object w = c.m_waitFor;
                bool ready;
                if (w is WaitForFixedUpdate || w is WaitForEndOfFrame)
                    ready = w.GetType() == phase && (phase == typeof(WaitForEndOfFrame) || Time.frameCount > c.m_waitFrame);
                else if (phase != null)
                    ready = false;
                else if (w is WaitForSeconds)
                    ready = Time.frameCount > c.m_waitFrame && Time.time >= c.m_resumeTime;
                else if (w is Coroutine)
                    ready = ((Coroutine)w).m_done;
                else if (w is WWW)
                    ready = ((WWW)w).isDone;
                else if (w is AsyncOperation)
                    ready = ((AsyncOperation)w).isDone;
                else
                    ready = Time.frameCount > c.m_waitFrame;
                if (!ready) continue;
                c.m_waitFor = null;
                Step(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            s_invokes.Add(new Invocation { owner = owner, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            s_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return s_invokes.Exists(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(i) || Time.time < i.time) continue;
                if (!i.owner)
                {
                    s_invokes.Remove(i);
                    continue;
                }
                if (i.repeatRate < 0f) s_invokes.Remove(i);
                else i.time += Math.Max(i.repeatRate, Time.deltaTime);
                if (!CallMessage(i.owner, i.methodName, null))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
            }
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        static void RunDestroys()
        {
            while (true)
            {
                KeyValuePair<Object, float> due = s_destroys.Find(d => d.Value <= Time.time);
                if ((object)due.Key == null) return;
                s_destroys.Remove(due);
                DestroyNow(due.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                DestroyTree(go);
                if ((object)go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform child in go.transform.m_children.ToArray())
                DestroyTree(child.gameObject);
            s_objects.Remove(go);
            go.transform.m_destroyed = true;
            go.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                if (mb.m_live)
                {
                    mb.m_live = false;
                    CallMessage(mb, "OnDisable", null);
                }
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
                if (mb.m_awoken) CallMessage(mb, "OnDestroy", null);
            }
            c.gameObject.m_components.Remove(c);
            c.m_destroyed = true;
        }

        // Points the fields of the copied components that hold an object of the original hierarchy
        // (or an array of such) at its copy.
        internal static void RemapReferences(Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Object copy in new List<Object>(map.Values))
            {
                if (!(copy is Component) || copy is Transform) continue;
                for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every instance field is remapped here, private non-serialized ones included,
                    // but List fields are not. Unity's Instantiate works through serialization, so
                    // it remaps serialized fields and lists, and non-serialized fields are not
                    // copied.
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        object value = f.GetValue(copy);
                        Object o = value as Object;
                        Object mapped;
                        if ((object)o != null && map.TryGetValue(o, out mapped))
                        {
                            f.SetValue(copy, mapped);
                        }
                        else if (value is Object[])
                        {
                            Object[] array = (Object[])((Object[])value).Clone();
                            bool changed = false;
                            for (int i = 0; i < array.Length; i++)
                            {
                                if ((object)array[i] != null && map.TryGetValue(array[i], out mapped))
                                {
                                    array[i] = mapped;
                                    changed = true;
                                }
                            }
                            if (changed) f.SetValue(copy, array);
                        }
                    }
                }
            }
        }

        internal static void RequestLevel(int index, string name, AsyncOperation operation)
        {
            s_levelIndex = index;
            s_levelName = name;
            s_levelLoad = operation;
        }

        static void LoadLevelNow()
        {
            AsyncOperation operation = s_levelLoad;
            s_levelLoad = null;
            foreach (GameObject go in AllGameObjects())
                if (!go.m_destroyed && (object)go.transform.parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
            Application.SetLoadedLevel(s_levelIndex, s_levelName);
            Time.ResetLevelTime();
            if (LevelLoaded != null)
            {
                try
                {
                    LevelLoaded(s_levelIndex, s_levelName);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (MonoBehaviour mb in Scripts())
                if (mb.m_live) CallMessage(mb, "OnLevelWasLoaded", s_levelIndex);
            operation.isDone = true;
        }
    }
}
