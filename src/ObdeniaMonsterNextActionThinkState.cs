/*
 * Picks the monster's next action from the owner's _Tactics on each Update. Candidates are tactics
 * whose condition holds and whose action the owner may enter. A candidate with a negative weight
 * is taken at once; otherwise a weighted random pick decides. Enter redirects to the attack-delay
 * state while a delay is pending, and the state retries every frame until a change happens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObdeniaMonsterNextActionThinkState : ObdeniaBaseMonsterState
{
    protected List<int> _tacticIndexList = null;
    protected int _totalWeight = 0;



    public ObdeniaMonsterNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        if (_owner._AttackDelayTime > 0.0f)
        {
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
            return;
        }

        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString());

        // The candidate list and the weight total exist only while this state is active; Leave
        // sets the list back to null.
        _tacticIndexList = new List<int>();
        _totalWeight = 0;
    }

    public override void Update()
    {
        _totalWeight = 0;

        bool isConfirmAction = false;

        for (int i = 0; i < _owner._Tactics.Count; ++i)
        {
            isConfirmAction = _owner._Tactics[i].IsConfirmAction();

            if (isConfirmAction && _owner.IsAbleChangeState(_owner._Tactics[i]._Action))
            {
                // A negative weight acts as a priority: that tactic fires immediately, and if it
                // has no selected target, Update returns without weighing any other tactic this
                // frame.
                if (_owner._Tactics[i]._Weight < 0)
                {
                    if (_owner._Tactics[i]._SelectedTarget != null)
                    {
                        _owner.ChangeTarget(_owner._Tactics[i]._SelectedTarget);

                        _owner.ChangeState(_owner._Tactics[i]._Action, true, _owner._Tactics[i]._ActionValue);
                    }

                    return;
                }

                _tacticIndexList.Add(i);
                _totalWeight += _owner._Tactics[i]._Weight;
            }
        }

        // Weight가 0보다 큰 값이 있다면, 처리..
        if (_totalWeight > 0)
        {
            // Integer Random.Range excludes its upper bound, so adding one makes the roll run from
            // 1 to the total inclusive.
            int currentWeight = UnityEngine.Random.Range(1, _totalWeight + 1);

            int weight = 0;
            int totalWeight = 0;

            foreach (var index in _tacticIndexList)
            {
                // Example: weights 3, 5 and 2 give a total of 10, and a roll of 7 passes the first
                // tactic (running sum 3) and stops at the second (running sum 8). A zero-weight
                // candidate never matches, because its running sum equals the previous one, which
                // was already below the roll.
                totalWeight = weight + _owner._Tactics[index]._Weight;

                if (totalWeight >= currentWeight)
                {
                    // The action is checked again before the change; if the check fails, the loop
                    // still stops and the pick is retried on the next Update.
                    if (_owner.IsAbleChangeState(_owner._Tactics[index]._Action))
                    {
                        if(_owner._Tactics[index]._SelectedTarget != null)
                        {
                            _owner.ChangeTarget(_owner._Tactics[index]._SelectedTarget);
                        }

                        _owner.ChangeState(_owner._Tactics[index]._Action, true, _owner._Tactics[index]._ActionValue);
                    }

                    break;
                }

                weight = totalWeight;
            }
        }
    }

    public override void Leave()
    {
        _tacticIndexList = null;
        _totalWeight = 0;
    }
}
