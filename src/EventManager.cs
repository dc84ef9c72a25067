/*
 * Provides a lazily created hub that lasts across scene loads and maps event names to UnityEvents
 * carrying one object argument. Listeners register by name through StartListening, and
 * TriggerEvent invokes every listener of that name. Every static call goes through instance, which
 * finds or builds the manager and its dictionary first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ListenEvent: UnityEvent<object>{}

public class EventManager : MonoBehaviour {
	protected Dictionary <string, ListenEvent> eventDictionary;
	protected static EventManager eventManager;
	private static System.Object thisLock = new System.Object();

	protected static bool applicationIsQuitting = false;
	public static EventManager instance
	{
		get
		{
			// Once any manager has been destroyed, no new one is built; whatever reference remains
			// is returned.
			if(applicationIsQuitting)
			{
				Debug.Log("Event manager is no longer avaliable");
				return eventManager;
			}

			if (!eventManager)
			{
				eventManager = FindObjectOfType (typeof (EventManager)) as EventManager;

				if (!eventManager)
				{
					lock (thisLock) {
						GameObject obj = new GameObject ("EventManage");
						eventManager =  obj.AddComponent<EventManager>();
						DontDestroyOnLoad (obj);
					}
				}

				// Runs only when the cached reference was empty, so a manager found in the scene
				// also gets its dictionary.
				eventManager.Init ();
			}
			return eventManager;
		}
	}

	protected virtual void Init()
	{
		if (eventDictionary == null)
			eventDictionary = new Dictionary<string, ListenEvent>();
	}

	public static void StartListening(string eventName, UnityAction<object> listener)
	{
		ListenEvent myEvent = null;
		if (instance.eventDictionary.TryGetValue(eventName, out myEvent))
		{
			myEvent.AddListener(listener);
		}
		else
		{
			myEvent = new ListenEvent ();
			myEvent.AddListener(listener);
			instance.eventDictionary.Add(eventName, myEvent);
		}
	}

	public static void StopListening(string eventName, UnityAction<object> listener)
	{
		// Skips work when no manager is cached, so removing a listener never builds one.
		if (eventManager == null) return;
		ListenEvent myEvent = null;
		if (instance.eventDictionary.TryGetValue(eventName, out myEvent))
		{
			myEvent.RemoveListener(listener);
		}
	}

	public static void TriggerEvent(string eventName, object message){
		ListenEvent myEvent = null;
		if (instance.eventDictionary.TryGetValue(eventName, out myEvent))
		{
			myEvent.Invoke (message);
		}
	}

	public static void TriggerEvent(string eventName){
		TriggerEvent (eventName, null);
	}

	protected void OnDestroy()
	{
		applicationIsQuitting = true;
	}
}
