/*
 * A component that relays animation event calls to its Projectile. Each method wraps its arguments
 * in an AnimationEvent of the matching type and passes it to the projectile's OnMessage, with the
 * projectile as sender. Effect and sound names are lowercased before they are sent.
 */
using UnityEngine;

public class ProjectileAniEventPlayer : MonoBehaviour 
{

	protected Projectile _owner;

	/// <summary>
	/// Call this before any animation event fires; while the owner is null, every relay does
	/// nothing.
	/// </summary>
	public void Init(Projectile owner)
	{
		_owner = owner;
	}
	
	public virtual void StartAttackEvent(int keyIndex)
	{
		if (_owner != null)
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, keyIndex));
	}
	
	public virtual void MovingStartEvent(int keyIndex)
	{
		if (_owner != null)
		_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.MovingStart, keyIndex));
	}
	
	public virtual void MovingEndEvent(int keyIndex)
	{
		if (_owner != null)
		_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.MovingEnd, keyIndex));
	}

	public virtual void StartAniEvent()
	{
		if (_owner != null)
		_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.StartAni, 0));
	}
	
	public virtual void EndAniEvent()
	{
		if (_owner != null)
		_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.EndAni, 0));
	}
	
	public virtual void SpwanEffectEvent(string effectName)
	{
		if (_owner != null)
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.SpawnEffect, effectName.ToLower()));
	}

	public virtual void PlaySoundEvent(string soundName)
	{

		if (_owner != null)
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.PlaySound, soundName.ToLower()));
	}
	
	public virtual void SpasticityEvent(int keyIndex)
	{
		if (_owner != null)
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Spasticity, keyIndex));
	}
}
