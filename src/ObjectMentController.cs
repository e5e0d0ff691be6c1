using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lines an object says in speech bubbles (UISpeechBubble) over its head. Its lines are its
/// default line (the ment_code of its own row) or the bubble ments added to it (AddMent, by the
/// quests and their directions); while it has lines, it says the next one every MentInterval
/// seconds, each for ShowTime seconds.
/// </summary>
public class ObjectMentController
{
	protected const float ShowTime = 3f;
	protected const float MentInterval = 8f;

	protected ObjectBase _owner;
	protected List<string> _ments = new List<string>();
	protected int _nextIndex;
	protected float _waitTime;

	public ObjectMentController(ObjectBase owner)
	{
		_owner = owner;
	}

	/// <summary>
	/// Starts over with the default line.
	/// </summary>
	public void Init()
	{
		SetDefaultMent();
	}

	/// <summary>
	/// The object's own line only (none when its row has no ment).
	/// </summary>
	public void SetDefaultMent()
	{
		ClearMent();
		if (_owner != null)
			AddText(LocalizationUtil.FindMent(_owner._ObjectCode));
	}

	public void ClearMent()
	{
		_ments.Clear();
		_nextIndex = 0;
		_waitTime = 0f;
	}

	/// <summary>
	/// Adds the line of a bubble ment row (its ment_code).
	/// </summary>
	public void AddMent(int mentInfoCode)
	{
		AddText(LocalizationUtil.FindMent(mentInfoCode));
	}

	protected void AddText(string ment)
	{
		if (!string.IsNullOrEmpty(ment))
			_ments.Add(ment);
	}

	public void HandleUpdate()
	{
		if (_owner == null || _ments.Count == 0)
			return;

		_waitTime -= Time.deltaTime;
		if (_waitTime > 0f)
			return;

		_waitTime = MentInterval;
		if (_nextIndex >= _ments.Count)
			_nextIndex = 0;
		UISpeechBubble.Create(_owner, new Vector3(0f, _owner._Height, 0f), _ments[_nextIndex++], ShowTime);
	}

	/// <summary>
	/// The lines take no events; the object's state machine gets them.
	/// </summary>
	public bool OnMessage(object senderObj, BaseEvent evt)
	{
		return false;
	}
}
