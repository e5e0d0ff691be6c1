/*
 * Holds a serialized stamina value; its trigger override has an empty body.
 */
using UnityEngine;

public class QuestTriggerAction_SetStamina : QuestTriggerActionBase
{
    [SerializeField]
    private int _stamina;

	protected override void TriggerActionProccess()
    {
	}
}
