/*
 * Runs the Imp's fan attack. A charge effect is attached to the owner when the skill animation
 * starts. The Attack event removes it and fires three projectiles at 0.85 owner heights, spread 15
 * degrees apart around the owner's facing. Each projectile gets its own ready, move and finish
 * state machine. Leave stops movement and removes the charge effect if it is still present.
 */
using UnityEngine;
using Proj;

public class ImpSkillAction4State : MonsterSkillStateBase
{
	protected bool _isLookAt = true;
	protected SimpleEffect _effect;
	/// <summary>
	/// Yaw step between neighbouring projectiles, in degrees.
	/// </summary>
	protected float _angle = 15f;
	protected int _count = 3;
	
	public ImpSkillAction4State(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override string 		GetSkillAnimationName()
	{
		// Uses animation slot 1 and effect key '1'; ObdeniaImp maps slot 1 to 'atk1'.
		return _owner.GetSkillAnimationName(1);
	}
	
	public override void 		Enter()
	{
		base.Enter ();
	}
	
	public override void		StartSkillAnimation()
	{
		base.StartSkillAnimation ();
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"),
		                                                                       "AssetBundleCacheAutoDelete", _owner.transform);
	}
	public override void 		Update()
	{
		base.Update ();
	}
	
	public override void 		Leave()
	{
		base.Leave ();
		
		// Stop movement and drop the charge effect in case the Attack event never arrived.
		_owner._MoveController.Stop();
		ClearDefaultEffect ();
	}
	
	protected void 				ClearDefaultEffect()
	{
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
				
				_isLookAt = false;
				ClearDefaultEffect();
				
				// i runs -1, 0, 1, giving yaw offsets of -15, 0 and +15 degrees.
				for(int i = -1; i <= 1; i++)
				{
					// A separate state machine with its own state objects for each projectile.
					StateMachine<Constants.ObjectState, object> projStateMachine = new StateMachine<Constants.ObjectState, object>();
					projStateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
					projStateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
					projStateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());
					
					//////////////////////////////////////////////////////////////////////
					float life = 0.004f;
					float height = 0.85f * _owner._Height;
					ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
					projInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("1h");
					projInfo._LifeValue -= life;
					// Rotate forward by the offset relative to the owner's rotation, then drop the
					// y component; for i = 1 with the owner facing +z this gives about (0.26, 0,
					// 0.97).
					Vector3 moveDir = _owner.transform.localRotation * Quaternion.Euler(0f, _angle * i, 0f) * Vector3.forward;
					projInfo._MoveDirection = new Vector3(moveDir.x, 0f, moveDir.z);
					
					Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("1fp"),
					                                                                                         "AssetBundleCacheAutoDelete",
					                                                                                         _owner.transform.position + projInfo._MoveDirection * life + Vector3.up * height,
					                                                                                         projInfo,
					                                                                                         projStateMachine
					                                                                                         );
					
					//Shadow
					GameObject shadow = null;
					float y = 0f;
					// Elite projectiles get a 1.2 shadow at -0.02; others get a 0.6 shadow at
					// -0.012.
					bool isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)(Constants.ActorExistType.Elite));
					if(isElite == true)
					{
						shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 1.2f, 0f, Constants.ShadowType.Projectile);
						y = -2f;
					}
					else
					{
						shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 0.6f, 0f, Constants.ShadowType.Projectile);
						y = -1.2f;
					}
					projectile.transform.localRotation = Quaternion.identity;
					shadow.transform.localRotation = Quaternion.identity;
					Vector3 shadowPos = shadow.transform.localPosition;
					shadowPos.y = y * 0.01f;
					shadow.transform.localPosition = shadowPos;
					
					////////////////////////////////////////////////////////////////////////
				}
				// endof for(int i = -1; i <= 1;  i++)
				
				result = true;
				
				break;
			}
			// endof switch(animationEvent._AniEventType)
			break;
		}
		// endof switch(evt._commonEventType)
		
		if(result == true)
			return true;
		
		return base.OnMessage(senderObj, evt);
	}
}
