/*
 * Sets up the magma puddle trap: its buff list comes from the data table row for its object code,
 * its mesh object is hidden, and the CommonAttack state that matches the party-play flag is
 * entered immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagmaPuddle_Region006 : TrapBase
{
    public List<BuffEvent> _BuffEvents { get; protected set; }

    public override void SetObjectCode(int code)
    {
        base.SetObjectCode(code);

        // Needed before the state is entered, since the single-player play state reads _BuffEvents
        // in Enter.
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
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new MagmaPuddlePlayState(this));
        }
        else
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaMagmaPuddlePlayState(this));

        }

        ChangeState(Constants.ObjectState.CommonAttack);
    }

    public override void Destroy()
    {
        // Stops all sounds on the audio controller, which includes the loop started by the
        // party-play state.
        if (_ObjectAudioController != null)
        {
            _ObjectAudioController.StopSoundAll();
        }
    }
}
