/*
 * Runs one swing of the player-controlled hammer combo. Enter picks the combo step, plays its clip
 * at attack speed and opens the combo input window. On the last step it also arms a delayed camera
 * shake, turns on super armor and lowers the nav avoidance priority. Update turns toward the
 * selected target, counts down the clip time and then moves to the auto or manual attack-delay
 * state. Attack animation events apply damage, and a hit on a shattering object freezes the clip
 * briefly. Leave restores the effect clip, the priority and the armor.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 공격 상태
/// </summary>
public class UserHammerlinAttackState : UserPlayerAttackState
{
	/// <summary>
	/// Countdown to the delayed camera shake; only the final combo step sets it, and a negative
	/// value cancels it.
	/// </summary>
	protected float		_shockTime		= 0f;
	/// <summary>
	/// Remaining clip time returned by Play; Update moves to the attack-delay state when it runs
	/// out.
	/// </summary>
	protected float		_attackAniTime = 0f;

	/// <summary>
	/// Extra shake amplitude added in AttackShock; ResetValue sets it to zero.
	/// </summary>
	protected float		_addForce		= 0f;
	
	/// <summary>
	/// True while a hit on a shattering object holds the clip frozen.
	/// </summary>
	protected bool		_isSpasticity 	= false;
	/// <summary>
	/// Makes AddAttackCount run once per swing even when the clip sends several Attack events.
	/// </summary>
	protected bool 		_isAddCount		= false;
	/// <summary>
	/// When true, Enter restarts the combo at step one. ResetValue sets it back to true, so a false
	/// from SetActionValue affects only the next Enter.
	/// </summary>
	protected bool		_isResetCount	= true;
	/// <summary>
	/// Cleared by the MovingEnd event, which stops turning toward the target for the rest of the
	/// swing.
	/// </summary>
	protected bool		_isRotate		= true;

	protected HammerlinBase _hammerlin;

	/// <summary>
	/// Saved nav avoidance priority; -1 means nothing was changed and Leave has nothing to restore.
	/// </summary>
	protected int _orgAvoidancePriority = -1;
	
	public UserHammerlinAttackState(Player owner)
		:base(owner)
	{
		if(_hammerlin == null)
		{
			_hammerlin = owner as HammerlinBase;
		}		

		// The attack effect is kept on the hammerlin and is created only while it is null, so
		// later instances of this state reuse it. It is not created in MyVillage, which is why
		// later code checks it for null.
		SceneType currSceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
		
		//마을이나 업데이트 마을이 아닐경우에만 할당
		switch(currSceneType)
		{
		case SceneType.MyVillage:
			break;
		default:
			if(_hammerlin._AttackEffect == null) {
				_hammerlin.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("default"), "AssetBundleCacheAutoDelete", _owner.transform));
				
				if(_hammerlin._AttackEffect != null &&
				   _hammerlin._AttackEffect.animation != null) {
					_hammerlin._AttackEffect.animation.Play("hammerlin_atk_idle_ef");
				}
			}
			break;
		}
	}

	public override void SetActionValue (params object[] args)
	{
		// Only a bool first argument is read; any other value leaves the flag unchanged.
		if(args[0] is bool) {
			_isResetCount = (bool)args[0];
		}
	}
	
	private void ResetValue()
	{
		_owner._isNextAttack	= false;
		_attackAniTime			= 0f;
		_isResetCount			= true;

		_shockTime				= 0f;
		_addForce				= 0f;
		
		_isSpasticity			= false;
		_isAddCount				= false;
		_isRotate				= true;
	}

	public override void Enter()
	{
		base.Enter();

		GameUtil.PositionInfo info = _owner.CorrectPlayerAngle();

		if (info != null && info._selectObj != null)
			_selectObject = info._selectObj;

		RotateSelectObj();

		// Seconds per beat. For example, _AtkSpeed 1.25 gives 0.8, so the final-step shock fires
		// after 0.64 × 0.8 = 0.512 s.
		float beatTick = 1f / _hammerlin._AtkSpeed;
		
		_owner._MoveController.Stop();
		
		if(_isResetCount) {
			_hammerlin._CurAttackCount = 1;
		}

		// An active first-attack pass skips step one: the combo starts at step two and the pass is
		// used up.
		if (_hammerlin._CurAttackCount == 1 && _hammerlin.IsActiveFirstAttackPass())
		{
			_hammerlin._CurAttackCount = 2;
			_hammerlin.UsedFirstAttackPass();
		}
		
		// Must run after the count check above, because it resets _isResetCount to true.
		ResetValue();
		
		//공격 애니메이션 재생
		_attackAniTime = _owner._AnimationController.Play("attack_" + _owner._CurAttackCount.ToString("000"), _hammerlin._AtkSpeed);
		
		float curAniTime = _attackAniTime;
		
		// The clip name pads the step to three digits, so step 2 plays attack_002. With a clip
		// time of 0.6, a before-time of 0.2 and an after-time of 0.1, the input check gets 0.4 and
		// 0.7.
		SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(curAniTime - _owner._beforeComboAllowTime, curAniTime + _owner._afterComboAllowTime);
		_hammerlin.SetNextComboTime(curAniTime + _owner._afterComboAllowTime);
		
		_hammerlin.PlayAttack();
		
		// On the final step the shock is armed, super armor is turned on, and the agent gets
		// priority 5 until Leave restores the saved value.
		if(_owner._CurAttackCount == _owner._MaxAttackCount) 
		{
			_shockTime = 0.64f * beatTick;
			_hammerlin.SetSuperArmor(true);
			_orgAvoidancePriority = _hammerlin._NavAgentController._Agent.avoidancePriority;
			_hammerlin._NavAgentController._Agent.avoidancePriority = 5;
		}

		_hammerlin.AddCetrifugalForceTime(_attackAniTime);
	}
	
	public override void Update()
	{
		base.Update();

		// Turning happens only before MovingEnd and while not frozen. When move input is handled,
		// it takes the place of turning toward the selected object.
		if (_isRotate && _owner._SpasticityTime <= 0f)
		{
			bool isProcess = _owner.MoveInputProcess(() => NetProxy.ObjectProxy.Direction(_owner));
					
			if (!isProcess)
			{
				RotateSelectObj();
			}
		}

		// Thaws once _SpasticityTime reaches zero by setting the clip and effect speed back to
		// attack speed.
		if(_isSpasticity && _owner._SpasticityTime <= 0f) {
			_isSpasticity = false;
			
			_owner._AnimationController.SetCureentClipSpeed(_hammerlin._AtkSpeed);
			if(_hammerlin._AttackEffect != null)
				_hammerlin._AttackEffect.SetAnimationSpeed(_hammerlin._AtkSpeed);
		}

		// While frozen, neither the clip timer nor the state change advances.
		if(_owner._SpasticityTime <= 0f)
		{
			if (_attackAniTime > 0f)
			{
				// The clip timer runs only while the animation is not frozen, so frozen frames do
				// not use up attack time.
				if(_owner._AnimationController.GetAnimaionSpeed() > 0f)
				{
					_attackAniTime -= Time.deltaTime;
				}
			}
			else
			{
				// The next state depends on whether auto play is on.
				if(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto) {
					_owner.ChangeState(ObjectState.AutoPlayerAttackDelay);
				}
				else {
					_owner.ChangeState(ObjectState.ActorAttackDelay);
				}
			}
		}
		
		//칼쉐이크 판단.
		if (_shockTime > 0f)
		{
			// Fires AttackShock once, on the frame the countdown crosses zero; a negative value
			// never fires.
			_shockTime -= Time.deltaTime;

			if (_shockTime <= 0f)
			{
				AttackShock();
			}
		}
	}

	public void AttackShock()
	{
		// Shakes with amplitude 0.001 plus _addForce, for 0.05 s, randomized.
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.001f + _addForce, 0.01f);
		SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.05f, ShakeOption.Randomize);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if(evt == null)
		{
			return false;
		}
		
		bool isProccess = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.InputActionEvent:
			InputActionEvnet inputEvt = evt as InputActionEvnet;
			if( inputEvt == null )
				break;
			
			// A combo press counts only inside the input window and only when the owner allows
			// another combo. Otherwise the press falls through to the base handler.
			if(inputEvt._actionCode == (int)OBTARIX.InputManager.Code.ActionControlCode.Attack_1) {
				if(SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo()) {
					_owner._isNextAttack = true;
					
					isProccess = true ;
				}
			}
			else {
				// Any other action code is treated as a skill press. It is marked handled even
				// when the skill cannot be used, so the base handler never sees it.
				if( _owner.SetUsingSkill(inputEvt._actionCode) )
				{
					ResetValue() ;

					// The roll skill keeps the current combo step; other skills restart it at one.
					if( !( _owner._CurUsingSkill is HammerlinRollSkill ) )
					{
						_owner._CurAttackCount = 1 ;
					}
					if(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto) {
						_owner.ChangeState(ObjectState.AutoPlayerSkillAction, true);
					}
					else {
						_owner.ChangeState(ObjectState.ActorSkillAction, true);
					}
				} 
				else {
					//스킬 무기 없거나 사용할 수 없는 상태 일때...
				}
				
				isProccess = true ;
			}
			
			break;
		case CommonEventType.AnimationEvent:
			
			AnimationEvent aniEvt = evt as AnimationEvent;

			switch(aniEvt._AniEventType)
			{
			case AnimationEventType.Other:
				switch(aniEvt._KeyName)
				{
				case "finishattack":
					// At the end of the swing, an owner that is not an AI puppet gets centrifugal
					// force and the first-attack pass turned on.
					if (_hammerlin != null && !_hammerlin.IsAIPuppet())
					{
						_hammerlin.ActiveCentrifugalForce();
						_hammerlin.ActiveFirstAttackPass();
					}
					break;
				}
				break;
			case AnimationEventType.MovingEnd:
				_isRotate = false;
				break;
			case AnimationEventType.Attack:
				if(!_isAddCount)
				{
					_isAddCount = true;
					_owner.AddAttackCount();
				}

				// Damage buffs for this hit key, used both for the freeze check and for
				// distribution below.
				List<BuffEvent> buffs = _owner.GetAttackDamage(aniEvt._KeyIndex);

				for (int i = 0, curCount = buffs.Count; i < curCount; i++)
				{
					BuffEvent buffEvt = buffs[i];
									
					if(Buff.IsDamageBuff(buffEvt._BuffCode))
					{
						Vector3 targetPosition = _owner.transform.position;

						// Sets the search origin by key: keys 2 and 3 move it 0.005 units forward,
						// key 4 moves it 0.03 back. Keys 1 to 6 search along the facing direction;
						// other keys search without a position.
						switch(aniEvt._KeyIndex)
						{
						case 2:
						case 3:
							targetPosition = _owner.transform.position + (_owner.transform.forward * 0.5f * 0.01f);
							break;
						case 4:
							targetPosition = _owner.transform.position - _owner.transform.forward * 3f * 0.01f;
							break;
						}
						
						List<ObjectBase> magnetList = null;

						switch(aniEvt._KeyIndex)
						{
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
							magnetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt, targetPosition, _owner.transform.forward);
							break;
						default:
							magnetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt, null, null);
							break;
						}

						bool isSpasticitiyObjectExist = false;

						for (int j = 0, curTargetCount = magnetList.Count; j < curTargetCount; j++)
						{
							ObjectBase magnet = magnetList[j];

							// One shattering object among the targets is enough to freeze the
							// swing.
							if (magnet is IShatteringObject)
							{
								isSpasticitiyObjectExist = true;
								break;
							}
						}

						// A freeze starts at most once until Update clears it. Input checking
						// stops, _SpasticityTime is set to ObjectSpasticityTime (0.08 s) and the
						// clip speed drops to zero.
						if (isSpasticitiyObjectExist && !_isSpasticity)
						{
							_isSpasticity = true;
							SingletonGameObjectBase<InputController>.Instance.StopInputCheck();

							_owner._SpasticityTime = Constants.HammerlinDefaultAttack.ObjectSpasticityTime;

							_owner._AnimationController.SetCureentClipSpeed(0f);
							// The shared attack effect may be absent, as in MyVillage.
							if(_hammerlin._AttackEffect != null)
								_hammerlin._AttackEffect.SetAnimationSpeed(0f);
						}
					}
				}

				List<ObjectBase> targetList = null;

				Vector3 targetPos = _owner.transform.position;

				switch(aniEvt._KeyIndex)
				{
				case 2:
				case 3:
					targetPos = _owner.transform.position + (_owner.transform.forward * 0.5f * 0.01f);
					break;
				case 4:
					targetPos = _owner.transform.position - (_owner.transform.forward * 3f * 0.01f);
					break;
				}

				// Keys 1 to 6 distribute each buff separately and merge the hit objects without
				// duplicates; other keys hand all buffs over in one call.
				switch(aniEvt._KeyIndex)
				{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					targetList = new List<ObjectBase>();
					
					for (int i = 0, curCount = buffs.Count; i < curCount; i++)
					{
						List<ObjectBase> list = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(buffs[i], targetPos, _owner.transform.forward);
						
						for (int j = 0, curTargetCount = list.Count; j < curTargetCount; j++)
						{
							if (!targetList.Contains(list[j]))
							{
								targetList.Add(list[j]);
							}
						}
					}
					break;
				default:
					targetList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, null, null);
					break;
				}
				
				
				// The camera shakes only when the hit reached at least one target. Keys 5 and 6
				// also cancel the pending final-step shock, so it does not shake a second time.
				if(targetList.Count > 0)
				{
					switch(aniEvt._KeyIndex)
					{
					case 5:
					case 6:
						_shockTime = -1f;
						break;
					}
					
					ShakeCamera();
				}
				
				isProccess = true;
				
				break;
			}
			
			break;
		}
		
		if(!isProccess) {
			return base.OnMessage(senderObj, evt);
		}
		
		return isProccess;
	}
	
	public override void Leave()
	{
		// Leaving after step one refreshes the centrifugal force timer; leaving at step one does
		// not.
		if (_hammerlin._CurAttackCount != 1)
		{
			_hammerlin.RefreshCetrifugalForceTime();
		}

		_owner.isAttackInputUpdate = true;
		_owner._MoveController.Stop();

		// Puts the shared effect back to its idle clip.
		if(_hammerlin._AttackEffect != null &&
		   _hammerlin._AttackEffect.animation != null) {
			_hammerlin._AttackEffect.animation.Play("hammerlin_atk_idle_ef");
		}

		base.Leave();

		// Armor and priority are restored only when Enter changed them on the final step. The
		// sentinel is then reset, so a second Leave does nothing here.
		if (_orgAvoidancePriority != -1)
		{
			_hammerlin.SetSuperArmor(false);
			_hammerlin._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
			_orgAvoidancePriority = -1;
		}
	}
}
