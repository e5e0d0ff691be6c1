/*
 * Runs the Imp's third skill. The target's position is captured when the target delay ends, and a
 * SpawnEffect event attaches a charge effect to the owner. The Attack event launches one
 * projectile high above the owner, aimed straight at that captured point. The projectile's start
 * state carries the same point and ends the flight with a hit effect when the projectile falls
 * below it. Leave stops movement and deletes the charge effect if it still exists.
 */
using UnityEngine;
using Proj;

public class ImpSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _effect;
	/// <summary>
	/// Target position captured in TargetDelayAfterAction; if there was no target then, it keeps
	/// its previous value (zero at first).
	/// </summary>
	protected Vector3 _targetposition;
	protected bool _isLookAt = true;
	
	public ImpSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override string 		GetSkillAnimationName()
	{
		// Animation slot 3; ObdeniaImp maps it to 'atk3'.
		return _owner.GetSkillAnimationName(3);
	}
	
	public override void 		Enter()
	{
		base.Enter ();
		
	}
	
	public override void 		TargetDelayAfterAction()
	{
		if(_owner._TargetObject != null)
		{
			_targetposition = _owner._TargetObject.transform.position;
			
			// 캐릭터를 대상으로 회전
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
		base.TargetDelayAfterAction();
	}
	
	public override void Update()
	{
		base.Update ();
	}
	
	public override void 		Leave()
	{
		base.Leave ();
		
		// Stop movement and drop the charge effect in case the Attack event never arrived.
		_owner._MoveController.Stop();
		if(_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
	
	public override bool 		OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			
			AnimationEvent animationEvent = (AnimationEvent)evt;
			
			switch(animationEvent._AniEventType)
			{
			case AnimationEventType.Attack:
			{
				// The charge effect ends at release.
				if(_effect != null)
				{
					SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
					_effect = null;
				}
				

				_isLookAt = false;
				
				// The start state gets the captured point so it can detect when the projectile
				// drops below it.
				StateMachine<Constants.ObjectState, object> projStateMachine = new StateMachine<Constants.ObjectState, object>();
				projStateMachine.AddState(Constants.ObjectState.CommonStart, new ImpSkillAction3ProjectileMoveState(_targetposition));
				projStateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
				projStateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());
				
				//////////////////////////////////////////////////////////////////////
				float life = 0.004f;
				// Spawned 1.9 owner heights up, higher than the second skill's 1.2, so the shot
				// descends onto the captured point.
				float height = 1.9f * _owner._Height;
				ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
				projInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("3h");
				projInfo._LifeValue -= life;

			
				Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("3fp"),
				                                                                                         "AssetBundleCacheAutoDelete",
				                                                                                         _owner.transform.position + projInfo._MoveDirection * life + Vector3.up * height,
				                                                                                         projInfo,
				                                                                                         projStateMachine
				                                                                                         );
				//Shadow
				GameObject shadow = null;
				float y = 0f;
				// Both use shadow size 1.2; the local offset is -0.02 for elites and -0.011
				// otherwise.
				bool isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)(Constants.ActorExistType.Elite));
				if(isElite == true)
				{
					shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 1.2f, 0f, Constants.ShadowType.Projectile);
					y = -2f;
				}
				else
				{
					shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 1.2f, 0f, Constants.ShadowType.Projectile);
					y = -1.1f;
				}
				
				// Replace the default direction with the vector from the actual spawn point to the
				// captured point. With a target at the owner's ground height and a positive
				// _Height, it points downward, which is what lets the start state's height test
				// end the flight.
				Vector3 MoveDirection = _targetposition - projectile.transform.position;
				
				projectile.SetMoveDirection(MoveDirection);
				projectile.transform.localRotation = Quaternion.identity;
				shadow.transform.localRotation = Quaternion.identity;
				Vector3 shadowPos = shadow.transform.localPosition;
				shadowPos.y = y * 0.01f;
				shadow.transform.localPosition = shadowPos;
				////////////////////////////////////////////////////////////////////////
				result = true;
			}
				break;
			// result is not set, so the base handler also receives this event.
			case AnimationEventType.SpawnEffect:
				_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3"), 
				                                                                       "AssetBundleCacheAutoDelete", _owner.transform);
				break;
			}

			break;
		}
		
		if(result == true)
			return true;
		
		return base.OnMessage(senderObj, evt);
	}
}
