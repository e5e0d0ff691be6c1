/*
 * Networked moon drake actor of normal rank that sets up its effects, size, shadow, animation and
 * state machine. GetEffectPathKey prefers MoonDrakeEffect's keys and falls back to the base class,
 * and radius and height scale linearly with _Scale. InitMeshObjectComponent wires the shadow and
 * animation controller once the base has set up the mesh. InitActorParameter fills in the damage
 * sound and height after base initialisation. InitStateMachine registers the moon drake states
 * plus ObdeniaMoonDrakeChaseState and ObdeniaDrakeReadyOrderState, and picks the first state from
 * IsNoDirection.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
public class ObdeniaMoonDrake : ObdeniaMonsterRootBase
{
    //-------------------------------------------------------------------------
    public ObdeniaMoonDrake() : base() { }
    //--------------------------------------------------------------------------------
    public override int GetEffectPathKey(string effectName)
    {
        // MoonDrakeEffect gets the effect name plus the result of IsMarked on _ExistType with 10,
        // so the same name can map to different keys depending on that flag.
        int pathKey = MoonDrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        // Only a positive key counts as found; 0 or a negative value falls through to the base
        // lookup by name.
        if (0 < pathKey) { return pathKey; }
        // Lets names that MoonDrakeEffect does not resolve still work through the base lookup.
        return base.GetEffectPathKey(effectName); 
    }
    //-------------------------------------------------------------------------
    public override float _Radius { get 
    { 
        // Radius grows linearly with scale: _Scale 50 gives 0.02 × 50 = 1.0.
        return 0.02f * _Scale; 
    } }
    //-------------------------------------------------------------------------
    protected override void SetTypes()
    {
        // Normal variant: Normal and Monster are ORed into _ExistType, and the elite subclass
        // overrides this method to add Elite instead.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    //-------------------------------------------------------------------------
    protected override void InitNavMeshAgent()
    {
        // Adds nothing to the base nav mesh setup.
        base.InitNavMeshAgent();
    }
    //-------------------------------------------------------------------------
    public override void InitMeshObjectComponent()
    {
        // Base setup runs first; if it leaves no mesh object, the method returns before the shadow
        // or the animation controller is touched, leaving both as they were.
        base.InitMeshObjectComponent();
        if (_PartsController._MeshObject == null) { return; }
        //------------------------------------------------------------------
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 2f, 0, Constants.ShadowType.Default);
        // The shadow is created with size 2 and hidden at once; a null result from CreateShadow is
        // skipped.
        if (_Shadow != null) { _Shadow.SetActive(false); }
        //-----------------------------------------------------------
        if (_eliteEffect != null)
        {
            // The elite effect, when one exists, is hidden here as well.
            _eliteEffect._RootObject.gameObject.SetActive(false);
        }
        //------------------------------------------------------------
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // An AnimationControllerBase already on the mesh is reused and one is added only when none
        // exists, so calling this again does not stack components.
        if (_AnimationController == null) { _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>(); }
        // The controller is bound to this actor with the "moondrake_" clip prefix and the folder
        // "Characters/Monster/MoonDrake/Animation/", which is built by concatenating the two
        // strings.
        _AnimationController.Initialize(this, "moondrake_", "Characters/" + "Monster/MoonDrake/Animation/");
    }
    //----------------------------------------------------------------------------
    public override void InitActorParameter()
    {
        //-----------------------------------------------------------------------------
        base.InitActorParameter();
        //-----------------------------------------------------------------------------
        _damageSoundPathKey = GetDamageSoundPathKey();
        //-----------------------------------------------------------------------------
        _Height = 0.0265f * _Scale;
    }
    //----------------------------------------------------------------------------
    public static int GetDamageSoundPathKey()
    {
        // Fixed damage sound key; InitActorParameter stores it in _damageSoundPathKey after the
        // base parameters are set, then sets _Height to 0.0265 × _Scale, e.g. 1.325 for _Scale 50.
        return 455403;
    }
    //----------------------------------------------------------------------------
    public override void InitStateMachine()
    {
        //-------------------------------------------------------------------------
        _StateMachine.SetGlobalState(new MoonDrakeGlobalState(this));
        //-------------------------------------------------------------------------
        MoonDrakeStartState startState = new MoonDrakeStartState(this);
        // Normal start state; InitStateMachine enters it only when IsNoDirection is false.
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        //-------------------------------------------------------------------------
        MoonDrakeIdleState idleState = new MoonDrakeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
        //-------------------------------------------------------------------------
        MoonDrakePrepareCombatState prepareCombatState = new MoonDrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
        //-------------------------------------------------------------------------
        MoonDrakeMoveToPositionState moveToPositionState = new MoonDrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
        //-------------------------------------------------------------------------
        ObdeniaMoonDrakeChaseState chaseState = new ObdeniaMoonDrakeChaseState(this);
        // Chase uses the Obdenia chase state rather than MoonDrakeChaseState.
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        //-------------------------------------------------------------------------
        MonsterDetourChaseState detourState = new MonsterDetourChaseState(this);
        // Detour chase is the generic monster state, as in the other moon drake tables.
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourState);
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            // Skill states 1 to 4 are each added only when IsVaildSkillCode accepts the matching
            // data-table column. Each state is registered, then given GetSkillInfo and the buffs
            // for that skill code.
            MoonDrakeSkillActionState skillState = new MoonDrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillState);
            // The code from the same column is cast to int for GetBuffs, so the buffs always match
            // the skill being registered.
            skillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            // Skill 2, same pattern under ActorSkillAction2.
            MoonDrakeSkillAction2State skillState = new MoonDrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            // Skill 3, same pattern under ActorSkillAction3.
            MoonDrakeSkillAction3State skillState = new MoonDrakeSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }
        //-------------------------------------------------------------------------
        if (this.IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            // Skill 4 registers MoonDrakeSkillAction4State; its GetSkillAnimationName(4) call
            // resolves through this class's switch below.
            MoonDrakeSkillAction4State skillState = new MoonDrakeSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }
        //-------------------------------------------------------------------------
        MoonDrakeAttackDelayState attackDelayState = new MoonDrakeAttackDelayState(this);
        // From here on every state is registered unconditionally. This class adds no skill 0
        // state.
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        //-------------------------------------------------------------------------
        MoonDrakeDamagedState damagedState = new MoonDrakeDamagedState(this);
        // The damaged, knock-back, stun, return and die states are the moon drake pass-through
        // subclasses.
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
        //-------------------------------------------------------------------------
        MoonDrakeKnockBackState knockBackState = new MoonDrakeKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
        //-------------------------------------------------------------------------
        MoonDrakeStunState stunState = new MoonDrakeStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
        //-------------------------------------------------------------------------
        MoonDrakeReturnToSpawnPosState returnState = new MoonDrakeReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);
        //-------------------------------------------------------------------------
        MoonDrakeDieState dieState = new MoonDrakeDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
        //-------------------------------------------------------------------------
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        // The crowd-control states (magnet, stone, frozen, fear, sleep) use the generic monster
        // implementations.
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
        //-------------------------------------------------------------------------
        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
        //-------------------------------------------------------------------------
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
        //-------------------------------------------------------------------------
        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
        //-------------------------------------------------------------------------
        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
        //-------------------------------------------------------------------------
        MoonDrakeNextActionThinkState nextActThinkState = new MoonDrakeNextActionThinkState(this);
        // The next-action think state comes after the crowd-control states in this table.
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActThinkState);
        //-------------------------------------------------------------------------
        ObdeniaDrakeReadyOrderState readyOrderState = new ObdeniaDrakeReadyOrderState(this);
        // The drake-specific ready-order state, entered first when IsNoDirection is true.
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);
        //-------------------------------------------------------------------------
        MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
        // The armor-break state is the last one added before the first state is chosen.
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);
        //-------------------------------------------------------------------------
        if (this.IsNoDirection())
        {
            // With IsNoDirection true the actor starts in ActorReadyOrder, otherwise in
            // ActorStart; both branches run after every AddState, so either target is registered.
            ChangeState(Constants.ObjectState.ActorReadyOrder);
        }
        else
        {
            ChangeState(Constants.ObjectState.ActorStart);
        }
    }
    //-------------------------------------------------------------------------
    protected override float GetHpbarRatio()
    {
        // A fixed 0.7 ratio for the hp bar, independent of _Scale, unlike _Radius and _Height.
        return 0.7f;
    }
    //-------------------------------------------------------------------------
    public override string GetSkillAnimationName(int skillNum)
    {
        // The empty string is the result for any number outside 1 to 4, including 0.
        string aniName = string.Empty;

        // For example, skill number 4, which MoonDrakeSkillAction4State asks for, returns
        // MonsterRootBase._atk04.
        switch (skillNum)
        {
            case 1:
                aniName = MonsterRootBase._atk01;
                break;
            case 2:
                aniName = MonsterRootBase._atk02;
                break;
            case 3:
                aniName = MonsterRootBase._atk03;
                break;
            case 4:
                aniName = MonsterRootBase._atk04;
                break;
        }

        return aniName;
    }
}
