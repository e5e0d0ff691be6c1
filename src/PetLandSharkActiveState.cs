/*
 * Runs a land shark pet's active skill as a three-phase breath attack. Enter turns the pet toward
 * an enemy from GameUtil.SearchEnemy, caches the breath duration and head bones, then starts the
 * Start phase. Update keeps Start until its animation stops, then switches to Loop. Loop raises a
 * repeating Attack event on the owner until the breath time runs out, then moves to End. OnMessage
 * answers those Attack events by sending cloned skill buffs from the head position along the pet's
 * facing. Each phase change deletes the effect the previous phase made, and Leave deletes whatever
 * effect is still held.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;

public class PetLandSharkActiveState : PetActiveState {
	protected State _state;
	protected float _attackTime = 0.1f;

	protected Transform _headNubTrans;
	protected Transform _headTrans;
	
	/// <summary>
	/// Read from the data table on the first Enter and kept for later activations. UpdateLoop reads
	/// .Value, so Enter must run before any Loop frame.
	/// </summary>
	protected float? _maxBreathTime;
	protected float _curBreathTime;
	/// <summary>
	/// Countdown to the next Attack event in Loop. ChangeStartState sets it to 0, so the first Loop
	/// frame attacks at once.
	/// </summary>
	protected float _curatkTime;

	#region effects
	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	#endregion

	protected List<ObjectBase> _attackedObjs;

	public PetLandSharkActiveState(PetBase owner) : base(owner) {
	}

	public override void Enter() {
		base.Enter();

		ObjectBase tar = GameUtil.SearchEnemy( _owner );
		if (tar != null) {
			_owner.transform.LookAt( tar.transform.position );
		}

		if (!_maxBreathTime.HasValue) {
			// Two lookups: the pet's object code gives its active skill code, and that skill's
			// proj_lifevalue becomes the number of seconds Loop lasts.
			int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "active_skill_code");
			_maxBreathTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_lifevalue");
		}

		// Bones are looked up once and cached. The head nub anchors the start effect, and the head
		// sets the attack origin.
		if (_headNubTrans == null) {
			_headNubTrans = GameUtil.FindTransformByName( _owner.transform, "Bip001 HeadNub" );
		}
		if (_headTrans == null) {
			_headTrans = GameUtil.FindTransformByName( _owner.transform, "Bip001 Head" );
		}

		ChangeStartState();
	}

	public override void Update() {
		switch (_state) {
		case State.Start:
			UpdateStart();
			break;
		case State.Loop:
			UpdateLoop();
			break;
		}

		// The phase handler runs before the base update. End has no handler here, so only base
		// logic runs in that phase.
		base.Update();
	}

	/// <summary>
	/// Resets both timers so that a re-entered skill breathes for the full duration again.
	/// </summary>
	protected void ChangeStartState() {
		_state = State.Start;

		_curBreathTime = 0;
		_curatkTime = 0;
		
		_owner._AnimationController.Play("skill1_start", WrapMode.Once, false);

		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("start"), 
			"AssetBundleCacheNoDelete",
			_headNubTrans, 
			null);
	}

	/// <summary>
	/// Deletes with no delay and nulls the field, so a later call such as the one in Leave does
	/// nothing.
	/// </summary>
	protected void DeleteStartEffect() {
		if (_startEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode(), 0f);
			_startEffect = null;
		}
	}

	protected void ChangeLoopState() {
		_state = State.Loop;

		// The loop effect key is built from the pet grade; for example, grade 3 looks up
		// "atk_lv3".
		_owner._AnimationController.Play("skill1_loop", WrapMode.Loop, false);

		DeleteStartEffect();

		_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("atk_lv"+_owner._Grade), 
			"AssetBundleCacheNoDelete",
			_owner.transform, 
			null);

	}

	protected void ChangeEndState() {
		_state = State.End;
		
		_owner._AnimationController.Play("skill1_end", WrapMode.Once, false);
		
		// Turning off looping lets particles already emitted play out instead of cutting off.
		// Moving the effect under EffectManager detaches it from the pet, and it is then deleted
		// after a 0.5 second delay. Nulling the field keeps Leave from deleting it again with no
		// delay.
		if (_loopEffect != null) {
			if (_loopEffect._ParticleController != null) {
				foreach(ParticleSystem ps in _loopEffect._ParticleController._ParticleSystems) {
					ps.loop = false;
				}
			}
			_loopEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode(), 0.5f);
			_loopEffect = null;
		}
	}

	protected void UpdateStart() {
		// Moves to Loop on the first frame in which the one-shot start animation is no longer
		// playing.
		if (!_owner._AnimationController._IsPlaying) {
			ChangeLoopState();
		}
	}

	protected void UpdateLoop() {
		// The check runs before the add, so End starts on the frame after the total reaches the
		// limit.
		if (_curBreathTime >= _maxBreathTime.Value) {
			ChangeEndState();
		} else {
			_curBreathTime += Time.deltaTime;

			_curatkTime -= Time.deltaTime;
			// The timer resets to _attackTime instead of adding it, so leftover time is dropped.
			// With 0.03 s frames it falls to zero or below on the 4th frame, giving an attack
			// every 0.12 s rather than 0.1 s.
			if (_curatkTime <= 0f) {
				_curatkTime = _attackTime;
				// Raises an Attack animation event on the owner, tagged with the current clip
				// name. This state's OnMessage turns that event into buff delivery.
				_owner.OnMessage( _owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, 
				                                             AnimationEventType.Attack, 0) );
			}
		}
	}
	
	public override void Leave() {
		base.Leave();

		DeleteStartEffect();

		if (_loopEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode(), 0f);
			_loopEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt) {
		bool ret = false;

		switch (evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvt = evt as AnimationEvent;
			switch (animationEvt._AniEventType) {
			case AnimationEventType.Attack:
				#region bug fix
				// With no living summoner, the event is consumed: no buffs are sent and the base
				// handler is not called.
				if (_owner._Summoner == null || _owner._Summoner._IsDie) {
					return true;
				}
				#endregion

				// Cloned so that the edits below leave the stored _BuffEvents unchanged for later
				// attacks.
				List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_BuffEvents);
				_owner.SetSendBuffEvents( sendBuffs );

				foreach(BuffEvent buff in sendBuffs) {
					// For this buff code, the scope value is moved into reach and scope is set to
					// a fixed 0.035.
					if (buff._BuffCode == 330130001) {
						buff._BuffReach = buff._BuffScope;
						buff._BuffScope = 0.035f;
					}
				}

				// The fire origin uses the head's horizontal position at the pet's ground height.
				Vector3 firePos = new Vector3(_headTrans.position.x, _owner.transform.position.y, _headTrans.position.z);
				List<ObjectBase> hitObjs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( sendBuffs, firePos, _owner.transform.forward);

				if (hitObjs.Count > 0) {
					ShakeCamera();
				}

				ret = true;
				break;
			}
			break;
		}

		if (ret) {
			return ret;
		} else {
			return base.OnMessage (senderObj, evt);
		}
	}

	protected enum State {
		Start, Loop, End
	}
}
