/*
 * Holds the treant's sound and effect key tables, the Treant monster class, and its state classes.
 * TreantSound and TreantEffect build static tables on first access, and TreantEffect keeps a
 * normal table and a boss table under the same effect names. Treant sets itself up the same way
 * ObdeniaTreant does, but it registers TreantChaseState and enters Idle when there is no
 * direction. TreantGlobalState plays sounds from animation events. TreantStartState waits for
 * combat, plays the start animation and effect, and then hands control to ReadyOrder or
 * NextActionThink. TreantSkillActionState ties the "1" effect to skill 1's animation, and the
 * remaining state classes only pass the owner to their base state.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

/// <summary>
/// Sound keys kept in one static array, created on the first GetSoundPaths call.
/// </summary>
public class TreantSound
{
	private static int[] _soundPaths = null;
	private static void SetSounds()
	{
		// The null check makes the array get built once; later calls reuse it.
		if(_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				452708,
				452707,
				452700,
				452702,
				452701,
				452704,
				452703,
				452705,
				455404
			};
		}	
	}
	
	/// <summary>
	/// Returns the shared static array itself, so a caller that writes into it changes what every
	/// later caller sees.
	/// </summary>
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
	

/// <summary>
/// Normal and boss effect key tables, each filled on the first request for its own variant.
/// </summary>
public class TreantEffect
{
	#region member variables
	protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss = null;
	#endregion
	
	
	#region functions
	private static void SetEffects(bool isBoss)
	{
		// The boss branch returns early, so a boss request never builds the normal table, and the
		// reverse holds too.
		if(isBoss)
		{
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("start", 562106);
				_effectPathKeysBoss.Add("1", 562100);
				_effectPathKeysBoss.Add("2_start", 562103);
				_effectPathKeysBoss.Add("2_loop", 562102);
				_effectPathKeysBoss.Add("2_end", 562101);
				_effectPathKeysBoss.Add("2_area", 562104);
				_effectPathKeysBoss.Add("2_state", 562105);
				_effectPathKeysBoss.Add("3", 562107);
				_effectPathKeysBoss.Add("3_rock", 562109);
				_effectPathKeysBoss.Add("3_hit", 562108);
				// After the fixed entries, the eye-effect key is added through MonsterRootBase
				// with the value 3029.
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3029);

			}
			return;
		}

		if(_effectPathKeys == null)
		{
			_effectPathKeys = new Dictionary<string, int>();
			_effectPathKeys.Add("start", 562006);
			_effectPathKeys.Add("1", 562000);
			_effectPathKeys.Add("2_start", 562003);
			_effectPathKeys.Add("2_loop", 562002);
			_effectPathKeys.Add("2_end", 562001);
			_effectPathKeys.Add("2_area", 562004);
			_effectPathKeys.Add("2_state", 562005);
			_effectPathKeys.Add("3", 562007);
			_effectPathKeys.Add("3_rock", 562009);
			_effectPathKeys.Add("3_hit", 562008);
			MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3029);
		}
	}
	
	
	/// <summary>
	/// SetEffects runs first, so the chosen table is non-null before its values are copied out as
	/// an array.
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);

		if(isBoss)
		{
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		}
		
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}
	
	
	/// <summary>
	/// Returns the matching entry from the chosen table, or 0 when the name is absent. For example,
	/// "2_loop" with boss false returns the normal table's entry, while "4" returns 0. Callers
	/// treat 0 as "not found".
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		if(boss)
		{
			return (_effectPathKeysBoss.ContainsKey(effectName))? _effectPathKeysBoss[effectName]: 0;
		}
		
		return (_effectPathKeys.ContainsKey(effectName))? _effectPathKeys[effectName]: 0;
	}
	#endregion
}

public class Treant : MonsterRootBase
{
	#region override or virtual
    public Treant() : base()
	{
	}
	
	/// <summary>
	/// Tries the treant table picked by bit 10 of _ExistType first and uses the base key when the
	/// lookup gives 0.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int effectPathKey = TreantEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		return (0 < effectPathKey)? effectPathKey: base.GetEffectPathKey(effectName);
	}
	
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Set after base.InitNavMeshAgent so this radius replaces the base one.
		_NavAgentController.radius = GameUtil.GetRadius(0.012499999f, this);
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height follows scale, e.g. _Scale 1.5 gives 0.03975.
		_Height = 0.0265f * _Scale;
	}
	
	public static int GetDamageSoundPathKey()
	{
		return 455404;
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// With no mesh object, no shadow or animation controller is set up here.
		if(_PartsController._MeshObject == null)
		{
			return;
		}

        // set shadow
        _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 2.6f, 0f, Constants.ShadowType.Default);

		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// Reuses an existing controller on the mesh and adds one only if missing.
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, "treant_", "Characters/" + "Monster/treant/Animation/");
	}
	
	public override void InitStateMachine()
	{
        // The global state receives messages the current state does not handle; see
        // TreantGlobalState.
        _StateMachine.SetGlobalState(new TreantGlobalState(this));
		TreantStartState startState = new TreantStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        // add state to the list
        TreantIdleState idleState = new TreantIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        TreantPatrolState patrolState = new TreantPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        TreantPrepareCombatState prepareCombatState = new TreantPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		
		// This class uses TreantChaseState and MonsterDetourChaseState for chasing and registers
		// no ReadyOrder state here.
		TreantChaseState chaseState = new TreantChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        TreantMoveToPositionState moveToPosState = new TreantMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosState);

		// Skill states exist only for valid codes, each given its skill info and the buffs from
		// the same table value.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			TreantSkillActionState skillActionState = new TreantSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			TreantSkillAction2State skillAction2State = new TreantSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			TreantSkillAction3State skillAction3State = new TreantSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		TreantAttackDelayState attackDelayState = new TreantAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        
		TreantDamagedState damagedState = new TreantDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        TreantKnockBackState knockBackState = new TreantKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

		TreantStunState stunState = new TreantStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		TreantReturnToSpawnPosState returnToSpawnState = new TreantReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnState);

		TreantDieState dieState = new TreantDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        TreantNextActionThinkState nextActionThinkState = new TreantNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		
		MonsterMagnetState monsterMagnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, monsterMagnetState);
		
		MonsterStoneState monsterStoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, monsterStoneState);
		
		MonsterFrozenState monsterFrozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, monsterFrozenState);
		
		MonsterFearState monsterFearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, monsterFearState);
		
		MonsterSleepState monsterSleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, monsterSleepState);

		MonsterArmorBreaked mosterArmorBreaked = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, mosterArmorBreaked);

        // Every state is registered before this switch. With no direction the actor goes straight
        // to Idle instead of the start sequence.
        if (IsNoDirection())
		{
			ChangeState(Constants.ObjectState.ActorIdle, true);
		}
		else
		{
			ChangeState(Constants.ObjectState.ActorStart, true);
		}
    }

	protected override float GetHpbarRatio()		{			return 0.7f;		}
	
    /// <summary>
    /// Slots 1 to 3 map to _atk01 to _atk03; anything else gives an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animName = string.Empty;
        switch (skillNum)
        {
            case 1:
                animName = _atk01;
                break;
            case 2:
                animName = _atk02; 
                break;
            case 3:
                animName = _atk03;
                break;
        }
        return animName;
    }
    #endregion
}

public class TreantGlobalState : MonsterGlobalState
{
	#region functions
	public TreantGlobalState(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	#region override or virtual
	/// <summary>
	/// Handles only PlaySound animation events, by passing the event to the owner's audio
	/// controller. Every other event, including other animation events, goes to the base handler.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isHandle = false;
		CommonEventType commonEventType = evt._commonEventType;

		// ----------------------------------------
		// animation event
		// ----------------------------------------
		if(commonEventType == CommonEventType.AnimationEvent)
		{
			// The event is cast only after its common type says it is an animation event.
			AnimationEvent aniEvent = evt as AnimationEvent;
			AnimationEventType aniEventType = aniEvent._AniEventType;
			
			// ----------------------------------------
			// sound
			// ----------------------------------------
			if(aniEventType == AnimationEventType.PlaySound)
			{
				_owner._ObjectAudioController.PlaySound(aniEvent);
				isHandle = true;
			}
		}

		return (isHandle) ? true : base.OnMessage(senderObj, evt);
	}	
	#endregion
	#endregion
}
	
/// <summary>
/// Two-phase start: Ready waits for combat, then Play waits for the start animation to finish.
/// </summary>
public class TreantStartState : BaseMonsterState
{
	#region member variables
	protected State _state;
	protected SimpleEffect _startEffect = null;
	#endregion
	
	
	#region functions
	public TreantStartState(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	#region override or virtual
	/// <summary>
	/// Ignoring movement debuffs and setting avoidance priority 0 last for the whole state; Leave
	/// undoes both.
	/// </summary>
	public override void Enter()
	{
		_state = State.Ready;
		_owner._AnimationController.Play("start_idle_001", WrapMode.Loop);
		_owner.IgnoreMovingDebuff(true);
		_owner._NavAgentController.avoidancePriority = 0;
	}


	public override void Update()
	{	
		switch(_state)
		{
		case State.Ready:
			UpdateReady();
			break;

        case State.Play:
            UpdatePlay();
            break;
        default:
            break;
		}
	}

	protected void UpdateReady()
	{
		// Nothing happens until the owner can fight, so the looping idle keeps playing.
		if (_owner._IsAbleCombat == true)
		{
            // The highest-ranked threat becomes the target when one exists; otherwise the current
            // target is left as is.
            if (_owner._ThreatLevelList.GetTargetByRank(0) != null)
            {
                _owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
            }
            _owner.StartCombat(true);

			_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
            // The start effect is parented to the owner's transform, and the handle is kept so
            // Leave can delete it.
            _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform);
            _state = State.Play;
		}
	}
	
    protected void UpdatePlay()
    {
        // Control moves on only after the one-shot start animation stops. The next state depends
        // on whether this client is the monster order master: NextActionThink if it is, ReadyOrder
        // if not.
        if (_owner._AnimationController._IsPlaying == false)
		{
			if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false)
			{
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			}
		}
    }
	
	public override void Leave()
	{
		base.Leave();

        if (_startEffect != null)
        {
            // The effect is deleted by its hash code and the field is cleared, so a second Leave
            // does not delete it again.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }
		_owner.IgnoreMovingDebuff(false);
		// Restores the priority the owner reports, replacing the 0 set in Enter.
		_owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}
	#endregion
	#endregion

	public enum State
	{
		Ready,
		Play,
	}
}

/// <summary>
/// Three-phase start: Ready, Play and Wait. Ready can also be triggered by _DirectionTrigger, so
/// the start animation can play before combat is possible. This state does not start combat or
/// spawn a start effect.
/// </summary>
public class TreantEliteStartState : BaseMonsterState
{
	#region member variables
	protected State _state;
	#endregion

	#region functions
	public TreantEliteStartState(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	#region override or virtual
	public override void Enter()
	{
		_state = State.Ready;
		_owner._AnimationController.Play("start_idle_001", WrapMode.Loop);
		_owner.IgnoreMovingDebuff(true);
	}


	public override void Update()
	{	
		switch(_state)
		{
			case State.Ready:
				UpdateReady();
				break;
	
	        case State.Play:
	            UpdatePlay();
	            break;
	
			case State.Wait:
				UpdateWait();
				break;
		}
	}

	protected void UpdateReady()
	{
		if(_owner._IsAbleCombat == true || _owner._DirectionTrigger ==true)
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
			_state = State.Play;
		}
	}
	
    protected void UpdatePlay()
    {
        if (_owner._AnimationController._IsPlaying == false)
		{
			// Movement debuffs apply again as soon as the start animation ends, before the state
			// is left.
			_owner.IgnoreMovingDebuff(false);
			_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop);
			_state = State.Wait;
		}
    }
	
	/// <summary>
	/// Waits in looping idle until the owner can fight.
	/// </summary>
	protected void UpdateWait()
	{
		if (_owner._IsAbleCombat == true)
		{
			// Goes to ReadyOrder only when this client is neither the monster order master nor the
			// party net master; if either is true it goes to NextActionThink.
			if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
			{
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			}
		}
	}
	
	
	/// <summary>
	/// A StartAni animation event turns the shadow on; other events go to the base handler.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isHandle = false;
		CommonEventType commonEventType = evt._commonEventType;
		
		if(commonEventType == CommonEventType.AnimationEvent)
		{
			AnimationEvent aniEvent = evt as AnimationEvent;
			AnimationEventType aniEventType = aniEvent._AniEventType;
			
			if(aniEventType == AnimationEventType.StartAni)
			{
				_owner._Shadow.SetActive(true);
				isHandle = true;
			}
		}

		return (isHandle) ? true : base.OnMessage(senderObj, evt);
	}
	
	/// <summary>
	/// Clears the debuff ignore again, because the state may be left before Play ends.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		_owner.IgnoreMovingDebuff(false);
	}
	#endregion
	#endregion

	public enum State
	{
		Ready,
		Play,
		Wait,
	}
}


/// <summary>
/// Uses MonsterIdleState's behaviour unchanged; the wrappers below do the same for their own bases.
/// </summary>
public class TreantIdleState : MonsterIdleState
{
	#region functions
	public TreantIdleState(MonsterRootBase owner) : base(owner)
	{
		
	}
	#endregion
}


public class TreantPatrolState : MonsterPatrolState
{
    #region functions
    public TreantPatrolState(MonsterRootBase owner)
        : base(owner)
    {

    }
    #endregion
}

public class TreantPrepareCombatState : MonsterPrepareCombatState
{
    #region functions
    public TreantPrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {

    }
    #endregion
}

public class TreantMoveToPositionState : MonsterMoveToPositionState
{
    #region functions
    public TreantMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {

    }
    #endregion
}

/// <summary>
/// Registered by Treant for the chase slot, while ObdeniaTreant uses its own chase state there.
/// </summary>
public class TreantChaseState : MonsterChaseState
{
	#region functions
	public TreantChaseState(MonsterRootBase owner) : base(owner)
	{
		
	}
	#endregion
}
	
public class TreantNextActionThinkState : MonsterNextActionThinkState
{
	#region functions
	public TreantNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
		
	}	
	#endregion
}

/// <summary>
/// Skill slot 1: plays the owner's skill-1 animation and spawns the "1" effect when that animation
/// starts.
/// </summary>
public class TreantSkillActionState : MonsterSkillStateBase
{
	#region member variables
	protected SimpleEffect _effect = null;
	#endregion
	
	
	#region functions
	public TreantSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}
	
	// override
	#region override or virtual
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		// The effect is created only when the animation starts, and its handle is kept so Leave
		// can delete it.
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void Leave()
	{
		base.Leave();
        // Deletes the effect if it was created, whether or not the skill finished.
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }
	#endregion
	#endregion
}
