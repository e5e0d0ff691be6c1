/*
 * Drives skill 4, which fires a horizontal fan of spine projectiles from the transform named
 * "Dummy_point". A boss also gets a casting effect when the animation starts. Leave deletes that
 * effect and any attack particle, and each Attack event spawns the whole fan at once.
 */
using System;
using UnityEngine;
using Proj;

/// <summary> 스파이크 피칸 스킬4 상태 
/// </summary>
public class SpikedFungusSkillAction4State : MonsterSkillStateBase
{
	protected SimpleParticle _attackParticle;	
	protected Transform _pointTrans;
	
	protected float _angle = 20;
	protected int _count = 3;
    protected System.Nullable<Vector3> _shootingPos = null;
	
	protected SimpleEffect 	_castingEff;
	
	public SpikedFungusSkillAction4State(MonsterRootBase owner)
	: base(owner)
	{
	}
	
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(4);
    }		
	
	public override void Enter()
	{
		base.Enter();
        if (_pointTrans == null)
        {
            _pointTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_point");
        }
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();	
		
		// 보스 생성시 
		
		bool isBoss = GameUtil.IsMarked((int)(_owner._ExistType), (int)Constants.ActorExistType.Boss);
		// The casting effect is created only for boss-flagged owners and is attached to the
		// monster.
		if(true == isBoss)
		{
			_castingEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk04_casting"), "AssetBundleCacheAutoDelete", _owner.transform);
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
		
		if(null != _castingEff)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEff.GetHashCode(), 0f);
			_castingEff = null;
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
                            break;
                        }
						break;
						
					case AnimationEventType.Attack:
					{
						// With _count 3, halfIndex is 1, so indices run from -1 to 1 and give yaw
						// offsets of -20, 0 and 20 degrees. The loop always fires 2 × halfIndex +
						// 1 projectiles, so a _count of 4 would give 5.
						int halfIndex = _count >> 1;
						for(int index = -halfIndex; index <= halfIndex; ++index)
						{
	                        ProjectileInfo _projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
	                        _projInfo._LifeValue -= Vector3.Distance(_owner.transform.position, new Vector3(_pointTrans.position.x, _owner.transform.position.y, _pointTrans.position.z));
							
							// 방향 설정
							Vector3 dir = _owner.transform.localRotation * Quaternion.Euler(0.0f, _angle*index, 0.0f) * Vector3.forward;
	                        // The vertical part is dropped so the projectile always travels flat,
	                        // even if the combined rotation tilts dir.
	                        _projInfo._MoveDirection = new Vector3(dir.x, 0.0f, dir.z);
							
														SimpleEffect ef = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("spine"), "AssetBundleCacheAutoDelete");
														SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(ef.GetHashCode());
														ef._RootObject.transform.forward = _owner.transform.forward;
							
							Projectile _proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(ef._RootObject, _pointTrans.position, _projInfo);
							// The projectile is turned to face its own spread direction, so each
							// spine in the fan points the way it flies.
							_proj.transform.LookAt(_proj.transform.position + _projInfo._MoveDirection * 0.01f);
                            GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(_proj.gameObject, 1.0f, 0f, 4003);
                            shadow.transform.localRotation = Quaternion.identity;
							Vector3 pos_temp = shadow.transform.localPosition;
							// Here the shadow drop factor is 0.5. For example, owner y 0 and point
							// y 0.05 give a local y of -0.025.
							pos_temp.y = (_owner.transform.position.y - _pointTrans.position.y)*0.5f; //높이 보정 -바닥까지 받아오는 형식이 훨씬 효율이 좋을지도.
							shadow.transform.localPosition = pos_temp;
						}
						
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
