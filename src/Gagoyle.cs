/*
 * Defines a monster actor that plugs its own effect lookup, shadow, animation clip prefix,
 * navigation radius and a table of behaviour states into the shared monster base. An effect name
 * is looked up first in GagoyleEffect, in the boss table when the Boss flag is marked in
 * _ExistType. If that returns 0, the base lookup is used instead. InitStateMachine installs the
 * global state and every situational state, adds up to four skill states only for skill columns
 * the data table accepts, then enters either idle or the start state. InitMeshObjectComponent sets
 * up the shadow and animation controller only when a mesh object exists.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class Gagoyle : MonsterRootBase
{
    public int attackCount;

    /// <summary>
    /// The bool passed on decides between the boss and normal tables: it is true only when the Boss
    /// flag is marked in _ExistType.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int pathKey = GagoyleEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));

        // GagoyleEffect returns 0 for a name missing from its table, so any non-positive result
        // falls through to the base class lookup.
        if (0 < pathKey)
        {
            return pathKey;
        }

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Static factory that forwards the name, parent and local transform values to the generic
    /// Create helper with this type.
    /// </summary>
    public static Gagoyle create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
    {
        Gagoyle gagoyle = Create<Gagoyle>(objectName, parent, localPosition, localScale);

        return gagoyle;
    }

    protected override void SetTypes()
    {
        // The flags are OR-ed in, so any flags already present in _ExistType are kept rather than
        // replaced.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Overrides the radius the base initialiser set with the value GameUtil.GetRadius computes
        // from 0.01 and this actor.
        _NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height grows linearly with _Scale; for example, a scale of 100 gives 0.018 × 100 = 1.8.
        _Height = 0.018f * _Scale;
    }

    /// <summary>
    /// Static, so the key can be read without an instance; InitActorParameter stores it in
    /// _damageSoundPathKey.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // With no mesh object there is nothing to hang a shadow or animation controller on, so
        // both steps are skipped and those fields keep whatever they already held.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // The shadow is created for this game object, not for the mesh child.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0.0f, ShadowType.Collapse);

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

        // An AnimationControllerBase already on the mesh object is reused, and one is added only
        // when none is found, so initialising twice doesn't stack components.
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        // Clips are resolved with the "gagoyle_" prefix under the folder path
        // "Characters/Monster/gagoyle/Animation/" formed by the concatenation.
        _AnimationController.Initialize(this, "gagoyle_", "Characters/" + "Monster/gagoyle/Animation/");
    }

    public override void InitStateMachine()
    {
        // GagoyleGlobalState, installed before any regular state, is where PlaySound animation
        // events are handled for this monster.
        _StateMachine.SetGlobalState(new GagoyleGlobalState(this));

        // 시작 상태
        if (_StateMachine.IsExistKey(ObjectState.ActorStart) == false)
        {
            // Added only when ActorStart has no entry yet, so a start state registered earlier
            // under that key is kept and the key is not added twice.
            GagoyleStartState startState = new GagoyleStartState(this);
            _StateMachine.AddState(ObjectState.ActorStart, startState);
        }// 몬스터 공통 상태

        // 대기 상태
        GagoyleIdleState idleState = new GagoyleIdleState(this);
        _StateMachine.AddState(ObjectState.ActorIdle, idleState);

        // 순찰 상태
        GagoylePatrolState patrolState = new GagoylePatrolState(this);
        _StateMachine.AddState(ObjectState.ActorPatrol, patrolState);

        // 전투 준비 상태
        GagoylePrepareCombatState prepareCombatState = new GagoylePrepareCombatState(this);
        _StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

        // 특정 위치로 이동하는 상태
        GagoyleMoveToPositionState moveToPositionState = new GagoyleMoveToPositionState(this);
        _StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPositionState);

        // 타겟을 쫓아가기만 하는 상태
        GagoyleChaseState chaseState = new GagoyleChaseState(this);
        _StateMachine.AddState(ObjectState.ActorChase, chaseState);

        // 타겟을 우회해서 쫓아가는 상태
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(ObjectState.ActorDetourChase, detourChaseState);

        // 행동을 결정하는 상태
        GagoyleNextActionThinkState nextActionThinkState = new GagoyleNextActionThinkState(this);
        _StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThinkState);

        // 일반공격 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code") == true)
        {
            // Each skill state is built and registered only when IsVaildSkillCode accepts the
            // matching column for _ObjectCode; otherwise that skill's state key has no entry.
            GagoyleSkillActionState skillActionState = new GagoyleSkillActionState(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction, skillActionState);

            // The action value is a two-element array: the skill info for the column, then the
            // buffs GameUtil builds from the column's raw table value cast to int.
            skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this) });
        }

        // 스킬공격 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code") == true)
        {
            // Same pattern as the first skill, keyed on the second column and ActorSkillAction2;
            // the third and fourth skills repeat it with their own columns and keys.
            GagoyleSkillAction2State skillAction2State = new GagoyleSkillAction2State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2State);

            skillAction2State.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this) });
        }

        // 스킬공격 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code") == true)
        {
            GagoyleSkillAction3State skillAction3State = new GagoyleSkillAction3State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3State);

            skillAction3State.SetActionValue(new object[] { GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this) });
        }

        // 스킬공격 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code") == true)
        {
            GagoyleSkillAction4State skillAction4State = new GagoyleSkillAction4State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction4, skillAction4State);

            skillAction4State.SetActionValue(new object[] { GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this) });
        }

        // 안정화 상태
        GagoyleAttackDelayState attackDelayState = new GagoyleAttackDelayState(this);
        _StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);

        // 피격 상태
        GagoyleDamagedState damagedState = new GagoyleDamagedState(this);
        _StateMachine.AddState(ObjectState.ActorDamaged, damagedState);

        // 스폰위치로 돌아가는 상태
        GagoyleReturnToSpawnPosState returnToSpawnPosState = new GagoyleReturnToSpawnPosState(this);
        _StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPosState);

        // 스턴 상태
        GagoyleStunState stunState = new GagoyleStunState(this);
        _StateMachine.AddState(ObjectState.ActorStun, stunState);

        // 넉백 상태
        GagoyleKnockBackState knockBackState = new GagoyleKnockBackState(this);
        _StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

        // 사망 상태
        GagoyleDieState dieState = new GagoyleDieState(this);
        _StateMachine.AddState(ObjectState.ActorDie, dieState);

        // 자석 - 끌어당겨지기
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(ObjectState.ActorMagnet, magnetState);

        // 석궁 활 - 멈추기 버프
        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(ObjectState.ActorStone, stoneState);

        // 냉기관 - 프로즌
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(ObjectState.ActorFrozen, frozenState);

        // 호수 - 공포
        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(ObjectState.ActorFear, fearState);

        // 에인션트 방패 - 수면
        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(ObjectState.ActorSleep, sleepState);

        // 방패 - 방어도 없음
        MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreakedState);

        // 초기방향이 없다면 바로 대기 상태로 전환
        if (IsNoDirection() == true)
        {
            ChangeState(ObjectState.ActorIdle);
        }
        else
        {
            // Every other case enters ActorStart, which runs whichever start state holds that key,
            // either the one added above or one registered before.
            ChangeState(ObjectState.ActorStart);
        }
    }

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Maps a skill number to a base attack clip name: 1 and 4 both give _atk01, 2 gives _atk02 and
    /// 3 gives _atk03, while any other number returns an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;
        switch (skillNum)
        {
            case 1: animationName = MonsterRootBase._atk01; break;
            case 2: animationName = MonsterRootBase._atk02; break;
            case 3: animationName = MonsterRootBase._atk03; break;
            case 4: animationName = MonsterRootBase._atk01; break;
        }

        return animationName;
    }
}
