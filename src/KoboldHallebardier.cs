/*
 * Sets up a monster actor by overriding the setup hooks of MonsterRootBase. It marks its actor
 * type and, once a mesh object exists, creates a shadow and an animation controller. It then sizes
 * its navigation agent and height, and registers its states in a state machine that starts in
 * idle. Skill states are registered only for skill codes the data table accepts for this object.
 * Effect lookups try the KoboldHallebardierEffect tables first and fall back to the base class.
 */
using UnityEngine;
using OBTARIX;

public class KoboldHallebardier : MonsterRootBase
{
    public KoboldHallebardier()
    {
    }


    /// <summary>
    /// A positive key from the kobold table wins. A name missing from the chosen table yields 0 and
    /// goes to the base lookup: for example "attack_03_link" on a non-boss instance is absent from
    /// the normal table, so base resolves it.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        // The result of GameUtil.IsMarked on the exist type with 10 is passed as the boss flag and
        // selects which static table is searched.
        int eff = KoboldHallebardierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < eff)
            return eff;

        return base.GetEffectPathKey(effectName);
    }


    protected override void SetTypes()
    {
        // The flags are ORed in, so flags already on _ExistType stay. KoboldHallebardier_Elite
        // replaces this override and sets Elite in place of Normal.
        _ExistType = _ExistType | Constants.ActorExistType.Normal;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }


    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object, both the shadow and the animation controller setup are skipped.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.3f, 0f, Constants.ShadowType.Default);

        // An AnimationControllerBase already on the mesh is reused, and one is added only when
        // absent, so running this again does not stack components.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        _AnimationController.Initialize(this, "kobold_lancer_", "Characters/" + "Monster/Kobold_lancer/Animation/");
    }


    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // Assigned after base.InitNavMeshAgent, so this radius, computed by GameUtil.GetRadius
        // from 0.005 and this actor, replaces any radius base set.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }


    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // This is the same fixed key that KoboldHallebardierSound lists among its sound paths.
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height grows with scale; at _Scale 2 it is 0.03.
        _Height = 0.015f * this._Scale;
    }


    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }


    public override void InitStateMachine()
    {
        // The global state consumes PlaySound animation events and passes other messages to
        // MonsterGlobalState.
        _StateMachine.SetGlobalState(new KoboldHallebardierGlobalState(this));

        {
            KoboldHallebardierIdleState state = new KoboldHallebardierIdleState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorIdle, state);
        }

        {
            KoboldHallebardierPatrolState state = new KoboldHallebardierPatrolState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorPatrol, state);
        }

        {
            KoboldHallebardierPrepareCombatState state = new KoboldHallebardierPrepareCombatState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, state);
        }

        {
            KoboldHallebardierChaseState state = new KoboldHallebardierChaseState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorChase, state);
        }

        {
            // Detour chase uses the generic monster class; no kobold-specific version exists here.
            MonsterDetourChaseState state = new MonsterDetourChaseState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state);
        }

        {
            KoboldHallebardierMoveToPositionState state = new KoboldHallebardierMoveToPositionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, state);
        }

        // Without a code that IsVaildSkillCode accepts, no ActorSkillAction state is registered at
        // all.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            KoboldHallebardierSkillActionState state = new KoboldHallebardierSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state);
            // Both the skill info and the buffs come from the same monster_skill1_code column; the
            // raw table value is cast to int for GameUtil.GetBuffs.
            state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            KoboldHallebardierSkillAction2State state = new KoboldHallebardierSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state);
            state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            KoboldHallebardierSkillAction3State state = new KoboldHallebardierSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state);
            state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        {
            KoboldHallebardierAttackDelayState state = new KoboldHallebardierAttackDelayState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, state);
        }

        {
            KoboldHallebardierDamagedState state = new KoboldHallebardierDamagedState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorDamaged, state);
        }

        {
            KoboldHallebardierKnockBackState state = new KoboldHallebardierKnockBackState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, state);
        }

        {
            KoboldHallebardierStunState state = new KoboldHallebardierStunState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorStun, state);
        }

        {
            KoboldHallebardierReturnToSpawnPosState state = new KoboldHallebardierReturnToSpawnPosState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, state);
        }

        {
            KoboldHallebardierDieState state = new KoboldHallebardierDieState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorDie, state);
        }

        {
            KoboldHallebardierNextActionThinkState state = new KoboldHallebardierNextActionThinkState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, state);
        }


        {
            // The status states from here on (magnet, stone, frozen, fear, sleep, armor break) are
            // the generic monster classes, also used by ObdeniaKoboldArcher.
            MonsterMagnetState state = new MonsterMagnetState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorMagnet, state);
        }

        {
            MonsterStoneState state = new MonsterStoneState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorStone, state);
        }

        {
            MonsterFrozenState state = new MonsterFrozenState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorFrozen, state);
        }

        {
            MonsterFearState state = new MonsterFearState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorFear, state);
        }

        {
            MonsterSleepState state = new MonsterSleepState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSleep, state);
        }


        {
            MonsterArmorBreaked state = new MonsterArmorBreaked(this);
            _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state);
        }

        // This runs last, so ActorIdle and every other state is already registered when the
        // machine first switches.
        ChangeState(Constants.ObjectState.ActorIdle, true);
    }


    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }


    /// <summary>
    /// Skills 1, 2 and 3 map to the base attack names _atk01, _atk02 and _atk03. Any other number,
    /// including 0, returns an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string skillname = string.Empty;

        if (skillNum == 1)
        {
            skillname = MonsterRootBase._atk01;
        }
        else if (skillNum == 2)
        {
            skillname = MonsterRootBase._atk02;
        }
        else if (skillNum == 3)
        {
            skillname = MonsterRootBase._atk03;
        }

        return skillname;
    }
}
