/*
 * Sets up this monster's actor. It flags itself as a normal monster, sets its navigation radius,
 * height, shadow and animation controller, and builds a state machine from its own states. Skill
 * states are registered only when the data table holds a valid code for them, and each receives
 * the skill info and buffs read from that code. Effect and animation lookups are specialised here
 * and fall back to the base class when nothing matches.
 */
using UnityEngine;
using AssemblyCSharp;

public class Poison_Mandrake : MonsterRootBase
{
    public Poison_Mandrake()
    {
    }

    public override int GetEffectPathKey(string effectName)
    {
        // The local effect table is asked first, passing whether GameUtil.IsMarked holds for the
        // existence type and 10. A result of zero or less falls back to the base lookup.
        var result = Poison_MandrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        return result > 0 ? result : base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // Flags are ORed in, so any type bits already set are kept.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height scales with the actor's scale; for example, scale 2 gives 0.01 × 2 = 0.02.
        _Height = 0.01f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        // A fixed key, static so it can be read without an instance; InitActorParameter copies it
        // into the damage sound field.
        return 455400;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // Without a mesh object, no shadow or animation controller is set up.
        if(_PartsController._MeshObject == null)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.2f, 0f, Constants.ShadowType.Default);

        // An AnimationControllerBase already on the mesh is reused. One is added only when absent,
        // then initialised with the clip prefix and animation folder.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if(_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        
        _AnimationController.Initialize(this, "poison_mandrake_",
            "Characters/" + "Monster/Poison_Mandrake/Animation/");
    }
    
    public override void InitStateMachine()
    {
        // 글로벌 상태
        _StateMachine.SetGlobalState(new PoisonMandrakeGlobalState(this));

        // 기본상태
        var idleState = new PoisonMandrakeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        // 전투시작상태
        var prepareCombatState = new PoisonMandrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        // 이동중상태
        var moveToPositionState = new PoisonMandrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        // 추적상태
        var chaseState = new PoisonMandrakeChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        // 우회추적상태
        var detourChaseState = new MonsterDetourChaseState(this);
        // Detour chase, and later magnet and armor-break, use the shared monster states directly.
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        // 스킬공격상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            var skillActionState = new PoisonMandrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            // Info and buffs are both read from the monster's skill1 code; when that code is not
            // valid, the state is not registered at all.
            skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        // 스킬공격상태2
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            var skillActionState2 = new PoisonMandrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
            skillActionState2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        // 스킬공격상태 4
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            var skillActionState4 = new PoisonMandrakeSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillActionState4);
            skillActionState4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        // 공격딜레이상태
        var attackDelayState = new PoisonMandrakeAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        // 피격상태
        var damagedState = new PoisonMandrakeDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        // 넉백상태
        var knockBackState = new PoisonMandrakeKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        // 경직상태
        var stunState = new PoisonMandrakeStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        // 스폰위치로돌아감상태
        var returnToSpawnPosState = new PoisonMandrakeReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
        
        // 죽음상태
        var dieState = new PoisonMandrakeDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            // The die state is registered in every case, but it only gets skill info and buffs
            // when a valid skill3 code exists.
            dieState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        // 다음행동판단상태
        var nextActionThinkState = new PoisonMandrakeNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        // 끌려감상태
        var magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        // 정해진 방어력만큼 받은 상태
        var monsterArmorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, monsterArmorBreaked);

        // Idle is entered only after every state has been registered.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

    public override string GetSkillAnimationName(int skillNum)
    {
        var animationName = string.Empty;
        switch (skillNum)
        {
            case 1: animationName = "attack_001"; break;
            // Skills 2 and 4 take their clip names from _atk02 and _atk03; any other number yields
            // an empty string.
            case 2: animationName = _atk02; break;
            case 4: animationName = _atk03; break;
        }
        return animationName;
    }
   

    public override bool CheckChangeDamageMotionState()
    {
        var check = base.CheckChangeDamageMotionState();

        // Damage-motion changes are refused while the current state key is ActorSkillAction3,
        // whatever the base check returned.
        if(check && _CurrentStateKey == Constants.ObjectState.ActorSkillAction3)
            check = false;

        return check;
    }


}
