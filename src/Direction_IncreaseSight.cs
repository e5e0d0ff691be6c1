/*
 * Raises a monster's vision buff, moves it into ActorPrepareCombat if it can fight, and removes
 * the buff again. All of this happens in one step once the monster has finished creation.
 */
using UnityEngine;

public class Direction_IncreaseSight : DirectionBase
{
    protected MonsterRootBase   _monster;
    protected float             _increaseSight;
    protected float             _oriSight;

    /// <summary>
    /// Must run before the direction starts. It registers the stage command controller, stores the
    /// target and amount, then sets up qualification.
    /// </summary>
    public void Init(MonsterRootBase monster, float sight)
    {
        AddStageCommandController();

        _monster = monster;
        _increaseSight = sight;
        InitQualification();
    }

    protected override void DirectionProccess()
    {
        if (_monster == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        // 객체 생성 완료 될때까지 대기 한다.
        if (!_monster._IsCompleteCreate)
        {
            return;
        }

        switch (_step)
        {
            case 0:
                // 시야 증가
                _monster.AddStatusBuffValue(ObjectStatusType.Buff_Vision, _increaseSight);

                if (_monster._IsAbleCombat)
                {
                    _monster.ChangeState(Constants.ObjectState.ActorPrepareCombat);
                }

                // The same amount is subtracted, so the extra sight holds only during the state
                // change above.
                _monster.AddStatusBuffValue(ObjectStatusType.Buff_Vision, -_increaseSight);

                _step++;
                break;

            default:
                _IsDirectionComplete = true;
                break;
        }
    }
}
