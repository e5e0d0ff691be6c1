/*
 * Fires a three-way projectile spread when the skill animation's attack event arrives. The loop
 * runs for i = -1, 0 and 1, turning the owner's facing by _angle * i around the vertical axis. A
 * muzzle effect is spawned first. Each shot gets a plain ready, move and finish state machine.
 * Each starts one small step along its direction at half the owner's height and gets a projectile
 * shadow pinned to the height of the owner's own shadow.
 */
using Proj;
using UnityEngine;
using MonsterStateManager;

/// <summary>
/// Three-way spread: on the attack event it fires _count-style projectiles at -_angle, 0 and +_angle
/// around the owner's facing.
/// </summary>
public class DragonuteWizardSkillAction4State : MonsterSkillStateBase 
{
	/// <summary>
	/// Set to false once the attack fires.
	/// </summary>
	protected 	bool						_isLookAt = true;
	/// <summary>
	/// Spread in degrees between neighbouring shots; 15 gives headings of -15, 0 and +15 degrees.
	/// </summary>
	protected	float						_angle = 15.0f;
	protected	int							_count = 3;
	
	public DragonuteWizardSkillAction4State(MonsterRootBase owner) : base(owner)
	{

	}
	
	public override string GetSkillAnimationName ()
	{
		// Uses animation index 1, which ObdeniaDragonuteWizard maps to _atk01.
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void Update()
	{
		base.Update();
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// Movement is stopped on exit so the next state starts stationary.
		_owner._MoveController.Stop();
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool result = false;

		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.Attack:				
				SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("1"), "AssetBundleCacheAutoDelete", _owner.transform);
				
				// Moving the effect under the effect manager keeps it playing in place instead of
				// following the owner.
				effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
				
				_isLookAt = false;
				
				for(int i = -1; i <= 1; i++)
				{
					StateMachine<Constants.ObjectState, object> projectileStateMachine = new StateMachine<Constants.ObjectState, object> ();
					
					projectileStateMachine.AddState (Constants.ObjectState.CommonStart, new ProjectileReadyState ());
					projectileStateMachine.AddState (Constants.ObjectState.CommonMove, new ProjectileMoveState ());
					projectileStateMachine.AddState (Constants.ObjectState.CommonEnd, new ProjectileFinish2State());
					
					// One frame at 60 fps, used to advance the spawn point and shorten the
					// projectile's life by the same step.
					float deltaTime = 0.016f;
					// Half of _Height; with ObdeniaDragonuteWizard's 0.015 * _Scale at scale 1
					// this is 0.0075.
					float yPos = _owner._Height * 0.5f;
					
					ProjectileInfo info = GameUtil.GetDefaultProjectileInfo (_owner, _BuffEvents);
					// The life is shortened by one frame's worth to match the step already taken
					// at spawn.
					info._LifeValue -= deltaTime;
					
					// For i = -1 and _angle 15, Euler(0, -15, 0) turns Vector3.forward 15 degrees
					// left before the owner's local rotation is applied.
					Vector3 rotY = _owner.transform.localRotation * Quaternion.Euler(0.0f, _angle * i, 0.0f) * Vector3.forward;
					
					// Dropping y keeps the shot horizontal even if the owner's rotation tilts the
					// vector.
					info._MoveDirection = new Vector3(rotY.x, 0.0f, rotY.z);
					
					// Start = owner position + direction * 0.016 + up * yPos, so each shot begins
					// slightly ahead on its own heading.
					Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("1p"), "AssetBundleCacheAutoDelete", _owner.transform.position + (info._MoveDirection*deltaTime) + (Vector3.up*yPos), info, projectileStateMachine);
					
					GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(proj.gameObject, 1.0f, 0.0f, Constants.ShadowType.Projectile);
					
					// Rotation is reset so neither the projectile nor its shadow inherits a tilt
					// from creation.
					proj.transform.localRotation = Quaternion.identity;
					shadow.transform.localRotation = Quaternion.identity;
					
					Vector3 shadowPos = shadow.transform.position;
					
					// The shadow is kept at the owner's shadow height rather than the projectile's
					// raised height.
					shadowPos.y = _owner._Shadow.transform.position.y;
					
					shadow.transform.position = shadowPos;
				}
					
				result = true;
				break;
			}
		}
			break;
		}
		
		if( result ) {
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}
