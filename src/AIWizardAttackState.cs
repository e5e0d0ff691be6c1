/*
 * Runs one hit of the AI wizard's basic attack combo. Enter picks the animation atk_NNN from the
 * owner's shared _CurAttackCount, sets the combo window and advances the counter with wrap-around.
 * Update turns the wizard toward its target, counts the animation time down and then picks the
 * next state from the advanced counter. OnMessage reacts to animation events: attack keys below
 * the maximum fire a projectile from the shot_dummy socket, the final key sends table-driven
 * buffs, and SpawnEffect attaches a shooting effect that Leave deletes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIWizardAttackState : AIPlayerStateBase
{
	#region VARIABLE_MEMBERS
	
	/// <summary> The ai wizard root. </summary>
	protected		AIWizard				_aiWizardRoot;
	
	/// <summary> The attack ani time. </summary>
	protected		float					_attackAniTime			= 0;
	
	/// <summary> The is last combo. </summary>
	protected		bool					_isLastCombo;
	
	/// <summary> The is spasticity. </summary>
	protected		bool					_isSpasticity;

	protected		GameObject				_curMagicBallObj;

	protected		SimpleEffect			_shootingEffect;

	protected		Transform				_attackSocketTrans;

	#endregion //VARIABLE_MEMBERS

	#region BASE_METHODS
	
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardAttackState(Player owner) : base(owner)
	{
		_aiWizardRoot = owner as AIWizard;
	}
	
	/** Is reset count. */
	protected bool _isResetCount = true;
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Sets the action value.
	/// </summary>
	/// <param name="args">Arguments.</param>
	public override void SetActionValue(params object[] args)
	{
		// Only a bool first argument is read; any other type leaves _isResetCount unchanged.
		if(args[0] is bool)
		{
			_isResetCount = (bool)args[0];
		}
	}
	
	#endregion //BASE_METHODS

	#region MAIN_METHODS
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Res the claculate.
	/// </summary>
	protected void ReSetValue()
	{
		_attackAniTime		= 0;
		_isSpasticity		= false;
		_isResetCount		= true;
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Raises the enter event.
	/// </summary>
	public override void Enter()
	{
		// Call parent's method.
		base.Enter();

		if(_attackSocketTrans == null)
		{
			_attackSocketTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
		}
		
		// ReSetValue below sets _isResetCount back to true, so a false value passed in skips this
		// reset only for the one entry that follows it.
		if(_isResetCount) 
		{
			_aiWizardRoot._CurAttackCount	= 1;
			_isLastCombo					= false;
		}
		
		ReSetValue();
		
		if(_aiWizardRoot._CurAttackCount == _aiWizardRoot._MaxAttackCount) 
		{
			_isLastCombo = true;
		}
		
		// A count of 3 formats as 003, so the clip played is atk_003 at the owner's attack speed.
		string AtkCount = _aiWizardRoot._CurAttackCount.ToString("000");
		_attackAniTime = _aiWizardRoot._AnimationController.Play("atk_" + AtkCount, _aiWizardRoot._AtkSpeed, WrapMode.Once);
		
		// 다음 콤보까지 제한 시간 설정
		_aiWizardRoot.SetNextComboTime(_attackAniTime + 0.3f);
		
		// The counter now names the next hit: with _MinAttackCount 1 and _MaxAttackCount 4,
		// playing atk_004 leaves 5, which wraps to 1.
		_aiWizardRoot._CurAttackCount ++;
		if(_aiWizardRoot._CurAttackCount > _aiWizardRoot._MaxAttackCount)
		{
			_aiWizardRoot._CurAttackCount = _aiWizardRoot._MinAttackCount;
		}
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Raises the update event.
	/// </summary>
	public override void Update()
	{
		// Call parent's method.
		base.Update();
		
		if(_owner._TargetObject != null)
		{
			Vector3 dir = _owner._TargetObject.transform.position - _aiWizardRoot.transform.position;
			dir.y = 0;
			dir.Normalize();
			float Angle = GameUtil.ContAngle(_aiWizardRoot.transform.forward, dir);
			// The angle is read as 0 to 360 degrees; values from 180 up become negative so the
			// turn goes the short way, e.g. 270 becomes -90.
			if( Angle >= 180 && Angle < 360 )
			{
				Angle = -( 360 - Angle );
			}
			// The whole angle is applied in one call rather than spread over frames.
			_aiWizardRoot.transform.Rotate(0, Angle, 0);
		}
		
		if(_attackAniTime > 0)
		{
			// The timer pauses while the animation is frozen, so hit stun holds the state in
			// place.
			if( _aiWizardRoot._AnimationController.GetAnimaionSpeed() > 0 )
			{
				_attackAniTime -= Time.deltaTime;
			}
		}
		else
		{
			if(_isLastCombo)
			{
				// 마지막 공격 후에 딜레이가 있음.
				_aiWizardRoot.ChangeState(Constants.ObjectState.ActorAttackAfterIdle);
			}
			else if(_aiWizardRoot._CurAttackCount == 2 || _aiWizardRoot._CurAttackCount == 4)
			{
				// Because Enter already advanced the counter, 2 or 4 means atk_001 or atk_003 just
				// finished, and the next hit starts at once with false arguments that
				// SetActionValue would read as keeping the count; after atk_002 the counter is 3,
				// which goes to ActorAttackDelay.
				_aiWizardRoot.ChangeState(Constants.ObjectState.ActorAttack, false, false);
			}
			else
			{
				// 다음 공격 자세는 딜레이.
				_aiWizardRoot.ChangeState(Constants.ObjectState.ActorAttackDelay);
			}
		}
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Raises the leave event.
	/// </summary>
	public override void Leave()
	{
		// Clearing the timer and stopping the agent happen on every exit, including an
		// interruption partway through the animation.
		_attackAniTime = 0;
		
		// NavMeshAgent 정지
		_aiWizardRoot._NavAgentController.Stop();
		
		if(_shootingEffect != null)
		{
			// 슈팅 이펙트 제거
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode(), 0.0f);
			// The reference is cleared so a later Leave does not delete the same effect again.
			_shootingEffect = null;
		}
	}
	
	// Events

	//---------------------------------------------------------------------
	/// <summary>
	/// Raises the message event.
	/// </summary>
	/// <param name="senderObj">Sender object. 이벤트를 발생시킨 인스턴스.</param>
	/// <param name="evt">처리할 이벤트.</param>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if(evt == null)
		{
			return false;
		}
		
		bool handledFlag = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent aniEvent = (AnimationEvent)evt;
			
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.Attack:
			{
				// Damage comes from the owner's value for this animation key, and the info carries
				// the move direction used for placement and facing below.
				Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(aniEvent._KeyIndex));
				Vector3 forwardPos = new Vector3(0, 0, 0);

				if(_attackSocketTrans != null)
				{
					forwardPos = _attackSocketTrans.position;
				}
				else
				{
					// Without the shot_dummy socket the shot starts just ahead of the owner: half
					// the move direction scaled by 0.01, plus 0.01 upward.
					forwardPos = _owner.transform.position + ( ( info._MoveDirection * 0.5f ) * 0.01f ) + (Vector3.up * 0.01f);
				}

				// Keys below _MaxAttackCount fire a projectile; a key equal to or above it sends
				// buffs instead.
				if(aniEvent._KeyIndex < _owner._MaxAttackCount)
				{
					Projectile magicBall = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("attack")
					                                                                                              , "AssetBundleCacheAutoDelete"
					                                                                                              , forwardPos
					                                                                                              , info);
					magicBall.transform.LookAt(magicBall.transform.position + info._MoveDirection);
				}
				else
				{
					// Key 4 gives 323999004; if the data table lacks that code, the event is still
					// reported as handled.
					int buffCode = 323999001 + aniEvent._KeyIndex - 1;
					
					bool hasBuff = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buffCode);
					if(hasBuff == false) return true;
					
					List< BuffEvent > tempList = GameUtil.GetBuffs(buffCode, _owner);
					if(tempList.Count > 0)
					{
						// The cloned list, not tempList itself, is both recorded on the owner and
						// distributed from the shot position along the owner's forward direction.
						List< BuffEvent > buff = GameUtil.CloneBuffList(tempList);
						_owner.SetSendBuffEvents(buff);
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buff, forwardPos, _owner.transform.forward);
					}
				}
			}
				handledFlag = true;
				break;

			case AnimationEventType.EndAni:
				handledFlag = true;
				break;
				
			case AnimationEventType.StartAni:
				break;
				
			case AnimationEventType.Spasticity:
				// ReSetValue clears _isSpasticity on each Enter, so this fires only if something
				// sets it later in the same attack.
				if(_isSpasticity) _aiWizardRoot.SpasticityAnimation();
				break;
				
			case AnimationEventType.SpawnEffect:
			{
				string effectName = aniEvent._KeyName.ToLower();
				int effectPathKey = _owner.GetEffectPathKey(effectName);
				// Only positive path keys create an effect; it is parented to the owner and plays
				// at the attack speed.
				if(0 < effectPathKey)
				{
					// The new effect replaces the stored reference that Leave uses for deletion.
					_shootingEffect = SingletonGameObjectBase< EffectManager >.Instance.CreateEffect(effectPathKey
					                                                     , "AssetBundleCacheAutoDelete"  
					                                                     , _owner.transform);
					if(_shootingEffect != null)
					{
						// 이펙트의 소유자를 셋팅.
						_shootingEffect.SetOwner(_owner);
						_shootingEffect.SetAnimationSpeed(_owner._AtkSpeed);
					}
				}
			}
				break;
				
			case AnimationEventType.MovingStart:
				break;
				
			case AnimationEventType.MovingEnd:
				break;
				
			default:
				break;
			}
		}
			break;

		default:
			break;
		}
		
		// Only Attack and EndAni report true; other animation events and non-animation events
		// return false.
		return handledFlag;
	}

	#endregion //MAIN_METHODS

}
