/*
 * Plays the owner's skill 3 animation. A weapon effect is created when the animation starts and
 * removed on Leave. The attack event launches one projectile from the owner's own position along
 * its current facing. The projectile's state machine holds a ready state, a moving-wave play state
 * that takes this skill's boss flag, and a finish state, with no global state. The buff areas are
 * overridden the same way as in skill 2.
 */
using UnityEngine;
using Proj;
using MonsterStateManager;

public class DragonuteWizardSkillAction3State : MonsterSkillStateBase 
{
	private SimpleEffect _weapon_effect;

	public DragonuteWizardSkillAction3State(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	public override string GetSkillAnimationName()
	{
		// Requests the animation for skill number 2's neighbour, index 3, which
		// ObdeniaDragonuteWizard maps to _atk03.
		return _owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter ();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation ();

		// Stored so Leave can delete the effect by its hash code.
		_weapon_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("7"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// Stopping movement on every exit keeps any motion from the skill out of the following
		// state.
		_owner._MoveController.Stop();

		if(_weapon_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_weapon_effect.GetHashCode());
			// Clearing the field means a second Leave finds null and deletes nothing.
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
                info._MoveDirection = _owner.transform.forward;
				StateMachine<Constants.ObjectState, object> projectileStateMachine = new StateMachine<Constants.ObjectState, object> ();
				DragonuteWizardMoveWavePlayState wave = new DragonuteWizardMoveWavePlayState(_owner);
				wave.SetBoss(_isBoss);

				// Without a global state, only these three states drive the projectile: start,
				// move, end.
				projectileStateMachine.AddState (Constants.ObjectState.CommonStart, new ParticleEffectProjectileReadyState ());
				projectileStateMachine.AddState (Constants.ObjectState.CommonMove, wave);
				projectileStateMachine.AddState (Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

				// Each buff becomes a rectangle of reach 0.012 and scope about 0.025, overriding
				// the defaults.
				for(int i = 0; i < info._Buffs.Count; i++)
				{
					info._Buffs[i]._BuffAreaType = BuffAreaType.Rectangle;
					info._Buffs[i]._BuffReach = 0.012f;
					info._Buffs[i]._BuffScope = 0.024999999f;
				}
				
				Vector3 startPos = new Vector3();
				
				// Both branches start the projectile exactly at the owner's position, with no
				// forward offset.
				if(_isBoss)
				{
					startPos = _owner.transform.position;
				}
				else
				{
					startPos = _owner.transform.position;
				}
				
				// Only the move state knows the boss flag; the projectile itself gets no radius or
				// detect setting here.
				Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("3f"), "AssetBundleCacheAutoDelete", startPos, info, projectileStateMachine, _owner.transform); 

				// Reparenting under the object manager stops the projectile from moving with the
				// owner's transform.
				proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
				
				result = true;
			}
				break;
			}
		}
			break;
		}
		
		// Only the attack event is handled; anything else goes to the base class.
		if( result ) {
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}
