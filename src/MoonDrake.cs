/*
 * Defines the moon drake monster. Two static lookup classes supply its sound ids and its named
 * effect ids, and the MonsterRootBase subclass uses them and builds its states. Both lookups fill
 * their static tables on first use and reuse them afterwards. The effect lookup keeps a separate
 * table for the elite (boss) variant, chosen by the Elite flag in _ExistType. The actor's init
 * overrides set size, shadow, animation and navigation values, InitStateMachine registers one
 * state object per ObjectState and picks the first one, and the animation overrides map skill
 * numbers to clip names.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoonDrakeSound
{
    /// <summary>
    /// Filled once by SetSounds and then returned as the same array on every call, so a caller that
    /// writes into the returned array changes it for all later callers.
    /// </summary>
    static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[13];
            _soundPaths[0] = 450500;
            _soundPaths[1] = 450501;
            _soundPaths[2] = 450502;
            _soundPaths[3] = 450503;
            _soundPaths[4] = 450507;
            _soundPaths[5] = 450509;
            _soundPaths[6] = 450510;
            _soundPaths[7] = 450511;
            _soundPaths[8] = 450512;
            _soundPaths[9] = 451700;
            _soundPaths[10] = 451701;
            _soundPaths[11] = 451702;
            // This last entry, 455403, is the same value MoonDrake.GetDamageSoundPathKey returns.
            _soundPaths[12] = 455403;
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class MoonDrakeEffect
{
    /// <summary>
    /// Two lazily built tables keyed by effect name: _effectPathKeys for the normal drake and
    /// _effectPathKeysBoss for the elite one, with the same names mapped to different ids.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss;
    /// <summary>
    /// Builds only the table asked for, and only while it is still null, so each table is filled at
    /// most once and the other stays null until it is requested.
    /// </summary>
    static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();

                _effectPathKeysBoss.Add("tooth", 558306);
                _effectPathKeysBoss.Add("2_start", 558300);
                _effectPathKeysBoss.Add("2_wave", 558301);
                _effectPathKeysBoss.Add("2_windtail", 558500);
                _effectPathKeysBoss.Add("3_floor", 558302);
                _effectPathKeysBoss.Add("3_fire_start", 558402);
                _effectPathKeysBoss.Add("3_fire", 558400);
                _effectPathKeysBoss.Add("3_fire_end", 558401);
                _effectPathKeysBoss.Add("atk04_ball", 558305);
                _effectPathKeysBoss.Add("atk04_boom", 558304);

                // Passes the filled table and 3016 to the shared MonsterRootBase helper; the
                // normal table below gets the same call.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3016);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();

                _effectPathKeys.Add("tooth", 558206);
                _effectPathKeys.Add("2_start", 558200);
                _effectPathKeys.Add("2_wave", 558201);
                _effectPathKeys.Add("2_windtail", 558700);
                _effectPathKeys.Add("3_floor", 558202);
                _effectPathKeys.Add("3_fire_start", 558602);
                _effectPathKeys.Add("3_fire", 558600);
                _effectPathKeys.Add("3_fire_end", 558601);
                _effectPathKeys.Add("atk04_ball", 558205);
                _effectPathKeys.Add("atk04_boom", 558204);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3016);
            }
        }
    }

    /// <summary>
    /// Calls SetEffects first so the chosen table exists, then returns its values as an array
    /// through GenericHelper.DicToArray; the other table is not built.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);

        if (isBoss)
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);

        return GenericHelper.DicToArray(_effectPathKeys.Values);
    }

    /// <summary>
    /// Returns 0 for a name not in the chosen table, which MoonDrake.GetEffectPathKey treats as a
    /// miss. Example: "tooth" gives 558306 with boss true and 558206 with boss false.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

        if (boss)
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;

        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}

public class MoonDrake : MonsterRootBase
{
    public MoonDrake ()
        :   base()
    {

    }
    /// <summary>
    /// Looks the name up in MoonDrakeEffect, choosing the elite table when _ExistType has the Elite
    /// flag; any result of 0 or less falls back to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int effect = MoonDrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));
        if (0 < effect)
        {
            return effect;
        }

        return base.GetEffectPathKey(effectName);
    }

    #region Actor Parameter
    public override float _Radius
    {
        // The collision radius is computed by GameUtil.GetRadius from 0.016 and this actor.
        get { return GameUtil.GetRadius(0.016f, this); }
    }
    #endregion

    #region parameters
    public override void InitActorParameter()
    {
        // Base initialisation runs first, so the damage sound key and _Height set below replace
        // any value the base gave them. _Height is 0.0265 × _Scale, so a scale of 2 gives 0.053.
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();
        //몬스터 모델 사이즈 조정.
        _Height = 0.0265f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455403;
    }
    #endregion

    #region Init
    /// <summary>
    /// Adds the Normal and Monster flags with bitwise OR, leaving any other flag already in
    /// _ExistType in place.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Overwrites the radius that base setup gave the agent, using 0.005 instead of the 0.016
        // that _Radius uses.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Nothing below runs when the parts controller has no mesh object, so the shadow and the
        // animation controller stay unset in that case.
        if (_PartsController._MeshObject == null)
            return;

        // The shadow is created and hidden at once, and so is the elite effect root if one exists.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.0f, 0.0f, Constants.ShadowType.Default);
        if (_Shadow != null)
            _Shadow.SetActive(false);

        if (_eliteEffect != null)
            _eliteEffect._RootObject.SetActive(false);

        // Reuses an AnimationControllerBase already on the mesh or adds one, then initialises it
        // with the "moondrake_" prefix and the MoonDrake animation folder.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        _AnimationController.Initialize(this, "moondrake_", "Characters/" + "Monster/MoonDrake/" + "Animation/");

    }

    #endregion

    #region stateMachine
    /// <summary>
    /// Sets the global state, then adds states keyed by ObjectState. Each of the four skill states
    /// is added only when the data table holds a valid code for that skill slot, so a drake without
    /// that code has no such state. Each skill state that is added receives an object array holding
    /// the skill info and the buffs built from the same skill code.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new MoonDrakeGlobalState(this));

        //Start
        MoonDrakeStartState startState = new MoonDrakeStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

        //Idle
        MoonDrakeIdleState idleState = new MoonDrakeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        //PrepareCombat
        MoonDrakePrepareCombatState prepareCombatState = new MoonDrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        //MoveToPositio
        MoonDrakeMoveToPositionState moveToPositionState = new MoonDrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        //Chase
        MoonDrakeChaseState chaseState = new MoonDrakeChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        //DetourChase
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            MoonDrakeSkillActionState skillActionState = new MoonDrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this) });
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            MoonDrakeSkillAction2State skillActionState2 = new MoonDrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
            skillActionState2.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this) });
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            MoonDrakeSkillAction3State skillActionState3 = new MoonDrakeSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
            skillActionState3.SetActionValue(new object[] { GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this) });
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            MoonDrakeSkillAction4State skillActionState4 = new MoonDrakeSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillActionState4);
            skillActionState4.SetActionValue(new object[] { GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this) });
        }

        //AttackDelay
        MoonDrakeAttackDelayState attackDelayState = new MoonDrakeAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        //Damaged
        MoonDrakeDamagedState damagedState = new MoonDrakeDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        //KnockBack
        MoonDrakeKnockBackState knockBackState = new MoonDrakeKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        //Stun
        MoonDrakeStunState stunState = new MoonDrakeStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        //ReturnToSpawnPos
        MoonDrakeReturnToSpawnPosState returnToSpawnPosState = new MoonDrakeReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        //Die
        MoonDrakeDieState dieState = new MoonDrakeDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        //NextActionThink
        MoonDrakeNextActionThinkState nextActionThinkState = new MoonDrakeNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        //AllMonsterTauntState
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        //AllMonsterStoneState
        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        //AllMonsterFrozenState
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        //AllMonsterFearState
        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        //AllMonsterSleepState
        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        //MonsterArmorBreak
        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

        // The first state depends on IsNoDirection: Idle when it is true, otherwise Start. Both
        // are registered above before this call.
        if (IsNoDirection())
            ChangeState(Constants.ObjectState.ActorIdle, true);
        else
            ChangeState(Constants.ObjectState.ActorStart, true);
    }
    #endregion

    #region HPBar
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }
    #endregion

    #region Animation
    /// <summary>
    /// Always returns idle_001, but has a side effect. On stage 611060010, while the drake is not
    /// yet in fury, a drake whose sort_type is 5 enters fury when ObjectManager's transform has no
    /// child named Drake_Elite.
    /// </summary>
    public override string GetIdleAnimationName()
    {
        int sortType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
        int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
        if (stageCode == 611060010 && !_bFuryState)
        {
            if (sortType == 5 && SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform.FindChild("Drake_Elite") == null)
            {
                // The flag is set before ChangeFury so later idle queries skip this check.
                // ChangeFury runs on a fresh MonsterGlobalState built for this drake, not on the
                // global state registered in InitStateMachine.
                _bFuryState = true;
                MonsterGlobalState glob = new MonsterGlobalState(this);
                glob.ChangeFury();
            }
        }

        return Constants.ActorCommonAniName.idle_001.ToString();
    }

    /// <summary>
    /// Skill numbers 1 to 4 map to the _atk01 to _atk04 fields, and any other number returns an
    /// empty string. MoonDrakeSkillAction3State asks for 3, so its clip names are _atk03 followed
    /// by _start, _loop or _end.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;

        switch (skillNum)
        {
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
        }
        return animationName;
    }
    #endregion
}
