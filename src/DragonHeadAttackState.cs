/*
 * Fire-breath attack state for a dragon head. Enter loads and caches the trap skill's buffs, faces
 * the target and plays "atk01" with the fire and smoke effects. Each attack animation event sends
 * out a fresh copy of those buffs from fireRoot. When the clip ends, Update moves to
 * CommonAttackDelay, and Leave deletes both effects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fire breath: turns to the target, plays the attack with the fire and smoke effects at the head's
/// roots, and on each attack event hands the trap skill's buffs out along the breath.
/// </summary>
public class DragonHeadAttackState : DragonHeadBaseState
{
	protected List<BuffEvent> _buffEvents = null;
	protected SimpleEffect _fireEffect = null;
	protected SimpleEffect _smogEffect = null;

	public DragonHeadAttackState(ObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		// The buffs are looked up only on the first Enter and kept for the life of this state
		// object.
		if (_buffEvents == null)
		{
			_buffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), _owner);
		}

		if (_owner._TargetObject != null)
		{
			Vector3 target = _owner._TargetObject.transform.position;
			// The target's x and z are used with the head's own y, so the head turns only around
			// the vertical axis and does not tilt.
			_owner.transform.LookAt(new Vector3(target.x, _owner.transform.position.y, target.z));
		}

		_owner._AnimationController.Play("atk01", WrapMode.Once);
		_fireEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("fire"), "AssetBundleCacheAutoDelete", _owner.fireRoot);
		_smogEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("smog"), "AssetBundleCacheAutoDelete", _owner.smogRoot);
	}

	public override void Update()
	{
		// One breath per Enter: as soon as the clip stops, the state moves on.
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
		}
	}

	public override void Leave()
	{
		// Each effect is deleted and then set to null, so leaving a second time deletes nothing.
		// Leaving before the clip ends still removes both effects.
		if (_fireEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_fireEffect.GetHashCode());
			_fireEffect = null;
		}
		if (_smogEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_smogEffect.GetHashCode());
			_smogEffect = null;
		}
	}

	public override bool OnMessage(object sender, BaseEvent evt)
	{
		AnimationEvent aniEvent = evt as AnimationEvent;
		if (aniEvent != null && aniEvent._AniEventType == AnimationEventType.Attack && _buffEvents != null)
		{
			// A new clone is distributed on every attack event, so _buffEvents stays the template
			// for later breaths. The buffs travel from fireRoot's position along its forward
			// direction.
			List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_buffEvents);
			_owner.SetSendBuffEvents(buffEvents);
			SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, _owner.fireRoot.position, _owner.fireRoot.forward);
			return true;
		}
		return false;
	}
}
