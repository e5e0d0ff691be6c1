/*
 * Drives the melee combo attack of an AI-controlled assassin and registers the shared AIPlayer
 * base states under assassin-specific types. Enter picks the combo step, plays the matching clip
 * and sets when the next combo may start. Update counts the clip time down and, once it runs out,
 * moves to the after-attack idle on the last step or to the attack delay otherwise. OnMessage
 * reacts to each StartAni animation key by applying the attack's buffs to targets. When a hit
 * target is shattering, it freezes the clip for a spasticity pause that Update later lifts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owner passed in must be both an AssassinBase and an AIAssassin, since Enter and Update
/// dereference both casts without a null check.
/// </summary>
public class AIAssassinAttackState : AIPlayerStateBase {
	protected AIAssassin _aiAssassinRoot;

	protected float _attackAniTime;
	protected bool _isLastCombo;
	protected bool _isSpasticity;	// 경직효과 사용여부
	protected bool _isAddCount;

	/// <summary>
	/// Starts true so the first Enter restarts the combo at step one. SetActionValue can clear it
	/// for exactly one Enter, because ReSetValue sets it back to true after Enter has read it.
	/// </summary>
	protected bool _isResetCount = true;
	protected AssassinBase _Assassin = null;

	public AIAssassinAttackState(Player owner) : base(owner) {
		if (_Assassin == null) {
			_Assassin = owner as AssassinBase;
		}
		_aiAssassinRoot = owner as AIAssassin;
	}

	public override void SetActionValue(params object[] args) {
		// Callers must pass at least one argument, as args[0] is read directly; a non-bool first
		// argument leaves the flag unchanged.
		if (args[0] is bool) {
			// 공격시 테이블에서 읽어온 공격모션이 끊겨서 처음부터 다시 실행 되지 않는 문제가 있어서 LastCombo의 첫 공격이 끝난 뒤 연계 공격이 될떄만 공격 모션이 끊기게 바꿈.
			_isResetCount = (bool)args[0];
		}
	}

    protected void ReSetValue() {
        _attackAniTime = 0;
		_isSpasticity = false;
		_isResetCount = true;
		_isAddCount = false;
    }

	public override void Enter() {
		base.Enter();
		_Assassin.ResetAttackEffect();

		// Without a reset, _CurAttackCount keeps whatever step it already holds, so a chained
		// attack continues the combo from there.
		if(_isResetCount) {
			_aiAssassinRoot._CurAttackCount = 1;
			_isLastCombo = false;
		}

		ReSetValue();

		// When the count equals the maximum, for example step 3 of 3, this attack ends the combo
		// and Update will go to the after-attack idle.
		if(_aiAssassinRoot._CurAttackCount == _aiAssassinRoot._MaxAttackCount) {
			_isLastCombo = true;
		}

		// The clip name is the step padded to three digits, so step 2 plays attack_002. The
		// returned length becomes the countdown Update works on, and the next combo window opens
		// 0.3 seconds after it, so 1.2 s becomes 1.5 s.
		_attackAniTime = _aiAssassinRoot._AnimationController.Play("attack_" + _aiAssassinRoot._CurAttackCount.ToString("000"), _aiAssassinRoot._AtkSpeed, WrapMode.Once, false);

		// 다음 콤보 공격가능 시간을 체크한다.
		_aiAssassinRoot.SetNextComboTime(_attackAniTime + 0.3f);

		// 타겟 쪽을 바라보게 한다.
		if(_aiAssassinRoot._TargetObject != null)
			_aiAssassinRoot.transform.LookAt(new Vector3 (_aiAssassinRoot._TargetObject.transform.position.x, 0.0f, _aiAssassinRoot._TargetObject.transform.position.z));
	}

	public override void Update() {
		base.Update();

		// Once the owner's spasticity time has run out, the frozen clip gets its attack speed
		// back; the flag makes this happen once per pause.
		if(_isSpasticity && _owner._SpasticityTime <= 0.0f) {
			_isSpasticity = false;
			_owner._AnimationController.SetCureentClipSpeed(_owner._AtkSpeed);
		}

		// The attack timer is held while spasticity time is still above zero, so a shattering hit
		// lengthens the attack by the length of the pause.
		if(_owner._SpasticityTime <= 0.0f) {
			if(_attackAniTime > 0.0f) {
				// The timer only counts down while the clip speed is above 0, so paused
				// animation stretches the attack time.
				if(_aiAssassinRoot._AnimationController.GetAnimaionSpeed() > 0.0f) {
					_attackAniTime -= Time.deltaTime;
				}
			} else {
				if(_isLastCombo) {
					_aiAssassinRoot.ChangeState(Constants.ObjectState.ActorAttackAfterIdle);
				} else {
					_aiAssassinRoot.ChangeState(Constants.ObjectState.ActorAttackDelay);
				}
			}
		}
	}

	/// <summary>
	/// Clears the countdown and halts the nav agent before handing over to the base Leave.
	/// </summary>
	public override void Leave() {
		_attackAniTime = 0.0f;

		_aiAssassinRoot._NavAgentController.Stop(false);

		base.Leave();
	}

	/// <summary>
	/// Only StartAni animation events are handled and reported as consumed; every other event
	/// returns false and is not passed to the base class.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt) {
		bool result = false;
		 
		switch (evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvt = evt as AnimationEvent;
				switch (aniEvt._AniEventType) {
					case AnimationEventType.StartAni:

						// The attack count grows by at most one per state entry, however many
						// StartAni keys the clip fires, because Enter clears the flag through
						// ReSetValue.
						if(_isAddCount == false) {
							_isAddCount = true;
							_owner.AddAttackCount(1);
						}
						
						List<BuffEvent> attackBuffList = _owner.GetAttackDamage(aniEvt._KeyIndex);
						for(int buffIdx = 0; buffIdx < attackBuffList.Count; ++buffIdx) {
							BuffEvent buffEvent = attackBuffList[buffIdx];
							// Only damage buffs are used to look for shattering targets; the full
							// list, damage or not, is distributed further down.
							if(Buff.IsDamageBuff(buffEvent._BuffCode)) {
								List<ObjectBase> attackList = null;
								// The key index picks the search origin. Keys 1, 2 and 4 start
								// 0.01 behind the owner, and keys 5 and 6 start 40 percent of the
								// buff reach behind, so a reach of 5 puts it 2 units back. Other
								// keys pass no origin or direction.
								switch (aniEvt._KeyIndex) {
									case 1:
									case 2:
									case 4:
										attackList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvent, _owner.transform.position - (_owner.transform.forward * 0.01f), _owner.transform.forward);
										break;
									case 5:
									case 6:
										attackList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvent, _owner.transform.position - (_owner.transform.forward * buffEvent._BuffReach * 0.4f), _owner.transform.forward);
										break;
									default:
										attackList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvent, null, null);
										break;
								}

								// Shattering 효과 가지면, 경직 효과를 발생시킨다.
								bool isShattering = false;
								for(int i = 0; i < attackList.Count; ++i) {
									ObjectBase target = attackList[i];
									if(target is IShatteringObject) {
										isShattering = true;	// 경직효과를 사용한다.
										break;
									}
								}
								if(isShattering) {
									// A new pause starts only while none is running; it sets the
									// owner's spasticity time and freezes the clip until Update
									// restores the speed.
									if(_isSpasticity == false) { // 경직 효과가 없을때만..
										_isSpasticity = true;
										_owner._SpasticityTime = Constants.AssassinDefaultAttack.ObjectSpasticityTime;
										_owner._AnimationController.SetCureentClipSpeed(0.0f);
									}
								}
							}

						}

						// Distribution uses the same key-index origins as the target search. Keys
						// outside 1, 2, 4, 5 and 6 hand the whole list over in one call.
						switch (aniEvt._KeyIndex) {
							case 1:
							case 2:
							case 4:
								for(int i = 0; i < attackBuffList.Count; ++i) {
									SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(attackBuffList[i], _owner.transform.position - (_owner.transform.forward * 0.01f), _owner.transform.forward);
								}
								break;
							case 5:
							case 6:
								for(int i = 0; i < attackBuffList.Count; ++i) {
									SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(attackBuffList[i], _owner.transform.position - (_owner.transform.forward * attackBuffList[i]._BuffReach * 0.4f), _owner.transform.forward);
								}
								break;
							default:
								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(attackBuffList, null, null);
								break;
						}
						result = true;

					break;

				}
			break;
		}
		return result;
	}
}

/// <summary>
/// Each of these states adds only a constructor that forwards the owner to the matching AIPlayer
/// base state, so all behavior is inherited.
/// </summary>
public class AIAssassinAttackAfterIdleState : AIPlayerAttackAfterIdleState {
	public AIAssassinAttackAfterIdleState(Player owner) : base(owner) { }
}

public class AIAssassinAttackDelayState : AIPlayerAttackDelayState {
	public AIAssassinAttackDelayState(Player owner) : base(owner) { }
}

public class AIAssassinDamagedState : AIPlayerDamagedState {
	public AIAssassinDamagedState(Player owner) : base(owner) { }
}

public class AIAssassinKnockBackState : AIPlayerKnockBackState {
	public AIAssassinKnockBackState(Player owner) : base(owner) { }
}

public class AIAssassinDieState : AIPlayerDieState {
	public AIAssassinDieState(Player owner) : base(owner) { }
}

public class AIAssassinEndGameState : AIPlayerEndGameState {
	public AIAssassinEndGameState(Player owner) : base(owner) { }
}
