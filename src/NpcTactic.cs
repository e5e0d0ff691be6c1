/*
 * Decides whether one configured monster tactic applies and which object it aims at. Init must
 * bind the owner first; while no owner is bound, every check fails. IsConfirmAction clears the
 * previous pick and branches on _TargetType. For ally and enemy groups, the terms are first mapped
 * to the shared CommonTerms set, then nearby objects are gathered and filtered through
 * IsConfirmObject and Compare, and one is picked by SelectTarget. The chosen object stays in
 * _SelectedTarget until the next IsConfirmAction call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Tactic;

/// <summary>
/// One behaviour of a monster (set up in its TacticSet prefab): when the terms on its target type
/// hold, the monster may change to _Action with _ActionValue. A negative _Weight makes the tactic
/// win at once; otherwise it takes part in the weighted draw of the think state.
/// Percent terms (health, mana) compare 0-100; distances and ranges are in centimetres.
/// </summary>
[Serializable]
public class NpcTactic
{
	//! 변경할 상태와 그 인자.
	public Constants.ObjectState _Action = Constants.ObjectState.None;
	public float _ActionValue = 0f;

	//! 가중치. 음수면 조건 만족시 우선 실행.
	public int _Weight = 0;

	//! 조건 대상과 대상별 조건 종류.
	public TargetType _TargetType = TargetType.Self;
	public SelfTermsKind _SelfTerms = SelfTermsKind.Always;
	public AllysTermsKind _AllyTerms = AllysTermsKind.None;
	public EnemysTermsKind _EnemyTerms = EnemysTermsKind.None;
	public PreviousTargetTermsKind _PreviousTargetTerms = PreviousTargetTermsKind.None;
	public AggroRankTermsKind _AggroRankTerms = AggroRankTermsKind.SelectByRank;

	//! 비교 방법과 기준 값. (AggroRank 는 순위)
	public TermsState _TermsState = TermsState.None;
	/// <summary>
	/// For AggroRank this value is cast to int, which truncates toward zero, so 2.7 asks for rank
	/// 2.
	/// </summary>
	public float _TermsValue = 0f;

	//! 아군/적 탐색 범위. 0 이하면 시야.
	public float _FindRange = 0f;

	//! 조건을 만족한 대상이 여럿일 때 고르는 방법.
	public SettingTargetType _SettingTarget = SettingTargetType.Near;

	//! 조건을 만족시켜 선택된 타겟. 없으면 null.
	public ObjectBase _SelectedTarget { get; protected set; }

	protected NpcRootBase _owner;

	public void Init(NpcRootBase owner)
	{
		_owner = owner;
		_SelectedTarget = null;
	}

	public bool IsConfirmAction()
	{
		// The target is cleared before any check, so a failed pass never leaves a target from an
		// earlier pass.
		_SelectedTarget = null;
		if (_owner == null)
		{
			return false;
		}

		switch (_TargetType)
		{
		case TargetType.Self:
			return IsConfirmSelf();

		case TargetType.Ally:
			return IsConfirmGroup(_owner._ForceGroup, AllyTermToCommon(_AllyTerms));

		case TargetType.Enemy:
			return IsConfirmGroup(_owner._HostileForceGroup, EnemyTermToCommon(_EnemyTerms));

		case TargetType.PreviousTarget:
			return IsConfirmPreviousTarget();

		case TargetType.AggroRank:
			// Only the rank is used here. _TermsState plays no part in the AggroRank case.
			_SelectedTarget = _owner._ThreatLevelList != null ? _owner._ThreatLevelList.GetTargetByRank((int)_TermsValue) : null;
			return _SelectedTarget != null;
		}

		return false;
	}

	// 아군/적 조건을 공통 조건으로 바꾼다.
	protected enum CommonTerms
	{
		None, Always, Health, Mana, State, Distance, Count, ClassGrade, MinionCount, Angle,
	}

	/// <summary>
	/// Ally kinds with no shared counterpart become None, which IsConfirmGroup rejects. Only the
	/// ally map yields MinionCount, and only the enemy map yields Angle.
	/// </summary>
	protected static CommonTerms AllyTermToCommon(AllysTermsKind kind)
	{
		switch (kind)
		{
		case AllysTermsKind.Always: return CommonTerms.Always;
		case AllysTermsKind.Health: return CommonTerms.Health;
		case AllysTermsKind.Mana: return CommonTerms.Mana;
		case AllysTermsKind.State: return CommonTerms.State;
		case AllysTermsKind.Distance: return CommonTerms.Distance;
		case AllysTermsKind.AllyCount: return CommonTerms.Count;
		case AllysTermsKind.ClassGrade: return CommonTerms.ClassGrade;
		case AllysTermsKind.MinionCount: return CommonTerms.MinionCount;
		}
		return CommonTerms.None;
	}

	protected static CommonTerms EnemyTermToCommon(EnemysTermsKind kind)
	{
		switch (kind)
		{
		case EnemysTermsKind.Always: return CommonTerms.Always;
		case EnemysTermsKind.Health: return CommonTerms.Health;
		case EnemysTermsKind.Mana: return CommonTerms.Mana;
		case EnemysTermsKind.State: return CommonTerms.State;
		case EnemysTermsKind.Distance: return CommonTerms.Distance;
		case EnemysTermsKind.EnemyCount: return CommonTerms.Count;
		case EnemysTermsKind.ClassGrade: return CommonTerms.ClassGrade;
		case EnemysTermsKind.Angle: return CommonTerms.Angle;
		}
		return CommonTerms.None;
	}

	/// <summary>
	/// The owner is tested against itself and _SelectedTarget is not set, so a passing self tactic
	/// leaves it null.
	/// </summary>
	protected bool IsConfirmSelf()
	{
		switch (_SelfTerms)
		{
		case SelfTermsKind.Always:
			return true;
		case SelfTermsKind.Health:
			return IsConfirmObject(_owner, CommonTerms.Health);
		case SelfTermsKind.Mana:
			return IsConfirmObject(_owner, CommonTerms.Mana);
		case SelfTermsKind.State:
			return IsConfirmObject(_owner, CommonTerms.State);
		}
		return false;
	}

	protected bool IsConfirmPreviousTarget()
	{
		ObjectBase target = _owner._TargetObject;
		if (target == null || target._IsDie)
		{
			return false;
		}

		// Being an ally means sharing the owner's force group. Each Ally_ term requires this, and
		// each Enemy_ term requires the opposite. Any other kind leaves the result false.
		bool isAlly = target._ForceGroup == _owner._ForceGroup;
		bool result = false;
		switch (_PreviousTargetTerms)
		{
		case PreviousTargetTermsKind.Ally_Health:		result = isAlly && IsConfirmObject(target, CommonTerms.Health); break;
		case PreviousTargetTermsKind.Enemy_Health:		result = !isAlly && IsConfirmObject(target, CommonTerms.Health); break;
		case PreviousTargetTermsKind.Ally_Mana:			result = isAlly && IsConfirmObject(target, CommonTerms.Mana); break;
		case PreviousTargetTermsKind.Enemy_Mana:		result = !isAlly && IsConfirmObject(target, CommonTerms.Mana); break;
		case PreviousTargetTermsKind.Ally_State:		result = isAlly && IsConfirmObject(target, CommonTerms.State); break;
		case PreviousTargetTermsKind.Enemy_State:		result = !isAlly && IsConfirmObject(target, CommonTerms.State); break;
		case PreviousTargetTermsKind.Ally_Distance:		result = isAlly && IsConfirmObject(target, CommonTerms.Distance); break;
		case PreviousTargetTermsKind.Enemy_Distance:	result = !isAlly && IsConfirmObject(target, CommonTerms.Distance); break;
		}

		if (result)
		{
			_SelectedTarget = target;
		}
		return result;
	}

	/// <summary>
	/// Finds the living objects of forceGroup in range; count terms compare how many there are,
	/// the other terms keep the objects that meet them. The target is picked by _SettingTarget.
	/// </summary>
	protected bool IsConfirmGroup(Constants.ForceGroupType forceGroup, CommonTerms terms)
	{
		if (terms == CommonTerms.None)
		{
			return false;
		}

		// _FindRange is given in centimetres and scaled to world units, so 500 becomes 5. When it
		// is zero or less, the owner's vision stat is used unscaled.
		float range = _FindRange > 0 ? _FindRange * 0.01f : _owner.GetStatusValue(ObjectStatusType.Basic_Vision);
		List<ObjectBase> found = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(_owner, range, forceGroup, 360, 0.1f, Constants.ObjectType.All, false);
		// Removing the owner keeps it from counting toward its own ally group or being picked as
		// the target.
		found.Remove(_owner);

		List<ObjectBase> candidates = new List<ObjectBase>();
		switch (terms)
		{
		case CommonTerms.Count:
			// Count compares how many objects were found, and every found object becomes a
			// candidate. For example, Lower with _TermsValue 3 passes when 2 objects are found.
			if (!Compare(found.Count))
				return false;
			candidates = found;
			break;

		case CommonTerms.MinionCount:
			// Only objects that are Actors flagged as minions are counted. Those same actors
			// become the candidates.
			for (int i = 0; i < found.Count; i++)
			{
				Actor actor = found[i] as Actor;
				if (actor != null && actor._IsMinion)
					candidates.Add(found[i]);
			}
			if (!Compare(candidates.Count))
				return false;
			break;

		default:
			for (int i = 0; i < found.Count; i++)
			{
				if (IsConfirmObject(found[i], terms))
					candidates.Add(found[i]);
			}
			break;
		}

		// When a count term passes with nobody found, the method returns true while
		// _SelectedTarget stays null.
		if (candidates.Count == 0)
		{
			// 대상 수 조건은 0 명으로도 만족할 수 있다.
			return terms == CommonTerms.Count || terms == CommonTerms.MinionCount;
		}

		_SelectedTarget = SelectTarget(candidates);
		return true;
	}

	protected bool IsConfirmObject(ObjectBase obj, CommonTerms terms)
	{
		switch (terms)
		{
		case CommonTerms.Always:
			return true;
		case CommonTerms.Health:
			// A non-positive maximum fails the check instead of dividing by it.
			return obj._MaxHp > 0 && Compare(obj._CurrentHp / obj._MaxHp * 100f);
		case CommonTerms.Mana:
			return obj._MaxMp > 0 && Compare(obj._CurrentMp / obj._MaxMp * 100f);
		case CommonTerms.State:
			// The state enum is compared by its numeric value.
			return Compare((float)(int)obj._CurrentStateKey);
		case CommonTerms.Distance:
			// The distance is scaled to centimetres to match _TermsValue, so 2.5 units compares as
			// 250.
			return Compare(Vector3.Distance(_owner.transform.position, obj.transform.position) * 100f);
		case CommonTerms.ClassGrade:
			Actor actor = obj as Actor;
			return actor != null && Compare((float)(int)actor._SizeType);
		case CommonTerms.Angle:
			// Vector3.Angle gives an unsigned angle from 0 to 180 degrees, so objects to the left
			// and to the right are treated alike.
			return Compare(Vector3.Angle(_owner.transform.forward, obj.transform.position - _owner.transform.position));
		}
		return false;
	}

	protected bool Compare(float value)
	{
		switch (_TermsState)
		{
		case TermsState.Higher:		return value > _TermsValue;
		// Equality uses Mathf.Approximately, so float noise in percentages or distances does not
		// break the match.
		case TermsState.Equal:		return Mathf.Approximately(value, _TermsValue);
		case TermsState.Lower:		return value < _TermsValue;
		case TermsState.Different:	return !Mathf.Approximately(value, _TermsValue);
		}
		// With None or any unlisted comparison, every value passes.
		return true;
	}

	protected ObjectBase SelectTarget(List<ObjectBase> candidates)
	{
		ObjectBase selected = null;
		float best = 0f;
		for (int i = 0; i < candidates.Count; i++)
		{
			float value;
			switch (_SettingTarget)
			{
			case SettingTargetType.Near:
			case SettingTargetType.Far:
				// Squared distance orders candidates the same way as distance, without a square
				// root.
				value = (candidates[i].transform.position - _owner.transform.position).sqrMagnitude;
				break;
			default:
				// Every other setting ranks candidates by their total threat. When there is no
				// threat list, all values are 0, and the first candidate is kept.
				value = _owner._ThreatLevelList != null ? _owner._ThreatLevelList.GetTotalThreatPoint(candidates[i]._UniqueCode) : 0;
				break;
			}

			// 가까운 대상, 어그로 수치가 낮은 대상은 작은 값을 고른다.
			bool isBetter = (_SettingTarget == SettingTargetType.Near || _SettingTarget == SettingTargetType.AggroRankLow) ? value < best : value > best;
			// The first candidate is always taken, whatever the starting value of best. Because
			// the comparison is strict, a tie keeps the earlier candidate.
			if (selected == null || isBetter)
			{
				selected = candidates[i];
				best = value;
			}
		}
		return selected;
	}
}
