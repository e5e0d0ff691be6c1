/*
 * Damage over time: Apply derives a tick count from the total and tick times, and ManualUpdate
 * deals _dotDamage each tick until the count runs out or the receiver dies. PoisonBuff and
 * BleedingBuff add nothing.
 */
using UnityEngine;
using EventType = Constants.EventType;
using ApraxicStateReplace = Constants.ApraxicStateReplace;

public class DotDamageBuff : Buff
{
	protected float		_tickTime;
	protected int		_count;
	protected DamageEvent	_dotDamage;
	protected int		_level  = 1;

	public DotDamageBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}
	
	protected void ChangeDamage()
	{
		// Only Damage-type events rebuild _dotDamage; other types keep whatever it held before.
		if ( _buffEvent._BuffEventType == BuffEventType.Damage )
		{
			_dotDamage = new DamageEvent();
			_dotDamage.SetData( _buffEvent );
			_dotDamage._BuffCode = 330120003;
		}
	}

	public override void Apply ()
	{
		base.Apply ();
		ChangeDamage();

		if( IsDie() )
		{
			_IsFinished = true;
			return;
		}

		// A zero tick time is replaced by 0.3 so the division below is defined.
		if (_buffEvent._BuffTickTime == 0)
			_buffEvent._BuffTickTime = 0.3f;

		_tickTime = _buffEvent._BuffTickTime;
		// The result is truncated: total 2 and tick 0.5 give 4 ticks.
		_count = ( int ) ( _buffEvent._BuffTotalTime / _buffEvent._BuffTickTime );

		_level = _buffEvent.GetRealOwner ()._Level;
	}

	public override void ManualUpdate ()
	{
        if( _tickTime >= 0 )
		{
			_tickTime -= Time.deltaTime;
        }		

        // The first hit lands one full tick after Apply.
        if (_tickTime <= 0)
		{
			_tickTime = _buffEvent._BuffTickTime;
			BuffEvent buffEvent = _buffEvent.Clone();
			_Receiver.TakeDamage(_dotDamage, false);
			--_count;
		}

		if( IsDie () || _count <= 0)
		{
			_IsFinished = true;
			return;
		}
	}

	public override void ChangeBuffData ( BuffEvent buffEvent )
	{
		_buffEvent = buffEvent.Clone();
		ChangeDamage();

		if (_buffEvent._BuffTickTime == 0)
			_buffEvent._BuffTickTime = 0.3f;

		// The tick timer keeps running; only the count restarts.
		_count = ( int ) ( _buffEvent._BuffTotalTime / _buffEvent._BuffTickTime );
	}

}

public class PoisonBuff : DotDamageBuff
{
	public PoisonBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}
}

public class BleedingBuff : DotDamageBuff
{
	public BleedingBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}
}
