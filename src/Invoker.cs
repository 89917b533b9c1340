/*
 * Singleton that runs callbacks later: invoke queues an action with a delay counted in unscaled
 * seconds, and invokeLaterFrame runs one at the end of the current frame through a coroutine. The
 * static methods go through ins, which the first Invoker's Awake sets, so one must exist in the
 * scene before any call. Each Update merges newly queued actions, counts them down and runs those
 * that are due, removing them afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Invoker : MonoBehaviour {

	class ActionData
	{
		public Action<object> action;
		public object param;
		public float time;
	}

	static Invoker ins;
	List<ActionData> listActions = new List<ActionData>();
	List<ActionData> listActionsToAdd = new List<ActionData>();

	void Awake() {
		if (ins == null)
			ins = GetComponent<Invoker>();
	}

	// Update is called once per frame
	void Update () {
		// New actions wait in a staging list so a callback can schedule another without changing
		// listActions during the foreach.
		if (listActionsToAdd.Count > 0)
		{
			listActions.AddRange(listActionsToAdd);
			listActionsToAdd.Clear();
		}

		if (listActions.Count == 0)
			return;

		List<ActionData> listActionsToDelete = null;
		foreach (ActionData action in listActions) {
			// Unscaled time keeps delays steady when timeScale changes; a queued action never runs
			// before the Update that merges it.
			action.time -= Time.unscaledDeltaTime;
			if (action.time <= 0)
			{
				if (listActionsToDelete == null)
					listActionsToDelete = new List<ActionData>();
				
				listActionsToDelete.Add(action);
				action.action.Invoke(action.param);
			}
		}

		// Removal happens after the loop because removing inside the foreach would invalidate the
		// enumerator.
		if (listActionsToDelete != null) {
			foreach (ActionData aToDel in listActionsToDelete) {
				listActions.Remove(aToDel);
			}
		}
	}

	public static void invokeLaterFrame(Action action)
	{
		ins.insInvokeLaterFrame(action);
	}

	public static void invokeLaterFrame(Action<object> action, object param)
	{
		ins.insInvokeLaterFrame(action, param);
	}

	void insInvokeLaterFrame(Action action)
	{
		StartCoroutine(invokeLater(action));
	}

	void insInvokeLaterFrame(Action<object> action, object param)
	{
		StartCoroutine(invokeLater(action, param));
	}

	IEnumerator invokeLater(Action action)
	{
		yield return new WaitForEndOfFrame();
		action.Invoke();
	}

	IEnumerator invokeLater(Action<object> action, object param)
	{
		yield return new WaitForEndOfFrame();
		action.Invoke(param);
	}

	public static void invoke(Action<object> action, float time, object param = null)
	{
		ins.inInvoke(action, param, time);
	}

	public static void invoke(Action action, float time, object param = null)
	{
		// Adapts a parameterless action; the stored param is passed but ignored.
		ins.inInvoke((unused) => {
			action.Invoke();
		}, param, time);
	}

	void inInvoke(Action<object> action, object param, float time)
	{
		ActionData actionData = new ActionData();
		actionData.action = action;
		actionData.param = param;
		actionData.time = time;
		listActionsToAdd.Add(actionData);
	}
}
