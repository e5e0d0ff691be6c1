/*
 * Defines the dragonute lord monster root. It picks effect keys from DragonuteLordEffect, using
 * the boss table when GameUtil.IsMarked reports the Elite flag, and falls back to the base class
 * when that table has no entry. Initialization sets the type flags, the nav agent radius, the
 * height and the damage sound, then attaches a shadow and an animation controller to the mesh.
 * InitStateMachine registers the behaviour states, adds skill states only for skill codes the data
 * table accepts, and starts in the idle state. The skill states later ask GetSkillAnimationName
 * and GetEffectPathKey for their animation and effects.
 */
using UnityEngine;

/// <summary>
/// 드라곤 로드 몬스터 루트
/// </summary>
public class DragonuteLord : MonsterRootBase
{
	#region INIT
	/// <summary>
	/// 이펙트 패스 키 세팅
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
        // The Elite flag selects the boss dictionary, so an Elite instance resolves a name such as
        // "2" to the boss entry rather than the normal one. A result of 0 means the name is absent
        // from the chosen dictionary.
        var ret = DragonuteLordEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));
        if (0 < ret)
        {
            return ret;
        }

        // Any name that came back as 0 is resolved by MonsterRootBase instead.
        return base.GetEffectPathKey(effectName);
	}

	#region Set Type
	/// <summary>
	/// 타입 설정
	/// </summary>
	protected override void SetTypes()
	{
		// OR adds the Normal and Monster bits while keeping any flags already in _ExistType.
		// DragonuteLord_Elite replaces this override without calling it, so it never gets Normal
		// from here.
		_ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
	}
	#endregion

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		// Assigned after the base call, so this radius, scaled for this actor by
		// GameUtil.GetRadius, is the value the agent keeps whatever the base method configured.
		_NavAgentController.radius = GameUtil.GetRadius(0.012499999f, this);
	}

	/// <summary>
	/// 파라메터 초기화
	/// </summary>
	public override void InitActorParameter()
	{
		base.InitActorParameter();
        // Same key as the first entry in DragonuteLordSound's list.
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height grows with scale: a _Scale of 2 gives 0.035 × 2 = 0.07.
        _Height = 0.035f * _Scale;
    }
	/// <summary>
	/// 데미지 사운드 패스키
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455403;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object the method stops here, leaving _Shadow and _AnimationController
		// untouched.
		if (_PartsController._MeshObject == null)
			return;

		_Shadow = ShadowManager.Instance.CreateShadow(gameObject, 3f);
		// Reuses an animation controller already on the mesh and adds one only when none exists,
		// so repeated initialization does not stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// Animation clips are looked up with the "dragonute_lord_" prefix under this resource
		// folder.
		_AnimationController.Initialize(this, "dragonute_lord_", "SP/" + "Characters/" + "Monster/Dragonute_Lord/Animation/");
	}

	#region InitStateMachine
	/// <summary>
	/// 상태 초기화
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new DragonuteLordGlobalState(this));

		// 초기상태
		DragonuteLordIdleState idle = new DragonuteLordIdleState(this);
		// Each state is stored under an ObjectState key, and ChangeState later selects among these
		// keys.
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

		// 경계상태
		DragonuteLordPatrolState patrol = new DragonuteLordPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrol);

		// 전투준비
		DragonuteLordPrepareCombatState prepareCombat = new DragonuteLordPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

		// 특정위치로 이동
		DragonuteLordMoveToPositionState moveToPosition = new DragonuteLordMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosition);

		// 타겟을 추격
		DragonuteLordChaseState chase = new DragonuteLordChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

        // 우회추격
        MonsterDetourChaseState detourchase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourchase);

		// 다음 행동
		DragonuteLordNextActionThinkState nextActionThinkState = new DragonuteLordNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

		// A skill state is registered only when IsVaildSkillCode accepts the code for that slot.
		// Its buff list is built from the same data-table code, so the state and its buffs come
		// from one entry.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code))
		{
			DragonuteLordSkillActionState skillAction = new DragonuteLordSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
			skillAction.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code), 
				GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code))
		{
			DragonuteLordSkillAction2State skillAction2 = new DragonuteLordSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2);
			skillAction2.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code),
				GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code))
		{
			DragonuteLordSkillAction3State skillAction3 = new DragonuteLordSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3);
			skillAction3.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code),
				GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code))
		{
			DragonuteLordSkillAction4State skillAction4 = new DragonuteLordSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4);
			skillAction4.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill4_code),
				GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code), this));
		}

		// 공격딜레이
		DragonuteLordAttackDelayState attackDelay = new DragonuteLordAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

		// 몬스터 피격
		DragonuteLordDamagedState damaged = new DragonuteLordDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

		// 강제 원위치
		DragonuteLordReturnToSpawnPosState returnToSpawnPos = new DragonuteLordReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPos);

		// 몬스터 스턴
		DragonuteLordStunState stun = new DragonuteLordStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

		// 몬스터 넉백
		DragonuteLordKnockBackState knockBack = new DragonuteLordKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

		// 몬스터 죽음
		DragonuteLordDieState die = new DragonuteLordDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, die);

		MonsterMagnetState magnet = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnet);

		MonsterStoneState stone = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stone);

		MonsterFrozenState frozen = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen);

		MonsterFearState fear = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fear);

		MonsterSleepState sleep = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep);

        MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

        // Runs after every AddState, so Idle is registered before it is entered.
        // DragonuteLord_Elite adds its skill0 state only after this transition has happened.
        ChangeState(Constants.ObjectState.ActorIdle);
	}
	#endregion
	
    protected override float GetHpbarRatio()
    {
        // The HP bar ratio is fixed at 0.7 for this monster.
        return 0.7f;
    }

    public override string GetSkillAnimationName(int num) 
    {
        string ret = string.Empty;
        // Skill numbers 1 to 4 map to _atk01 through _atk04. Any other number, such as 0 or 5,
        // yields an empty string.
        switch (num)
        {
            case 1: ret = _atk01; break;
            case 2: ret = _atk02; break;
            case 3: ret = _atk03; break;
            case 4: ret = _atk04; break;
        }

        return ret;
    }

	#endregion
}
