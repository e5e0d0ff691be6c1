/*
 * Treant pet. It sets up its shadow and animation, builds a start, active and end state machine,
 * and spawns just behind its summoner. The active state plays a skill animation and sends buffs.
 * Its attack animation events launch a ground projectile that repeatedly sends buffs and keeps a
 * particle on every object it reaches.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class PetTreant : PetBase {
	protected string _aniPrefix;
	protected string _folderPrefix;

	#region base method

	/// <summary>
	/// Checks the treant effect table first, and uses the base lookup only when that gives 0 or
	/// less.
	/// </summary>
	override public int GetEffectPathKey(string effectName)
	{
		int ret = PetTreantEffect.GetEffectPathKey(effectName);

		if(0 < ret)
		{	return ret;}

		return base.GetEffectPathKey(effectName);
	}
	
	//init
	override protected void Awake()
	{
		base.Awake();
		
		// InitMeshObjectComponent builds the animation path from these prefixes, so they must be
		// set before it runs.
		_aniPrefix = "ani_pet_treant_";
		_folderPrefix = "Pet/Treant/Animation/";
	}
	
	override public void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// With no mesh object there is nothing to attach the shadow or animation to.
		if(_PartsController._MeshObject == null)
		{	return;	}
		
		
		//그림자
        _Shadow = _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.6f, 0, Constants.ShadowType.Default);
		
		
		//Animation 초기화
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if(_AnimationController == null)
		{	_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();	}
		
		
		_AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));
	}
	
	override public void InitStateMachine()
	{
		// The global state and all three keyed states are registered before the first change to
		// the start state.
		_StateMachine.SetGlobalState(new PetTreantGlobalState(this));
		
		//1.Start
		Constants.ObjectState stateKey;
		
		PetTreantStartState startState = new PetTreantStartState(this);
		stateKey = Constants.ObjectState.PetStart;
		_StateMachine.AddState(stateKey, startState);
		
		//2.Active
		PetTreantActiveState activeState = new PetTreantActiveState(this);
		stateKey = Constants.ObjectState.PetActive;
		_StateMachine.AddState(stateKey, activeState);
		
		// Buffs of the first active skill are read once here and handed to the active state.
		List<BuffEvent> activeBuffs = GameUtil.GetBuffs((int)GetPetActiveSkillCode (Constants.enumPetActiveSkillType.Active_1), this);
		activeState.SetActionValue(activeBuffs);
		
		//3.End
		PetTreantEndState endState = new PetTreantEndState(this);
		stateKey = Constants.ObjectState.PetEnd;
		_StateMachine.AddState(stateKey, endState);
		
		
		ChangeState(Constants.ObjectState.PetStart);
	}
	#endregion

	#region event

	override protected void SetSpawnPosition()
	{
		if(_Summoner != null)
		{	
			// Puts the pet 0.015 units behind the summoner. It then snaps to the nearest navmesh
			// point within 0.05 if one is found; otherwise the unsnapped position stays.
			transform.position = _Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f;
			
			NavMeshHit navMeshHit;
			bool isNavMeshHit = NavMesh.SamplePosition(_Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f, 
														out navMeshHit, 0.05f, NavMesh.AllAreas);
			
			if(isNavMeshHit)
			{	transform.position = navMeshHit.position;	}
			
			this.transform.forward = _Summoner.transform.forward;
		}
	}
	#endregion
}

/// <summary>
/// Defers every message to the base pet global state.
/// </summary>
public class PetTreantGlobalState : PetGlobalState {
	public PetTreantGlobalState(PetBase owner):base(owner){}
	
	#region event
	override public bool OnMessage(object sender, BaseEvent evt)
	{
		bool isEnd = false;
				
		if(isEnd == true)
		{	return true;	}
		
		return base.OnMessage(sender, evt);
	}
	#endregion
}

/// <summary>
/// Goes straight to the active state on entry, without calling the base Enter.
/// </summary>
public class PetTreantStartState : PetStartState {
	public PetTreantStartState(PetBase owner):base(owner){}

	#region base method

	override public void Enter()
	{	
		_owner.ChangeState(Constants.ObjectState.PetActive);	
	}
	#endregion
}

/// <summary>
/// The start phase plays the skill animation and effect. It switches to the end phase when that
/// animation stops or the summoner is missing or dead. Leaving deletes both effects.
/// </summary>
public class PetTreantActiveState : PetActiveState {
	protected enum State
	{	Start, End, }
	
	protected State _state;
	protected SimpleEffect _startEffect;
	protected SimpleEffect _endEffect;
	
	/// <summary>
	/// Nullable, so the loop time is read from the data table only on the first Enter and then
	/// cached.
	/// </summary>
	protected float? _loopTime;
	
	private int _skillCode;
	
	public PetTreantActiveState(PetBase owner):base(owner){}
	
	#region base method
	override public void Enter()
	{
		base.Enter();
		
		if(_loopTime == null)
		{
			_skillCode = _owner.GetPetActiveSkillCode (Constants.enumPetActiveSkillType.Active_1);
			_loopTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_skillCode, "proj_lifevalue");
			
			// A stored lifetime of 0 falls back to 8, which becomes the ground projectile's total
			// play time.
			if(_loopTime.Value == 0)
			{	_loopTime = 8;	}
		}
		
		//Start
		_state = State.Start;
		
		_owner._AnimationController.Play("skill1_start", WrapMode.Once, false);
		
		// Expects a summoner here, since its position is read without a null check.
		_owner.transform.LookAt(_owner._Summoner.transform.position);
		
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"),
			"AssetBundleCacheNoDelete",
			_owner.transform);
		
		// Buffs of the second active skill are sent on every entry, as well as on later non-zero
		// attack keys.
		List<BuffEvent> buffs = GameUtil.GetBuffs ((int)_owner.GetPetActiveSkillCode (Constants.enumPetActiveSkillType.Active_2), _owner);
		_owner.SetSendBuffEvents(buffs);
		
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
	}
	
	override public void Update()
	{
		switch(_state)
		{
		case State.Start:
			UpdateStart();
			break;
		}
		
		base.Update();
	}
	
	protected void ChangeEndState()
	{
		_state = State.End;
		
		_owner._AnimationController.Play("skill1_end", WrapMode.Once, false);
		_owner._MoveController.Stop();
		
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("end"),
			"AssetBundleCacheNoDelete",
			_owner.transform);
	}
	
	protected void UpdateStart()
	{
		// A missing or dead summoner leaves the start effect in place until Leave deletes it. Only
		// a finished animation deletes it here.
		if(_owner._Summoner == null || _owner._Summoner._IsDie)
		{	
			ChangeEndState();
		}
		else if(_owner._AnimationController._IsPlaying == false)
		{
			DeleteStartEffect();
			ChangeEndState();
		}
	}
	
	protected void DeleteStartEffect()
	{
		if(_startEffect != null)
		{	
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());	
			_startEffect = null;
		}
	}
	
	protected void DeleteEndEffect()
	{
		if(_endEffect != null)
		{	
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode());	
			_endEffect = null;
		}
	}
	
	override public void Leave()
	{
		base.Leave();
		
		DeleteStartEffect();
		DeleteEndEffect();
	}
	
	#endregion
	
	#region event
	/// <summary>
	/// Claims attack animation events. Without a living summoner they are swallowed. Other events,
	/// and a null event, go to the base state.
	/// </summary>
	override public bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isEnd = false;
		
		if(evt == null)	{	return base.OnMessage(senderObj, evt);	}
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.Attack:
				if(_owner._Summoner == null || _owner._Summoner._IsDie)
				{	return true;	}
				
				// Key 0 launches the ground projectile; any other key resends the second active
				// skill's buffs.
				if(aniEvent._KeyIndex == 0)
				{	
					Proj.EffectProjectileInfo info = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
					
					// Every buff except code 330130018 is sent right away from the pet. Those
					// buffs are then removed from info, so only that code stays with the ground
					// projectile.
					List<BuffEvent> removeBuffs = new List<BuffEvent>();
					for(int i=0; i<info._Buffs.Count; i++)
					{
						if(info._Buffs[i]._BuffCode == 330130018)
						{	continue;	}
						
						removeBuffs.Add(info._Buffs[i]);
					}
					
					// Projectile machine: a ready state, then the ground play state, then the
					// finish state, under the common start, move and end keys.
					StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
					
					Constants.ObjectState objectStateKey;
					
					EffectProjectileReadyState readyState = new EffectProjectileReadyState();
					objectStateKey = Constants.ObjectState.CommonStart;
					stateMachine.AddState(objectStateKey, readyState);
					
					// The ground state watches the summoner as a Player. If the summoner is not a
					// Player, the cast gives null, and the ground state ends the projectile on its
					// first update.
					TreantGroundPlayState moveState = new TreantGroundPlayState(_owner._Summoner as Player);
					moveState.SetActionValue(_loopTime.Value, _owner.GetEffectPathKey("state"));
					objectStateKey = Constants.ObjectState.CommonMove;
					stateMachine.AddState(objectStateKey, moveState);
					
					CommonDestoryState finishState = new EffectProjectileFinishState();
					objectStateKey = Constants.ObjectState.CommonEnd;
					stateMachine.AddState(objectStateKey, finishState);
					
					SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("area"),
						"AssetBundleCacheNoDelete",
						_owner._Summoner.transform.position, info, stateMachine);
					
					_owner.SetSendBuffEvents(removeBuffs);
					List<ObjectBase> objects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(removeBuffs);
					// The camera only shakes when the immediate buffs reached at least one object.
					if(objects.Count > 0)
					{	ShakeCamera();	}
					
					for(int i=info._Buffs.Count - 1; i>=0; i--)
					{
						if(removeBuffs.Contains(info._Buffs[i]) == true)
						{	info._Buffs.RemoveAt(i);	}
					}
				}
				else
				{
					List<BuffEvent> buffs = GameUtil.GetBuffs ((int)_owner.GetPetActiveSkillCode (Constants.enumPetActiveSkillType.Active_2), _owner);
					_owner.SetSendBuffEvents(buffs);
					
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
				}
				
				isEnd = true;
				break;
			}				
		}
			break;
		}
		
		if(isEnd == true)
		{	return isEnd;	}
		
		return base.OnMessage(senderObj, evt);
	}
	#endregion
	
	/// <summary>
	/// Ground projectile state. It plays the start, loop and end clips in turn. Attack events sent
	/// to itself distribute the projectile's buffs and keep particles on the objects reached.
	/// </summary>
	public class TreantGroundPlayState : BaseProjectileState
	{
		public enum GroundState
		{ none, start, loop, end, }
		
		protected float _playTime;
		protected float _curTick;
		protected float _atkTick = 0.05f;
		
		protected EffectProjectile _effectProjectile;
		
		protected Dictionary<int, SimpleParticle> _particles = new Dictionary<int, SimpleParticle>();
		protected int _effectPathKey;
		
		protected Animation _animation;
		protected AnimationClip _startClip;
		protected AnimationClip _loopClip;
		protected AnimationClip _endClip;
		protected GroundState _state;

		protected Player _player;

		#region base method
		/// <summary>
		/// Leaves _effectProjectile unset. Enter and Update need it, and SetOwner fills it.
		/// </summary>
		public TreantGroundPlayState(Player player)
		{			
			_player = player;	
		}
		
		public TreantGroundPlayState(Projectile owner):base(owner)
		{
			_effectProjectile = _owner as EffectProjectile;
		}
		
		override public void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);
			
			_effectProjectile = _owner as EffectProjectile;
		}
		
		/// <summary>
		/// args[0] is the play time in seconds and args[1] is the particle effect key. A value of
		/// the wrong type leaves its field unchanged.
		/// </summary>
		override public void SetActionValue(params object[] args)
		{
			if(args[0] is float)
			{	_playTime = (float)args[0];	}
			
			if(args[1] is int)
			{
				_effectPathKey = (int)args[1];
			}
		}
		
		
		override public void Enter()
		{
			base.Enter();
			
			_animation = _effectProjectile.transform.GetComponentInChildren<Animation>();
			
			AnimationClip startClip = _animation.GetClip("treat_atk_02_tree_atk_start");
			AnimationClip endClip = _animation.GetClip("treat_atk_02_tree_atk_end");
			
			// The start and end clips take up part of the total time. With 8 seconds and clips of
			// 1 and 1.5 seconds, the loop runs for 5.5 seconds.
			_playTime -= startClip.length + endClip.length;		
			
			_effectProjectile.transform.localScale = Vector3.one;
			
			_state = GroundState.start;
			
			_animation.Play("treat_atk_02_tree_atk_start");
		}
		#endregion
		
		#region event
		override public void Update()
		{
			if(_player == null || _player._IsDie)
			{	_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);	return;	}
			
			if(_state == GroundState.none)
			{	return;	}
			
			switch(_state)
			{
			case GroundState.start:	UpdateStartState ();	break;
			case GroundState.loop:	UpdateLoopState();		break;
			case GroundState.end:	UpdateEndState();		break;
			}
			
			// _curTick starts at 0, so the first update already fires an attack. After that it
			// counts down by 0.05 only during the loop phase.
			if(_curTick <= 0)
			{
				_curTick = _atkTick;
				_effectProjectile.OnMessage(_effectProjectile, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
			}
		}
		
		private void UpdateStartState()
		{
			if(_animation.isPlaying == false)
			{
				_state = GroundState.loop;
				_animation.Play("treat_atk_02_tree_atk_loop");
			}
		}
		
		private void UpdateLoopState()
		{
			if(_playTime > 0)
			{	_playTime -= Time.deltaTime;	}
			
			if(_curTick > 0)
			{ _curTick -= Time.deltaTime; }
			
						
			// The end clip starts once the play time is used up, or on the first loop update if
			// none was left.
			if(_playTime <= 0)
			{
				_state = GroundState.end;
				_animation.Play("treat_atk_02_tree_atk_end");
			}
		}
		
		private void UpdateEndState()
		{
			if(_animation == null || _animation.isPlaying == false)
			{	_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);	}
		}
		#endregion
		
		override public void Leave()
		{
			base.Leave();
			
			// Deletes every particle still attached to a target when the projectile leaves.
			SimpleParticle[] effects = GenericHelper.DicToArray<SimpleParticle>(_particles.Values);
			if(effects != null)
			{
				for(int i=effects.Length - 1; i>=0; i--)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(
						effects[i].GetHashCode());
				}
			}
			_particles.Clear();
		}
		
		#region event
		/// <summary>
		/// Handles attack animation events only. Each one sends a clone of the owner's buffs and
		/// syncs particles to the objects reached.
		/// </summary>
		override public bool OnMessage(object sender, BaseEvent evt)
		{
			CommonEventType type = evt._commonEventType;
			
			switch(type)
			{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvent = evt as AnimationEvent;
				
				switch(aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
					List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);
					
					List<ObjectBase> objectList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
					DeletrOrAddStateEffect(objectList);
					
					return true;
				}				
			}
				break;
			}
			
			return false;
		}
		
		/// <summary>
		/// Adds a particle to each newly reached object, keyed by its unique code. Then it deletes
		/// the particles of objects absent from this round. An object reached in consecutive rounds
		/// keeps one particle.
		/// </summary>
		protected void DeletrOrAddStateEffect(List<ObjectBase> objs)
		{
			int i;
			
			for(i=0; i<objs.Count; i++)
			{
				if(_particles.ContainsKey(objs[i]._UniqueCode) == false)
				{
					SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_effectPathKey, "AssetBundleCacheNoDelete", objs[i].transform);
					_particles.Add(objs[i]._UniqueCode, particle);
				}
			}
			
			int[] uniqueCodes = GenericHelper.DicToArray<int>(_particles.Keys);
			if(uniqueCodes != null)
			{
				for(i=uniqueCodes.Length - 1; i>=0; i--)
				{
					bool isFind = true;
					
					for(int j = 0; j<objs.Count; j++)
					{
						if(objs[j]._UniqueCode == uniqueCodes[i])
						{
							isFind = false;
							break;
						}
					}
					
					// isFind stays true only when the code was absent from this round's objects.
					if(isFind == true)
					{
						SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particles[uniqueCodes[i]].GetHashCode());
						_particles.Remove(uniqueCodes[i]);
					}
				}
			}
		}
		#endregion
	}
}
