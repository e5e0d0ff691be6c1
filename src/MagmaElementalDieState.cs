/*
 * Runs the death state of a magma elemental. On a normal death it plays the base death and hangs
 * three link effects on the neck bone and on the third finger bone of each hand. If a skill flag
 * was set earlier through SetActionValue, Enter calls DieProcess instead. During the death
 * animation, an event whose key contains "detach" moves the link effects off the bones onto the
 * EffectManager's transform. Leave stops movement and deletes any link effect still held.
 */
using UnityEngine;

public class MagmaElementalDieState : MonsterDieState
{
	/// <summary>
	/// Stays false unless SetActionValue receives a bool as its first argument, and it must be set
	/// before Enter to change which path Enter takes.
	/// </summary>
	bool _useSkill;

	SimpleEffect _link_NeckEffect;
	SimpleEffect _link_L_FingerEffect;
	SimpleEffect _link_R_FingerEffect;

	public MagmaElementalDieState(MonsterRootBase owner) : base(owner) 
	{
	}

	/// <summary>
	/// Only args[0] is read. A first value that is not a bool, such as a skill-info object, leaves
	/// _useSkill unchanged, and any further arguments are ignored.
	/// </summary>
	public override void SetActionValue(params object[] args)
	{
		if (args[0] is bool)
			_useSkill = (bool)args[0];
	}

	public override void Enter()
	{
		if (!_useSkill)
		{
			base.Enter();

			Transform TR_Bip001Neck_1 = GameUtil.FindTransformByName(_owner.transform, "Bip001 Neck");
			Transform TR_Bip001L_Finger03 = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Finger03");
			Transform TR_Bip001R_Finger03 = GameUtil.FindTransformByName(_owner.transform, "Bip001 R Finger03");

			_link_NeckEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("die_link"),"AssetBundleCacheAutoDelete", TR_Bip001Neck_1, null);
			_link_L_FingerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("die_link_l"),"AssetBundleCacheAutoDelete", TR_Bip001L_Finger03, null);
			_link_R_FingerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("die_link_r"),"AssetBundleCacheAutoDelete", TR_Bip001R_Finger03, null);
		}
		else
		{
			// This branch skips base.Enter and creates no link effects, so the null checks in
			// Leave and OnMessage pass over all three fields.
			DieProcess();
		}
	}

	public override void Leave()
	{
		base.Leave();

		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);

		// Each effect is deleted by its hash code and then its field is nulled, so a repeated
		// Leave or a later detach event does nothing with it.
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
	
	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool ret = false;
		CommonEventType _commonEventType = evt._commonEventType;
		switch (_commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvt = evt as AnimationEvent;
				switch (aniEvt._AniEventType)
				{
				case AnimationEventType.PlaySound:
					_owner._ObjectAudioController.PlaySound(aniEvt);
					ret = true;
					break;
				case AnimationEventType.Other:
					// Reparenting to the EffectManager's transform stops the effects from
					// following the bones, and Leave still deletes them. Every Other event is
					// reported as handled, whether or not its key contains "detach".
					if(aniEvt._KeyName.Contains("detach"))
					{
						if(_link_NeckEffect != null)
						{
							_link_NeckEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
						}
						
						if(_link_L_FingerEffect != null)
						{
							_link_L_FingerEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
						}
						
						if(_link_R_FingerEffect != null)
						{
							_link_R_FingerEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
						}
					}

					ret = true;
					break;
				}
				break;
		}
		if (ret == true)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
