/*
 * Defines a spider-orc pet and the states that drive it. The pet builds its shadow and animation
 * controller, registers start, active and end states, and enters start, which switches straight to
 * active. The active state plays a skill clip and reacts to its animation events. An attack event
 * with key index 0 launches two rock-storm projectiles, and other indices apply buffs directly.
 * Each rock storm runs its own ready, play and finish states: it flies out, picks the nearest
 * hostile and raises attack events on a timer until its life runs out.
 */
using UnityEngine;
using hstype;
using System.Collections.Generic;

public class PetSpiderOrc : PetBase {

	protected string _aniPrefix;
	protected string _folderPrefix;

	/// <summary>
	/// The prefixes are set here so that InitMeshObjectComponent can pass them to the animation
	/// controller. The folder gets "Characters/" in front of it at that point.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		_aniPrefix = "ani_pet_orclord_";
		_folderPrefix = "Pet/SpiderOrc/Animation/";
	}

	/// <summary>
	/// Looks the name up in the spider-orc table first. A result of 0 or less means the name is not
	/// there, so the base lookup handles it; this covers names such as "spawn", "keep" and "return"
	/// that PetActiveState asks for.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int key = PetSpiderOrcEffect.GetEffectPathKey(effectName);
		if(0 < key)
		{
			return key;
		}
		return base.GetEffectPathKey(effectName);
	}
	
	public override void InitMeshObjectComponent() {
		base.InitMeshObjectComponent();
		
		// Without a mesh object there is nothing to shadow or animate, so the rest of the setup is
		// skipped.
		if(_PartsController._MeshObject == null) return;
		
		GameObject shadow = _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 6.5f, 0.0f, 567907);
		shadow.transform.localPosition = new Vector3(0f, 0f, -0.005f);
		
		// Reuses a controller that is already on the mesh and adds one only when it is missing, so
		// running init again does not stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null) {
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, _aniPrefix, "Characters/"+_folderPrefix);
	}
	
	/// <summary>
	/// Every state must be registered before the ChangeState at the end, because the start state's
	/// Enter switches straight to PetActive within that same call.
	/// </summary>
	public override void InitStateMachine() {		
		_StateMachine.SetGlobalState(new PetSpiderOrcGlobalState(this));
		
		PetSpiderOrcStartState tempStartState = new PetSpiderOrcStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, tempStartState);
		
		PetSpiderOrcActiveState tempActiveState = new PetSpiderOrcActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, tempActiveState);
		
		// The active state's buff list comes from this object's active_skill_code in the data
		// table. SpawnRockStorm passes this list into the info of each projectile.
		tempActiveState.SetActionValue(GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this));
		
		PetSpiderOrcEndState tempEndState = new PetSpiderOrcEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, tempEndState);

		ChangeState(Constants.ObjectState.PetStart);
	}	
	
	/// <summary>
	/// Puts the pet 1.5 * 0.01 = 0.015 units behind the summoner. It then snaps to the nearest
	/// NavMesh point within 0.05, or keeps the unsnapped spot if there is none. The pet faces the
	/// summoner's direction. With no summoner, the transform is left untouched.
	/// </summary>
	protected override void SetSpawnPosition() {
		if(_Summoner != null) {
			transform.position = _Summoner.transform.position - _Summoner.transform.forward*1.5f*0.01f;
            NavMeshHit hit;
            if(NavMesh.SamplePosition(_Summoner.transform.position - _Summoner.transform.forward*1.5f*0.01f, out hit, 0.05f, NavMesh.AllAreas))
            {
                transform.position = hit.position;
            }
			transform.transform.forward = _Summoner.transform.forward;
		}
	}
}
/// <summary>
/// Adds no handling of its own, so OnMessage passes every message on to PetGlobalState.
/// </summary>
public class PetSpiderOrcGlobalState : PetGlobalState {
	public PetSpiderOrcGlobalState(PetBase owner) : base (owner) {}
	
	public override bool OnMessage(object sender, BaseEvent evt) {
		bool isProcess = false;
		
		if(isProcess)
		{
			return true;
		}
		return base.OnMessage(sender, evt);
	}
}
public class PetSpiderOrcStartState : PetStartState {
	
	public PetSpiderOrcStartState(PetBase owner) : base (owner) {}
	
