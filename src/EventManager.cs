/*
 * Static string-keyed event bus. fire runs each listener registered under a name in registration
 * order and, if asked, keeps the data in a pool. A listener registered while pooled data exists
 * gets that data at the end of the frame, after which the entry is removed, so only one late
 * listener receives it. UseMedKit and ThrowGrenade are intercepted when the matching item count is
 * zero: a dialog is shown and no listener runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventManager {

	static Dictionary<string, List<Action<object>>> listEventListener
		= new Dictionary<string, List<Action<object>>>();

	static Dictionary<string, object> eventPool = new Dictionary<string, object>();

	public static void fire(string eventName, object data = null, bool storeInPool = false)
	{
		Debug.Log ("+++ eventName:" + eventName);
		// The dialog flag is true for the medkit case and false for the grenade case below.
		if (eventName.Equals(Constants.ZCEvent.UseMedKit.ToString()) && PlayerSave.Ins.medKitNum == 0) {
			GameUtils.Ins.ShowDialogProp (true);
			return;
		}

		if (eventName.Equals(Constants.ZCEvent.ThrowGrenade.ToString()) && PlayerSave.Ins.grenadeNum == 0) {
			GameUtils.Ins.ShowDialogProp (false);
			return;
		}

		List<Action<object>> listAction;
		// Firing a name nobody registered still creates an empty list for it.
		if (!listEventListener.ContainsKey(eventName)) {
			listAction = new List<Action<object>>();
			listEventListener.Add(eventName, listAction);
		} else {
			listAction = listEventListener[eventName];
		}

		foreach (Action<object> action in listAction) {
			action.Invoke(data);
		}

		// A later fire replaces data still pooled from an earlier one.
		if (storeInPool)
			eventPool[eventName] = data;
	}

	public static void registerIfNotRegister(string eventType, Action<object> listener)
	{
		List<Action<object>> currentListeners = null;
		if (!listEventListener.ContainsKey (eventType)) {
			currentListeners = new List<Action<object>>();
			listEventListener.Add (eventType, currentListeners);
		} else {
			currentListeners = listEventListener [eventType];
		}

		// Duplicates are found by delegate equality, so passing the same delegate twice adds it
		// once.
		if (currentListeners.Contains (listener))
			return;

		currentListeners.Add (listener);

		if (eventPool.ContainsKey (eventType)) 
		{
			Invoker.invokeLaterFrame (() => {
				// Re-checked because another late listener may already have consumed the pooled
				// data this frame.
				if (!eventPool.ContainsKey (eventType))
					return;
				listener.Invoke (eventPool[eventType]);
				eventPool.Remove(eventType);
			});
		}
	}

	public static void removeListener(string eventType, Action<object> actionToRemove)
	{
		if (!listEventListener.ContainsKey (eventType)) {
			// An unknown name is logged and ignored; a listener missing from a known list is
			// simply not removed.
			Debug.LogError ("can not remove event " + eventType);
			return;
		}

		List<Action<object>> currentListeners = listEventListener [eventType];
		currentListeners.Remove (actionToRemove);
	}
}
