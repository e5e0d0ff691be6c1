/*
 * Watches one Monster or NPC spawn object and reads its actor's state, treating a vanished or
 * non-Actor root as ActorDie. With _IsEqual it completes when the state equals _ActorState;
 * otherwise it completes when the state differs. Escort NPCs get extra handling in the equal case.
 * On ActorActionComplete, the current success state's ExcuteAfterAction runs before completion. On
 * ActorDie, completion waits until ObjectManager lists the escort's unique code as a die object.
 */
using UnityEngine;
using Constants;

public class Qualification_SpawnActorState : QualificationBase
{
    ////////////////////////////////////////////////////////////////////////////
    // Using field variable
    ////////////////////////////////////////////////////////////////////////////
    public SpawnObject _TargetObject = null;

    public Constants.ObjectState _ActorState = Constants.ObjectState.None;
    
    /// <summary>
    /// Hidden in the inspector; true selects equal matching.
    /// </summary>
    [HideInInspector]
    public bool _IsEqual = true;

    ////////////////////////////////////////////////////////////////////////////
    // Initialize
    ////////////////////////////////////////////////////////////////////////////
    protected override void UpdateChildInEditor()
    {
    }

    ////////////////////////////////////////////////////////////////////////////
    // Control
    ////////////////////////////////////////////////////////////////////////////
    protected override void CheckQualification()
    {
        if (_TargetObject == null)
        {
            return;
        }

        CodeTableCategory category = Constans.GetCategory(_TargetObject._ObjectCode);
        switch (category)
        {
            case CodeTableCategory.Monster:
            case CodeTableCategory.NPC:
                break;

            default:
                return;
        }

        // Nothing is checked before the spawn completes.
        if (!_TargetObject._IsSpawnComplete)
        {
            return;
        }

        Actor monster = _TargetObject._ObjectRoot as Actor;
        Constants.ObjectState monsterState = Constants.ObjectState.None;

        if (monster == null)
        {
            monsterState = Constants.ObjectState.ActorDie;
        }
        else
        {
            monsterState = monster._StateMachine._CurrentKey;
        }

        if (_IsEqual)
        {
            CheckEqualQualification(monsterState);
        }
        else
        {
            CheckDifferentQualification(monsterState);
        }
    }

    protected void CheckEqualQualification(Constants.ObjectState stateID)
    {
        if (stateID == _ActorState)
        {
            //호위 NPC인 경우 AfterAction이 실행 안됨.
            if (_TargetObject._ObjectRoot is EscortNpc)
            {
                EscortNpc escort = _TargetObject._ObjectRoot as EscortNpc;
                if (escort != null)
                {
                    if (_ActorState == Constants.ObjectState.ActorActionComplete)
                    {
                        // The cast yields null unless the escort is in its success state; in that
                        // case no after action runs, but completion still follows.
                        EscortActionSuccessState state = escort._StateMachine._CurrentState as EscortActionSuccessState;
                        if (state != null)
                        {
                            state.ExcuteAfterAction();
                        }
                    }
                    else if (_ActorState == Constants.ObjectState.ActorDie)
                    {
                        // Returning here retries on the next frame until the escort is registered
                        // as dead.
                        if (!SingletonGameObjectBase<ObjectManager>.Instance.IsExistDieObject(escort._UniqueCode))
                        {
                            return;
                        }
                    }
                }
            }

            Complete();
        }
    }

    protected void CheckDifferentQualification(Constants.ObjectState stateID)
    {
        // For example, _ActorState ActorDie with _IsEqual false completes as soon as the actor is
        // in any other state.
        if (stateID != _ActorState)
        {
            Complete();
        }
    }
}
