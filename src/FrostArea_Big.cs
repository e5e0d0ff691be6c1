/*
 * Defines the large frost area trap object and its static sound and effect id tables.
 * SetObjectCode loads the trap's buffs from the data table column "trap_skill1_code", and
 * FrostArea_Big_State reads them on entry. The mesh is hidden, so the trap is shown only by
 * particles created on the owner's transform. Destroy plays the end particle and passes
 * DestroySelf as its callback, which destroys the game object.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrostArea_Big_Sound
{
    /// <summary>
    /// Built on the first call to GetSoundPaths, and the same array is returned afterwards.
    /// </summary>
    static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                454409,		//덫_교차강타
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
public class FrostArea_Big_Effect
{
    static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths == null)
        {
            // These are the same ids that StartEffect, LoopEffect and EndEffect pass to
            // CreateParticle.
            _effectPaths = new int[]
            {
                1000263,    //Objects/Effect/SideQuest_Effect/prefabs/FrostArea_Big_start
                1000264,    //Objects/Effect/SideQuest_Effect/prefabs/FrostArea_Big_Loop
                1000265,   //Objects/Effect/SideQuest_Effect/prefabs/FrostArea_Big_end
            };
        }
    }
    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}

public class FrostArea_Big : TrapBase
{
    protected SimpleParticle _startParticle;
    protected SimpleParticle _loopParticle;
    protected SimpleParticle _endParticle;

    public List<BuffEvent> _BuffEvents { get; protected set; }

    public override void SetObjectCode(int code)
    {
        base.SetObjectCode(code);

        // The data table value is cast to int and used as the buff group code.
        _BuffEvents = GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);
    }
        
    public override void InitMeshObjectComponent()
    {
        // Hides the mesh when one exists; no other mesh setup is done.
        if (_PartsController != null 
            && _PartsController._MeshObject != null)
        {
            _PartsController._MeshObject.SetActive(false);
        }
    }
    
    public override void InitStateMachine()
    {
        if (!StageManager.Instance._IsPartyPlay)
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new FrostArea_Big_State(this));
        }
        else
        {
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new FrostArea_Big_State(this));
        }

        // The single CommonAttack state is entered right after registration.
        ChangeState(Constants.ObjectState.CommonAttack);
    }
    
    public override void Destroy()
    {
        // Destruction is deferred: EndEffect passes DestroySelf as the callback argument of the
        // end particle.
        EndEffect();

        if(_ObjectAudioController != null)
        {
            _ObjectAudioController.StopSoundAll();
        }
    }
    
    void DestroySelf()
    {
        Destroy(gameObject);
    }

    public void StartEffect()
    {
        _startParticle = ParticleManager.Instance.CreateParticle(1000263, "AssetBundleCacheAutoDelete", transform, null);
        // The start and end particles are passed to RemoveParticle right after creation, while the
        // loop particle is kept and later passed to DeleteParticle.
        ParticleManager.Instance.RemoveParticle(_startParticle.GetHashCode());
    }

    public void LoopEffect()
    {
        _loopParticle = ParticleManager.Instance.CreateParticle(1000264, "AssetBundleCacheAutoDelete", transform, null);
    }
    
    public void EndEffect()
    {
        _endParticle = ParticleManager.Instance.CreateParticle(1000265, "AssetBundleCacheAutoDelete", transform, DestroySelf);
        ParticleManager.Instance.RemoveParticle(_endParticle.GetHashCode());

        // Relies on LoopEffect having run first, since _loopParticle is read here.
        ParticleManager.Instance.DeleteParticle(_loopParticle.GetHashCode());
    }
}
