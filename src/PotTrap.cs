/*
 * Runs a breakable pot trap with two parallel state sets: PotTrap states for solo play and
 * ObdeniaPotTrap states, plus ReadyOrder, for party play. Both sets start in CommonIdle. Buff
 * events reach the global state, which applies each buff to the owner. A damage buff then sends
 * the pot to CommonDie if the owner is dead, otherwise to CommonDamaged. Damaged plays a clash
 * animation once and returns to Idle. Destroy hides the pot, plays sounds and effects, registers
 * the death, distributes the pot's own buffs and destroys the object after its effect finishes.
 * PotTrapSound and PotTrapEffect list the sound and effect ids those states use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObdeniaPotTrapBaseState : State<object>
{
	#region Variables
	protected PotTrap _owner = null;
	#endregion

	public ObdeniaPotTrapBaseState(ObjectBase owner) { _owner = owner as PotTrap; }

	/// <summary>
	/// Same rule as the spring trap: false only for a net-master client on an unfinished stage with
	/// a non-null owner.
	/// </summary>
	public bool IsPlayByOrder()
	{
		if (_owner != null && !_owner.IsStageComplete() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			return false;

		return true;
	}
}

public class ObdeniaPotTrapGlobalState : ObdeniaPotTrapBaseState
{

	#region Constructors
	public ObdeniaPotTrapGlobalState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void Update()
	{
		// Forces CommonEnd once the stage completes, entering it only when it is not already
		// current.
		if (_owner.IsStageComplete())
		{
			if (_owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
				_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
		}
	}

	public override bool OnMessage(object sender, BaseEvent evt)
	{
		// Messages are rejected once the pot is in CommonEnd.
		if (_owner._StateMachine._CurrentKey == Constants.ObjectState.CommonEnd)
			return false;

		bool ret = false;

		switch (evt._commonEventType)
		{
			#region BuffEvent

			case CommonEventType.BuffEvent:
				{
					BuffEvent buffEvent = evt as BuffEvent;

					TakeBuff(buffEvent);

					// True for any BuffEvent, even one TakeBuff ignored because it was null or the
					// pot was already dying.
					ret = true;
				}
				break;

			#endregion
		}

		return ret;
	}

	/// <summary>
	/// Applies the buff first, then decides the state; non-damage buffs are applied without a state
	/// change.
	/// </summary>
	private void TakeBuff(BuffEvent buffEvent)
	{
		if (buffEvent == null)
			return;

		// 이미 사망한 경우
		if (_owner._StateMachine._CurrentKey == Constants.ObjectState.CommonDie)
			return;

		_owner.TakeBuff(buffEvent);

		if (Buff.IsDamageBuff(buffEvent._BuffCode) == true)
		{
			// _IsDie is read after TakeBuff, so the damage just applied is what can kill the pot.
			if (_owner._IsDie == true)
			{
				_owner.ChangeState(Constants.ObjectState.CommonDie, true);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.CommonDamaged, true);
			}
		}
	}
	#endregion
}

/// <summary>
/// Has no behaviour of its own; the pot waits here until a damage buff arrives through the global
/// state.
/// </summary>
public class ObdeniaPotTrapIdleState : ObdeniaPotTrapBaseState
{
	#region Constructors
	public ObdeniaPotTrapIdleState(ObjectBase owner) : base(owner) { }
	#endregion

}

public class ObdeniaPotTrapDamagedState : ObdeniaPotTrapBaseState
{
	#region Constructors
	public ObdeniaPotTrapDamagedState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void Enter()
	{
		// Played once; Update polls _IsPlaying and returns to Idle when the clip ends.
		_owner._AnimationController.Play("clash_obj_ani", WrapMode.Once, false);
	}

	public override void Update()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.CommonIdle, true);
		}
	}

	/// <summary>
	/// The empty override means base Leave does not run for this state.
	/// </summary>
	public override void Leave()
	{
	}
	#endregion
}

public class ObdeniaPotTrapDestroyState : ObdeniaPotTrapBaseState
{
	#region Variables
	/// <summary>
	/// Effect parented to the pot; Update waits for its particles to end before destroying the pot.
	/// </summary>
	protected SimpleEffect _destroyEffect = null;
	#endregion

	#region Constructors
	public ObdeniaPotTrapDestroyState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void Enter()
	{
		// Parts are hidden at once, while the GameObject itself lives on until Update destroys it.
		_owner._PartsController.SetVisible(false);

		_owner._ObjectAudioController.PlaySound(454407);
		_owner._ObjectAudioController.PlaySound(454217);

		_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(563100, "AssetBundleCacheAutoDelete", _owner.transform);
		SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(563101, "AssetBundleCacheAutoDelete", _owner.transform.position, null, null);

		// Registered as dead before the buffs go out; Update later calls RemoveDieObject.
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);

		// Send Buffs
		List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_owner._BuffEvents);
		_owner.SetSendBuffEvents(sendBuffs);

		// Targets are discarded here, so party play sends no Trap mission message.
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs);
    }

	public override void Update()
    {
        // If the effect could not be created, the pot is removed on the first Update.
        if ( _destroyEffect == null )
        {
	        SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
	        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
        else if(! _destroyEffect._ParticleController.IsAlive)
        {
	        SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
	        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
    }
	#endregion
}

/// <summary>
/// Has no behaviour; while it is current, the global state's OnMessage returns false.
/// </summary>
public class ObdeniaPotTrapEndGameState : ObdeniaPotTrapBaseState
{
	#region Constructors
	public ObdeniaPotTrapEndGameState(ObjectBase owner) : base(owner) { }
	#endregion

}

public class ObdeniaPotTrapReadyOrderState : ObdeniaPotTrapBaseState
{
	#region Constructors
	public ObdeniaPotTrapReadyOrderState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void Enter()
	{
		_owner._AnimationController.Play("idle", WrapMode.Loop, false);
	}

	public override void Update()
	{
		// Leaves for CommonIdle once this client becomes net master on an unfinished stage.
		if (IsPlayByOrder() == false)
		{
			_owner.ChangeState(Constants.ObjectState.CommonIdle, true);
		}
	}
	#endregion
}



public class PotTrapSound
{
    private static int[] _soundPaths = null;

    static private void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]{ 
                454407, 
                454217
            };
        }
    }

    /// <summary>
    /// Returns a new array on each call, holding the two sound ids the destroy states play.
    /// </summary>
    static public int[] GetSoundPaths()
    {
        return new int[]{ 454407, 454217 };
    }
}

public class PotTrapEffect
{
    private static int[] _effectPaths = null;

    static private void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[]{	
                563100,
                563101
            };
        }
    }

    /// <summary>
    /// Lists the two effect ids created by the destroy states; the cached array is shared by every
    /// caller.
    /// </summary>
    static public int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}

public class PotTrap : TrapBase, IShatteringObject
{
    #region Properties
    public List<BuffEvent> _BuffEvents  { get; protected set; }
    #endregion

    protected override void Awake()
    {
        base.Awake();

        _IsDetect = true;
    }

    #region Main Methods
    public override void InitMeshObjectComponent()
    {
        // A pot facing -Z is turned to face +Z; any other facing is left as it is.
        if (transform.forward == -Vector3.forward)
            transform.forward = Vector3.forward;

        // The animation controller sits on the pot_trap child of the mesh; an existing one is
        // reused, otherwise one is added.
        Transform meshRootTransform = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "pot_trap");
        _AnimationController = meshRootTransform.GetComponent<StageObjectAniController>();
        if (_AnimationController == null)
            _AnimationController = meshRootTransform.gameObject.AddComponent<StageObjectAniController>();
        _AnimationController.Initialize(this, string.Empty, "Effects/" + "Background/clash_obj/");
    }

    public override void SetObjectCode(int code)
    {
        base.SetObjectCode(code);
        // Buffs the pot sends when destroyed, taken from the skill in trap_skill1_code.
        _BuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);
    }

	public override void InitStateMachine()
	{
		// Only the party branch registers CommonReadyOrder.
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			_StateMachine.SetGlobalState(new PotTrapGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new PotTrapIdleState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonDamaged, new PotTrapDamagedState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonDie, new PotTrapDestroyState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new PotTrapEndGameState(this));
		}
		else
		{
			_StateMachine.SetGlobalState(new ObdeniaPotTrapGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new ObdeniaPotTrapIdleState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonDamaged, new ObdeniaPotTrapDamagedState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonDie, new ObdeniaPotTrapDestroyState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new ObdeniaPotTrapEndGameState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new ObdeniaPotTrapReadyOrderState(this));
		}

		ChangeState(Constants.ObjectState.CommonIdle, true);
	}
    #endregion
}

public class PotTrapBaseState : State<object>
{
    #region Variables
    protected PotTrap _owner = null;
    #endregion

    public PotTrapBaseState(ObjectBase owner) { _owner = owner as PotTrap; }
}

public class PotTrapGlobalState : PotTrapBaseState
{

    #region Constructors
    public PotTrapGlobalState(ObjectBase owner) : base(owner) { }
    #endregion

    #region SubClass Methods
  
    public override void Update()
    {
        if (_owner.IsStageComplete())
        {
            if (_owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
                _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
        }
    }

    /// <summary>
    /// Same rules as ObdeniaPotTrapGlobalState.OnMessage: nothing is handled in CommonEnd, and only
    /// BuffEvent returns true.
    /// </summary>
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        if (_owner._StateMachine._CurrentKey == Constants.ObjectState.CommonEnd)
            return false;

        bool ret = false;

        switch (evt._commonEventType)
        {
            #region BuffEvent

            case CommonEventType.BuffEvent:
                {
                    BuffEvent buffEvent = evt as BuffEvent;

                    TakeBuff(buffEvent);

                    ret = true;
                }
                break;

            #endregion
        }

        return ret;
    }

    /// <summary>
    /// Ignores null buffs and pots already in CommonDie, then applies the buff; a damage buff leads
    /// to Die or Damaged depending on _IsDie after applying.
    /// </summary>
    private void TakeBuff(BuffEvent buffEvent)
    {
        if (buffEvent == null)
            return;

        // 이미 사망한 경우
        if (_owner._StateMachine._CurrentKey == Constants.ObjectState.CommonDie)
            return;

        _owner.TakeBuff(buffEvent);

        if (Buff.IsDamageBuff(buffEvent._BuffCode) == true)
        {
            if (_owner._IsDie == true)
            {
                _owner.ChangeState(Constants.ObjectState.CommonDie, true);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.CommonDamaged, true);
            }
        }
    }
    #endregion
}

public class PotTrapIdleState : PotTrapBaseState
{
    #region Constructors
    public PotTrapIdleState(ObjectBase owner) : base(owner) { }
    #endregion

}

public class PotTrapDamagedState : PotTrapBaseState
{
    #region Constructors
    public PotTrapDamagedState(ObjectBase owner) : base(owner) { }
    #endregion

    #region SubClass Methods

    public override void Enter()
    {
        // Played once; the pot returns to Idle when _IsPlaying turns false.
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once, false);
    }
    public override void Update()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.CommonIdle, true);
        }
    }

    public override void Leave() 
    {
    }
    #endregion
}

public class PotTrapDestroyState : PotTrapBaseState
{
	protected SimpleEffect _destroyEffect = null;

	#region Constructors
	public PotTrapDestroyState(ObjectBase owner) : base(owner) { }
    #endregion

    #region SubClass Methods

    public override void Enter()
    {
        _owner._PartsController.SetVisible(false);

        _owner._ObjectAudioController.PlaySound(454407);
        _owner._ObjectAudioController.PlaySound(454217);

        // Effect 563100 follows the pot's transform; 563101 is placed at its current position.
        _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(563100, "AssetBundleCacheAutoDelete", _owner.transform);
        SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(563101, "AssetBundleCacheAutoDelete", _owner.transform.position);
  
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);

        // Send Buffs
        List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_owner._BuffEvents);
        _owner.SetSendBuffEvents(sendBuffs);

        List<ObjectBase> attackedObjs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs);
        // Unlike the party version, this checks the targets and reports a Trap mission when the
        // hero is hit in a field scene.
        if (attackedObjs != null && 0 < attackedObjs.Count)
        {
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
                    && attackedObjs.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
            {
                SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
            }
        }
    }
	public override void Update()
	{
        // Same teardown as the party destroy state: unregister, then destroy once the effect is
        // missing or finished.
        if (_destroyEffect == null)
        {
	        SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
	        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
        else if (!_destroyEffect._ParticleController.IsAlive)
        {
	        SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
	        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
	}
    #endregion
}

public class PotTrapEndGameState : PotTrapBaseState
{
    #region Constructors
    public PotTrapEndGameState(ObjectBase owner) : base(owner) { }
    #endregion
}
