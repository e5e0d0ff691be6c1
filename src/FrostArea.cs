/*
 * An area trap with a hidden mesh, whose behaviour lives in a single CommonAttack state and whose
 * visuals are three particles. SetObjectCode loads the skill buffs, InitStateMachine enters the
 * attack state at once, and StartEffect, LoopEffect and EndEffect create the start, looping and
 * end particles. Destroy plays the end particle and stops the trap's sounds; the end particle's
 * callback destroys the GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class FrostArea : TrapBase
{
    public List<BuffEvent> _BuffEvents { get; protected set; }

    protected SimpleParticle _startParticle = null;
    protected SimpleParticle _loopParticle = null;
    protected SimpleParticle _endParticle = null;

    public override void SetObjectCode(int code) {
        base.SetObjectCode(code);

        // The buffs are built from the skill named in the object's trap_skill1_code value.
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
        // Both branches register the same state, so solo and party play behave alike.
        if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            _StateMachine.AddState(ObjectState.CommonAttack, new FrostAreaState(this));
        }
        else
        {
            _StateMachine.AddState(ObjectState.CommonAttack, new FrostAreaState(this));
        }

        ChangeState(ObjectState.CommonAttack);
    }

    public override void Destroy()
    {
        EndEffect();

        if (_ObjectAudioController != null)
        {
            _ObjectAudioController.StopSoundAll();
        }
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }

    public void StartEffect()
    {
        _startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1000260, "AssetBundleCacheAutoDelete", transform);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_startParticle.GetHashCode());
    }

    public void LoopEffect()
    {
        _loopParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1000261, "AssetBundleCacheAutoDelete", transform);
    }

    public void EndEffect() 
    {
        // LoopEffect must have run first, because _loopParticle is read here; the loop particle is
        // deleted with no delay while the end particle plays.
        _endParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1000262, "AssetBundleCacheAutoDelete", transform, DestroySelf);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_endParticle.GetHashCode());
        SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_loopParticle.GetHashCode(), 0f);
    }
}
