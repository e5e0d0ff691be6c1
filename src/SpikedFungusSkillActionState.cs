/*
 * Drives skill 1, a melee hit. On each Attack event it clones the skill's buffs, sends them to
 * targets found by ObjectManager, and spawns a hit particle at the transform named "Dummy_point"
 * only when a target was found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> 스파이크 피칸 스킬 상태 
/// </summary>
public class SpikedFungusSkillActionState : MonsterSkillStateBase
{
	protected Transform _pointTrans;
	public SpikedFungusSkillActionState(MonsterRootBase owner)
	: base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
		
		if(_pointTrans == null)
		{
			_pointTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_point");
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool bTreatment = false;
				
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent _event = evt as AnimationEvent;		
			
				// 이벤트 재생에 따른 처리
				switch(_event._AniEventType)
				{
					case AnimationEventType.Attack:
					{
						List<BuffEvent> sendEvent = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(sendEvent);
						// The particle appears only when targets exist, while
						// AutoDistributionBuffs runs either way.
						if(SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(sendEvent).Count > 0)
						{
							SimpleParticle ef = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("headbutt"), "AssetBundleCacheAutoDelete", _pointTrans);
							// Assigning transform.parent keeps the world position, so the particle
							// stays where it spawned instead of following the monster. It is then
							// nudged 0.005 toward the main camera.
							ef.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
							Vector3 vPos = (SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.position - ef.transform.position).normalized;
							ef.transform.position += vPos*0.005f;
						}
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendEvent);
						
						bTreatment = true;
					}
					break;
				}
			}
			break;
		}
		
		if(true == bTreatment)
			return bTreatment;	
			
		return base.OnMessage(senderObj, evt);
	}	
}
