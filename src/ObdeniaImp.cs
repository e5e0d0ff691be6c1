/*
 * Configures the Obdenia Imp actor: its type flags, nav-mesh radius, height, damage sound, shadow,
 * animation controller and the table of states it can be in. Effect lookups try the Imp-specific
 * table first and fall back to the base lookup. InitStateMachine registers every state before
 * switching to Idle; skill states are added only when the object's data has a valid code for that
 * skill. The skill states then call back into GetSkillAnimationName and GetEffectPathKey here.
 */
using UnityEngine;

public class ObdeniaImp : ObdeniaMonsterRootBase
{
    public ObdeniaImp()
    {
    }

    public override int GetEffectPathKey(string effectName)
    {
        // Whether the CorpEvent flag is set is passed to the Imp effect table; only a positive key
        // is accepted, and anything else defers to the base lookup.
        int effectPathKey = ImpEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ExistType.CorpEvent)));
        if (0 < effectPathKey)
            return effectPathKey;

        return base.GetEffectPathKey(effectName);
    }


	protected override void SetTypes()
	{
        // Flags are OR-ed in, keeping any already set; the elite subclass overrides this method
        // and does not add Normal.
        _ExistType = _ExistType | Constants.ActorExistType.Normal;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Set after base init, so it overrides any radius the base assigned.
		_NavAgentController.radius = GameUtil.GetRadius(0.004f, this);
	}

	public override void	InitActorParameter()
	{
		base.InitActorParameter();
		
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Skill states multiply this for launch heights (0.85, 1.2 and 1.9 times), and the stun
		// state uses it to raise its effect.
		_Height = 0.014f * _Scale;// 실제 플레이어 캐릭터 키는 14
	}

	/// <summary>
	/// Static, so the key can be read without an instance.
	/// </summary>
	public static int		GetDamageSoundPathKey()
	{
		return 455400;
	}

	public override void 	InitMeshObjectComponent ()
	{
		base.InitMeshObjectComponent ();
		
		// Without a mesh the rest of setup is skipped: no shadow and no animation controller are
		// set up.
		if(_PartsController._MeshObject == null)
			return ;
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 0.8f, 0f, Constants.ShadowType.Default);
		
		// Reuse a controller already on the mesh or add one, then initialise it with the 'imp_'
		// prefix and the animation folder.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		
		_AnimationController.Initialize(this, "imp_", "SP/Characters/Monster/Imp/Animation/");
	}

	/// <summary>
	/// Every state must exist before the final ChangeState to Idle; subclasses that add states
	/// after calling this do so once Idle is already active.
	/// </summary>
	public override void	InitStateMachine()
	{
		// Default State Setting
		_StateMachine.SetGlobalState(new ImpGlobalState(this));
		
		// Idle State 생성 ( 기본 상태이다 )
		ImpIdleState idleState = new ImpIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		// Patrol State 생성
		ImpPatrolState patrolState = new ImpPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        ImpPrepareCombatState impPrepare = new ImpPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, impPrepare);

		// MoveToPosition State 생성
		ImpMoveToPositionState moveToPositionState = new ImpMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		// NextActionThink 상태 생성.
		ImpNextActionThinkState nextActionThinkState = new ImpNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
				
		// RunAway State 생성
		ImpRunAwayState runAwayState = new ImpRunAwayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);
		
		//SkillAction State 생성
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			ImpSkillActionState imps = new ImpSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, imps);
			// Each skill state gets its skill info plus the buffs built from that skill's
			// data-table code; when IsVaildSkillCode rejects the code, the state is not
			// registered.
			imps.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode,
			                                                                                                                                         "monster_skill1_code"), this));
		}

        //SkillAction2 State 생성
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            ImpSkillAction2State imp2s = new ImpSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, imp2s);
            imp2s.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode,
                                                                                                                                                     "monster_skill2_code"), this));
        }

		//SkillAction3 State 생성
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			ImpSkillAction3State imp3s = new ImpSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, imp3s);
			imp3s.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode,
			                                                                                                                                         "monster_skill3_code"), this));
		}

		//SkillAction4 State 생성
		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			// The skill-4 slot is filled by the fan-attack state, which plays animation slot 1.
			ImpSkillAction4State imp4s = new ImpSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, imp4s);
			imp4s.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode,
			                                                                                                                                         "monster_skill4_code"), this));
		}
		
		// AttackDelay State 생성
		ImpAttackDelayState attackDelayState = new ImpAttackDelayState(this);
		// States from here on are registered unconditionally.
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		
		// Damaged State 생성
		ImpDamagedState damagedState = new ImpDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		
		// ReturnToSpawnPos State 생성
		ImpReturnToSpawnPosState returnToSpawnPosState = new ImpReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

		// Stun State 생성
		ImpStunState stunState = new ImpStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		// KnockBack State 생성
		ImpKnockBackState knockBackState = new ImpKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		
		// Die State 생성
		ImpDieState dieState = new ImpDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		
		// Magnet State 생성
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
		
		//stone add
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		
		//freeze add
		MonsterFrozenState freezeState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, freezeState);
		
		//fear add
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		
		//sleep add
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        // Chase State 생성
        ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
        
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        //armor break
        MonsterArmorBreaked armorBrokenState = new MonsterArmorBreaked(this);

        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBrokenState);

		// Start in Idle once every state above exists.
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}

    protected override float GetHpbarRatio()
    {
        // Constant ratio; not scaled by _Scale.
        return 0.7f;
    }

    public override string GetSkillAnimationName(int num)
    {
        string animationName = string.Empty;

        // Only 1 to 3 have names and any other number returns an empty string; for example,
        // ImpSkillAction4State asks for 1 and gets 'atk1'.
        switch (num)
        {
            case 1:
                animationName = "atk1";
                break;
            case 2:
                animationName = "atk2";
                break;
            case 3:
                animationName = "atk3";
                break;
        }

        return animationName;
    }

}
