using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lines (ments) an object says in a speech bubble over its head. The lines are shown one after
/// another, each for _ShowTime seconds, with _IntervalTime seconds between two bubbles.
/// NPCs start with the bubble ment codes of their table row; quests add or clear lines.
/// </summary>
public class ObjectMentController
{
	//! 멘트 표시 시간.
	protected const float _ShowTime = 3f;

	//! 다음 멘트까지의 간격.
	protected const float _IntervalTime = 5f;

	protected ObjectBase _owner;

	//! 말할 멘트 코드 목록.
	protected List<int> _mentCodes = new List<int>();

	protected int _mentIndex = 0;
	protected float _remainTime = _IntervalTime;

	public ObjectMentController(ObjectBase owner)
	{
		_owner = owner;
	}

	/// <summary>
	/// Starts again from the default lines of the owner.
	/// </summary>
	public void Init()
	{
		SetDefaultMent();
	}

	/// <summary>
	/// Replaces the lines with the owner's table lines (none for objects without any).
	/// </summary>
	public void SetDefaultMent()
	{
		ClearMent();

		NpcRootBase npc = _owner as NpcRootBase;
		if (npc != null && npc._ObjectCode != 0)
		{
			List<int> codes = npc.BubbleMentCodes;
			if (codes != null)
			{
				_mentCodes.AddRange(codes);
			}
		}
	}

	public void ClearMent()
	{
		_mentCodes.Clear();
		_mentIndex = 0;
		_remainTime = _IntervalTime;
	}

	public void AddMent(int mentCode)
	{
		if (mentCode <= 0)
		{
			return;
		}

		_mentCodes.Add(mentCode);
	}

	public void HandleUpdate()
	{
		if (_mentCodes.Count == 0 || _owner == null)
		{
			return;
		}

		_remainTime -= Time.deltaTime;
		if (_remainTime > 0)
		{
			return;
		}

		_remainTime = _ShowTime + _IntervalTime;
		ShowNextMent();
	}

	/// <summary>
	/// A talk to the owner makes it say its next line at once.
	/// </summary>
	public bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt == null || evt._commonEventType != CommonEventType.Talk || _mentCodes.Count == 0)
		{
			return false;
		}

		_remainTime = _ShowTime + _IntervalTime;
		ShowNextMent();
		return true;
	}

	protected void ShowNextMent()
	{
		if (_owner.gameObject.activeInHierarchy == false)
		{
			return;
		}

		if (_owner._IsDie)
		{
			return;
		}

		// 이전 말풍선이 떠 있으면 이번 멘트는 건너뛴다.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISpeechBubble.GetDefaultName() + _owner._UniqueCode))
		{
			return;
		}

		if (_mentIndex >= _mentCodes.Count)
		{
			_mentIndex = 0;
		}

		UISpeechBubble.Create(_owner, new Vector3(0, _owner._Height, 0), _mentCodes[_mentIndex], _ShowTime);
		_mentIndex++;
	}
}
