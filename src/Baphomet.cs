/*
 * Sets up the boss monster Baphomet on top of MonsterRootBase. It marks the actor as both boss and
 * monster, tunes its nav agent, height and damage sound, and reports its max HP to the stage. It
 * also builds the animation controller and the state machine. Effect lookups try the
 * BaphometEffect table first and fall back to the base class. The state machine registers shared
 * and Baphomet-specific states, adds each skill state only when its skill code is valid, and then
 * enters Idle. Asking for the idle animation also switches the boss into fury once, when the data
 * table's sort type is 6.
 */
using UnityEngine;

public class Baphomet : MonsterRootBase
{
    public override int GetEffectPathKey(string effectName)
    {
        // A positive key from the boss table wins. BaphometEffect returns 0 for an unknown name,
        // and that falls through to the base lookup below.
        int key = BaphometEffect.GetEffectPathKey(effectName);
        if (0 < key) return key;
        
        return base.GetEffectPathKey(effectName);
    }

    public static int GetDamageSoundPathKey()
    {
        // Fixed sound path key. The same value appears in BaphometSound's array, and
        // InitActorParameter stores it as this actor's damage sound.
        return 450011;
    }

    protected override void SetTypes()
    {
        // Bitwise OR keeps any flags already set and adds Boss and then Monster, so the actor
        // carries both flags.
        _ExistType = _ExistType | Constants.ActorExistType.Boss;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // These run after the base call, so they replace whatever the base configured.
        // NavMeshAgent.angularSpeed is in degrees per second.
        _NavAgentController.angularSpeed = 90f;
        _NavAgentController.radius = GameUtil.GetRadius(0.02f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // Height grows linearly with scale: a _Scale of 100 gives 0.038 * 100 = 3.8.
        _Height = 0.038f * _Scale;
        _damageSoundPathKey = GetDamageSoundPathKey();
                
        // Publishes the max HP to the stage info as the boss HP, with the fraction cut off by the
        // int cast.
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object there is nothing to animate, so the shadow and animation
        // controller are skipped and stay as the base left them.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _Shadow = ShadowManager.Instance.CreateShadow(this.gameObject, 4.5f, 0f);
        // Reuses an AnimationControllerBase already on the mesh and adds one only if none is
        // found, so the mesh ends up with a controller either way.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        // Binds the controller to this actor with the Baphomet clip prefix and the Baphomet
        // animation folder path.
        _AnimationController.Initialize(this, "baphomet_", "Characters/" + "Monster/Baphomet/Animation/");
    }

	#region State
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new BaphometGlobalState(this));

        BaphometStartState start = new BaphometStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, start);

        BaphometIdleState idle = new BaphometIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

        BaphometPrepareCombatState preCombat = new BaphometPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, preCombat);

        BaphometMoveToPositionState moveToPoint = new BaphometMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPoint);

        BaphometChaseState chase = new BaphometChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

        // Detour chase, and the stone, frozen, fear, sleep, magnet and armor break states below,
        // use the shared Monster classes instead of Baphomet-specific ones.
        MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

        BaphometRotateToTargetState rotateToTarget = new BaphometRotateToTargetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRotateToTarget, rotateToTarget);

        // skills.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code") 
            && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeBossRelay)
        {
            // Skill 0 is registered only when its code is valid and the scene is not
            // ModeBossRelay, so in boss relay mode this boss has no skill 0 state.
            BaphometSkillAction0State skillaction0 = new BaphometSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillaction0);
            skillaction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            // Skills 1 to 5 each receive their skill info plus a buff list. The buff list is built
            // from the same skill code, read from the data table and cast to int.
            BaphometSkillActionState skillaction1 = new BaphometSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillaction1);
            skillaction1.SetActionValue(
                GetSkillInfo("monster_skill1_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            BaphometSkillAction2State skillaction2 = new BaphometSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillaction2);
            skillaction2.SetActionValue(
                GetSkillInfo("monster_skill2_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            BaphometSkillAction3State skillaction3 = new BaphometSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillaction3);
            skillaction3.SetActionValue(
                GetSkillInfo("monster_skill3_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            BaphometSkillAction4State skillaction4 = new BaphometSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillaction4);
            skillaction4.SetActionValue(
                GetSkillInfo("monster_skill4_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
        {
            BaphometSkillAction5State skillaction5 = new BaphometSkillAction5State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, skillaction5);
            skillaction5.SetActionValue(
                GetSkillInfo("monster_skill5_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill5_code"), this));
        }

        BaphometAttackDelayState atkDelay = new BaphometAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, atkDelay);

        BaphometNextActionThinkState nextActionThink = new BaphometNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThink);

        BaphometDamagedState damaged = new BaphometDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

        BaphometStunState stun = new BaphometStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

        BaphometKnockbackState knockback = new BaphometKnockbackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockback);

        BaphometDirectionState direction = new BaphometDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDirection, direction);

        BaphometDieState die = new BaphometDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, die);

        MonsterStoneState stone = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stone);

        MonsterFrozenState frozen = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen);

        MonsterFearState fear = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fear);

        MonsterSleepState sleep = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep);

        BaphometIntroBossState introBossState = new BaphometIntroBossState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossIntro, introBossState);

        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);


        // This runs last, so every state above is registered before the first transition. The
        // machine starts in Idle, not in the registered ActorStart state.
        ChangeState(Constants.ObjectState.ActorIdle, true);
    }
#endregion

    public override string GetIdleAnimationName()
    {
        // sort_type is read on every call, but the fury switch below happens at most once, because
        // _bFuryState stays true after it.
        int sortType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");

        if ((false == _bFuryState) && (6 == sortType)) // 페이즈2
        {
            _bFuryState = true;

            // A new MonsterGlobalState for this owner is created here only to call ChangeFury; it
            // is not installed in the state machine.
            MonsterGlobalState furyState = new MonsterGlobalState(this);
            furyState.ChangeFury();
        }

        // The returned clip is idle_001 whether or not fury was just triggered.
        return Constants.ActorCommonAniName.idle_001.ToString();
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;

        // Skills 0 and 5 use fixed Baphomet clips, and skills 1 to 4 use the _atk01 to _atk04
        // fields. Any other number returns the empty string.
        switch (skillNum)
        {
            case 0:
                animationName = Constants.BaphometAniClipName.roar_001.ToString();
                break;
            case 1:
                animationName = _atk01;
                break;
            case 2:
                animationName = _atk02;
                break;
            case 3:
                animationName = _atk03;
                break;
            case 4:
                animationName = _atk04;
                break;
            case 5:
                animationName = Constants.BaphometAniClipName.atk_005.ToString();
                break;
        }

        return animationName;
    }
}
