using UnityEngine;

/// <summary>
/// 허밀린의 구르기 스킬
/// 구르기 방향은 방향 입력을 하지 않았다면  "무조건 뒤로 구르고", 방향 입력을 했다면 방향에 맞게 구른다.
/// 구르기의 요점은 거리가 아니라 무적상태라는 점이다.
/// </summary>
public class HammerlinRollSkill : HammerlinSkillBase, IRollSkill
{
	protected bool		_isNextAttack;		// 다음 공격 입력 여부

	protected float	_invTime;		// 무적 시간.

	protected SimpleEffect _effect;

	protected bool		_isNextRoll;

	protected bool		_isFowardRoll;

	protected float _checkDelta = 0.007f;

	protected	string		_fowardAniName = "skill_000_a";

	protected string _backAniName = "skill_000_b";


	public HammerlinRollSkill()
	{
	}







	///---------------------------------------------------------------
	/// 중복 사용 여부
	///---------------------------------------------------------------
	public override bool IsOverLap()
	{
		// 연속으로 스킬을 사용할 수 있다
		return true;
	}




	/// <summary>
	/// AI heroes never start the roll through this check; local, puppet and fake-party heroes can.
	/// </summary>
	public override bool IsUseAble()
	{
		if(_ownerRoot.IsAIHero())
		{
			return false;
		}

		return true;
	}



	// 기반 클래스의 Enter를 직접 호출합니다.
	public void CallSkillBaseEnter() { base.Enter(); }




