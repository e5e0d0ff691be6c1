/*
 * Sets up the seed shooter monster actor. It marks itself Normal and Monster, tunes its nav agent,
 * height, shadow and animation controller, and builds its state machine. Skill states 1 to 4 are
 * registered only when the data table holds a valid code for this object, and each receives its
 * skill info and buff list at that time. Effect keys are looked up first in SeedShooterEffect,
 * using the boss table when the Elite flag is set, and fall back to the base class when that
 * lookup returns 0. The elite subclass reuses all of this and adds its own flags and states.
 */
using OBTARIX;

// Monster - SeedShooter
public class ObdeniaSeedShooter : ObdeniaMonsterRootBase
{
	#region public funcs
	public ObdeniaSeedShooter() : base()
	{
		
	}
	
	public override int GetEffectPathKey(string effectName)
	{
		// The Elite bit of _ExistType picks the table. An unknown name gives 0, so "spit" resolves
		// here while a name missing from both tables goes to base.GetEffectPathKey.
		int code = SeedShooterEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));
		if(0 < code) { return code; }
		
		return base.GetEffectPathKey(effectName);
	}
	#endregion
	
	#region protected funcs
	protected override void SetTypes()
	{
		// Flags are OR-ed in, so bits set earlier stay set; ObdeniaSeedShooter_Elite overrides
		// this with Elite in place of Normal.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		// Unity treats a lower avoidancePriority as more important, so 1 makes other agents steer
		// around this one. The same value is also kept in _OriAvoidancePriority.
		_OriAvoidancePriority = _NavAgentController.avoidancePriority = 1;
		
		_NavAgentController.radius = GameUtil.GetRadius(0.008f, this);
	}
	
	public override void InitActorParameter ()
	{
		base.InitActorParameter ();
		
		_damageSoundPathKey = GetDamageSoundPathKey();
		
		// Height scales linearly with _Scale; for example, a _Scale of 100 gives 1.7.
		_Height = 0.017f * _Scale;
		
		IgnoreMovingDebuff(true);
	}
	
	/// <summary>
	/// It is static so it can be read without an instance. The same key also appears in
	/// SeedShooterSound's list.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455404;
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object, neither the shadow nor the animation controller is set up.
		if(_PartsController._MeshObject == null) return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.95f, 0.0f, Constants.ShadowType.Default);
		
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// An AnimationControllerBase already on the mesh is reused, and one is added only when
		// missing, so Initialize below always has a component.
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		
		_AnimationController.Initialize(this, "seedshooter_", "Characters/" + "Monster/SeedShooter/Animation/");
	}
		
	public override void InitStateMachine()
	{
		// 글로벌 상태들
		_StateMachine.SetGlobalState(new SeedShooterGlobalState(this));

		SeedShooterStartState start = new SeedShooterStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, start);

		SeedShooterIdleState idle = new SeedShooterIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

		SeedShooterPrepareCombatState prepareCombat = new SeedShooterPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

		// Each skill slot is guarded by IsVaildSkillCode on its own column, so a row without that
		// skill gets no state for the slot. Slot 4 still plays the attack 1 clip; see
		// GetSkillAnimationName.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			SeedShooterSkillActionState attack1 = new SeedShooterSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, attack1);
			// The column value is cast to int and, together with this actor, used to build the
			// skill's buff list.
			attack1.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			SeedShooterSkillAction2State bobble = new SeedShooterSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, bobble);
			bobble.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			SeedShooterSkillAction3State skill3 = new SeedShooterSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skill3);
			skill3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			SeedShooterSkillAction4State attack2 = new SeedShooterSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, attack2);
			attack2.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		SeedShooterAttackDelayState attackDelay = new SeedShooterAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

		SeedShooterDamagedState damaged = new SeedShooterDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

		SeedShooterKnockBackState knockBack = new SeedShooterKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

		SeedShooterStunState stun = new SeedShooterStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

		SeedShooterDieState die = new SeedShooterDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, die);

		SeedShooterNextActionThinkState nextActionThink = new SeedShooterNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThink);

		// 돌 상태가 있을 수 있어서
		MonsterMagnetState	magneticState		= new MonsterMagnetState(this);
		_StateMachine.AddState( Constants.ObjectState.ActorMagnet, magneticState );
		
		MonsterStoneState	stoneState		= new MonsterStoneState(this);
		_StateMachine.AddState( Constants.ObjectState.ActorStone, stoneState );
		
		// 얼음 상태가 있을 수 있어서
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		
		// 공포 상태가 있을 수 있어서
		SeedShooterFearState fearState = new SeedShooterFearState(this);
		_StateMachine.AddState( Constants.ObjectState.ActorFear, fearState );

		// 취침 상태가 있을 수 있어서
		MonsterSleepState	sleepState		= new MonsterSleepState(this);
		_StateMachine.AddState( Constants.ObjectState.ActorSleep, sleepState );

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState( Constants.ObjectState.ActorReadyOrder, readyOrderState );
		
		// Armor Break
		MonsterArmorBreaked ArmorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, ArmorBreakState );

		// The first state is chosen only after every state above is registered. When IsNoDirection
		// is true, the monster waits in ReadyOrder instead of entering Start.
		if(IsNoDirection() == true)
		{
			ChangeState(Constants.ObjectState.ActorReadyOrder, true);
		}
		else 
		{
			ChangeState(Constants.ObjectState.ActorStart, true); // 시작 상태로
		}
	}
	
	protected override float GetHpbarRatio() { return 0.7f; } // SeedShooter
	
    public override string GetSkillAnimationName(int skillNum)
    {
        string aniName = string.Empty;

        // Skills 1 and 4 share _atk01. Any number outside 1 to 4 returns the empty string.
        switch (skillNum)
        {
            case 1:
                aniName = _atk01;
                break;
            case 2:
                aniName = _atk02;
                break;
            case 3:
                aniName = _atk03;
                break;
            case 4:
                aniName = _atk01;
                break;
        }

        return aniName;
    }
    #endregion
}
