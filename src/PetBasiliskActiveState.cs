/*
 * Runs the basilisk's breath attack as three sub-phases driven by Update. In Start, the start
 * animation plays with a head effect. Loop repeats a looping animation and fires an Attack
 * animation event at a fixed interval until the breath time runs out. End plays the end animation
 * and lets the loop particles wind down. Each Attack event clones the state's buffs and sends them
 * from the head along the pet's facing. Leave removes every effect that is still held.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBasiliskActiveState : PetActiveState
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
	protected Transform _headTrans;
	/// <summary>
	/// Null until the first Enter, which caches the skill's "proj_lifevalue" once per state
	/// instance.
	/// </summary>
	protected float? _maxBreathTime = null;
	/// <summary>
	/// Seconds between damage ticks while breathing.
	/// </summary>
	protected float _attackTime = 0.1f;
	protected float _curBreathTime;
	protected float _curatkTime = 0f;
	
	//- 이펙트
	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;
	#endregion
	
	#region Methods
	public PetBasiliskActiveState(PetBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		// 캐릭터를 공격 방향을 바라본다
		base.Enter();
		// Turns toward an enemy found within about 0.1 units in any direction (360°). With none
		// found, the current facing is kept.
		ObjectBase target = GameUtil.SearchEnemy( _owner, 0.099999994f, 360, false );
		if( target != null ){
			_owner.transform.LookAt( target.transform.position );
		}
		
		if( _maxBreathTime == null ) {
			int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "active_skill_code");
			_maxBreathTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_lifevalue");
		}
		
		if( _headTrans == null ) {
			// Effects attach to the "Bip001 Head" bone, found once and then cached.
			_headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
		}
		
		ChangeStartState();
	}
	
	public override void Update()
	{
		// End has no per-frame branch; the state stays there until the state machine leaves it.
		switch(_state) {
		case State.Start:
			UpdateStart();
			break;
		case State.Loop:
			UpdateLoop();
			break;
		}
		base.Update();
	}

	protected void DeleteStartEffect()
	{
		if(_startEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode(), 0f);
			_startEffect = null;
		}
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
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 0f);
			_endEffect = null;
		}
	}
	
	/// <summary>
	/// Resets both timers. _curatkTime starting at 0 makes the first Loop frame fire an attack at
	/// once.
	/// </summary>
	protected void ChangeStartState()
	{
		_state = State.Start;
		
		_curBreathTime = 0f;
		_curatkTime = 0f;
		
		_owner._AnimationController.Play("skill1_start", WrapMode.Once, false);
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey( "atk03_start" ), "AssetBundleCacheNoDelete", _headTrans);
	}
	
	protected void ChangeLoopState()
	{
		_state = State.Loop;

		_owner._AnimationController.Play("skill1_loop", WrapMode.Loop, false);
		// The loop effect depends on grade: grade 3 uses "atk03_lv3".
		_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey( "atk03_lv" + _owner._Grade ), "AssetBundleCacheNoDelete", _headTrans);
	}
	
	protected void ChangeEndState()
	{
		_state = State.End;

		_owner._AnimationController.Play("skill1_end", WrapMode.Once, false);
		
		if(_loopEffect != null) {
			// ParticleEmitter .emit = false : 이러한 것을 ParticleSystem으로 대체.
			foreach(ParticleSystem p in _loopEffect._ParticleController._ParticleSystems) {
				// Turning looping off lets the live particles finish, so the breath fades instead
				// of vanishing.
				p.loop = false;
			}
		}
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03_end"), "AssetBundleCacheNoDelete", _headTrans);
	}
	
	protected void UpdateStart()
	{
		if(_owner._AnimationController._IsPlaying == false) {
			ChangeLoopState();
		}
	}

	protected void UpdateLoop()
	{
		// Example: with a lifetime of 1.0 and a tick of 0.1 at 60 fps, an attack fires about every
		// six frames, roughly ten in all, before End.
		if( _curBreathTime >= _maxBreathTime ) {
			ChangeEndState();
		}
		else {
			_curBreathTime += Time.deltaTime;
			_curatkTime -= Time.deltaTime;
			
			// 공격 이펙트와 데미지 생성
			if( _curatkTime <= 0 ) {
				_curatkTime = _attackTime;
				// Damage is not applied here. It goes through OnMessage as an Attack animation
				// event, the same path an animation-driven hit would use.
				_owner.OnMessage( _owner, new AnimationEvent( _owner._AnimationController._CurrentClipName, AnimationEventType.Attack ) );
			}
		}
	}
	
	public override void Leave()
	{
		base.Leave();

		DeleteStartEffect();
		DeleteLoopEffect();
		DeleteEndEffect();
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt )
	{
		bool result = false;
		switch( evt._commonEventType ){
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvt = evt as AnimationEvent;
			switch( aniEvt._AniEventType ){
				case AnimationEventType.Attack:
				{
					// If the summoner is gone or dead, the event is consumed and no damage is
					// sent.
					if( ( _owner._Summoner == null ) || ( _owner._Summoner._IsDie == true ) ){
						return true;
					}
					// The template buff list is cloned so each tick sends fresh events.
					List<BuffEvent> evts = GameUtil.CloneBuffList( _BuffEvents );
					_owner.SetSendBuffEvents( evts );
					// The origin is the head's x/z at the pet's own height, and the direction is
					// the pet's forward.
					Vector3 myWay = new Vector3( _headTrans.position.x, _owner.transform.position.y, _headTrans.position.z );
					List<ObjectBase> receivers = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( evts, myWay, _owner.transform.forward );
					if( receivers.Count > 0 ){
						// The camera shakes only when at least one target was hit.
						ShakeCamera(true);
					}
					result = true;
					break;
				}
			}
			break;

		}
		if (result == true) {
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}
	#endregion
}
