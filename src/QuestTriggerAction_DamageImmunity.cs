/*
 * Turns damage immunity on or off for the first ObjectBase in the linked parameters; a missing
 * list or a non-ObjectBase first entry leaves everything unchanged.
 */
using UnityEngine;

public class QuestTriggerAction_DamageImmunity : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _questTriggerParameters = null;
    [SerializeField]
    protected bool _isImmunity = false;

    protected override void TriggerActionProccess()
    {
        if (_questTriggerParameters == null)
            return;

        ObjectBase owner = _questTriggerParameters.GetFirstParameter() as ObjectBase;
            
        if(owner != null)
        {
            owner.SetDamageImmunity(_isImmunity);
        }
    }
}
