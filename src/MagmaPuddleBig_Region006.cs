/*
 * Sets up the big magma puddle trap: its buff list is read from the data table for its object
 * code, its mesh object is hidden, and one CommonAttack state, chosen by the party-play flag, is
 * entered at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagmaPuddleBig_Region006 : TrapBase
{
    public List<BuffEvent> _BuffEvents { get; protected set; }

    public override void SetObjectCode(int code)
    {
        base.SetObjectCode(code);

        // Must run before the state is entered, because the single-player play state reads
        // _BuffEvents in Enter.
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
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new MagmaPuddleBigPlayState(this));
        }
        else
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaMagmaPuddleBigPlayState(this));

        }

        ChangeState(Constants.ObjectState.CommonAttack);
    }

    public override void Destroy()
    {
        // Stops every sound on the audio controller, including the looping one the party-play
        // state starts.
        if (_ObjectAudioController != null)
        {
            _ObjectAudioController.StopSoundAll();
        }
    }
}
