/*
 * A two-phase entrance state that InitStateMachine enters unless IsNoDirection is true. Ready
 * plays start_ready_001. Once combat is possible, Ready faces and targets the top-ranked threat
 * and starts combat, and it also advances on _DirectionTrigger. Play runs start_001 to its end and
 * then hands over to ReadyOrder or NextActionThink. Its animation events and Leave behave as in
 * GreatSeedShooterEliteStartState.
 */
using UnityEngine;

//--------------------------
// 시작시 등장하는 State
//--------------------------
public class GreatSeedShooterStartState : BaseMonsterState {
	public enum State { Ready, Play, };

	protected State _state = State.Ready;
	protected SimpleParticle _startParticle;

	public GreatSeedShooterStartState(MonsterRootBase owner) : base(owner) { }

	public override void Enter() {
		_state = State.Ready;

		_owner._AnimationController.Play("start_ready_001", WrapMode.Once);
	}

	public override void Update() {
		switch (_state) {
			case State.Ready: UpdateReady(); break;
			case State.Play: UpdatePlay(); break;
		}
	}

	protected void UpdateReady() {
		if (_owner._IsAbleCombat == true) {
			//생성하자마자 바로 전투상대가 있는지 체크를 한다.
			if (_owner._ThreatLevelList.GetTargetByRank(0) != null) {
				_owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
				_owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
			}
			_owner.StartCombat(true);
		}
		// The combat check above runs first, so the target is already set when the start clip
		// begins.
		if (_owner._IsAbleCombat == true || _owner._DirectionTrigger == true) {
			_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
			_state = State.Play;
		}
	}
	
	protected void UpdatePlay() {
		if (_owner._AnimationController._IsPlaying == false) {
			// Only the monster-order master check decides here; the party net master flag is not
			// consulted.
			if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false) {
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
			} else {
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			}
		}
	}

	public override void Leave() {
		_state = State.Ready;

		if (_startParticle != null) {
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_startParticle.GetHashCode());
			_startParticle = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt) {
		bool doIt = false;

		if (evt._commonEventType == CommonEventType.AnimationEvent) {
			AnimationEvent ani_event = evt as AnimationEvent;
			switch (ani_event._AniEventType) {
				case AnimationEventType.SpawnParticle:
					switch (ani_event._KeyName) {
						// The key is lowercased before lookup, giving 555307, or 555407 for a raid
						// boss.
						case "start": _startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(ani_event._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform); doIt = true; break;
					}
					break;
				case AnimationEventType.StartAni:
					GreatSeedShooter monster = _owner as GreatSeedShooter;
					if (monster != null)
						monster._Shadow.transform.localScale = new Vector3(1.425f * 0.02f, monster._Shadow.transform.localScale.y, 1.425f * 0.02f);
					doIt = true; break;
			}
		}

		if (doIt == true)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
