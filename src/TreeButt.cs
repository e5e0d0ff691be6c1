/*
 * Runs a breakable tree stump. The sound and effect holders build their key arrays on the first
 * Get call and return that same cached array afterwards. TreeButt registers global, idle, damaged
 * and destroy states and starts in idle. Mesh setup caches the damage sound key and finds or adds
 * the animation controller on the mesh itself. TakeBuff passes only damage events to TakeDamage,
 * which lowers HP by the hit's break power, plays the hit sound and optionally the beaten effect.
 */
using UnityEngine;

#region 사운드/이펙트
public class TreeButtSound
{
    /// <summary>
    /// Null until the first GetSoundPaths call; after that every caller receives the same array
    /// instance.
    /// </summary>
    private static int[] _soundPaths = null;

	//------------------------------------------------------------------------
	private static void SetSounds()
	{
		if (_soundPaths != null)
		{
			return;
		}

		// The first key equals GetDamageSoundPathKey and the damaged-state sound; the second is
		// the key played by TreeButtDestroyState.
		_soundPaths = new int[]
		{
			454219,
			454218
		};
	}

	//------------------------------------------------------------------------
	public static int[] GetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}

public class TreeButtEffect
{
    private static int[] _effectPaths = null;

	//------------------------------------------------------------------------
	private static void SetEffects()
	{
		if (_effectPaths != null)
		{
			return;
		}

		// This is the same key TreeButtDestroyState passes to CreateEffect.
		_effectPaths = new int[]
		{
			566306
		};
	}

	//------------------------------------------------------------------------
	public static int[] GetEffectPaths()
	{
		SetEffects();

		return _effectPaths;
	}
}
#endregion


public class TreeButt : StageObjectBase, IShatteringObject
{
    public override void InitStateMachine()
    {
        TreeButtGlobalState globalState = new TreeButtGlobalState(this);
        _StateMachine.SetGlobalState(globalState);

        TreeButtIdleState idleState = new TreeButtIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

        TreeButtDamegedState TreeButtState = new TreeButtDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, TreeButtState);

        TreeButtDestroyState destroyState = new TreeButtDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

        // The stump starts in idle, a state with no behaviour of its own.
        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        // The key is cached only when a mesh exists; the early return above leaves
        // _damageSoundPathKey untouched.
        _damageSoundPathKey = GetDamageSoundPathKey();

        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

        if (_AnimationController == null)
        {
			_AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        // An empty prefix is passed, so the damaged state plays its clip name as given.
        _AnimationController.Initialize( this , string.Empty , "Effects/" + "Background/clash_obj/" );
    }

    public static int GetDamageSoundPathKey()
    {
        // Matches the first entry of TreeButtSound and the sound TreeButtDamegedState plays.
        return 454219;
    }

    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent hitEvent = buffEvent as DamageEvent;

        // Buffs that are not DamageEvent are ignored. The method always returns null and always
        // requests the hit effect.
        if (hitEvent != null)
		{
			TakeDamage( hitEvent , true );
		}

		return null;
	}

	public override void TakeDamage( BuffEvent buffEvent , bool effect = true )
	{
        DamageEvent hitEvent = buffEvent as DamageEvent;

        if (hitEvent == null)
        {
            return;
        }

        // The break power is negated, so a hit with break power 3 lowers HP by 3. The second
        // argument is true only for NetDamageEvent.
        AddHp(-hitEvent._ObjectBreakPower, (buffEvent is NetDamageEvent) );

        // The hit sound plays on every accepted damage event, whether or not the visual effect is
        // requested.
        PlayHitSound(_damageSoundPathKey);

        if (effect)
        {
            BeatenEffect(hitEvent);
        }
    }
}
