using OBTARIX;
using UnityEngine;

/// <summary>
/// Handles buffs in every state and turns damage buffs into facing the attacker and playing a hit
/// reaction.
/// </summary>
public class ObdeniaMonsterGlobalState : ObdeniaBaseMonsterState
{
    protected bool _isLookAttacker = true;



    public ObdeniaMonsterGlobalState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isSuccessMsgProcess = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.BuffEvent:
                BuffEvent buffEvent = evt as BuffEvent;
                TakeBuff(buffEvent);
                isSuccessMsgProcess = true;
                break;
        }

        return isSuccessMsgProcess;
    }

    #region for buff
    protected virtual void TakeBuff(BuffEvent buffEvent)
    {
        if (buffEvent == null) return;

        // 죽으면 공격받는거 방지..
        if (_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorDie) return;

        // 디버프 버프에 대해 처리..
        // 이펙트는 몬스터가 처리..

        if (!_owner.CheckTakeBuff(buffEvent))
        {
            return;
        }

        _owner.TakeBuff(buffEvent);



        // 데미지 버프를 처리해야 하는 경우일때만..
        if (Buff.IsDamageBuff(buffEvent._BuffCode))
        {
            // 스톤, 프로즌, 공포, 기절에 의해 멈춤 상태에서는 바라보지 못 함..
            if (_owner._CurrentStateKey != Constants.ObjectState.ActorStone &&
                _owner._CurrentStateKey != Constants.ObjectState.ActorFrozen &&
                _owner._CurrentStateKey != Constants.ObjectState.ActorFear &&
                _owner._CurrentStateKey != Constants.ObjectState.ActorStun &&
                _owner._IsLookAttacker==true && 
                buffEvent._BuffEventType != BuffEventType.ProjectileDamage)
            {
                // The rotation reads the position carried by the incoming buff when it has one.
                if (buffEvent._TargetPos != null)
                {
                    _owner.transform.LookAt(new Vector3(buffEvent._TargetPos.Value.x, _owner.transform.position.y, buffEvent._TargetPos.Value.z));
                }
                else
                {
                    _owner.transform.LookAt(new Vector3(buffEvent._Owner.transform.position.x, _owner.transform.position.y, buffEvent._Owner.transform.position.z));
                }
            }

            // 데미지 상태로 변경..
            if (_owner._IsDie)
                _owner.ChangeState(Constants.ObjectState.ActorDie);
            else
            {
                // 타입에 의해 데미지 모션을 변경할 수 있느지 체크..
                if (!_owner.CheckChangeDamageMotionState()) return;

                _owner.ChangeState(Constants.ObjectState.ActorDamaged);
            }
        }
    }
    #endregion  // for buff
}
