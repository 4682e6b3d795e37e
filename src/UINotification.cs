/*
 * Routes notifications by enum value to registered observers, each either a method name found by
 * reflection on its MonoBehaviour or a parameterless action. A lazily created shared instance
 * holds one list per notification, and PostNotification walks it, calling each entry with the
 * posted arguments. UINotificationContainer registers Inspector-configured event and function
 * pairs on enable and removes them on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

public sealed class UINotificationCenter
{
 	#region Singleton
	
	private static UINotificationCenter _instance = null;
	/// <summary>
	/// Returns a shared instance of the UINotificationCenter class.
	/// </summary>
	/// <remark>
	/// If the static variable is null, a new shared instance is created.
	/// </remark>
	public static UINotificationCenter Instance
	{
		get
		{
			if (_instance == null)
				_instance = new UINotificationCenter();
			
			return _instance;
		}
	}
	
	#endregion
	
	private Dictionary<NOTIFICATION, List<Observer> > m_notifications = new Dictionary<NOTIFICATION, List<Observer>>();
	
	public void AddObserver(MonoBehaviour observerScript, string function, NOTIFICATION notice)
	{
		Observer observer = new Observer(observerScript, function, null);
		
		List<Observer> observerList;
		// Registering the same script and function twice adds two entries, so it is called twice
		// per post.
		if(false == m_notifications.TryGetValue(notice, out observerList))
		{
			observerList = new List<Observer>();
			m_notifications.Add(notice, observerList);
		}
		observerList.Add(observer);
	}
	
	public void AddObserver(MonoBehaviour observerScript, NOTIFICATION notice, System.Action action)
	{
		Observer observer = new Observer(observerScript, null, action);
		
		List<Observer> observerList;
		if(false == m_notifications.TryGetValue(notice, out observerList))
		{
			observerList = new List<Observer>();
			m_notifications.Add(notice, observerList);
		}
		observerList.Add(observer);
	}
	
	public void RemoveObserver(MonoBehaviour observerScript, NOTIFICATION notice)
	{
		List<Observer> observerList;
		if(m_notifications.TryGetValue(notice, out observerList))
		{
			// Removes every entry for this script under the notice, whether it holds a method name
			// or an action.
			observerList.RemoveAll(observer => observer.m_ObserverScript.Equals(observerScript));
		}
	}
	
	public void PostNotification(NOTIFICATION notification, params object[] args)
	{
		List<Observer> observerList = null;
		
		if(false == m_notifications.TryGetValue(notification, out observerList))
			return;
		
		// Walking from the last entry lets a handler remove itself during the call without the
		// next entry being skipped.
		for(int i = observerList.Count; i > 0; --i)
		{
			Observer observer = observerList[i - 1];
			
			// An action observer is called without the posted arguments; an entry holding both
			// would run the action and then the method.
			if(observer.m_Action != null)
				observer.m_Action();
			
			if(string.IsNullOrEmpty(observer.m_Function))
				continue;
			
			Type observerScriptType = observer.m_ObserverScript.GetType();
			
			// The lookup is by name only, so an overloaded name makes GetMethod throw
			// AmbiguousMatchException, which none of the catches below handle.
			MethodInfo info = observerScriptType.GetMethod(observer.m_Function , 
			                                               BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance);
			
			if(info == null)
				continue;
			
			try
			{
				// Invoke passes args as the parameter array: PostNotification(e, 7) calls a
				// one-parameter method with 7, and posting no arguments needs a method with no
				// parameters.
				info.Invoke(observer.m_ObserverScript, args);
			}
			catch(TargetException) 
			{
				Debug.LogError("Target Method: " + info.Name + " is wrong.");
			}
			catch(ArgumentException)
			{
				Debug.LogError("Target Method: " + info.Name + " has wrong parameter matches.");
			}
			catch(TargetParameterCountException)
			{
				Debug.LogError("Target Method: " + info.Name + " has different number of parameters.");
			}
		}
	}
	
	public void ClearAll() 
	{
		foreach (NOTIFICATION key in m_notifications.Keys)
		{
			List<Observer> observerList = m_notifications[key];
			if (observerList != null) observerList.Clear();
		}
		m_notifications.Clear();
	}
	
	
	private class Observer
	{	
		public MonoBehaviour m_ObserverScript;
		public string m_Function;
		public System.Action m_Action;
		
		public Observer(MonoBehaviour observer, string function, System.Action action)
		{
			m_ObserverScript = observer;
			m_Function = function;
			m_Action = action;
		}
		
	}
	
}

[System.Serializable]
public class  NotificationInfos
{
	public NOTIFICATION eventName;
	public string		functionName;
}

/// <summary>
/// Inspector-configured registration. It adds each event/function pair for the target while it is
/// enabled, so a hidden screen or popup observes nothing.
/// </summary>
public class UINotificationContainer : MonoBehaviour 
{
	public MonoBehaviour m_targetBehaviour;
	public NotificationInfos[] m_notifications = new NotificationInfos[0];
	
	void OnEnable()
	{
		
		if(m_targetBehaviour == null)
			return;
		
		// Each pair is added on every enable, and OnDisable removes all of the target's entries
		// under each listed event, including any the target registered itself.
		foreach(NotificationInfos item in m_notifications)
		{
			UINotificationCenter.Instance.AddObserver(m_targetBehaviour, item.functionName, item.eventName);
		}
	}
	
	void OnDisable()
	{
		foreach(NotificationInfos item in m_notifications)
		{
			UINotificationCenter.Instance.RemoveObserver(m_targetBehaviour, item.eventName);
		}
	}
	
}
