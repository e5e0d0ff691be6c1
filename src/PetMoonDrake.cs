/*
 * Moon drake pet built on the drake pet. It supplies its own animation prefixes and effect-name
 * lookup, and it wires a start, active and end state whose behaviour comes from the drake state
 * classes. InitStateMachine loads the active skill's buffs into the active state, then enters the
 * start state.
 */
using UnityEngine;
using static OBTARIX.DataTable;
using OBTARIX;

public class PetMoonDrake : PetDrake
{
    public PetMoonDrake()
    {
    }
	
	public override int GetEffectPathKey(string effectName)
	{
		// Positive keys from the moon drake table win. A name the table lacks returns 0, and the
		// drake lookup answers instead.
		int key = PetMoonDrakeEffect.GetEffectPathKey(effectName);
		return 0 < key ? key : base.GetEffectPathKey(effectName);
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_moon_drake_";
		_folderPrefix = "Pet/MoonDrake/Animation/";
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetMoonDrakeGlobalState(this));

		PetMoonDrakeStartState startState = new PetMoonDrakeStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);

		PetMoonDrakeActiveState activeState = new PetMoonDrakeActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		// The buff list is built from this object code's active_skill_code entry in the data
		// table.
		activeState.SetActionValue(
			GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this));

		PetMoonDrakeEndState endState = new PetMoonDrakeEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);

		ChangeState(Constants.ObjectState.PetStart);
	}
}

public class PetMoonDrakeGlobalState : PetDrakeGlobalState
{
    public PetMoonDrakeGlobalState(PetBase owner) : base(owner)
    {
    }
}

public class PetMoonDrakeStartState : PetDrakeStartState
{
	public PetMoonDrakeStartState(PetBase owner) : base(owner)
	{
    }
}

public class PetMoonDrakeActiveState : PetDrakeActiveState
{
    public PetMoonDrakeActiveState(PetBase owner) : base(owner)
    {
    }
}

public class PetMoonDrakeEndState : PetDrakeEndState
{
	public PetMoonDrakeEndState(PetBase owner) : base(owner)
	{
    }
}