	/// <summary>
	/// Moves straight on, so entering PetStart ends in PetActive during the same call.
	/// </summary>
	public override void Enter()
	{
		_owner.ChangeState(Constants.ObjectState.PetActive);
	}
}
public class PetSpiderOrcActiveState : PetActiveState 
{
	protected Transform _rightHand;
	protected SimpleParticle _swingParticle;
	protected SimpleParticle _castingParticle;
	protected bool _isLoopParticle;
	
	public PetSpiderOrcActiveState(PetBase owner) : base (owner) {}

	/// <summary>
	/// Plays the one-shot skill clip whose animation events drive OnMessage below. The right-hand
	/// bone is looked up once and cached for the casting particle. The second active skill's buffs
	/// are applied as soon as the state is entered.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		_owner._AnimationController.Play("skill1", WrapMode.Once);
		
		if(_rightHand == null) {
			_rightHand = GameUtil.FindTransformByName(_owner.transform, "Bip01 R Hand");
		}
		
		int skillUid = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "active_skill_code");
        List<BuffEvent> tempBuffEvents = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner);
		_owner.SetSendBuffEvents(tempBuffEvents);
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(tempBuffEvents);
	}

	/// <summary>
	/// Frees any swing or casting particle that is still alive when the state is left, for example
	/// when EndAni never arrived.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		if(_swingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_swingParticle.GetHashCode());
			_swingParticle = null;
		}
		if(_castingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
			_castingParticle = null;
		}
		_isLoopParticle = false;
	}
	
	/// <summary>
	/// Builds one rock-storm projectile. Its info carries this state's buff list but names the
	/// summoner as owner. The effect is created, stopped and passed to RemoveEffect before the
	/// projectile takes it; the ready state plays it again on Enter. The projectile's states run
	/// ready (CommonStart), then play (CommonMove), then finish (CommonEnd).
	/// </summary>
	protected void SpawnRockStorm(Vector3 pos, int effectPathKey)
	{
		Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
		
		projInfo._Owner = _owner._Summoner;
		SimpleEffect effect =  SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectPathKey, "AssetBundleCacheNoDelete", _owner.transform);
		effect.Stop();
		SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
		projInfo._Effect = effect;
		
		Vector3 position = _owner.transform.position;
		// The flight starts at the pet's position and ends 0.03 further forward than pos.
		Vector3 destPos = pos + _owner.transform.forward*0.03f;
		
		
		StateMachine<Constants.ObjectState, object> state = new StateMachine<Constants.ObjectState, object>();
		state.SetGlobalState(new EffectProjectileGlobalState());
		state.AddState(Constants.ObjectState.CommonStart, new PetSpiderOrcActiveStormReadyState(position, destPos, _owner._Summoner as Player));
		state.AddState(Constants.ObjectState.CommonMove, new PetSpiderOrcActiveStormPlayState(_owner._Summoner as Player));
		state.AddState(Constants.ObjectState.CommonEnd, new PetSpiderOrcActiveStormFinishState());
		Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, position, projInfo, state, _owner.transform);
		// Reparents the projectile under the ObjectManager object, so moving the pet no longer
		// carries it along.
		proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
	}
	
	/// <summary>
	/// Handles Attack, StartAni and EndAni here and returns true for them, so PetActiveState's own
	/// Attack handling is never reached. SpawnParticle and every other event fall through to the
	/// base.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt) 
	{
		bool isProcess = false;
		AnimationEvent aniEvt;
		
		switch(evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			aniEvt = (evt as AnimationEvent);
			switch(aniEvt._AniEventType) {
			case AnimationEventType.SpawnParticle:
				// Only the "swing" key creates a particle. Other keys do nothing here, and the
				// event still reaches the base.
				switch(aniEvt._KeyName.ToLower())
				{
				case "swing":
					_swingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheNoDelete", _owner.transform);
					break;
				}
				break;
			case AnimationEventType.Attack:
				// With no living summoner, the attack is swallowed: nothing spawns and the base
				// never sees the event.
				if(_owner._Summoner == null || _owner._Summoner._IsDie) return true;
				
				// Key index 0 fires two mirrored storms with offset 0.03. Both start at the pet
				// and head for pet + forward*0.06 ± right*0.03, because SpawnRockStorm adds
				// another 0.03 forward.
				if(aniEvt._KeyIndex == 0)
				{
					int effectPathKey = 0;
					float offset = 0.03f;
					Vector3 pos = _owner.transform.position + _owner.transform.forward*offset + _owner.transform.right*offset;
					effectPathKey = _owner.GetEffectPathKey("rock_storm");
					SpawnRockStorm(pos, effectPathKey);
					pos = _owner.transform.position + _owner.transform.forward*offset - _owner.transform.right*offset;
					SpawnRockStorm(pos, effectPathKey);
				}
				else
				{
					// Any other key index applies the second active skill's buffs directly, as
					// Enter does.
					int skillUid = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "active_skill_code");
            		List<BuffEvent> tempBuffEvents = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner);
					_owner.SetSendBuffEvents(tempBuffEvents);
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(tempBuffEvents);
				}
				
				isProcess = true;
				break;
			case AnimationEventType.StartAni:
				// The casting particle is attached to the cached right hand, and only when the pet
				// itself sent the event. The event counts as handled either way.
				if(senderObj == _owner) _castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("casting"), "AssetBundleCacheNoDelete", _rightHand);
				isProcess = true;
				break;
			case AnimationEventType.EndAni:
				if(_castingParticle != null)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
					_castingParticle = null;
				}
				
				isProcess = true;
				break;
			}	
			break;
	    }
		
		if(isProcess)
		{
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}	

	/// <summary>
	/// Flies the storm toward _destPos while it has no target and its player is alive, counting
	/// down a tick timer. LateUpdate raises Attack whenever that timer is at or below zero.
	/// </summary>
	public class PetSpiderOrcActiveStormReadyState : BaseProjectileState
	{
		protected EffectProjectile _effectProjectile;
		private Vector3 _destPos;
		protected float? _totalTickTime;
		protected float _curTickTime;
		protected Player _player;
		
		/// <summary>
		/// Counts down only while the storm is still seeking, and is not reset on Enter. The
		/// nearest-target search waits until 0.8 s of that time has passed.
		/// </summary>
		private float _checkTargetDelay = 0.8f;
		
		public PetSpiderOrcActiveStormReadyState() : base() {}		
		public PetSpiderOrcActiveStormReadyState(Projectile owner) : base(owner) {}
		public PetSpiderOrcActiveStormReadyState(Vector3 orgPos, Vector3 destPos, Player player)
		{
			_destPos = destPos;
			_player = player;
		}
		
		public override void SetOwner(Projectile owner) 
		{
			base.SetOwner(owner);
			
			// Enter plays the effect through this field, so the owner must be an EffectProjectile.
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void Enter()
		{
			base.Enter();
			_owner.transform.localScale = Vector3.one;
			// The tick period is read from the projectile on the first entry only; later entries
			// keep the stored value.
			_totalTickTime = _totalTickTime ?? _owner._AttackTickTime;
			_curTickTime = 0;
			
			_effectProjectile._Effect.Play();
		}
		
		public override void Update()
		{
			base.Update();
			
			// If a target exists, or the player is missing or dead, the storm moves straight to
			// the play state.
			if(_owner._Target == null && _player != null && _player._IsDie == false)
			{
				if(0 <= _curTickTime) _curTickTime -= Time.deltaTime;
				
				// Within 0.003 of the destination, the storm counts as arrived and switches to
				// play.
				if(Vector3.Distance(_destPos,_owner.transform.position) > 0.003f)
				{
					Vector3 dir = (_destPos - _owner.transform.position).normalized;
					_owner.transform.position += dir*_owner._Velocity*Time.deltaTime;
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.CommonMove);
				}
				
				//몬스터 체크
				_checkTargetDelay -= Time.deltaTime;
				
				if(_checkTargetDelay > 0)
					return;

				if(_owner._Target == null)
				{
					// Keeps the nearest hostile within 0.1 of the projectile. A candidate replaces
					// the current pick only when it is strictly closer, so on a tie the one
					// earlier in the list wins.
					List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(_owner, 0.1f, _owner._HostileForceGroup);
					
					Actor targetObject = null;
					
					for(int i=0; i<actorList.Count; i++)
					{
						if(targetObject == null)
						{
							targetObject = actorList[i];
						}
						else
						{
							if(Vector3.Distance(_owner.transform.position  , actorList[i].transform.position)<
							   Vector3.Distance(_owner.transform.position  , targetObject.transform.position))
							{
								targetObject = actorList[i];
							}
						}
					}
					
					if(targetObject != null)
					{
						_owner.SetTarget(targetObject);
					}
				}
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.CommonMove);
			}
		}
		
		public override void LateUpdate()
		{
			// The timer starts at 0, so the first LateUpdate after Enter fires at once and then
			// resets the timer to the tick period. Attack goes to the projectile's own OnMessage.
			if(0 >= _curTickTime)
			{
				_curTickTime = _totalTickTime.Value;
				_owner.OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Attack));
			}
		}
		
		public override bool OnMessage(object senderObj, BaseEvent evt) 
		{
			bool isProcess = false;
			AnimationEvent aniEvt;
			
			switch(evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				aniEvt = (evt as AnimationEvent);
				switch(aniEvt._AniEventType) {
				case AnimationEventType.EndAni:

					break;		
				}	
				break;
			}
			
			if(isProcess)
			{
				return true;
			}
			
			return base.OnMessage(senderObj, evt);
		}	
	}
	
	/// <summary>
	/// Chases the nearest hostile for the projectile's life time and raises Attack once per tick
	/// period. It moves to the end state when life runs out or the player is missing or dead.
	/// </summary>
	public class PetSpiderOrcActiveStormPlayState : BaseProjectileState {
		
		protected EffectProjectile _effectProjectile;
		protected Animation[] _animations;
		protected float? _totalTime;
		protected float? _totalTickTime;
		protected float _curTime;
		protected float _curTickTime;
		protected Player _player;
		
		public PetSpiderOrcActiveStormPlayState(Player player)
		{
			_player = player;
		}
		
		public PetSpiderOrcActiveStormPlayState(Projectile owner) : base(owner) {}
		
		public override void SetOwner(Projectile owner) 
		{
			base.SetOwner(owner);
			
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void Enter()
		{
			base.Enter();
			// Life and tick period come from the projectile on the first Enter only. Example: with
			// life 3 and tick 0.5, the first Update fires Attack, because the timer starts at 0
			// and is not counted down. After that it fires about every 0.5 s until 3 s have
			// passed.
			_totalTime = _totalTime ?? _owner._LifeValue;
			_totalTickTime = _totalTickTime ?? _owner._AttackTickTime;
			_curTime = _totalTime.Value;
			_curTickTime = 0;
		}
		
		public override void Update()
		{
			base.Update();
			
			if(0 < _curTickTime) _curTickTime -= Time.deltaTime;
			if(0 < _curTime) _curTime -= Time.deltaTime;
			
			if(0 < _curTime&&_player!= null && _player._IsDie == false)
			{
				// A dead target is dropped, so the search below can pick a new one in the same
				// frame.
				if(_owner._Target != null && _owner._Target._IsDie)
				{
					_owner.SetTarget(null);
				}
				
				if(_owner._Target == null)
				{
					// Uses the same nearest-in-0.1 rule as the ready state, with ties going to the
					// earlier entry.
					List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(_owner, 0.1f, _owner._HostileForceGroup);
					
					Actor targetObject = null;
					
					for(int i=0, count = actorList.Count; i < count; i++)
					{
						if(targetObject == null)
						{
							targetObject = actorList[i];
						}
						else
						{
							if(Vector3.Distance(_owner.transform.position  , actorList[i].transform.position)<
							   Vector3.Distance(_owner.transform.position  , targetObject.transform.position))
							{
								targetObject = actorList[i];
							}
						}
					}
					
					if(targetObject != null)
					{
						_owner.SetTarget(targetObject);
					}
				}
				
				if(_owner._Target != null)
				{
					// Moves toward the target at _Velocity units per second and stops closing in
					// once within 0.003.
					if(Vector3.Distance(_owner._Target.transform.position , _owner.transform.position) > 0.003f)
					{
						Vector3 dir = (_owner._Target.transform.position - _owner.transform.position).normalized;
						_owner.transform.position += dir*_owner._Velocity*Time.deltaTime;
					}
				}
				
				if(0 >= _curTickTime)
				{
					_curTickTime = _totalTickTime.Value;
					_owner.OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Attack));
				}
			}
			else
			{
				this._owner.ChangeState(Constants.ObjectState.CommonEnd);
			}
		}
	}

	public class PetSpiderOrcActiveStormFinishState : BaseProjectileState {
		
		public PetSpiderOrcActiveStormFinishState() : base() {}
		
		public PetSpiderOrcActiveStormFinishState(Projectile owner) : base(owner) {}
		
		public override void Enter()
		{
			// Zero scale hides the storm, and SetFinished marks the projectile as done.
			_owner.transform.localScale = new Vector3(0,0,0);
			_owner.SetFinished(true);
		}
	}
	
}
public class PetSpiderOrcEndState : PetEndState {

	public PetSpiderOrcEndState(PetBase owner) : base (owner) {}
}
