/*
 * Implements a wizard skill that casts a meteor. PrepareAssets registers asset codes for the
 * current effect level, and PreLoadEffects creates and immediately deletes the cast and meteor
 * effects. During the cast, the Attack animation event distributes a clone of the skill's buff
 * list in front of the wizard. SpawnEffect launches a meteor projectile whose own three-state
 * machine ends it when its animation clip runs out or its shooter dies. If the skill is left
 * before the cast animation stops, Leave marks that projectile finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtinctionIntroducer : WizardSkillBase
{
	// Skill의 상태에 대한 변수.
	#region VARIABLE_MEMBERS

	// 캐스팅이 성공적으로 되었는지 확인하는 변수.
	protected		bool			_isSuccessCasting;
	/// <summary>
	/// Holds the meteor from SpawnMeteo until Leave, which may finish it and always clears it.
	/// </summary>
	protected		Projectile		_proj;
	
	// 생성 거리
	private			float			_spawnDist			= 0.049999997F;

	#endregion //VARIABLE_MEMBERS

	#region VARIABLE_MANIPULATIVES

	public ExtinctionIntroducer()
	{
		_AnimationFileName	= "skill06_001";
		// _SkillCodeCount is passed with _MyCode to the critical check in Enter.
		_SkillCodeCount		= 2;
	}

	#endregion //VARIABLE_MANIPULATIVES

	#region BASE_MODIFICATION

	public override void PrepareAssets()
	{
		// Levels 1 to 4 each add their own pair of asset codes; any other level adds none of them,
		// but the three codes below are added at every level.
		switch(_effectLevel)
		{
		case 1: SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(565921); SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(565922); break;
		case 2: SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(566017); SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(566018); break;
		case 3: SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(566117); SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(566118); break;
		case 4: SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(566137); SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(566138); break;
		}

		SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(454023);		// FOOT - 미리 로드가 필요하다.
		SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(454024);		// 미리 로드가 필요하다.
		SingletonGameObjectBase< OBTARIX.Assets >.Instance.AddSharingCombatAsset(454025);
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Creates the effect.
	/// </summary>
	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;
		
		// Each effect is created and then deleted with zero delay, so no instance stays in the
		// scene after preloading.
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( GetSkillEffectPath( "skill06"), "AssetBundleCacheNoDelete" );
		if( effect != null )
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( effect.GetHashCode(), 0f );
		
		
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( GetSkillEffectPath( "skill06_meteo"), "AssetBundleCacheNoDelete" );
		if( effect != null )
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( effect.GetHashCode(), 0f );
				
	}

	public override void Enter()
	{
		// The critical check and the reset of _isSuccessCasting come before SkillReady and
		// base.Enter, so each cast starts unconfirmed.
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);
		_isSuccessCasting = false;
		// Skill의 필수 호출 함수.
		SkillReady();

		// Base.
		base.Enter();

		// The cast effect is shown only for a hero owner and is not stored, so Leave does not
		// remove it.
		if(_ownerRoot.IsHero())
		{
			SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill06"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
		}
	}

	public override void Update()
	{
		// Once the cast animation has stopped playing, the cast counts as complete and the meteor
		// is no longer cut short on Leave.
		if(_ownerRoot._AnimationController._IsPlaying == false)
		{
			_isSuccessCasting = true;
		}

		base.Update();
	}

	public override void Leave()
	{
		// Base.
		base.Leave();

		// Leaving mid-cast finishes a meteor already spawned; after a completed cast the meteor
		// runs on its own lifetime.
		if(_isSuccessCasting == false && _proj != null)
		{
			_proj.SetFinished(true);
		}

		_proj = null;
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Spawns the meteo.
	/// </summary>
	private void SpawnMeteo()
	{
		// Create Info about effect projectile.
		Proj.EffectProjectileInfo info = GameUtil.GetDefaultEffectProjectileInfo(_wizardRoot, _BuffEvents);
		
		// Crate a lifetime state for the projectile.
		StateMachine<Constants.ObjectState, object> lifetimeState = new StateMachine<Constants.ObjectState, object>();
		
		// Create game object.
		ProjectileReadyState startState = new ProjectileReadyState();
		// The meteor's lifetime machine has start, move and end states under the common keys;
		// MeteoPlayState moves it to CommonEnd.
		lifetimeState.AddState(Constants.ObjectState.CommonStart, startState);
		
		MeteoPlayState moveState = new MeteoPlayState();
		lifetimeState.AddState(Constants.ObjectState.CommonMove, moveState);
		
		ProjectileFinishState endState = new ProjectileFinishState();
		lifetimeState.AddState(Constants.ObjectState.CommonEnd, endState);
		
		// Set position
		Vector3 projPos = _wizardRoot.transform.position + (_wizardRoot.transform.forward * _spawnDist);
		
		// Create a projectile.
		_proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(GetSkillEffectPath("skill06_meteo"), "AssetBundleCacheAutoDelete", projPos, info, lifetimeState);
	}

	/// <summary>
	/// Raises the message event.
	/// </summary>
	/// <param name="senderObj">Sender object.</param>
	/// <param name="evt">Evt.</param>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		if(evt != null)
		{
			switch(evt._commonEventType)
			{
			case CommonEventType.InputActionEvent:
				break;
				
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				
				switch(aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
				{
					List<BuffEvent> clonedBuffs = GameUtil.CloneBuffList(_BuffEvents);
					
					// Damage is set on the cloned list with factor 1.0, which is then distributed
					// from the same spawn point used for the meteor.
					SetDamageValue(clonedBuffs, 1.0f);
					
					Vector3 projPos = _wizardRoot.transform.position + (_wizardRoot.transform.forward * _spawnDist);

					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffs, projPos, _owner.transform.forward);

					result = true;
				}
					break;
				case AnimationEventType.SpawnEffect:
					SpawnMeteo();
					break;
				}
				break;
			}
		}
		
		// SpawnEffect never sets result, so that event and any unhandled one are also passed to
		// the base class.
		if(result == false) result = base.OnMessage(senderObj, evt);
		
		return result;
	}

	#endregion //BASE_MODIFICATION

	/** INTERNAL STATE : MeteoPlayState */
	public class MeteoPlayState : BaseProjectileState
	{
		protected				Projectile		_effectProjectile;
		private					float			_endTime;

		public					MeteoPlayState()
		{

		}
		//= Constructors ================================================================================================

		//---------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public MeteoPlayState(Projectile owner) : base(owner)
		{
			_effectProjectile = _owner as EffectProjectile;
		}

		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);

			// SetOwner stores the owner directly as the projectile reference, with no cast.
			_effectProjectile = _owner;
		}

		public override void SetActionValue(params object[] args)
		{
			// Nothing.
		}


		//= Public methods ==============================================================================================

		//---------------------------------------------------------------------
		/// <summary>
		/// Raises the enter event.
		/// </summary>
		public override void Enter()
		{
			// Call parent's method.
			base.Enter();

			// When no owner reference was stored yet, it is taken from _owner cast as
			// EffectProjectile.
			if(_effectProjectile == null) _effectProjectile = _owner as EffectProjectile;

			_effectProjectile.transform.localScale = Vector3.one;
			
			if(_effectProjectile.animation != null)
			{
				// The lifetime is the animation clip's length, e.g. a 2.5 second clip ends the
				// meteor after 2.5 seconds of updates; with no Animation component _endTime keeps
				// its previous value.
				_endTime = _effectProjectile.animation.clip.length;
			}
		}
		
		//---------------------------------------------------------------------
		/// <summary>
		/// Raises the update event.
		/// </summary>
		public override void Update()
		{
			// If the shooter has died, the meteor ends at once and the timer is not advanced.
			if(_owner._ShootingOwner != null && _owner._ShootingOwner._IsDie == true)
			{
				_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true);
				return;
			}

			_endTime -= Time.deltaTime;
			
			if(_endTime <= 0.0f)
			{
				_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true);
			}
		}

		public override void Leave()
		{
			// Call parent's method.
			base.Leave();
		}
	}
}
