/*
 * First elemental skill. On entry it plays attack clip 1 and spawns a projectile driven by its own
 * three-state machine. On each Attack animation event it applies a cloned copy of the skill's
 * buffs to every target found for them, and on exit it drives the projectile to its end state. The
 * nested Brandish states make up that machine: ready passes straight to move, and finish hides the
 * projectile and marks it finished.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;
using Proj;

public class ElementalSkill1State : ElementalBaseSkillState 
{
	public ElementalSkill1State(MonsterRootBase owner) : base(owner)
	{
		// _aniNum 1 makes GetSkillAnimationName ask the owner for skill 1, which ElementalBase
		// maps to MonsterRootBase._atk01.
		_aniNum = 1;
	}
	
	protected  Projectile		_projectile;
	public override void Enter()
	{
		base.Enter();
		
		ProjectileInfo pInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
	
		StateMachine<ObjectState, object> projMachine = new StateMachine<ObjectState, object>();
	
		BrandishReadyState brandishReadyState = new BrandishReadyState();
		projMachine.AddState(ObjectState.CommonStart, brandishReadyState);
	
		BrandishPlayState brandishPlayState = new BrandishPlayState();
		projMachine.AddState(ObjectState.CommonMove, brandishPlayState);
	
		BrandishFinishState brandishFinishState = new BrandishFinishState();
		projMachine.AddState(ObjectState.CommonEnd, brandishFinishState);	
		
		Vector3 position = _owner.transform.position;
		// The projectile spawns 0.06 units below the owner's position.
		position.y -= 0.06f;
		
		_projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("skill01"), "AssetBundleCacheAutoDelete", position, pInfo, projMachine);
	}
	
	public override void Leave()
	{
		base.Leave();
		// Clearing the reference after ending the projectile means a second Leave does nothing.
		if(_projectile != null)
		{
			_projectile.ChangeState(ObjectState.CommonEnd);
			_projectile = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent :
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			if (animationEvent != null)
			{
				switch (animationEvent._AniEventType)
				{
				case AnimationEventType.Attack :
				{
					List<ObjectBase> allHitObjectList						= new List<ObjectBase>();
					// A fresh clone per Attack event keeps target search and distribution from
					// working on the shared _BuffEvents list.
					List<BuffEvent> iBuffList 								= GameUtil.CloneBuffList(_BuffEvents);
					
					List<ObjectBase> iHitObjectList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(iBuffList);
					
					// Targets are copied without duplicates, so an object returned twice receives
					// the buffs once.
					for(int i = 0; i < iHitObjectList.Count; i++)
					{
						if(allHitObjectList.Contains(iHitObjectList[i]) == false)
						{
							allHitObjectList.Add(iHitObjectList[i]);																	
						}
					}				
					
					if ((allHitObjectList != null) && (0 < allHitObjectList.Count))
					{
						for(int j = 0; j < allHitObjectList.Count; ++j)
						{
							SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(allHitObjectList[j],
																								   iBuffList);
						}
						// The event counts as handled only when at least one target was hit;
						// otherwise it goes to the base handler.
						result = true;
					}
				}
				break;
				}
			}
			break;
		}
		}

		if (result) return true;

		return base.OnMessage(senderObj, evt);
	}
	
	public class BrandishReadyState : BaseProjectileState
	{		
	
		public BrandishReadyState()
		{
		}		
		
		public BrandishReadyState(Projectile owner) : base(owner)
		{
		}
		
        public override void Enter()
        {
			// Entering the start state moves on at once, so CommonStart never lasts beyond its
			// Enter.
			_owner.ChangeState(ObjectState.CommonMove);						
        }		
	
	}
	
	public class BrandishPlayState : BaseProjectileState
	{
		public BrandishPlayState()
		{
		}
		
		public BrandishPlayState(Projectile owner) : base(owner)
		{
		}
		
		/// <summary>
		/// CheckEnd returns true once the projectile or its shooting owner is null or the shooter
		/// has died.
		/// </summary>
		protected bool CheckEnd()
		{
			if (_owner == null)
			{
				return true;
			}
			
			if (_owner._ShootingOwner == null)
			{
				return true;
			}
			
			if (_owner._ShootingOwner._IsDie)
			{
				return true;
			}

			return false;
		}

        public override bool OnMessage(object senderObj, BaseEvent evt)
        {
            bool result = false;

            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animationEvent = evt as AnimationEvent;
                        if (animationEvent != null)
                        {
                            switch (animationEvent._AniEventType)
                            {
                                case AnimationEventType.EndAni:
                            		break;
                            }
                        }
                    }
                    break;
            }

            if (result) return true;

            return base.OnMessage(senderObj, evt);
        }
	}
	
	public class BrandishFinishState : BaseProjectileState
	{
		public BrandishFinishState()
		{
		}
		
		public BrandishFinishState(Projectile owner) : base(owner)
		{
		}
		
        public override void Enter()
        {
			// Zero scale hides the projectile before it is marked finished.
			_owner.transform.localScale = new Vector3(0,0,0);
			_owner.SetFinished( true );
        }		
		
	}
}
