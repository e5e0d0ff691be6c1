/*
 * Defines the SpiderOrc boss monster and the states that drive it. SpiderOrc sets its type flags,
 * navigation agent, boss parameters, shadow and animation controller. InitStateMachine registers
 * one state per ObjectState key and then starts the machine in ActorIdle. Every state works on the
 * shared owner fields, such as _TargetObject, _AnimationController and _bFuryState. Skill states
 * react to animation events by spawning effects or attacks. SpiderOrcSkillAction3State launches a
 * stone projectile that runs its own small machine, going from ready to play to finish.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//---------------------------------------------------------------------------------------------	
public class SpiderOrc : MonsterRootBase
{
    public int attackCount = 0;
	
//
	// 액션-------------------------------------------------------------------------------------
	//
	#region 이펙트 패스 얻기
	// * 각각의 객체에서 이 함수의 원하는 형태로 오버라이드 하도록 한다!
	public override int GetEffectPathKey(string effectName)
	{
		// Looks up the name in SpiderOrcEffect's table first. A result of zero or below counts as
		// no match there, so the lookup falls through to the base table.
		int pathKey = SpiderOrcEffect.GetEffectPathKey(effectName);
		if( 0 < pathKey )
		{
			return pathKey;
		}
		
		// Reached only when the SpiderOrc table returned a non-positive key, for example 0.
		return base.GetEffectPathKey(effectName);
	}	// 이펙트 패스 얻기
	#endregion
	
	//
	// 생성 -------------------------------------------------------------------------------------
	//
	#region 생성
	public static SpiderOrc create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
	{
	    // Delegates to the generic ObjectBase.Create with the same name, parent and local
	    // transform values, and returns its result unchanged.
	    SpiderOrc instance = ObjectBase.Create< SpiderOrc >(objectName, parent, localPosition, localScale);
	    return instance;
	}
	#endregion
	
	/// <summary>
	/// Uses |= so both the Boss and Monster bits end up set, without clearing any bits already
	/// present in _ExistType.
	/// </summary>
	protected override void SetTypes()
	{
        _ExistType |= Constants.ActorExistType.Boss;
        _ExistType |= Constants.ActorExistType.Monster;
	}

	#region NavMeshAgent 초기화. 좀더 명확한 NavMeshAgent 속성 관리.
	/// <summary>
	/// Runs the base setup first so these two values override whatever it assigned.
	/// NavMeshAgent.angularSpeed is in degrees per second, so the agent turns at 90°/s. The radius
	/// comes from GameUtil.GetRadius with 0.015 and this actor.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		// NavMeshAgent 초기화
		base.InitNavMeshAgent();
		
		// 회전속도
		_NavAgentController.angularSpeed = 90.0f;
		
		// 반경
		_NavAgentController.radius = GameUtil.GetRadius( 0.015f, this );
	}	// NavMeshAgent 초기화
	#endregion
	
	//
	// 초기화-------------------------------------------------------------------------------------
	//
	#region 액터 파라미터 초기화
	public override void InitActorParameter()
	{
		// 액터 파라미터 초기화
		base.InitActorParameter();
		
		// 게임 플레잉 정보에 보스몬스터의 Max HP를 저장한다.
		SingletonGameObjectBase< FieldPlayManager >.Instance._StagePlayingInfo.SetBossMonHp( (int)_MaxHp );
		
		// The boss max HP stored just above is cast to int, which drops any fractional part. The
		// damage sound key is cached from the static method below. _Height scales linearly with
		// _Scale, so a scale of 2 gives 0.09.
		_damageSoundPathKey = GetDamageSoundPathKey();
		
		// 높이를 지정한다.
		_Height = 0.045f * _Scale;
	}

    /// <summary>
    /// SpiderOrc가 Damage일때 사운드
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        // Fixed key. It is static, so it can be read without an instance.
        return 452409;
    }
	
	public override void InitMeshObjectComponent()
	{
        // Base setup runs first because the check below reads _PartsController._MeshObject.
        base.InitMeshObjectComponent();
		
		
		// Without a mesh object, this method stops here and creates neither a shadow nor an
		// animation controller.
		if(_PartsController._MeshObject == null)
		{
			return;
		}
        
		
		// 그림자
        GameObject shadow = _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 6.5f, 0.0f);
        // The shadow is created on this game object with the values 6.5 and 0.0, then shifted by
        // -0.005 on its local z axis.
        shadow.transform.localPosition = new Vector3(0.0f, 0.0f, -0.005f);

		// Reuses an AnimationControllerBase already on the mesh object and adds one only when none
		// exists, so a second call does not stack components.
		_AnimationController = _PartsController._MeshObject. GetComponent<AnimationControllerBase>();
		
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject. AddComponent< AnimationControllerBase >();
		}
		
		// Clip names use the "spiderorc_" prefix, and clips load from the concatenated folder
		// "Characters/Monster/SpiderOrc/Animation/".
		_AnimationController.Initialize( this, "spiderorc_", "Characters/" + "Monster/" + "SpiderOrc/" + "Animation/" );
	}
	#endregion
	
	#region 상태 머신 초기화
	/// <summary>
	/// Sets the global state, then registers each state under its ObjectState key. The final
	/// ChangeState to ActorIdle must stay after the ActorIdle registration.
	/// </summary>
	public override void InitStateMachine()
	{
		//
		// 글로벌 상태 초기화
		_StateMachine.SetGlobalState(new SpiderOrcGlobalState( this ));
		
		
		//
		// 개별 상태 초기화
		
		// 1. 대기
		SpiderOrcIdleState IdleEvt = new SpiderOrcIdleState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, IdleEvt);

		// 2. 전투 준비
		SpiderOrcPrepareCombatState PrepareCombatEvt = new SpiderOrcPrepareCombatState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, PrepareCombatEvt);
		
		// 3. 특정 위치로 이동
		SpiderOrcMoveToPositionState MoveToPositionEvt = new SpiderOrcMoveToPositionState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, MoveToPositionEvt);
		
		// 4. 추적 이동
		SpiderOrcChaseState ChaseEvt = new SpiderOrcChaseState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorChase, ChaseEvt);

		// Detour chasing uses the shared MonsterDetourChaseState rather than a SpiderOrc-specific
		// class.
		MonsterDetourChaseState MonsterDetourChaseEvt = new MonsterDetourChaseState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, MonsterDetourChaseEvt);
		
		// 15. 타겟 방향으로 회전
		SpiderOrcRotateToTargetState RotateToTargetEvt = new SpiderOrcRotateToTargetState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorRotateToTarget, RotateToTargetEvt);
		
		// 20+. 스킬 동작
		if( IsVaildSkillCode(_ObjectCode, "monster_skill0_code" ) )
		{
			// A skill state is registered only when the data table holds a valid code in that
			// column. Skill 0 receives only its skill info, while skills 1 to 5 also receive a
			// buff list.
			SpiderOrcSkillAction0State SkillAction0Evt = new SpiderOrcSkillAction0State( this );
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, SkillAction0Evt);
			SkillAction0Evt.SetActionValue(new object[] {GetSkillInfo("monster_skill0_code")});
		}
		
		if( IsVaildSkillCode(_ObjectCode, "monster_skill1_code" ) )
		{
			SpiderOrcSkillActionState SkillActionEvt = new SpiderOrcSkillActionState( this );
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, SkillActionEvt);
			// The action value array holds the skill info at index 0 and, at index 1, the buffs
			// built by GameUtil.GetBuffs from the same column's code cast to int. The column
			// monster_skill1_code pairs with SpiderOrcSkillActionState, which plays clip 1.
			SkillActionEvt.SetActionValue(new object[] {GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill1_code" ), this) });
		}
		
		if( IsVaildSkillCode(_ObjectCode, "monster_skill2_code" ) )
		{
			SpiderOrcSkillActionState2 SkillAction2Evt = new SpiderOrcSkillActionState2( this );
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, SkillAction2Evt);
			// Column monster_skill2_code feeds SpiderOrcSkillActionState2, which plays clip 2
			// ("attack_001").
			SkillAction2Evt.SetActionValue(new object[] {GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill2_code" ), this) });
		}
		
		if( IsVaildSkillCode(_ObjectCode, "monster_skill3_code" ) )
		{
			SpiderOrcSkillAction3State SkillAction3 = new SpiderOrcSkillAction3State( this );
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, SkillAction3);
			// Column monster_skill3_code feeds SpiderOrcSkillAction3State, which plays clip 3 and
			// fires the stone projectile.
			SkillAction3.SetActionValue(new object[] {GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill3_code" ), this) });
		}

		if( IsVaildSkillCode(_ObjectCode, "monster_skill4_code" ) )
		{
			SpiderOrcSkillAction4State SkillAction4 = new SpiderOrcSkillAction4State( this );
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, SkillAction4);
			SkillAction4.SetActionValue(new object[] {GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill4_code" ), this) });
		}

		if( IsVaildSkillCode(_ObjectCode, "monster_skill5_code" ) )
		{
			var SkillAction5 = new SpiderOrcSkillAction5State( this );
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, SkillAction5);
			SkillAction5.SetActionValue(new object[] {GetSkillInfo("monster_skill5_code"), GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _ObjectCode, "monster_skill5_code" ), this) });
		}

		// 공격 후딜
		SpiderOrcAttackDelayState AttackDelayState = new SpiderOrcAttackDelayState( this );
		// The states from here on are registered unconditionally, whatever skill codes the table
		// holds.
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, AttackDelayState);
		
		// 다음 액션으로 넘어갈때 생각하는 상태
		SpiderOrcNextActionThinkState NextActionThinkState = new SpiderOrcNextActionThinkState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, NextActionThinkState);
		
		// 피격
		SpiderOrcDamagedState DamagedEvt = new SpiderOrcDamagedState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, DamagedEvt);

		// 스턴
		SpiderOrcStunState StunEvt = new SpiderOrcStunState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorStun, StunEvt);
		

		// 넉백
		SpiderOrcKnockbackState KnockbackEvt = new SpiderOrcKnockbackState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, KnockbackEvt);
		
		// 방향 변경
		SpiderOrcDirectionState DirectionEvt = new SpiderOrcDirectionState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorDirection, DirectionEvt);
		
		// 죽음
		SpiderOrcDieState DieEvt = new SpiderOrcDieState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorDie, DieEvt);

		// 보스인트로State
		SpiderOrcIntroBossState IntroBossState = new SpiderOrcIntroBossState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, IntroBossState);
		
		// 몬스터 자석 상태
		MonsterMagnetState MonsterMagnetEvt = new MonsterMagnetState( this );
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, MonsterMagnetEvt);

		// 방어력 깨짐 상태
		MonsterArmorBreaked ArmorBreaked = new MonsterArmorBreaked( this );
		// This is the last registration. The ChangeState call after it enters ActorIdle with an
		// empty argument array.
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, ArmorBreaked);
		
		//
		// 초기 상태 설정
		ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
		
	}	// 상태 머신 초기화
	#endregion

	/// <summary>
	/// Resets the current clip's playback speed to 1.0, which is normal speed.
	/// </summary>
	protected void PlayAni()
	{
		_AnimationController.SetCureentClipSpeed(1.0f);
	}
	
	public override string GetIdleAnimationName()
	{
        // Reads sort_type from the data table on every call. When it equals 6 and fury is not yet
        // on, _bFuryState is set first, so the fury switch runs once per actor.
        int sortType = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
        if(!_bFuryState && sortType == 6)
        {
            _bFuryState = true;

            // A fresh MonsterGlobalState is built here, not the one registered in
            // InitStateMachine. It is used only to call ChangeFury with this actor as owner.
            MonsterGlobalState global = new MonsterGlobalState(this);
            global.ChangeFury();
        }

        // Whatever the fury branch did, the idle clip name is always idle_001.
        return Constants.ActorCommonAniName.idle_001.ToString();
	}
	public override string GetSkillAnimationName(int skillNum)
	{
		string result = string.Empty;
        // Maps a skill number to a clip: 1 to attackhand_001, 2 to attack_001, 3 to attack_003, 4
        // to attack_004, 5 to attack_005 and 6 to roar_001. Any other number, 0 included, yields
        // an empty string.
        switch( skillNum )
        {
        case 1:
            result = "attackhand_001";
            break;
        case 2:
            result = "attack_001";
            break;
        case 3:
            result = "attack_003";
            break;
        case 4:
            result = "attack_004";
            break;
        case 5:
            result = "attack_005";
            break;
        case 6:
            result = "roar_001";
            break;
        }
        return result;
	}
	
	public override string GetYokeEffectRootName()
	{
		// Names the bone used as the root for yoke effects.
		return "Bip01";
	}
	
}	// SpiderOrc



/// <summary>
/// SpiderOrc의 글로벌 상태
/// </summary>
public class SpiderOrcGlobalState : MonsterGlobalState
{
	/// <summary>
	/// 콘스트럭터
	/// </summary>
    public SpiderOrcGlobalState( MonsterRootBase owner ) : base( owner )
    {
        // Turns off looking at the attacker, and swaps the after-buff callback to the boss variant
        // AfterTakeBuffBoss.
        _owner._IsLookAttacker = false;
        _afterTakeBuff = new System.Action<BuffEvent>(AfterTakeBuffBoss);
    }
}	// SpiderOrcGlobalState




//
// 대기------------------------------------------------------------------------------------------------	
//
#region SpiderOrcIdleState
public class SpiderOrcIdleState : MonsterIdleState
{
  	public SpiderOrcIdleState( MonsterRootBase owner ) : base( owner )
    {
    }

    public override void Enter()
    {
        // Does not call base.Enter. It loops idle_001 directly.
        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop, false);

        // Starts the loop at a random point between 0 and the clip length, so several spawned orcs
        // do not idle in lockstep.
        _owner._AnimationController.SetCureentClipTime(UnityEngine.Random.Range(0f, _owner._AnimationController._CurClip.length));
    }

	public override void Update()
	{
		// Polled every frame. The switch to PrepareCombat happens on the first frame _IsAbleCombat
		// is true.
		if(_owner._IsAbleCombat)
		{
			_owner.ChangeState(Constants.ObjectState.ActorPrepareCombat, true, new object[0]);
		}
		
	}
}
#endregion

//
// 전투 준비	------------------------------------------------------------------------------------------------	
//
#region 전투 준비
public class SpiderOrcPrepareCombatState : MonsterPrepareCombatState
{
	/// <summary>
	/// 콘스트럭터
	/// </summary>
    public SpiderOrcPrepareCombatState( MonsterRootBase owner ) : base( owner )
    {
    }
}	// 전투 준비
#endregion

//
// 특정 위치로 이동 ------------------------------------------------------------------------------------------------	
//
#region 특정 위치로 이동
public class SpiderOrcMoveToPositionState : MonsterMoveToPositionState
{
	/// <summary>
	/// 콘스트럭터
	/// </summary>
	public SpiderOrcMoveToPositionState( MonsterRootBase owner ) : base( owner )
	{
	}	// SpiderOrcMoveToPositionState( ActorBase owner )
}	// 특정 위치로 이동
#endregion

//
// 추적 ------------------------------------------------------------------------------------------------	
//
#region SpiderOrcChaseState
public class SpiderOrcChaseState : MonsterChaseState
{
  	/// <summary>
  	/// Adds no behaviour. Chasing comes entirely from MonsterChaseState.
  	/// </summary>
  	public SpiderOrcChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}
#endregion

//
// 타겟 방향으로 회전
//
#region 타겟 방향으로 회전
public class SpiderOrcRotateToTargetState : BaseMonsterState
{
	protected float _rotateSpeed;
	
	/// <summary>
	/// 콘스트럭터
	/// </summary>
	public SpiderOrcRotateToTargetState( MonsterRootBase owner ) : base( owner )
	{
	}	// SpiderOrcRotateToTargetState( ActorBase owner )
	
	/// <summary>
	/// With no target, Enter starts neither an animation nor a rotation.
	/// </summary>
	public override void Enter()
	{
		// 타겟에게로 방향을 전환 한다.
       if( _owner._TargetObject != null )
       {
            // 회전 시간으로 회전 하도록 개선
			float addAngle = 110.0f;

			// y is zeroed so only the horizontal direction decides the turn.
			Vector3 dir = _owner._TargetObject.transform.position - _owner.transform.position;
			dir.y = 0.0f;
			// A negative y in the cross product means the target is on the right. For example,
			// forward (0,0,1) and dir (1,0,0) give y = -1, so turnright plays with +110.
			if(Vector3.Cross(dir.normalized, _owner.transform.forward).y < 0.0f)
			{
				_owner._AnimationController.Play(Constants.ActorCommonAniName.turnright_001.FastToString(), WrapMode.Loop, false);
			}
			else
			{
				// Targets on the left, or straight ahead or behind where y is 0, flip the added
				// angle to -110 and play turnleft.
				addAngle *= -1;
				_owner._AnimationController.Play(Constants.ActorCommonAniName.turnleft_001.FastToString(), WrapMode.Loop, false);
			}

			_owner._MoveController.RotateToTargetPosition(dir, addAngle, 10.0f);
		}


		
	}
	
	/// <summary>
	/// Empty, because the MoveController drives the turn. This state itself leaves only through
	/// OnMessage.
	/// </summary>
	public override void Update()
	{
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		// 회전 완료
		switch( evt._commonEventType )
		{
		    case CommonEventType.MoveEvent:	// 움직임 타입의 이벤트이라면
		        MoveEvent moveEvt = evt as MoveEvent;
		        switch( moveEvt._moveEventType )
		        {
		            case MoveEventType.Cancel:
		            case MoveEventType.Complete:	// 이동이 취소 완료 되었을 경우
						// Both a cancelled and a completed move lead to NextActionThink.
						_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true, new object[0]);
						break;
				}
				break;
		}
		// Returns false even after changing state, so the caller always sees the message as not
		// consumed.
		return false;
	}
	
	public override void Leave()
	{
	}
}	// 타겟 방향으로 회전
#endregion

//
// 다음 액션 생각--------------------------------------------------------------------------------------------
//
#region 다음 액션 생각
public class SpiderOrcNextActionThinkState : MonsterNextActionThinkState
{
	/// <summary>
	/// 콘스트럭터
	/// </summary>
	public SpiderOrcNextActionThinkState( MonsterRootBase owner ) : base( owner )
	{
	}	// SpiderOrcNextActionThinkState( ActorBase owner )
}	// 다음 액션 생각
#endregion


//
// 스킬1 동작 ------------------------------------------------------------------------------------------	
//
#region SpiderOrcSkillActionState
public class SpiderOrcSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// Holds the attackhand effect so Leave can delete it.
	/// </summary>
	protected SimpleEffect _effect;   
	
	public SpiderOrcSkillActionState( MonsterRootBase owner ) : base( owner )
	{
	}	// SpiderOrcSkillActionState( ActorBase owner )
	
	public override string GetSkillAnimationName()
	{
		// Index 1 resolves to "attackhand_001".
		return _owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		// Unlike skill 2, this plays without checking for a target.
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once, false);
    }
	
	public override void Leave()
	{
		base.Leave();
		
		_owner._NavAgentController.Stop(false);
		
		// 이펙트가 존재하면 파괴한다.
		if(_effect != null)
		{
			// Deletes by the effect's hash code with 0, then nulls the field so a later Leave does
			// not delete it again.
			SingletonGameObjectBase< EffectManager >.Instance.DeleteEffect( _effect.GetHashCode(), 0 );
			_effect = null;
		}
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool consumed = false;
		
		switch( evt._commonEventType )
		{
		    case CommonEventType.AnimationEvent:	// 에니메이션 이벤트 타입의 이벤트이라면
		        AnimationEvent aniEvt = evt as AnimationEvent;
		        switch(aniEvt._AniEventType)	// 이벤트 키
		        {
		            // Only a SpawnEffect whose key equals "attackhand", compared in lowercase, is
		            // consumed. Every other event goes to base.OnMessage.
		            case AnimationEventType.SpawnEffect:	// 이펙트 생성 이라면
					{
						switch( aniEvt._KeyName.ToLower() )
						{
						case "attackhand":
							// The path key goes through the owner's GetEffectPathKey, so the
							// SpiderOrcEffect table is checked first.
							_effect = SingletonGameObjectBase< EffectManager >.Instance.CreateEffect( _owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete",  _owner.transform );
							consumed = true;
							break;
						}
					}
					break;
		        }
		        break;
			case CommonEventType.MoveEvent:	// 움직임 타입의 이벤트이라면
			    // Move events leave consumed false and fall through to the base handler.
			    break;
		}
		
		if( consumed )
		{
			return true;
		}
		
		return base.OnMessage( senderObj, evt );
	}
}	// SpiderOrcSkillActionState
#endregion

//
// 스킬2 동작 ------------------------------------------------------------------------------------------	
//
#region SpiderOrcSkillActionState2
public class SpiderOrcSkillActionState2 : MonsterSkillStateBase
{
	/// <summary>
	/// Two effects, the hook and its smoke, are tracked separately so Leave can delete each one.
	/// </summary>
	protected SimpleEffect _hookEffect;   
	protected SimpleEffect _hookSmogEffect;
	
	public SpiderOrcSkillActionState2( MonsterRootBase owner ) : base( owner )
	{
	}	// SpiderOrcSkillActionState2( ActorBase owner )

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		// 타겟이 존재할때에만
		if( _owner._TargetObject != null )
		{
			// Without a target, StartSkillAnimation neither stops movement nor plays the clip.
			_owner._MoveController.Stop();
			_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once, false);
        }
    }
	
	public override void Leave()
	{
		base.Leave();
		
		_owner._NavAgentController.Stop(false);
		
		// 이펙트가 존재하면 파괴한다.
		if(_hookEffect != null)
		{
			SingletonGameObjectBase< EffectManager >.Instance.DeleteEffect( _hookEffect.GetHashCode(), 0 );
			_hookEffect = null;
		}
		
		if(_hookSmogEffect != null)
		{
			SingletonGameObjectBase< EffectManager >.Instance.DeleteEffect( _hookSmogEffect.GetHashCode(), 0 );
			_hookSmogEffect = null;
		}
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool consumed = false;
		
		switch( evt._commonEventType )
		{
		    case CommonEventType.AnimationEvent:	// 에니메이션 이벤트 타입의 이벤트이라면
		        AnimationEvent aniEvt = evt as AnimationEvent;
		        switch(aniEvt._AniEventType)	// 이벤트 키
		        {
					case AnimationEventType.Attack:
					{
						// consumed stays false, so the Attack event also reaches base.OnMessage
						// after the indicator is made.
						MakeSelfIndicator();
					}
					break;
					
		            case AnimationEventType.SpawnEffect:	// 이펙트 생성 이라면
						switch( aniEvt._KeyName.ToLower() )
						{
						    case "hookattackeffect":
								_hookEffect = SingletonGameObjectBase< EffectManager >.Instance.CreateEffect( _owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete",  _owner.transform );											
								// Raises the hook effect by 0.35 × 0.01 = 0.0035 units, then sets
								// its owner and reparents it from the orc's transform to the
								// EffectManager object.
								_hookEffect.transform.position += Vector3.up * 0.35f * 0.01f;
								_hookEffect.SetOwner( _owner );
								_hookEffect.SetParent( SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform );
								consumed = true;
								break;
							
							case "hookattacksmog":
								_hookSmogEffect = SingletonGameObjectBase< EffectManager >.Instance.CreateEffect( _owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete",  _owner.transform );											
								// The smoke is raised by 0.4 × 0.01 = 0.004 units, slightly above
								// the hook effect.
								_hookSmogEffect.transform.position += Vector3.up * 0.4f * 0.01f;
								_hookSmogEffect.SetOwner( _owner );
								_hookSmogEffect.SetParent( SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform );
								consumed = true;
								break;
						}
						break;
		        }
		        break;
			case CommonEventType.MoveEvent:	// 움직임 타입의 이벤트이라면
			    break;
		}
		
		if( consumed )
		{
			return true;
		}
		
		return base.OnMessage( senderObj, evt );
	}
}	// SpiderOrcSkillActionState2
#endregion



//
// 스킬3 동작 ------------------------------------------------------------------------------------------	
//
#region SpiderOrcSkillAction3State
public class SpiderOrcSkillAction3State : MonsterSkillStateBase
{
	/// <summary>
	/// _needSecondAttack and _secondAttackDelay schedule a fury follow-up strike. The two lists run
	/// in parallel: each marker particle sits at the same index as its recorded position.
	/// </summary>
	protected SimpleEffect _footEffect;
    private bool _needSecondAttack = false;
    private float _secondAttackDelay = 0.0f;

    protected List<SimpleParticle> _targetParticles = new List<SimpleParticle>();
    protected List<Vector3> _targetPositions = new List<Vector3>();

    public SpiderOrcSkillAction3State( MonsterRootBase owner ) : base( owner )
	{
	}	// SpiderOrcSkillAction3State( ActorBase owner )

    /// <summary>
    /// Walks the list backward, deleting each non-null particle by hash, then clears both lists. On
    /// empty lists the loop does nothing.
    /// </summary>
    protected void DeleteAllTargetEffect()
    {
        for (int i = _targetParticles.Count - 1; i >= 0; i--)
        {
            if (_targetParticles[i] != null)
            {
                SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_targetParticles[i].GetHashCode(), 0);
                _targetParticles[i] = null;
            }
        }

        _targetParticles.Clear();
        _targetPositions.Clear();
    }
	
	public override string GetSkillAnimationName()
	{
       return _owner.GetSkillAnimationName(3);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

        // target point 설정
        if (_owner._TargetObject != null)
        {
            // Places a target_circle marker at the target's position as the skill starts. Its
            // position is recorded so the first stone lands there, even if the target moves before
            // the Attack event.
            SimpleParticle targetEffect = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("target_circle"), "AssetBundleCacheAutoDelete", _owner._TargetObject.transform.position);
            _targetParticles.Add(targetEffect);
            _targetPositions.Add(targetEffect.transform.position);
        }
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// 이펙트가 존재하면 파괴한다.
		if(_footEffect != null)
		{
			SingletonGameObjectBase< EffectManager >.Instance.DeleteEffect( _footEffect.GetHashCode(), 0 );
			_footEffect = null;
		}

        // Clears any pending second strike and all markers, so the next entry starts fresh.
        _secondAttackDelay = 0.0f;
        _needSecondAttack = false;
        DeleteAllTargetEffect();
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool consumed = false;
		
		switch( evt._commonEventType )
		{
		    case CommonEventType.AnimationEvent:    // 에니메이션 이벤트 타입의 이벤트이라면
		        AnimationEvent aniEvt = evt as AnimationEvent;
		        switch(aniEvt._AniEventType)    // 이벤트 키
		        {
		            case AnimationEventType.SpawnEffect:
                        switch (aniEvt._KeyName.ToLower())
                        {
                            case "stone_edge_foot":
                                _footEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                                // The foot effect is shrunk to 0.25. consumed stays false, so this
                                // SpawnEffect also reaches the base handler.
                                _footEffect.SetDefaultScale(0.25f);
                                break;
                        }
                        break;
                    case AnimationEventType.Attack:
                        if (_owner._bFuryState == true)
                        {
                            // In fury, a second stone is scheduled 0.3 seconds after this one.
                            _needSecondAttack = true;
                            _secondAttackDelay = 0.3f;
                        }

                        SpawnStoneEdge();
                        // Removing the markers empties _targetPositions. The delayed second stone
                        // therefore aims at the target's current position instead of the marked
                        // spot.
                        DeleteAllTargetEffect();
                        consumed = true;
                        break;
		        }
		        break;
		}
		
		if( consumed )
		{
			return true;
		}
		
		return base.OnMessage( senderObj, evt );
	}

    public override void Update()
    {
        base.Update();

        if(_needSecondAttack == true)
        {
            // Counts down by frame time. At a steady 60 fps, 0.3 seconds runs out after about 18
            // frames.
            _secondAttackDelay -= Time.deltaTime;
            if(_secondAttackDelay <= 0.0f)
            {
                // Fires the follow-up stone, then resets the flag so it fires only once per Attack
                // event.
                SpawnStoneEdge();

                _needSecondAttack = false;
                _secondAttackDelay = 0.0f;

                DeleteAllTargetEffect();
            }
        }
    }

    private void SpawnStoneEdge()
    {
        // Plays a fixed sound key on each stone, including the fury follow-up.
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(452413, 1f, false, OBTARIX.Audio.MagnifyType.None);
        // Projectile info is built from the owner and this skill's _BuffEvents.
        Proj.EffectProjectileInfo effectProjInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
        SimpleEffect projectileEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("stone_edge"), "AssetBundleCacheAutoDelete", _owner.transform);
        // The stone effect is created stopped and passed to RemoveEffect before it goes into the
        // projectile info. The play state below calls Play on it.
        projectileEffect.Stop();
        SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(projectileEffect.GetHashCode());
        effectProjInfo._Effect = projectileEffect;
        // Each stone gets its own machine. CommonStart runs Ready, CommonMove runs Play and
        // CommonEnd runs Finish, under EffectProjectileGlobalState.
        StateMachine<Constants.ObjectState, object> projectileSM = new StateMachine<Constants.ObjectState, object>();
        projectileSM.SetGlobalState(new EffectProjectileGlobalState());
        projectileSM.AddState(Constants.ObjectState.CommonStart, new SpiderOrcSkill3StoneReadyState());
        projectileSM.AddState(Constants.ObjectState.CommonMove, new SpiderOrcSkill3StonePlayState());
        projectileSM.AddState(Constants.ObjectState.CommonEnd, new SpiderOrcSkill3StoneFinishState());
        Vector3 targetPosition;
        // Uses the first recorded marker position when one exists.
        if (0 < _targetPositions.Count)
        {
            targetPosition = _targetPositions[0];
        }
        else
        {
            // Fallback is 3 × 0.01 = 0.03 units ahead of the orc, replaced by the target's current
            // position whenever a target exists.
            targetPosition = _owner.transform.position + (_owner.transform.forward * 3 * 0.01f);

            if (_owner._TargetObject != null)
                targetPosition = _owner._TargetObject.transform.position;
        }

        Projectile projectileMove = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, targetPosition, effectProjInfo, projectileSM, _owner.transform, true);
        // The projectile is reparented under the ObjectManager's object.
        projectileMove.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
    }
    /// <summary>
    /// Ready state. On entering, it moves straight on to CommonMove. SpawnStoneEdge builds it with
    /// the parameterless constructor.
    /// </summary>
    public class SpiderOrcSkill3StoneReadyState : BaseProjectileState
    {
        public SpiderOrcSkill3StoneReadyState()
            : base()
        {
        }

        public SpiderOrcSkill3StoneReadyState(Projectile owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            // No waiting happens in this state, so Play begins as soon as the projectile starts.
            _owner.ChangeState(Constants.ObjectState.CommonMove, true);
        }
    }

    public class SpiderOrcSkill3StonePlayState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile;
        protected UnityEngine.Animation[] _animations = null;

        public SpiderOrcSkill3StonePlayState()
            : base()
        {
        }

        public SpiderOrcSkill3StonePlayState(Projectile owner)
            : base(owner)
        {
        }
		
		public override void SetOwner( Projectile owner )
		{
			base.SetOwner( owner );
			
			// Caches the owner as an EffectProjectile, which Enter and Update use to reach its
			// effect.
			_effectProjectile = _owner as EffectProjectile;
		}

        public override void Enter()
        {
            base.Enter();
            // Starts the stone effect that was created stopped, then gathers every Animation
            // component in its children.
            _effectProjectile._Effect.Play();

            _animations = _effectProjectile._Effect.GetComponentsInChildren<UnityEngine.Animation>();
        }

        public override void Update()
        {
            // The stone counts as finished once no child Animation is playing. With a null or
            // empty array the flag stays true, so the projectile ends on its first Update.
            bool isAnimationStopped = true;
            if (_animations != null)
            {
                for (int i = 0; i < _animations.Length; i++)
                {
                    if (_animations[i].isPlaying)
                    {
                        isAnimationStopped = false;
                        break;
                    }
                }
            }

            if (isAnimationStopped == true)
            {
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true);
            }
        }
    }

    public class SpiderOrcSkill3StoneFinishState : BaseProjectileState
    {
        public SpiderOrcSkill3StoneFinishState()
            : base()
        {
        }

        public SpiderOrcSkill3StoneFinishState(Projectile owner)
            : base(owner)
        {
        }
        public override void Enter()
        {
            // Scales the projectile to zero, then marks it finished.
            _owner.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            _owner.SetFinished(true);
        }
    }
}	// SpiderOrcSkillAction3State
#endregion
