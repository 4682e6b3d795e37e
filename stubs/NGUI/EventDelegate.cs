// Stand-in for NGUI's EventDelegate: a target's method called by name (reflection), or a plain callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	public bool oneShot = false;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public EventDelegate(Callback call) { mCallback = call; }

	// Finds the parameterless instance method of that name (any access, base classes too) and calls it.
	public bool Execute()
	{
		if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			for (Type t = mTarget.GetType(); t != null && mCallback == null; t = t.BaseType)
			{
				// Only a parameterless method returning void is bound here, while NGUI's
				// EventDelegate also binds methods with parameters.
				MethodInfo mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (mi != null && mi.ReturnType == typeof(void)) mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mi);
			}
			if (mCallback == null) Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
		}
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		Add(list, del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
	}
}
