/*
 * Firegolem versions of the shared monster states. Most of them only pass the owner to their base.
 * The stun state places its own effect, and the die state chooses between the normal death and
 * DieProcess. On a normal death, the die state fastens three effects to bones at Enter. It frees
 * them from the bones on a "detach" animation event and deletes any that remain at Leave.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class FiregolemAttackDelayState : MonsterAttackDelayState
{
	public FiregolemAttackDelayState(MonsterRootBase owner)
		: base(owner)
	{	}
}

public class FiregolemDamagedState : MonsterDamagedState
{
	public FiregolemDamagedState(MonsterRootBase owner)
		: base(owner)
	{	}
}

public class FiregolemKnockBackState : MonsterKnockBackState
{
	public FiregolemKnockBackState(MonsterRootBase owner)
		: base(owner)
	{	}
}

public class FiregolemStunState : MonsterStunState
{
	public FiregolemStunState(MonsterRootBase owner)
		: base(owner)
	{	}

	/// <summary>
	/// Creates the shared stun effect under the owner, raises it by the owner's _Height plus 0.003
	/// and scales it to 1.3. For example, a _Height of 0.06 lifts it by 0.063.
	/// </summary>
	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner.transform);
		_abnormalEffect.transform.position += new Vector3(0, _owner._Height + 0.003f, 0);
		_abnormalEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
	}
}

public class FiregolemReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public FiregolemReturnToSpawnPosState(MonsterRootBase owner)
		: base(owner)
	{ }

}

public class FiregolemDieState : MonsterDieState
{
	/// <summary>
	/// Set by SetActionValue; when true, Enter skips the base death and the bone effects and runs
	/// DieProcess instead.
	/// </summary>
	private bool _useSkill;

	private SimpleEffect _link_NeckEffect, _link_L_FingerEffect, _link_R_FingerEffect;

	public FiregolemDieState(MonsterRootBase owner)
		: base(owner)
	{ }

	/// <summary>
	/// Only a bool first argument changes _useSkill; an argument of any other type leaves the
	/// previous value in place.
	/// </summary>
	public override void SetActionValue(params object[] args)
	{
		if (args[0] is bool)
		{
			_useSkill = (bool)args[0];
		}
	}

	public override void Enter()
	{
		if (!_useSkill)
		{
			base.Enter();

			// The three bones are looked up by name each time the normal death begins, and each
			// effect is created as a child of its bone.
			var neckTransform = GameUtil.FindTransformByName(_owner.transform, "Bip001 Neck");
			var lTransform = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Finger03");
			var rTransform = GameUtil.FindTransformByName(_owner.transform, "Bip001 R Finger03");

			_link_NeckEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("die_link"), "AssetBundleCacheAutoDelete", neckTransform);
			_link_L_FingerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("die_link_l"), "AssetBundleCacheAutoDelete", lTransform);
			_link_R_FingerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("die_link_r"), "AssetBundleCacheAutoDelete", rTransform);
		}
		else
		{
			DieProcess();
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();

		// EffectManager deletes effects by their hash code, and each field is cleared afterwards,
		// so a second Leave deletes nothing.
		if (_link_NeckEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_link_NeckEffect.GetHashCode());
			_link_NeckEffect = null;
		}

		if (_link_L_FingerEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_link_L_FingerEffect.GetHashCode());
			_link_L_FingerEffect = null;
		}

		if (_link_R_FingerEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_link_R_FingerEffect.GetHashCode());
			_link_R_FingerEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		var success = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				var aniEvt = evt as AnimationEvent;

				switch (aniEvt._AniEventType)
				{
					case AnimationEventType.PlaySound:
						_owner._ObjectAudioController.PlaySound(aniEvt);
						success = true;
						break;
					case AnimationEventType.Other:
						// On a "detach" key, the effects are moved under the EffectManager's
						// transform so they stop following the bones.
						if (aniEvt._KeyName.Contains("detach"))
						{
							if (_link_NeckEffect != null)
							{
								_link_NeckEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
							}
							if (_link_L_FingerEffect != null)
							{
								_link_L_FingerEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
							}

							if (_link_R_FingerEffect != null)
							{
								_link_R_FingerEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
							}
						}
						// Every Other event counts as handled, with or without "detach", so none
						// of them reach the base handler.
						success = true;
						break;
				}
				break;
		}

		if (success)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
