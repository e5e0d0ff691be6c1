/*
 * Runs a volcano trap on TrapBase through a state machine. InitStateMachine registers the same
 * states in solo and party play, adds CommonReadyOrder only in party play, and starts at
 * CommonStart. Mesh setup adds a nav obstacle, finds or adds the animation controller and spawns
 * the "normal" smoke effect, which PreAttack, PreAfterAttack and VolcanoEndGameState delete. The
 * after-attack state waits out a cooldown from the data table, then calls AfterAttack to set
 * _IsEndAttack. The ready-order state uses that flag to choose the next state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VolcanoAfterAttackState : VolcanoBaseState
{
    /// <summary>
    /// Seconds left before AfterAttack is called; SetActionValue may preset it before Enter.
    /// </summary>
    protected float _remainTime;

    /// <summary>
    /// A value of -1 means the cooldown is not read yet; Enter loads it once per state instance and
    /// reuses it afterwards.
    /// </summary>
    protected float _attackDelay = -1.0f;

    public VolcanoAfterAttackState(ObjectBase owner)
        : base(owner)
    {

    }

    /// <summary>
    /// The args array needs at least one element. Only a boxed float sets the timer, so an int
    /// argument leaves _remainTime unchanged.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter()
    {
        // PreAfterAttack deletes the smoke effect before the idle loop starts.
        _owner.PreAfterAttack();
        _owner._AnimationController.Play("idle", WrapMode.Loop, false);

        if (_attackDelay < 0f)
        {
            // Two table lookups: the object's trap_skill1_code gives a skill code, and that
            // skill's cooltime is what ends up in skillCode. A cooltime of 5 gives _attackDelay
            // 5.0.
            int skillCode  = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _owner._ObjectCode , "trap_skill1_code" ) , "cooltime" );
            _attackDelay =   skillCode;
        }

        // A positive preset is kept, so SetActionValue(2.5f) makes this wait 2.5 seconds. Once a
        // countdown has finished, the timer is at or below zero, so the next Enter uses the full
        // delay.
        if (_remainTime <= 0f)
        {
            _remainTime = _attackDelay;
        }
    }

    public override void Update()
    {
        _remainTime -= Time.deltaTime;

        // After the timer expires, AfterAttack is called on every frame spent in this state,
        // setting the same flag again each time.
        if (_remainTime <= 0)
        {
            _owner.AfterAttack();
        }
    }
}

#region EndGameState
public class VolcanoEndGameState : VolcanoBaseState
{
    public VolcanoEndGameState(ObjectBase owner)
        : base(owner)
    {

    }

    public override void Enter()
    {
        // The idle loop plays, and the smoke is deleted if present; _SmokeEffect itself is not
        // cleared here because its setter is protected to the trap.
        _owner._AnimationController.Play("idle", WrapMode.Loop, false);

        if(_owner._SmokeEffect != null)
        {
            // EffectManager identifies the effect by its hash code, and the 0f argument is passed
            // with it.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_owner._SmokeEffect.GetHashCode(), 0f);
        }
    }
}
#endregion

public class VolcanoReadyOrderState : VolcanoBaseState
{
    public VolcanoReadyOrderState(ObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop, false);
    }

    public override void Update()
    {
        bool isCanRelease = false;

        // In party play, only the network master moves on; other clients stay in this state and
        // replay this check every frame.
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
            {
                isCanRelease = true;
            }
        }
        else
        {
            isCanRelease = true;
        }

        if (isCanRelease)
        {
            // A finished attack leads to CommonIdle, the after-attack state; otherwise the cycle
            // restarts at CommonStart.
            if (_owner._IsEndAttack)
            {
                _owner.ChangeState(Constants.ObjectState.CommonIdle);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.CommonStart);
            }
        }
    }
}

public class Volcano_Region006Sound
{
    private static int[] _soundPaths = null;

    //------------------------------------------------------------------------
    private static void SetSounds()
    {
        if (_soundPaths != null)
        {
            return;
        }

        _soundPaths = new int[]
        {
            454402,
            454403,
            457200,
            457201
        };
    }

    //------------------------------------------------------------------------
    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}

public class Volcano_Region006Effect
{
    private static int[] _effectPaths = null;

    //------------------------------------------------------------------------
    private static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        // Keys 1317 to 1321 are the ones GetEffectPathKey returns for named effects.
        _effectPaths = new int[]
        {
            563909,
            1317,
            1318,
            1319,
            1320,
            1321
        };
    }

    //------------------------------------------------------------------------
    public static int[] GetEffectPaths()
    {
        SetEffects();

        return _effectPaths;
    }
}

public class Volcano_Region006 : TrapBase
{
    /// <summary>
    /// False from Awake and set to true by AfterAttack; VolcanoReadyOrderState reads it.
    /// </summary>
    public bool _IsEndAttack { get; protected set;  }

    /// <summary>
    /// Created by MakeSmokeEffect and set to null by PreAttack and PreAfterAttack after they delete
    /// it.
    /// </summary>
    public SimpleEffect _SmokeEffect { get; protected set; }

    private static Dictionary< string , int > bsn;
    protected override void Awake()
    {
        base.Awake();

        _IsEndAttack = false;

        _SmokeEffect = null;
    }


    public override int GetEffectPathKey(string effectName)
    {
        int code = 0;
        // Matching is case-insensitive, so "Shoot" and "SHOOT" both give 1321. A code of 0 means
        // no match, and the base class resolves the name instead.
        switch (effectName.ToLower())
        {
            case "atk_ready":
                code = 1317;
                break;
            case "normal":
                code = 1318;
                break;
            case "falling":
                code = 1319;
                break;
            case "indicator":
                code = 1320;
                break;
            case "shoot":
                code = 1321;
                break;
           
        }
        
        if ( code == 0 )
        {
            return base.GetEffectPathKey(effectName);
        }
        return code;
    }

    /// <summary>
    /// Both CreateObstacle and InitMeshObjectComponent get the mesh through this virtual method, so
    /// an override changes where both attach.
    /// </summary>
    protected virtual GameObject GetMeshObject()
    {
        return _PartsController._MeshObject;

    }

    protected virtual void CreateObstacle()
    {
        // An existing obstacle is reused and then forced to these fixed values with carving off.
        NavMeshObstacle navMeshObstacle = GetMeshObject().GetComponent<NavMeshObstacle>();

        if (navMeshObstacle == null)
        {
            navMeshObstacle = GetMeshObject().AddComponent<NavMeshObstacle>();
        }

        navMeshObstacle.enabled = true;
        navMeshObstacle.radius = 0.015f;
        navMeshObstacle.height = 0.024999999f;
        navMeshObstacle.carving = false;
    }

    public override void InitMeshObjectComponent()
    {
        // The obstacle is set up before the animation controller and the smoke effect.
        CreateObstacle();

        _AnimationController = GetMeshObject().GetComponent<AnimationControllerBase>();

        if (_AnimationController == null)
        {
            _AnimationController = GetMeshObject().AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "trap_volcano_01_", "SP/effects/mon_trap/region06/");

        MakeSmokeEffect();
    }

    protected virtual void MakeSmokeEffect()
    {
        // Unless GetEffectPathKey is overridden, "normal" resolves to 1318; the effect is parented
        // to the trap's transform.
        _SmokeEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("normal"), "AssetBundleCacheAutoDelete", transform);
    }
 


    public override void InitStateMachine()
    {
        // The two branches differ only in CommonReadyOrder, which exists in party play only.
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
        {
            _StateMachine.SetGlobalState(new VolcanoGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonStart, new VolcanoStartState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new VolcanoBeforeAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new VolcanoAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new VolcanoAfterAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new VolcanoEndGameState(this));
        }
        else
        {
            _StateMachine.SetGlobalState(new VolcanoGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonStart, new VolcanoStartState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new VolcanoBeforeAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new VolcanoAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new VolcanoAfterAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new VolcanoEndGameState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new VolcanoReadyOrderState(this));
        }

        ChangeState(Constants.ObjectState.CommonStart);
    }

    #region 공습이 끝났다면..
    /// <summary>
    /// 공습이 끝났다면..
    /// </summary>
    public virtual void AfterAttack()
    {
        // VolcanoReadyOrderState reads this flag to pick CommonIdle over CommonStart.
        _IsEndAttack = true;
    }



    #endregion



    #region 공습전..

    /// <summary>
    /// 공습전 ..
    /// </summary>
    public virtual void PreAttack()
    {
        // After the delete, the field is set to null, so a second call, or PreAfterAttack, finds
        // nothing left to delete.
        if (_SmokeEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_SmokeEffect.GetHashCode(), 0f);

            _SmokeEffect = null;
        }

    }

    /// <summary>
    /// 휴식전 ..
    /// </summary>
    public virtual void PreAfterAttack()
    {
        // Same body as PreAttack; the after-attack state's Enter calls this one.
        if (_SmokeEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_SmokeEffect.GetHashCode(), 0f);

            _SmokeEffect = null;
        }

    }
    #endregion
}
