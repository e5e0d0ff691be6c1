/*
 * Tracks numeric stats at two levels. ObjectStatusRenewal keeps a per-object map of stat formulas
 * that subclasses rebuild in Setup, plus timed buffs that are added at once and subtracted in
 * Update after real time passes their end. PlayerStatusManager is a singleton that stores raw stat
 * values per character sequence from a string-keyed payload. After each write it calls Refresh on
 * that character's ObjectStatusRenewal, so the map is rebuilt and running timers are applied
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectStatusInfo
{
	/// <summary>
	/// Baseline copies taken at construction; Reset copies them back over the public fields.
	/// </summary>
	protected float _cleanOriStat;
	protected float _cleanAddedConstantStat;
	protected float _cleanAddedPercentStat;

	public float _OriStat;
	public float _AddedConstantStat;
	public float _AddedPercentStat;

	public ObjectStatusInfo(float oriStat = 0)
	{
		_cleanOriStat = _OriStat = oriStat;
		_cleanAddedConstantStat = _AddedConstantStat = 0;
		_cleanAddedPercentStat = _AddedPercentStat = 0;
	}

	public ObjectStatusInfo(ObjectStatusInfo rhs)
	{
		// Copies the current values of rhs, not its baseline, so they also become this instance's
		// baseline.
		_cleanOriStat = _OriStat = rhs._OriStat;
		_cleanAddedConstantStat = _AddedConstantStat = rhs._AddedConstantStat;
		_cleanAddedPercentStat = _AddedPercentStat = rhs._AddedPercentStat;
	}

	public void Reset()
	{
		_OriStat = _cleanOriStat;
		_AddedConstantStat = _cleanAddedConstantStat;
		_AddedPercentStat = _cleanAddedPercentStat;
	}
}

public class ObjectStatusRenewal
{
	/// <summary>
	/// 타이머 스테이터스 관리 구조체
	/// </summary>
	protected struct TimerStatus
	{
		private ObjectStatusType _type;
		private Constants.ProtectedfloatVal _value;
		private Constants.ProtectedfloatVal _endTime;

		public TimerStatus(ObjectStatusType type, float val, float time)
		{
			this._value = new Constants.ProtectedfloatVal();
			this._endTime = new Constants.ProtectedfloatVal();

			this._type = type;
			SetValue(val);
			// The end time is on Unity's unscaled real-time clock, so time scale changes do not
			// alter it: a 5 second buff added at 100 s ends at 105 s.
			SetEndTime(Time.realtimeSinceStartup + time);
		}
		public ObjectStatusType _Type { get { return _type; } }
		public float _Value { get { return GetValue(); } }
		public bool IsEnd { get { return GetEndTime() <= Time.realtimeSinceStartup; } }

		private void SetValue(float value)
		{
			if(_value != null)
				_value._Value = value;
		}
		private float GetValue()
		{
			float value = 0;
			if(_value != null)
				value = _value._Value;
			return value;
		}
		private void SetEndTime(float endTime)
		{
			if(_value != null)
				_endTime._Value = endTime;
		}
		private float GetEndTime()
		{
			float value = 0;
			if(_endTime != null)
				value = _endTime._Value;
			return value;
		}
	}

	protected ObjectBase m_owner;
	protected List<TimerStatus> _timerStatus = new List<TimerStatus>();
	/// <summary>
	/// A missing type reads as 0 through GetStatus. SetStatus replaces a type's value, while
	/// AddStatus accumulates on it.
	/// </summary>
	protected Dictionary<ObjectStatusType, FORMULA.StatusBase> _statusList = new Dictionary<ObjectStatusType, FORMULA.StatusBase>();

	public ObjectStatusRenewal(ObjectBase owner)
	{
		m_owner = owner;
	}

	public virtual void Setup()
	{
	}

	public virtual void Refresh()
	{
		_statusList.Clear();
		Setup();
		// Timer buffs still running are applied again so their expiry subtracts from a stat that holds them.
		for(int i=0; i<_timerStatus.Count; ++i)
			AddStatus(_timerStatus[i]._Type, _timerStatus[i]._Value);
	}

	public virtual void SetTestSceneStatus()
	{

	}

	public virtual float GetStatus(ObjectStatusType type)
	{
		if(_statusList.ContainsKey(type) == false)
		{
			return 0;
		}

		return _statusList[type].GetResultToFloat();
	}

	public virtual void SetStatus(ObjectStatusType type, float value)
	{
		if(_statusList.ContainsKey(type))
		{
			_statusList[type].SetResult(value);
		}
		else
		{
			_statusList.Add(type, new FORMULA.StatusBase(value));
		}
	}

	public virtual void SetStatus(ObjectStatusType type, FORMULA.StatusBase formula)
	{
		if(_statusList.ContainsKey(type))
		{
			_statusList[type] = formula;
		}
		else
		{
			_statusList.Add(type, formula);
		}
	}

	/// <summary>
	/// The buff variants forward unchanged to SetStatus and AddStatus, and subclasses can override
	/// them separately.
	/// </summary>
	public virtual void SetStatusBuff(ObjectStatusType type, FORMULA.StatusBase formula)
	{
		SetStatus(type, formula);
	}

	public virtual void SetStatusBuff(ObjectStatusType type, float value)
	{
		SetStatus(type, value);
	}

	public virtual Dictionary<ObjectStatusType, FORMULA.StatusBase> GetStatusList()
	{
		// Returns the live map, so changes made by a caller affect this object until the next
		// Refresh clears it.
		return _statusList;
	}

	public virtual void AddStatusBuff(ObjectStatusType type, float value)
	{
		AddStatus(type, value);
	}

	public virtual void AddStatus(ObjectStatusType type, float value)
	{
		if(_statusList.ContainsKey(type))
		{
			_statusList[type].AddValue(value);
		}
		else
		{
			_statusList.Add(type, new FORMULA.StatusBase(value));
		}
	}

	public void AddTimerStatus(ObjectStatusType type, float val, float time)
	{
		TimerStatus ts = new TimerStatus(type, val, time);
		_timerStatus.Add(ts);
		// Applied at once, and Update later subtracts the same value: adding +10 for 3 s raises
		// the stat by 10, then adds -10 after expiry.
		AddStatus(type, val);
	}

	public virtual void Update()
	{
		for(int i=0; i<_timerStatus.Count; ++i)
		{
			if(_timerStatus[i].IsEnd)
			{
				AddStatus(_timerStatus[i]._Type, -_timerStatus[i]._Value);
				_timerStatus.RemoveAt(i); 
				// Steps back after RemoveAt so the entry that slid into slot i is checked too.
				--i;
			}
		}
	}
}

public class PlayerStatusManager : SingletonBase<PlayerStatusManager>
{
	public void SetStatus(int charSeq, Dictionary<string, object> status)
	{
		// A new sequence gets an empty map. An existing map is cleared unless it belongs to the
		// hero, whose old keys survive and are overwritten only by keys in the new payload. If the
		// hero holds {1: 50} and the payload is {2: 7}, the hero ends with {1: 50, 2: 7}, while
		// any other character ends with {2: 7}.
		if (_characterStatus.ContainsKey(charSeq) == false) {
			_characterStatus.Add(charSeq, new Dictionary<ObjectStatusType, Constants.ProtectedfloatVal>());
		} else if (charSeq != SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq) {
			_characterStatus[charSeq].Clear();
		}

		AddStatus(charSeq, status);
	}

	public Constants.ProtectedfloatVal GetStatus(int charSeq, ObjectStatusType type)
	{
		// Returns null, not zero, for an unknown character or type.
		if (_characterStatus.ContainsKey(charSeq) == false) return null;
		if (_characterStatus[charSeq].ContainsKey(type) == false) return null;
		return _characterStatus[charSeq][type];
	}

	public Dictionary<ObjectStatusType, Constants.ProtectedfloatVal> GetStatusList(int charSeq)
	{
		if (_characterStatus.ContainsKey(charSeq) == false) return null;
		return _characterStatus[charSeq];
	}

	public void Remove(int charSeq)
	{
		if (_characterStatus.ContainsKey(charSeq) == false) return;
		_characterStatus.Remove(charSeq);
	}

	public void Clear()
	{
		_characterStatus.Clear();
	}

	private void AddStatus(int charSeq,  Dictionary<string, object> status)
	{
		if (status == null) return;

		Dictionary<string, object>.Enumerator enumerator = status.GetEnumerator();
		ObjectStatusType type = ObjectStatusType.None;
		// One holder is reused for every value, while each stored entry gets its own object.
		Constants.ProtectedfloatVal value = new Constants.ProtectedfloatVal();

		while (enumerator.MoveNext()) {
			// Keys are converted to int and cast to the enum, and values are converted to float. A
			// key Convert cannot parse throws, which leaves earlier keys written and skips the
			// refresh.
			type = (ObjectStatusType)Convert.ToInt32(enumerator.Current.Key);
			value._Value = Convert.ToSingle(enumerator.Current.Value);

			if (_characterStatus[charSeq].ContainsKey(type) == false) {
				_characterStatus[charSeq].Add(type, new Constants.ProtectedfloatVal());
			}

			_characterStatus[charSeq][type]._Value = value._Value;
		}

		// Refresh is skipped when the character is not found or has no actor root, but the values
		// are still stored.
		CharacterBase character = SingletonGameObjectBase<CharacterManager>.Instance.FindCharacter(charSeq);
		if (character == null) return;

		if (character._ActorRoot == null) return;
		character._ActorRoot._StatusRenewal.Refresh();
	}

	private Dictionary<int, Dictionary<ObjectStatusType, Constants.ProtectedfloatVal>> _characterStatus
		= new Dictionary<int, Dictionary<ObjectStatusType, Constants.ProtectedfloatVal>>();

	public PlayerStatusManager()
	{
	}
}
