/*
 * Chooses a monster's next action from its tactics list. Enter sends the monster to attack delay
 * while one is pending, or to ready-order when this client is not the monster order master. Update
 * checks each tactic that confirms and whose action the owner can switch to. A negative weight is
 * taken at once; other tactics are chosen by weighted random.
 */
using Ralrerix;
using System.Collections.Generic;

public class MonsterNextActionThinkState : BaseMonsterState
{
    protected List<int> _tacticIndexList;
    protected int _totalWeight = 0;

    public MonsterNextActionThinkState(MonsterRootBase owner) : base(owner)
    {

    }

    public override void Enter()
    {
        _owner._MoveController.Stop();

        if (_owner._AttackDelayTime > 0)
        {
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
            return;
        }

        if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false)
        {
            _owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
            return;
        }

        // The idle loop starts at a random point, the same as in the idle state.
        _owner._AnimationController.Play(_owner.GetIdleAnimationName(), UnityEngine.WrapMode.Loop, false);

        if (_owner._AnimationController._CurClip != null)
        {
            _owner._AnimationController.SetCureentClipTime(UnityEngine.Random.Range(0.0f, _owner._AnimationController._CurClip.length));
        }

        if (_tacticIndexList == null)
        {
            // The index list is created on first use and emptied in Leave.
            _tacticIndexList = new List<int>();
        }

        _totalWeight = 0;
    }

    public override void Update()
    {
        _totalWeight = 0;
        bool bConfirm = false;

        for (int i = 0; i < _owner._Tactics.Count; i++)
        {
            bConfirm = _owner._Tactics[i].IsConfirmAction();

            if (bConfirm && _owner.IsAbleChangeState(_owner._Tactics[i]._Action))
            {
                // A negative weight forces that action; the first one in list order wins and ends
                // the pass.
                if (_owner._Tactics[i]._Weight < 0)
                {
                    if (_owner._Tactics[i]._SelectedTarget != null)
                    {
                        _owner.ChangeTarget(_owner._Tactics[i]._SelectedTarget);
                    }

                    _owner.ChangeState(_owner._Tactics[i]._Action, true, _owner._Tactics[i]._ActionValue);
                    _totalWeight = 0;
                    break;
                }
                else
                {
                    _tacticIndexList.Add(i);
                    _totalWeight += _owner._Tactics[i]._Weight;
                }
            }
        }

        if (_totalWeight > 0)
        {
            // rand runs from 1 to the total. With weights 3 and 1 and an empty list at the start
            // of the pass, the total is 4; a rand of 1–3 picks the first tactic and 4 picks the
            // second. A zero-weight tactic is never picked, because rand is at least 1.
            int rand = UnityEngine.Random.Range(1, _totalWeight + 1);

            _totalWeight = 0;
            for (int i = 0; i < _tacticIndexList.Count; i++)
            {
                _totalWeight += _owner._Tactics[_tacticIndexList[i]]._Weight;

                if (rand <= _totalWeight)
                {
                    if (_owner._Tactics[_tacticIndexList[i]]._SelectedTarget != null)
                    {
                        _owner.ChangeTarget(_owner._Tactics[_tacticIndexList[i]]._SelectedTarget);
                    }

                    _owner.ChangeState(_owner._Tactics[_tacticIndexList[i]]._Action, true, _owner._Tactics[_tacticIndexList[i]]._ActionValue);
                    break;
                }
            }
        }
    }

    public override void Leave()
    {
        // Emptying the list here keeps indices from this visit out of the next one.
        if (_tacticIndexList != null)
        {
            _tacticIndexList.Clear();
        }

        _totalWeight = 0;
    }
}
