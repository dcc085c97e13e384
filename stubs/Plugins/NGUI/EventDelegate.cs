// Stand-in of NGUI's EventDelegate: a method of a script named in a list (a button's onClick, a tween's
// onFinished), called by name when the list is executed.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // Calls the target's method (public or not, without parameters); false when there is none.
    public bool Execute()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo method = null;
        for (System.Type t = mTarget.GetType(); method == null && t != null; t = t.BaseType)
            method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
        if (method == null) return false;
        method.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
        return true;
    }

    // Executes every delegate of the list; a delegate may change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }
}
