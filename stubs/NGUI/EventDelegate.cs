// Stand-in for NGUI's EventDelegate (NGUI 3.x): a callback kept in a list, either a delegate or a
// target component and a method name (how prefabs wire buttons to the controllers' handlers).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return;
        }
        // The handler may be private or declared on a base class.
        for (Type type = mTarget.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
        Debug.Log("[EventDelegate] " + mTarget.GetType().Name + " has no method " + mMethodName);
    }

    /// <summary>
    /// Adds the callback unless the list already holds an equal one; returns the entry.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
        {
            if (del.mCallback != null && del.mCallback.Equals(callback))
            {
                return del;
            }
        }
        EventDelegate entry = new EventDelegate(callback);
        list.Add(entry);
        return entry;
    }

    /// <summary>
    /// Runs the entries that are in the list when it starts. An entry removed by an earlier one
    /// does not run, and one added while they run waits for the next time.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            if (list.Contains(del))
            {
                del.Execute();
            }
        }
    }
}
