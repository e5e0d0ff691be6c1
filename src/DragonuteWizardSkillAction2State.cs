/*
 * Plays the owner's skill 2 animation. A weapon effect is created when the animation starts and
 * removed on Leave. The attack event builds a per-projectile state machine whose move state is a
 * wave play state set to the same boss flag as this skill. The event also overrides the buff areas
 * and spawns the projectile just ahead of the owner. The boss flag also picks the projectile's hit
 * radius.
 */
using UnityEngine;
using Proj;
using MonsterStateManager;

/// <summary>
/// Wave skill: on the animation's attack event it launches one projectile driven by its own
/// small state machine (ready, wave play, finish).
/// </summary>
public class DragonuteWizardSkillAction2State : MonsterSkillStateBase 
{
	private SimpleEffect	_weapon_effect;

	public DragonuteWizardSkillAction2State(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	public override string GetSkillAnimationName()
	{
		// Asks the owner for the animation of skill number 2; ObdeniaDragonuteWizard maps that to
		// _atk02.
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter ();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation ();
		
		// The handle is kept so Leave can delete this effect, which is created with the owner's
		// transform.
		_weapon_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("6"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// Movement is stopped whenever the skill ends, so motion from the skill does not carry
		// into the next state.
		_owner._MoveController.Stop();
		
		if(_weapon_effect != null)
		{
			// DeleteEffect is keyed by the effect's hash code; clearing the field makes a repeated
			// Leave skip the delete.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_weapon_effect.GetHashCode());
			_weapon_effect = null;
		}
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
			{
				// Projectile
				EffectProjectileInfo info = GameUtil.GetDefaultEffectProjectileInfo (_owner, _BuffEvents);
                // The projectile flies along the owner's facing at the moment the attack event
                // fires.
                info._MoveDirection = _owner.transform.forward;
				StateMachine<Constants.ObjectState, object> projectileStateMachine = new StateMachine<Constants.ObjectState, object> ();
				DragonuteWizardWavePlayState wave = new DragonuteWizardWavePlayState(_owner);
				wave.SetBoss(_isBoss);
				// This machine gets a wave global state; the skill 3 machine is built without one.
				projectileStateMachine.SetGlobalState (new DragonuteWizardWaveGlobalState(_owner));
				projectileStateMachine.AddState (Constants.ObjectState.CommonStart, new ParticleEffectProjectileReadyState ());
				projectileStateMachine.AddState (Constants.ObjectState.CommonMove, wave);
				projectileStateMachine.AddState (Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

				// Every buff from the default info is forced to a rectangle with reach 0.012 and
				// scope of about 0.025, whatever values it carried before.
				for(int i = 0; i < info._Buffs.Count; i++)
				{
					info._Buffs[i]._BuffAreaType = BuffAreaType.Rectangle;
					info._Buffs[i]._BuffReach = 0.012f;
					info._Buffs[i]._BuffScope = 0.024999999f;
				}
				
				Vector3 startPos = new Vector3();
				
				// Both branches give the same point: 2.5 * 0.01 = 0.025 units ahead of the owner
				// along its forward vector.
				if(_isBoss)
				{
					startPos = _owner.transform.position + (_owner.transform.forward * 2.5f * 0.01f);
				}
				else
				{
					startPos = _owner.transform.position + (_owner.transform.forward * 2.5f * 0.01f);
				}
				
				Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("2f"), "AssetBundleCacheAutoDelete", startPos, info, projectileStateMachine, _owner.transform); 
				
				proj._IsDetect = true;

				// Boss projectiles get the smaller radius, 0.015 against 0.025 for normal ones.
				if(_isBoss)
				{
					proj.SetRadius(0.015f);
				}
				else
				{
					proj.SetRadius(0.025f);
				}

				// After reparenting under the object manager, the projectile's position no longer
				// follows the owner's transform.
				proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
				
				result = true;
			}
				break;
			}
		}
			break;
		}
		
		// Only the attack event is consumed here; every other event falls through to the base handler.
		if( result ) {
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}
