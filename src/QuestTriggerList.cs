/*
 * Keeps the triggers of one quest step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The triggers of a quest step. Triggers added or removed while the step runs take effect on
/// the next frame, so the list is never changed while it is being walked; a removed trigger's
/// object is destroyed.
/// </summary>
[System.Serializable]
public class QuestTriggerList
{
	[HideInInspector]
	[SerializeField]
	protected List<QuestTrigger> _questTriggerList = new List<QuestTrigger>();

	protected QuestStepBase _parentStep;
	protected bool _isStarted;

	public void Init(QuestStepBase parentStep)
	{
		_parentStep = parentStep;
		for (int i = 0; i < _questTriggerList.Count; i++)
			_questTriggerList[i].Init();
	}

	public void StartTriggers()
	{
		_isStarted = true;
		// The list is copied, so a trigger that starts can change it without breaking this loop.
		QuestTrigger[] triggers = _questTriggerList.ToArray();
		for (int i = 0; i < triggers.Length; i++)
			triggers[i].StartTrigger(_parentStep);
	}

	public void StopTriggers()
	{
		_isStarted = false;
		for (int i = 0; i < _questTriggerList.Count; i++)
			_questTriggerList[i].StopTrigger();
	}

	/// <summary>
	/// This is an iterator, so nothing happens unless it is run as a coroutine; the change lands
	/// one frame later.
	/// </summary>
	public IEnumerator AddTrigger(QuestTrigger questTrigger)
	{
		yield return null;

		// A null trigger, or one already in the list, is ignored.
		if (questTrigger == null || _questTriggerList.Contains(questTrigger))
			yield break;

		_questTriggerList.Add(questTrigger);
		if (_parentStep != null)
			questTrigger.transform.parent = _parentStep.transform;

		questTrigger.Init();
		// A trigger added after the triggers have started is started at once.
		if (_isStarted)
			questTrigger.StartTrigger(_parentStep);
	}

	public IEnumerator RemoveTrigger(QuestTrigger questTrigger)
	{
		yield return null;

		// Only a trigger that was in the list is stopped and destroyed.
		if (questTrigger == null || !_questTriggerList.Remove(questTrigger))
			yield break;

		questTrigger.StopTrigger();
		Object.Destroy(questTrigger.gameObject);
	}

	public IEnumerator RemoveTriggerAll()
	{
		yield return null;

		QuestTrigger[] triggers = _questTriggerList.ToArray();
		// The list is cleared before the triggers are stopped, so none of them remains listed
		// while it shuts down.
		_questTriggerList.Clear();
		for (int i = 0; i < triggers.Length; i++)
		{
			// Entries already destroyed compare equal to null and are skipped.
			if (triggers[i] == null)
				continue;

			triggers[i].StopTrigger();
			Object.Destroy(triggers[i].gameObject);
		}
	}

	public void HandleUpdate()
	{
		QuestTrigger[] triggers = _questTriggerList.ToArray();
		for (int i = 0; i < triggers.Length; i++)
		{
			if (triggers[i] != null)
				triggers[i].HandleUpdate();
		}
	}

	public void OnMessage(object sender, BaseEvent evt)
	{
		QuestTrigger[] triggers = _questTriggerList.ToArray();
		for (int i = 0; i < triggers.Length; i++)
		{
			if (triggers[i] != null)
				triggers[i].OnMessage(sender, evt);
		}
	}
}
