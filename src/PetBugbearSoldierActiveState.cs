/*
 * Runs the bugbear soldier's charge. In Start, the start animation plays. Loop drives the pet
 * forward at three times the summoner's run speed for half a second, under a grade-based loop
 * effect. End plays the end animation with an end effect. Attack animation events deal damage only
 * during End, spawning one hit effect aimed at each struck target. Leave clears the loop, end and
 * hit effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBugbearSoldierActiveState : PetActiveState
{
	#region Enums
	protected enum State
	{
		Start,
		Loop,
		End
	}
	#endregion
	
	#region Fields
	protected State _state;
	/// <summary>
	/// Length of the charge, in seconds.
	/// </summary>
	protected float _maxRunTime = 0.5f;
	protected float _runTime;

	//- 이펙트
	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	protected Actor _actor;
	/// <summary>
	/// Hit effects made in OnMessage are kept here so Leave can release them all.
	/// </summary>
	protected List<SimpleEffect> _endHitEffects = new List<SimpleEffect>();
	#endregion
	
	#region Methods
	public PetBugbearSoldierActiveState(PetBase owner) : base(owner)
	{
		// Captured once at construction; if the summoner is not an Actor this stays null, and
		// UpdateLoop needs it for the run speed.
		_actor = owner._Summoner as Actor;
	}

	public override void Enter()
	{
		base.Enter();
		
		_state = State.Start;	// pet skill State.Start
		_owner._AnimationController.Play("skill1_start", WrapMode.Once, false);
		_runTime = 0f;
	}

	protected void UpdateStart()
	{
		if(_owner._AnimationController._IsPlaying == false) {
			_state = State.Loop;
			// Loop effect by grade: grade 2 uses "atk02_loop_lv2", attached to the pet so it moves
			// with the charge.
			_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey( "atk02_loop_lv" + _owner._Grade ), "AssetBundleCacheNoDelete", _owner.transform);
			_owner._AnimationController.Play("skill1_loop", WrapMode.Loop, false);
		}
	}
	
	protected void UpdateLoop()
	{
		// 돌진
		_owner.transform.position += _owner.transform.forward * _actor._RunSpeed * 3.0f * Time.deltaTime;
		_runTime += Time.deltaTime;
		
		// Ends on the first frame after the total passes 0.5 s.
		if( _runTime > _maxRunTime ) {
			ChangeEndState();
		}
	}
	
	protected void ChangeEndState()
	{
		_state = State.End;
		DeleteLoopEffect();
		
		int effPath = _owner.GetEffectPathKey( "atk02_end" );
		// Grade 4 gets its own end effect; all other grades share "atk02_end".
		if(_owner._Grade == 4) {
			effPath = _owner.GetEffectPathKey( "atk02_end_lv4" );
		}
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effPath, "AssetBundleCacheNoDelete", _owner.transform);
		
		_owner._AnimationController.Play("skill1_end", WrapMode.Once, false);
	}
	
	protected void UpdateEnd()
	{
		bool isPlaying = _owner._AnimationController._IsPlaying;
		// If a loop effect is still held, it is removed once its particles die or the end
		// animation stops.
		if(_loopEffect != null) {
			if(_loopEffect._ParticleController.IsAlive == false || isPlaying == false) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode(), 0f);
				_loopEffect = null;
			}
		}
	}

	public override void Update()
	{
		switch(_state) {
		case State.Start:
			UpdateStart();
			break;
		case State.Loop:
			UpdateLoop();
			break;
		case State.End:
			UpdateEnd();
			break;
		}
		base.Update();
	}
	
	public override void Leave()
	{
		base.Leave();

		DeleteLoopEffect();
		DeleteEndEffect();
	}

	protected void DeleteLoopEffect()
	{
		if(_loopEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode(), 0f);
			_loopEffect = null;
		}
	}

	protected void DeleteEndEffect()
	{
		if(_endEffect != null) {
			// The end and hit effects are deleted with a 1 s delay, unlike the loop effect's 0 s.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 1f);
			_endEffect = null;
		}
		for(int i=_endHitEffects.Count - 1; 0 <= i; i--) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endHitEffects[i].GetHashCode(), 1f); // 풀로 돌려보냄
		}
		_endHitEffects.Clear();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt )
	{
		bool result = false;
		switch( evt._commonEventType ){
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvt = evt as AnimationEvent;
			switch( aniEvt._AniEventType ){
				case AnimationEventType.Attack:
					if( ( _owner._Summoner == null ) || ( _owner._Summoner._IsDie == true ) ){
						return true;
					}
					// Attack events before End are not handled here and fall through to
					// base.OnMessage.
					if(_state == State.End) {
						List<BuffEvent> evts = GameUtil.CloneBuffList( _BuffEvents );
						_owner.SetSendBuffEvents( evts );
						
						// Targets are found first, only to aim the hit effects; damage is dealt
						// separately by AutoDistributionBuffs below.
						List<ObjectBase> receivers = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets( evts );
						
						//- 타격된 대상방향으로 이펙트 회전
						for(int i=0; i<receivers.Count; i++) {
							ObjectBase rcvr = receivers[i];
							// Each hit effect spawns at the pet and faces the target it struck.
							Vector3 forward = (rcvr.transform.position - _owner.transform.position).normalized;
		
							//- 타격대상의 방향으로 이펙트 퐁 생성시킴
							SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "atk02_effect_hit_shell" ), "AssetBundleCacheNoDelete", _owner.transform.position, null, null);
							effect._RootObject.transform.forward = forward;
							_endHitEffects.Add(effect);
						}
						
						List<ObjectBase> receivers2 = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( evts);
						if( receivers2.Count > 0 ){
							ShakeCamera(true);
						}

						result = true;
					}
					break;
			}
			break;
		}
		
		if(result) {
			return result;
		}
		
		return base.OnMessage(senderObj, evt);
	}
	#endregion
}
