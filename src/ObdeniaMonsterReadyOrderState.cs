/*
 * Waits for orders with the idle clip; a dead owner goes straight to the die state on entry. It
 * leaves when the monster can fight without playing by order. On the network master it also leaves
 * once a target has been held for _noActionCheckTime seconds, switching to the hero first.
 */
using OBTARIX;
using UnityEngine;

public class ObdeniaMonsterReadyOrderState : ObdeniaBaseMonsterState
{
    /// <summary>
    /// The timer counts down only on the network master and only while a target exists; Leave
    /// restores 0.6, so each entry waits the full time, about 36 frames at 60 frames per second.
    /// </summary>
    float _noActionCheckTime = 0.6f;



    public ObdeniaMonsterReadyOrderState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override void Enter()
    {
        if (_owner._IsDie)
        {
            _owner.ChangeState(Constants.ObjectState.ActorDie);
            return;
        }

        // animation 재생상태를 idle로 채움..
        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString());
    }

    public override void Update()
    {
        if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
        {
            if (_owner._TargetObject != null)
            {
                _noActionCheckTime -= Time.deltaTime;

                if (_noActionCheckTime <= 0.0f)
                {
                    // When the timer runs out, the target is replaced by the hero's actor root
                    // regardless of the previous target.
                    _owner.ChangeTarget(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
                    _owner.StartCombat(true);
                    _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
                    return;
                }
            }
        }


        // 명령 처리를 설정하지 않았다면..
        if (!_owner.IsPlayingByOrder() && _owner._IsAbleCombat)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);
            return;
        }

        CheckTarget();
    }

    public override void Leave()
    {
        base.Leave();

        _noActionCheckTime = 0.6f;
    }

    /// <summary>
    /// A dead current target is passed to SetThreat; nothing happens when the owner itself is dead.
    /// </summary>
    void CheckTarget()
    {
        if (_owner._IsDie) return;

        if(_owner._TargetObject != null && _owner._TargetObject._IsDie)
        {
            _owner.SetThreat(_owner._TargetObject);
        }
    }
}
