/*
 * Poison pit trap that builds its buff list from its first trap skill when the object code is set,
 * and hides its mesh object. It picks the solo or party play state from _IsPartyPlay, enters it at
 * once, and enters it again after field loading finishes.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Poison pit.
/// </summary>
public class PoisonPit : TrapBase
{
#region variables

	protected Constants.ObjectState _reserveState = Constants.ObjectState.None;

#endregion variables

#region Property

	public List<BuffEvent> _BuffEvents { get; protected set; }

#endregion Property

#region Constructor

	public PoisonPit()
	{
	}

#endregion Constructor

#region Override


	public override void SetObjectCode(int code)
	{
		base.SetObjectCode(code);

		var skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code");
		// Play states clone this list for every hit.
		_BuffEvents = GameUtil.GetBuffs(skillCode, this);
	}

	public override void InitMeshObjectComponent()
	{
		if (_PartsController != null && _PartsController._MeshObject != null)
			_PartsController._MeshObject.SetActive(false);
	}

	public override void InitStateMachine()
	{
        if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new PoisonPitPlayState(this));
        }
        else
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaPoisonPitPlayState(this));
        }

		ChangeState(Constants.ObjectState.CommonAttack);
		// Reserved so Update repeats the state change once field loading completes.
		_reserveState = Constants.ObjectState.CommonAttack;
	}

	protected override void Update()
	{
		base.Update();
		// Runs once: after the re-entry the reservation is cleared.
		if (_reserveState != Constants.ObjectState.None &&
			SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete)
		{
			ChangeState(_reserveState);
			_reserveState = Constants.ObjectState.None;
		}
	}
#endregion // Override

}
