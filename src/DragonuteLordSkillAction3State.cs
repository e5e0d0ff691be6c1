/*
 * Runs the dragonute lord's third skill with two effects: a casting effect attached to the head
 * bone and the main effect "3" on the owner. The attack animation event removes the casting
 * effect. Leave removes whichever effects are still alive and stops movement.
 */
using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 스킬3사용
/// </summary>
public class DragonuteLordSkillAction3State : MonsterSkillStateBase
{
	#region INIT
	public DragonuteLordSkillAction3State(MonsterRootBase owner) : base(owner)
	{ }
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}
	public override void Enter()
	{
		base.Enter();
	}

	protected Transform _head;
	protected SimpleEffect _castingEffect = null;
	protected SimpleEffect _effect = null;
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// 머리 본
		if (_head == null)
		{ 
			// The head bone is searched only on the first cast and cached for later ones.
			_head = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");	
		}

		_castingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("3_casting"),
			"AssetBundleCacheAutoDelete", _head);

		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("3"),
            "AssetBundleCacheAutoDelete", _owner.transform);
    }

    public override void Leave()
    {
        base.Leave();

        _owner._MoveController.Stop();

		// Covers leaving before any attack event arrives, while the casting effect is still
		// present.
		if (_castingEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEffect.GetHashCode());
			_castingEffect = null;
		}

		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
    }

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent _event = evt as AnimationEvent;
					switch (_event._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								// The casting effect ends at the hit. ret stays false, so the
								// event still reaches the base OnMessage.
								if (_castingEffect != null)
								{
									SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEffect.GetHashCode());
									_castingEffect = null;
								}
							}
							break;
					}
				}
				break;
		}

		if (ret == true)
			return true;

		return base.OnMessage(senderObj, evt);
	}
	#endregion
}
