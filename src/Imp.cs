/*
 * Defines the Imp monster actor by overriding the setup hooks of MonsterRootBase: type flags,
 * nav-agent radius, height and damage sound, shadow and animation controller, and the state
 * machine. Effect lookups try the ImpEffect tables first, choosing the boss or normal table from
 * the Boss|Elite mask on _ExistType, and fall back to the base lookup on a miss. InitStateMachine
 * registers Imp states for movement, combat and death, shared Monster* states for crowd-control
 * effects, and one skill state for each valid skill code, then enters idle. Skill states read
 * their clip names through GetSkillAnimationName.
 */
using UnityEngine;

public class Imp : MonsterRootBase
{
    public Imp()
        : base()
    {

    }
  
    /// <summary>
    /// Any result not above (int)Constants.ObjectType.Undefined counts as a miss. ImpEffect returns
    /// exactly that value for unlisted names, so those names fall through to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        // The table is chosen by what GameUtil.IsMarked returns for the combined Boss|Elite mask,
        // not for Boss alone.
        int result = ImpEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ActorExistType.Boss | Constants.ActorExistType.Elite)));
        if ((int)Constants.ObjectType.Undefined < result)
            return result;

        return (base.GetEffectPathKey(effectName));
    }

    /// <summary>
    /// The flags are OR-ed in, so bits already on _ExistType are kept and only Normal and Monster
    /// are added.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;        
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // This is assigned after the base setup, so it is the radius left on the agent when the
        // method returns. It comes from 0.004 passed with this actor to GameUtil.GetRadius.
        _NavAgentController.radius = GameUtil.GetRadius(0.004f, this);
    }
    
    public override void InitActorParameter()
    {
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with _Scale. A scale of 2 gives 0.014 × 2 = 0.028, which
        // ImpSkillActionState multiplies by 1.2 to raise the projectile spawn point.
        _Height = 0.014f * _Scale;
    }

    /// <summary>
    /// Returns a fixed key, the same number as the first entry of ImpSound's array. Being static,
    /// it can be read without an instance.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455400;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // With no mesh object, the method stops before creating a shadow or assigning
        // _AnimationController, so both keep their earlier values.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 0.8f, 0.0f, Constants.ShadowType.Default);

        //애니메이션 컨트롤러 초기화
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // An AnimationControllerBase already on the mesh is reused. One is added only when none is
        // found, so repeated calls don't add extra components.
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        // Clips are resolved with the "imp_" prefix under the concatenated path
        // "SP/Characters/Monster/Imp/Animation/".
        _AnimationController.Initialize(this, "imp_", "SP/" + "Characters/" + "Monster/Imp/Animation/");
    }

    /// <summary>
    /// Every state is built with this actor as owner and stored under its ObjectState key. Skill
    /// slots are optional, so an Imp whose data lacks a valid code has no state for that slot.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new ImpGlobalState(this));

        ImpIdleState idleState = new ImpIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        ImpPatrolState patrolState = new ImpPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        ImpPrepareCombatState prepareCombatState = new ImpPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        ImpMoveToPositionState moveToPositionState = new ImpMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        ImpChaseState chaseState = new ImpChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
        
        ImpNextActionThinkState nextActionThinkState = new ImpNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        ImpRunAwayState runAwayState = new ImpRunAwayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);

        // Each skill state gets a two-element array: the skill info for the column, and the buffs
        // GameUtil.GetBuffs builds from that column's data-table value cast to int.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {            
            ImpSkillActionState skillActionState = new ImpSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this) });
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            ImpSkillAction2State skillAction2State = new ImpSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
            skillAction2State.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this) });
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            ImpSkillAction3State skillAction3State = new ImpSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
            skillAction3State.SetActionValue(new object[] { GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this) });
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            ImpSkillAction4State skillAction4State = new ImpSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
            skillAction4State.SetActionValue(new object[] { GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this) });
        }

        ImpAttackDelayState attackDelayState = new ImpAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        ImpDamagedState damageState = new ImpDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damageState);

        ImpReturnToSpawnPosState returnToSpawnPosState = new ImpReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        ImpStunState stunState = new ImpStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        ImpKnockBackState knockbackState = new ImpKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockbackState);

        ImpDieState dieState = new ImpDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        // Magnet, stone, frozen, fear, sleep and armor-break use the shared Monster* states, with
        // no Imp subclass.
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        // This runs after every AddState call, so the idle state it enters is already registered.
        ChangeState(Constants.ObjectState.ActorIdle, true);
    }

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Maps a skill number to a clip name: 1 → "atk1", 2 → "atk2", 3 → "atk3". Any other number
    /// returns string.Empty.
    /// </summary>
    public override string GetSkillAnimationName(int num)
    {
        string animationName = string.Empty;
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
