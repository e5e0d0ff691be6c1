/*
 * Completes on a stage object event chosen by _ObjectState, checked only after the target has
 * spawned. Spawn completes at once, and Destroy waits for the StageObjectDestroy state.
 * Destroy_delay waits until ObjectManager reports the root's unique code as a die object. Open
 * accepts either the open or the destroy state, and both destroy modes also complete when the
 * spawned root is gone.
 */
using UnityEngine;
using Constants;

public class Qualification_SpawnStageObject : QualificationBase
{
    ////////////////////////////////////////////////////////////////////////////
    // Using field variable
    ////////////////////////////////////////////////////////////////////////////
    public SpawnObject _TargetObject = null;
    
    public eQUALIFICATION_STATE _ObjectState = eQUALIFICATION_STATE.Destroy;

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

        // Because of this wait, Spawn mode completes on the first check after spawning.
        if (!_TargetObject._IsSpawnComplete)
        {
            return;
        }

        // Any value without a case here does nothing.
        switch (_ObjectState)
        {
            case eQUALIFICATION_STATE.Spawn:
                {
                    Complete();
                    break;
                }
            case eQUALIFICATION_STATE.Destroy:
                {
                    CheckDestroy(false);
                    break;
                }
            case eQUALIFICATION_STATE.Destroy_delay:
                {
                    CheckDestroy(true);
                    break;
                }
            case eQUALIFICATION_STATE.Open:
                {
                    CheckOpen();
                    break;
                }
        }
    }

    private void CheckOpen()
    {
        // A missing root never completes the Open check, unlike the destroy checks.
        if (_TargetObject != null && _TargetObject._ObjectRoot != null)
        {
            // A destroyed object also counts as opened.
            if (_TargetObject._ObjectRoot._StateMachine._CurrentKey == Constants.ObjectState.StageObjectDestroy ||
                _TargetObject._ObjectRoot._StateMachine._CurrentKey == Constants.ObjectState.StageObjectOpen)
            {
                Complete();
            }
        }
    }

    private void CheckDestroy(bool bDelay)
    {
        if (_TargetObject != null)
        {
            if (_TargetObject._ObjectRoot != null)
            {
                if (bDelay)
                {
                    // The delayed mode waits for ObjectManager's die record instead of the state
                    // change.
                    if (SingletonGameObjectBase<ObjectManager>.Instance.IsExistDieObject(_TargetObject._ObjectRoot._UniqueCode))
                    {
                        Complete();
                    }
                }
                else
                {

                    if (_TargetObject._ObjectRoot._StateMachine._CurrentKey == Constants.ObjectState.StageObjectDestroy)
                    {
                        Complete();
                    }
                }
            }
            else
            {
                // A root that is already gone counts as destroyed.
                Complete();
            }
        }
    }
}
