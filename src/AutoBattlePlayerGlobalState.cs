/*
 * Handles events for an auto-battle player whatever its current state. Buff events go through
 * TakeBuff. Input events from a living hero start a normal attack for action code 1, or a skill
 * for any other code. PlaySound animation events go to the owner's audio controller. Update does
 * nothing. OnMessage returns true only for handled input and sound events, and a buff event
 * returns false even when the buff is applied.
 */
using UnityEngine;

/// <summary>
/// 액션상태가 되지 않은 배틀모드의 플레이어의 글로벌 스테이트 입니다.
/// </summary>
public class AutoBattlePlayerGlobalState : AutoBattlePlayerStateBase
{
	//====================================================================================
	// constructor
	//====================================================================================
	public AutoBattlePlayerGlobalState(Player owner) : base(owner)
	{
	}
	//====================================================================================
	// Public Methods
	//====================================================================================
	public override void Update()
	{
	}
	//====================================================================================
	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool bCheck = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.BuffEvent:
			BuffEvent buffEvent = evt as BuffEvent;
			TakeBuff(buffEvent);
			break;
		
		case CommonEventType.InputActionEvent:
			if (!_owner.IsHero() || _owner._IsDie)
			{
				return false;
			}
			
			InputActionEvnet input = evt as InputActionEvnet;
			// Action code 1 is the normal attack. The two branches differ only in the trailing
			// false argument passed to ChangeState when input is allowed and a next combo is
			// available.
			if (input._actionCode == 1)
			{
				if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo())
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack, true, false);
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack, true);
				}
				
				bCheck = true;
			}
			else
			{
				
				// A skill input is ignored while a reserved skill is still queued or when
				// SetUsingSkill rejects the code. The event is still reported as handled.
				if (_owner._ReserveSkillPack._ReserveSkillCount == 0 && _owner.SetUsingSkill(input._actionCode))
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction, true);
				}
				bCheck = true;
			}
			break;
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			
			switch (aniEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				
				_owner._ObjectAudioController.PlaySound(aniEvent);
				bCheck = true;
				break;
			}
			break;
		}
		return bCheck;
	}
	//====================================================================================
	protected virtual void TakeBuff(BuffEvent buffEvent)
	{
		if (buffEvent == null)
		{
			return;
		}
		
		// Buffs are dropped once the owner is in either death state.
		if (_owner._CurrentStateKey == Constants.ObjectState.ActorDie ||
		    _owner._CurrentStateKey == Constants.ObjectState.AutoPlayerDie)
		{
			return;
		}
		
		if (!_owner.CheckTakeBuff(buffEvent))
		{
			return;
		}
		
		_owner.TakeBuff(buffEvent);
		
		// Only a damage buff that leaves the owner dead moves it to AutoPlayerDie. Other buffs
		// leave the state unchanged.
		if (Buff.IsDamageBuff(buffEvent._BuffCode) && _owner._IsDie)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerDie);
		}
	}
	//====================================================================
}
