/*
 * Runs a breakable weapon rack on the same pattern as the other shattering props. Its sound and
 * effect holders cache their key arrays on the first Get call. WeaponRack registers global, idle,
 * damaged and destroy states and starts idle. Mesh setup caches the damage sound key and finds or
 * adds the animation controller on the mesh itself. TakeBuff sends only damage events to
 * TakeDamage, which lowers HP by break power, plays the hit sound and optionally the beaten
 * effect.
 */
using UnityEngine;

#region 사운드/이펙트
public class WeaponRackSound
{
    /// <summary>
    /// Null until the first GetSoundPaths call; every caller then shares the same array instance.
    /// </summary>
    private static int[] _soundPaths = null;

	//------------------------------------------------------------------------
	private static void SetSounds()
	{
		if (_soundPaths != null)
		{
			return;
		}

		// The first key is the damage sound (GetDamageSoundPathKey and the damaged state); the
		// second is played by WeaponRackDestroyState.
		_soundPaths = new int[]
		{
			454212,
			454211
		};
	}

	//------------------------------------------------------------------------
	public static int[] GetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}

public class WeaponRackEffect
{
    private static int[] _effectPaths = null;

	//------------------------------------------------------------------------
	private static void SetEffects()
	{
		if (_effectPaths != null)
		{
			return;
		}

		// This is the same key WeaponRackDestroyState creates its effect with.
		_effectPaths = new int[]
		{
			566307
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


public class WeaponRack : StageObjectBase, IShatteringObject
{
    public override void InitStateMachine()
	{
        WeaponRackGlobalState globalState = new WeaponRackGlobalState(this);
        _StateMachine.SetGlobalState(globalState);

        WeaponRackIdleState idleState = new WeaponRackIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

        WeaponRackDamegedState weaponRackState = new WeaponRackDamegedState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, weaponRackState);

        WeaponRackDestroyState destroyState = new WeaponRackDestroyState(this);
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

        // The rack starts idle; the idle state adds no behaviour.
        ChangeState(Constants.ObjectState.StageObjectIdle);
    }

    public override void InitMeshObjectComponent()
    {
		if( _PartsController._MeshObject == null )
		{
            return;
        }

        // This is skipped, along with the controller setup, when the mesh is null.
        _damageSoundPathKey = GetDamageSoundPathKey();

		_AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

		if( _AnimationController == null )
        {
			_AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        // An empty prefix lets the damaged state play "clash_obj_ani" by its plain name.
        _AnimationController.Initialize( this , string.Empty, "Effects/" + "Background/clash_obj/" );
    }

    public static int GetDamageSoundPathKey()
	{
        return 454212;
    }
    
    public override Buff TakeBuff(BuffEvent buffEvent)
    {
		DamageEvent hitEvent = buffEvent as DamageEvent;

        // Non-damage buffs are ignored, and no Buff is ever returned.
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

        // A hit with break power 4 lowers HP by 4. The flag passed with it is true only for
        // NetDamageEvent.
        AddHp(-hitEvent._ObjectBreakPower, (buffEvent is NetDamageEvent) );

        // The hit sound plays even when effect is false.
        PlayHitSound(_damageSoundPathKey);

		if( effect )
		{
            BeatenEffect(hitEvent);
		}
	}

}
