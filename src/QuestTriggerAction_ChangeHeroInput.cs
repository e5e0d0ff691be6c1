/*
 * Sets which hero input types the input controller allows, using the inspector value, when fired.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeHeroInput : QuestTriggerActionBase
{
    [SerializeField]
    protected AllowInputType _inputType;

   

    protected override void TriggerActionProccess()
    {
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(_inputType);
    }
}
