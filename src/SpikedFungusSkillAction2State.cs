/*
 * Drives skill 2, which fires one spine projectile forward from the transform named "Dummy_point".
 * A SpawnParticle event keyed "atk02" attaches a particle to the monster, and Leave deletes it. An
 * Attack event builds the projectile, its spine visual and a shadow lowered toward the ground.
 */
using System;
using UnityEngine;
using Proj;

/// <summary> 스파이크 피칸 스킬2 상태 
/// </summary>
public class SpikedFungusSkillAction2State : MonsterSkillStateBase
{
	protected SimpleParticle _attackParticle;	
	protected Transform _pointTrans;
	public SpikedFungusSkillAction2State(MonsterRootBase owner)
	: base(owner)
	{
	}
	
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }		
	
	public override void Enter()
	{
		base.Enter();
        if (_pointTrans == null)
        {
            // The lookup runs only while the field is null, so the found transform is kept across
            // later entries to the state.
            _pointTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_point");
        }
	}
	
	public override void Leave()
	{
		base.Leave();
		
        if (null != _attackParticle)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_attackParticle.GetHashCode(), 0.0f);
            _attackParticle = null;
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
			
				switch(_event._AniEventType)
				{
			        case AnimationEventType.SpawnParticle:
						switch(_event._KeyName.ToLower())
                        {
                            case "atk02":
                            {
                                    // The lowercased key is used both for the match and for the
                                    // effect lookup, so an event named "ATK02" still resolves to
                                    // the table entry "atk02".
                                    _attackParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(_event._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                            }
                            break;
                        }
						break;
						
					case AnimationEventType.Attack:
					{
                        ProjectileInfo _projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                        // Only horizontal distance is subtracted. For example, with the point 0.3
                        // ahead of the owner and higher up, life drops by 0.3 whatever the height
                        // gap is.
                        _projInfo._LifeValue -= Vector3.Distance(_owner.transform.position, new Vector3(_pointTrans.position.x, _owner.transform.position.y, _pointTrans.position.z));
                        _projInfo._MoveDirection = _owner.transform.forward;
						
					    SimpleEffect ef = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("spine"), "AssetBundleCacheAutoDelete");
						// The effect's handle is removed from EffectManager right after creation,
						// before its root object becomes the projectile body.
						SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(ef.GetHashCode());
						ef._RootObject.transform.forward = _owner.transform.forward;
						
                        Projectile _proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(ef._RootObject, _pointTrans.position, _projInfo);
						GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(_proj.gameObject, 1.0f, 0f, 4003);
                        shadow.transform.localRotation = Quaternion.identity;
						Vector3 pos_temp = shadow.transform.localPosition;
						// The shadow is shifted by 0.8 of the drop from the spawn point to the
						// owner's feet. For example, owner y 0 and point y 0.05 give a local y of
						// -0.04.
						pos_temp.y = (_owner.transform.position.y - _pointTrans.position.y)*0.8f; //높이 보정 -바닥까지 받아오는 형식이 훨씬 효율이 좋을지도.
						shadow.transform.localPosition = pos_temp;
						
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