	///---------------------------------------------------------------
	/// Data Caching 만들 때 사용할 에셋들
	///---------------------------------------------------------------
	public override void PrepareAssets()
	{
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550091);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550092);
	}


	///---------------------------------------------------------------
	/// Skill Init Optimization
	///---------------------------------------------------------------
	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;

		//스킬 시전 시 발생하는 Cast Effect: 전방
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_ownerRoot.GetEffectPathKey("skill0_a"),
			"AssetBundleCacheNoDelete",
			null,
			null,
			null,
			null);
		if( effect != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( effect.GetHashCode(), 0.0f );
		}

		effect = null;
		//스킬 시전 시 발생하는 Cast Effect: 후방
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_ownerRoot.GetEffectPathKey("skill0_b"),
			"AssetBundleCacheNoDelete",
			null,
			null,
			null,
			null);
		if( effect != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( effect.GetHashCode(), 0.0f );
		}
		effect = null;
	}


	// 구르기 재생 시간은 기본 스킬 시간의 절반
	protected override float GetSkillPlayTime()
	{
		// Only the animation window is halved; Enter still feeds the full base time to the
		// centrifugal and first-attack passives.
		return base.GetSkillPlayTime() * 0.5f;
	}
		
		


	public override void Enter()
	{
		var hammerObj = _ownerRoot as HammerlinBase;

		if( hammerObj != null )
		{
			// 원심력 패시브에 의한 해머리 자동 회전.
			hammerObj.AddCetrifugalForceTime( base.GetSkillPlayTime() );

			// 이전 공격의 선행모션시간을 더해줌.
			hammerObj.AddFirstAttackPassTime( base.GetSkillPlayTime() );
		}

		//키입력으로 판단
		if(_ownerRoot.IsHero())
		{
			//이동입력(조이스틱)을 한 경우 전방구르기모션
			if(_ownerRoot.MoveInputProcess(null))
			{
				_isFowardRoll = true;
			}
			//아무런 이동 입력을 안한 경우 후방구르기모션사용
			else
			{
				_isFowardRoll = false;
			}
		}
				

		if(_isFowardRoll)
		{
			_AnimationFileName = _fowardAniName;

			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_ownerRoot.GetEffectPathKey("skill0_a"), 
				"AssetBundleCacheNoDelete",
				_ownerRoot.transform,
				null );
			
		}
		else
		{
			_AnimationFileName = _backAniName;
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_ownerRoot.GetEffectPathKey("skill0_b"),
				"AssetBundleCacheNoDelete",
				_ownerRoot.transform,
				null );
		}
		
		// A roll queued during the previous roll is cleared here so it cannot chain a second time.
		_isNextRoll = false;

		CleanEffect();
		
		AddMp( -_NeedMp );

		// Stop movement before the roll animation so the nav agent does not keep pushing the hero
		// during the roll.
		_ownerRoot._MoveController.Stop();

		float speed = _ownerRoot._AtkSpeed;
		//느린 애니메이션 상태면 애니메이션 속도를 절반으로 낮춰줌
		if( _ownerRoot._bSlowAnimation )
		{
			// Example: attack speed 1.2 with slow animation plays at 0.6, which makes playTime
			// longer by the same factor.
			speed = speed*0.5f;
		}

		_ownerRoot._AnimationController.Play( _AnimationFileName, speed, WrapMode.Once, false);

		SetCoolTime( 1.0f );

		//키입력 받을수 있는 시간
		float playTime = _ownerRoot._AnimationController.GetClipPlayTime( _AnimationFileName ) * (1.0f/speed);
		
		//키입력 받을수 있는 시간 세팅(시간다되면 idle상태로 변경됨)
		StartInputCheckForNextState( playTime - _skillInputAllowTime , playTime);
		_isNextAttack = false;
		//입력이 허용되는 시간 체크
		SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(playTime - 0.25f, playTime + 0.25f);
		//다음 스킬 체크
		if(_ownerRoot.IsEnabledNextCombo())
		{
			_ownerRoot.SetNextComboTime(playTime + 0.25f);
		}

		//무적시간을 공격속도에 맞춰서 빠르게 끝나도록 조정
		float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
                             GetData(_MyCode, "unbeatable");
		if (invincibleTime > 0f)
		{
			float atkSpeed = _hammerlinRoot._AtkSpeed;
			// Only speeds above 1 shorten the window; slower attack speed never lengthens it.
			// Example: 0.6 s at speed 1.5 becomes 0.4 s.
			if(atkSpeed > 1f)
			{
				invincibleTime /= atkSpeed;
			}
		}
		
		// In these modes invincibility is not set on the owner but tracked locally in _invTime and
		// enforced in OnMessage by blocking buff events.
		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
		case SceneType.PvpField:
		case SceneType.ModeInfinity:
        case SceneType.ModeBossRelay: 
			_invTime = invincibleTime;
			
			break;
		default:
			//무적시간
			if( invincibleTime > 0.0f )
			{
				_ownerRoot.SetInvincible( invincibleTime );
			}
			break;
		}
	}


	public override void Update()
	{
		//PvP나 무한던전에서의 무적 시간 감소
		if(_invTime > 0)
		{
			_invTime -= Time.deltaTime;
		}


		CheckSKillInput();


		if( _ownerRoot._AnimationController._IsPlaying == false )
		{
			// 자동 모드 우선
			if( ( _ownerRoot.IsHero() == true && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto ) || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet() )
			{
				if(_isNextAttack)
				{
					_ownerRoot.ChangeState( Constants.ObjectState.AutoPlayerAttack, true );
				}
				else
				{
					_ownerRoot.ChangeState( Constants.ObjectState.AutoPlayerIdle, true, 0.0f );
				}
			}
			else if( !_ownerRoot.IsPuppet() )
			{
				if(_isNextAttack)
				{
					_ownerRoot.ChangeState( Constants.ObjectState.ActorAttack, false );
				}
				else if(_isNextRoll)
				{
					_ownerRoot.ChangeState( Constants.ObjectState.ActorSkillAction );
				}
				else
				{
					_ownerRoot.ChangeState( _nextStateID, true );
				}
			}
		}

		//--------------------------------------------
		UpdateStiff();
	}


	public override void Leave()
	{
		//구르기 이펙트 제거
		if(_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
			_effect = null;
		}
		
		base.Leave();

		// Reset here so the PvP invincibility window never carries into the next time this skill
		// object is used.
		_invTime = 0;


		// 구르기 후 패시브 체크
		_ownerRoot.PassiveExecution( Passive.ConditionType.AfterRollSkill, _ownerRoot );
	}




	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		bool ret = false;

		if( evt != null )
		{
			switch( evt._commonEventType )
			{
			case CommonEventType.BuffEvent:
				// 무적 시간 동안에는 버프 이벤트를 막는다.
				switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
				{
				case SceneType.PvpField:
                case SceneType.ModeInfinity:
				case SceneType.ModeBossRelay:
					BuffEvent buffEvt = evt as BuffEvent;
					// Buffs from a SpecialObject, or any buff once the window has expired, fall
					// through to the base handler.
					if( _invTime <= 0.0f || buffEvt._Owner is SpecialObject )
					{
						ret = false;
					}
					else if( _ownerRoot.CheckInvincibleTakeBuff( buffEvt._BuffCode ) )
					{
						ret = false;
					}
					else
					{
						ret = true;
					}
					break;
				default:
					ret = false;
					break;
				}
				break;

			case CommonEventType.InputActionEvent:
				// 입력이 허용되면 다음 공격을 할수 있음
				if( _ownerRoot.IsHero() )
				{
					// Once an attack is queued, every further input is swallowed until the roll
					// ends.
					if( !_isNextAttack )
					{
						InputActionEvnet inputEvent = evt as InputActionEvnet;
						if( inputEvent != null )
						{
							switch( inputEvent._actionCode )
							{
							case 1: // 공격 버튼
							{
								if( SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _ownerRoot.IsEnabledNextCombo() )
								{
									_isNextAttack = true;
									ret = true;
								}
							}
							   break;
							default:
							   // Any non-attack action is consumed while rolling; only a repeat of
							   // this skill's own code is queued as the next roll.
							   if( !_isNextRoll && inputEvent._actionCode == _MyCode && IsUseAble() )
							   {
								   _isNextRoll = true;
							   }
							   ret = true;
							   break;
							}
						}
					}
					else
					{
						ret = true;
					}
				}
				break;
			}
		}


		if( ret ) { return true; }

		return base.OnMessage( senderObj,evt );
	}

	public bool IsForwardDirection()
	{
		return _isFowardRoll;
	}

	public void SetDirection(bool forward)
	{
		_isFowardRoll = forward;
	}
}
