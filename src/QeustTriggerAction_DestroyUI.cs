/*
 * Trigger action that destroys the UI container named _TargetName and does nothing when no
 * container with that name exists.
 */
using UnityEngine;

public class QeustTriggerAction_DestroyUI : QuestTriggerActionBase
{
    [SerializeField]
    protected string _TargetName = "none";

    protected override void TriggerActionProccess()
    {
        if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( _TargetName ) == true )
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _TargetName );
        }
    }
}
