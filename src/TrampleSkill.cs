/*
 * Runs a three-hit combo skill. Each Enter advances _curComboCount and plays and shows the clip
 * and effect numbered by that count. It spends MP only on the first hit, grants timed
 * invincibility and super armor, and lowers navigation avoidance priority once. For the hero,
 * pressing the skill during a hit buffers _isNextCombo, which ManualUpdate turns into a new input
 * action. After a hit, Leave opens a one-second window in which IsUseAble allows reuse and the
 * skill is highlighted. The third hit, death or the window running out calls ResetCheck, which
 * starts a one-second cool time. Non-hero owners just wrap the count after the third hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrampleSkill : AssassinSkillBase
{
	/// <summary>
	/// Leave compares _curComboCount with this to decide when the combo ends.
	/// </summary>
	protected static readonly int	_MAX_COMBO = 3;

	protected int					_curComboCount = 0;
	/// <summary>
	/// Seconds left in the post-hit window: Leave sets it to 1.0 and ManualUpdate subtracts
	/// Time.deltaTime each call.
	/// </summary>
	protected float					_allowNextComboTime = 0;
	/// <summary>
	/// True from a hero's Leave until the next Enter or ResetCheck; while it is set, ManualUpdate
	/// runs the countdown.
	/// </summary>
	protected bool					_isCheckCombo = false;
	protected bool					_isHighLight = false;

	/// <summary>
	/// Set by a matching input event during a hit; ManualUpdate reissues the input action while it
	/// stays set.
	/// </summary>
	protected bool					_isNextCombo = false;
	protected SimpleEffect			_effect = null;

	public TrampleSkill() : base()
	{
		_AnimationFileName = "skill01";
		// Passed as the count argument to the first hit's critical check.
		_SkillCodeCount = 4;
	}

	public override void PrepareAssets()
	{
		switch (_effectLevel)
		{
			case 1:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570105);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570106);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570107);
				break;
			case 2:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570125);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570126);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570127);
				break;
			case 3:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570136);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570137);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570138);
				break;
			case 4:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570146);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570147);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570148);
				break;
		}
	}

	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill01_001")), "AssetBundleCacheNoDelete");

		if (effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());
		}

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill01_002")), "AssetBundleCacheNoDelete");

		if (effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());
		}

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill01_003")), "AssetBundleCacheNoDelete");

		if (effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());
		}
	}

	protected void ResetCheck()
	{
		// Returns the combo to its first hit, closes the window, applies a 1.0 cool time and turns
		// the highlight off.
		_curComboCount = 0;
		_allowNextComboTime = 0;
		_isCheckCombo = false;
		_isNextCombo = false;
		SetCoolTime(1.0f);
		_isHighLight = false;
		SetHighLightEffect(_isHighLight);
	}

	public override bool IsUseAble()
	{
		// For the hero, a running combo window lets the next hit fire without base.IsUseAble's
		// checks.
		if (_ownerRoot.IsHero() && 0 < _curComboCount && 0 < _allowNextComboTime)
		{
			return true;
		}

		return base.IsUseAble();
	}

	public override void Enter()
	{
		// if first aat, check critical
		if (_curComboCount == 0)
		{
			// critical check
			GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);
		}

		// save attack count
		_curComboCount++;

		// delete previous effect
		CleanEffect();

		// reset move controller
		_ownerRoot.MoveInputProcess(null);
		_ownerRoot._MoveController.Stop();

		_isNextCombo = false;
		_isCheckCombo = false;

		// if first attack, consume Mp
		string fname = _AnimationFileName;
		// Later hits build the clip suffix from the count, e.g. "_00" plus 2 on the second hit,
		// and retarget with UpdateTargetObject. The first hit uses "_001" and pays _NeedMp.
		if (1 < _curComboCount)
		{
			fname = GameUtil.MakeString(_AnimationFileName, "_00", _curComboCount);
			UpdateTargetObject();
		}
		else
		{
			fname = GameUtil.MakeString(_AnimationFileName, "_001");
			AddMp(-_NeedMp);
		}

		_SkillPlayTime = _ownerRoot._AnimationController.GetClipPlayTime(fname);

		var playTime = _ownerRoot._AnimationController.Play(fname, _AssassinRoot._AtkSpeed, WrapMode.Once);
		// Opens the next-state input window 0.25 s on each side of the play time: a playTime of
		// 0.8 gives 0.55 to 1.05.
		StartInputCheckForNextState(playTime - 0.25f, playTime + 0.25f);

		// The effect is created only when Play reports a positive play time, so _effect may stay
		// null.
		if (0 < playTime)
		{
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_AssassinRoot.GetEffectPathKey(GetEffectKeyName(fname)), "AssetBundleCacheNoDelete", _AssassinRoot.transform);
		}

		float unbeatable = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
		if (0 < unbeatable)
		{
			float atkSpeed = _AssassinRoot._AtkSpeed;
			// Example: an unbeatable value of 0.6 at attack speed 2.0 gives 0.3 s of
			// invincibility.
			if (1.0f < atkSpeed) unbeatable /= atkSpeed;
			_AssassinRoot.SetInvincible(unbeatable);
		}
		_AssassinRoot.SetSuperArmor(true);

		// -1 marks that the original avoidance priority is not yet saved, so it is stored and
		// replaced by 35 only once.
		if (_orgAvoidancePriority == -1)
		{
			_DefaultAvoidancePriority = 35;
			_orgAvoidancePriority = _AssassinRoot._NavAgentController._Agent.avoidancePriority;
			_AssassinRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
		}


		// Uses the clip length from GetClipPlayTime, widened by the assassin's before- and
		// after-combo allowances.
		InputController.Instance.StartInputAllowCheck(_SkillPlayTime - _AssassinRoot._beforeComboAllowTime, _SkillPlayTime + _AssassinRoot._afterComboAllowTime);

	}

	protected override void SetStiffEffect(float applyAnimSpeed = 0.01f)
	{
		// Slows both the effect and any child Animator to the given speed, 0.01 by default.
		if (_effect != null)
		{
			_effect.SetAnimationSpeed(applyAnimSpeed);
			Animator anim = _effect.GetComponentInChildren<Animator>();
			if (anim != null)
			{
				anim.speed = applyAnimSpeed;
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		if (_ownerRoot.IsHero())
		{
			// A hero's combo ends at the third hit or on death; otherwise a one-second window
			// opens for the next hit.
			if (_curComboCount == _MAX_COMBO || _ownerRoot._IsDie)
			{
				ResetCheck();
			}
			else
			{
				_isCheckCombo = true;
				_allowNextComboTime = 1.0f;
			}
		}
		else
		{
			// Non-hero owners get no window; the count only wraps to 0 after the third hit.
			if (_curComboCount == _MAX_COMBO) _curComboCount = 0;
		}
	}

	protected override void CleanEffect()
	{
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}

	public override void ManualUpdate()
	{
		// The buffered press is reissued on every call until the next Enter clears _isNextCombo.
		if (_isNextCombo)
		{
			InputController.Instance.InputAction(_MyCode);
			_isCheckCombo = false;
		}
		else if (_isCheckCombo)
		{
			// The highlight is switched on once per window and switched off again by ResetCheck.
			if (_isHighLight == false)
			{
				_isHighLight = true;
				SetHighLightEffect(_isHighLight);
			}

			// Example: a 1.0 s window at 60 frames per second expires after about 60 calls.
			_allowNextComboTime -= Time.deltaTime;
			if (_allowNextComboTime <= 0)
			{
				ResetCheck();
			}
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
					// calculate target
					AnimationEvent ae = evt as AnimationEvent;
					AnimationEventType aType = ae._AniEventType;
					switch (aType)
					{
						case AnimationEventType.Attack:
							List<BuffEvent> buffs_packet = null;
							// Each hit looks up buffs under a code derived from _MyCode and the
							// event's key index plus one.
							int newSkillCode = calcComboSkillCode(_MyCode, ae._KeyIndex + 1);
							buffs_packet = GameUtil.GetBuffs(newSkillCode, _AssassinRoot, null);
							SetDamageValue(buffs_packet, 1.0f);

							List<ObjectBase> buffs_target = new List<ObjectBase>();
							List<ObjectBase> distribution = new List<ObjectBase>();
							Vector3 centerPos = _AssassinRoot.transform.position;

							// search targets
							if (ae._KeyIndex == 1 || ae._KeyIndex == 2)
							{
								float reach = 0;
								for (int i = 0; i < buffs_packet.Count; i++)
								{
									if (reach < buffs_packet[i]._BuffReach * 0.5f)
									{
										reach = buffs_packet[i]._BuffReach * 0.5f;
									}
								}

								centerPos = _owner.transform.position - _owner.transform.forward * reach;
							}

							buffs_target = ObjectManager.Instance.SearchBuffsTargets(buffs_packet, centerPos);

							// check die
							for (int i = buffs_target.Count - 1; 0 <= i; i--)
							{
								// Iterates backwards so removals keep unvisited indexes valid;
								// only non-null targets with _IsDie set stay in the list.
								if (buffs_target[i] == null || !buffs_target[i]._IsDie)
								{
									buffs_target.RemoveAt(i);
								}
							}

							distribution = ObjectManager.Instance.AutoDistributionBuffs(buffs_packet, centerPos);

							// remove already end buffs
							for (int i = distribution.Count - 1; 0 <= i; i--)
							{
								// Null entries and objects still in buffs_target are removed; hit
								// feedback plays only if any remain.
								if (distribution[i] == null || buffs_target.Contains(distribution[i]))
								{
									distribution.RemoveAt(i);
								}
							}

							if (0 < distribution.Count)
							{
								PlayHittingSense();
							}

							_AssassinRoot.isAttackInputUpdate = false;

							result = true;
							break;
					}
					break;

				case CommonEventType.InputActionEvent:
					if (_ownerRoot.IsHero())
					{
						InputActionEvnet ievt = evt as InputActionEvnet;
						// A press is buffered only while _isCheckCombo is false, which is during a
						// hit rather than in the post-Leave window.
						if (ievt._actionCode == _MyCode && _isCheckCombo == false)
						{
							_isNextCombo = true;
						}
					}
					break;
			}

		}

		// Unhandled events, including input events, also reach the base class.
		if (result == false)
		{
			return base.OnMessage(senderObj, evt);
		}

		return result;
	}

}
