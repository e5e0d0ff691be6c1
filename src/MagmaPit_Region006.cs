/*
 * Sets up a magma pit trap: its buffs come from the data table row for its object code, its mesh
 * object is hidden, and one CommonAttack state is used, picked by the party-play flag. That state
 * is entered at setup and requested once more after field loading completes, through a reserved
 * state that Update consumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagmaPit_Region006 : TrapBase
{
    /// <summary>
    /// State to switch to on the first Update after field loading completes; None means nothing is
    /// pending.
    /// </summary>
    protected Constants.ObjectState _reserveState = Constants.ObjectState.None;

    public List<BuffEvent> _BuffEvents { get; protected set; }

    public override void SetObjectCode(int code)
    {
        base.SetObjectCode(code);

        _BuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);
    }
    
    public override void InitMeshObjectComponent()
    {
        if (_PartsController != null && _PartsController._MeshObject != null)
        {
            _PartsController._MeshObject.SetActive(false);
        }
    }
    public override void InitStateMachine()
    {
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new MagmaPitPlayState(this));
        }
        else
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaMagmaPitPlayState(this));
            
        }

        ChangeState(Constants.ObjectState.CommonAttack);
        // Reserved so CommonAttack is requested again after loading; Update clears it, so this
        // happens only once.
        _reserveState = Constants.ObjectState.CommonAttack;
    }

    protected override void Update()
    {
        base.Update();

        if (_reserveState != Constants.ObjectState.None &&
            SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete)
        {
            ChangeState(_reserveState);
            _reserveState = Constants.ObjectState.None;
        }
    }
}
