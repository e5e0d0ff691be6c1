/*
 * A three-phase entrance state. Ready plays start_ready_001 and waits for _DirectionTrigger. Play
 * runs start_001 to its end and then loops idle_001. Wait holds until the owner can fight and then
 * hands over to ReadyOrder or NextActionThink. Animation events spawn the "start" particle and
 * rescale the shadow, and Leave deletes the particle and resets the phase.
 */
using UnityEngine;

//--------------------------
// 시작시 등장하는 State
//--------------------------
public class GreatSeedShooterEliteStartState : BaseMonsterState {
  public enum State { Ready, Play, Wait };

  protected State _state = State.Ready;
  protected SimpleParticle _startParticle;

  public GreatSeedShooterEliteStartState(MonsterRootBase owner) : base(owner) { }

  public override void Enter() {
    // Resetting the phase here means every entry replays the whole sequence from Ready.
    _state = State.Ready;

    _owner._AnimationController.Play("start_ready_001", WrapMode.Once);
  }

  public override void Update() {
    switch (_state) {
      case State.Ready: UpdateReady(); break;
      case State.Play: UpdatePlay(); break;
      case State.Wait: UpdateWait(); break;
    }
  }

  protected void UpdateReady() {
    if (_owner._DirectionTrigger == true) {
      _owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
      _state = State.Play;
    }
  }

  protected void UpdatePlay() {
    // _IsPlaying turns false once the Once-mode start clip has finished.
    if (_owner._AnimationController._IsPlaying == false) {
      _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop);
      _state = State.Wait;
    }
  }

  protected void UpdateWait() {
    if (_owner._IsAbleCombat == true) {
      // If either the monster-order master check or the party net master flag is true, the owner
      // decides its own next action; otherwise it waits in ReadyOrder.
      if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false) {
        _owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
      } else {
        _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
      }
    }
  }

  public override void Leave() {
    _state = State.Ready;

    // The particle is deleted by its hash code and the field is cleared, so a second Leave deletes
    // nothing.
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
            // The key name is lowercased before lookup, so "start" resolves to 555307, or to
            // 555407 for a raid boss.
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

    // Events handled here stop; all others go on to the base state.
    if (doIt == true)
      return true;

    return base.OnMessage(senderObj, evt);
  }
}
