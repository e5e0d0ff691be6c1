/*
 * Defines the states for an object that, when hit, plays a crash effect, a damage animation and a
 * sound, then returns to idle. No destroy state is declared here. Each state reaches the concrete
 * InvincibleObject through a cast made once in the shared base constructor.
 */
using UnityEngine;

public class InvincibleObjectStateBase : StageObjectStateBase
{
    protected InvincibleObject _invincibleObject;

    public InvincibleObjectStateBase(StageObjectBase owner) :
        base(owner)
    {
        // The cast uses as, so this field is null when the owner is any other StageObjectBase. The
        // damaged state reads the effect key and clip name through it.
        _invincibleObject = owner as InvincibleObject;
    }
}

public class InvincibleObjectGlobalState : StageObjectGlobalStateBase
{
    public InvincibleObjectGlobalState(StageObjectBase owner) :
        base(owner)
    {
    }

    public override void Update()
    {
    }
}

public class InvincibleObjectIdleState : InvincibleObjectStateBase
{
    public InvincibleObjectIdleState(StageObjectBase owner) :
        base(owner)
    {
    }
}

public class InvincibleObjectDamegedState : InvincibleObjectStateBase
{
    protected SimpleEffect _destroyEffect;
    
    public InvincibleObjectDamegedState(StageObjectBase owner) :
        base(owner)
    {
    }

    public override void Enter()
    {
        // The effect is created only on the first entry and kept afterwards, so repeated hits
        // reuse one instance.
        if (_destroyEffect == null)
        {
			int effectId = _invincibleObject._CrashEffectFullPathKey;

			_destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				effectId,
				"AssetBundleCacheAutoDelete",
				_owner.transform);
        }

        // Playback restarts only after the previous run has finished, so a hit during a running
        // effect does not cut it short.
        if (_destroyEffect != null && _destroyEffect._ParticleController.IsAlive == false)
        {
            _destroyEffect.Play();
        }

        _owner._AnimationController.Play(_invincibleObject._damagedAniClipName, WrapMode.ClampForever, false);

		PlayObjectSound(InvincibleObject.GetDamageSoundPathKey());
	}

    public override void Update()
    {
        // Returns to idle once the animation controller reports that the damage clip is no longer
        // playing.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
        }
    }

    public override void Leave()
    {
    }
}
