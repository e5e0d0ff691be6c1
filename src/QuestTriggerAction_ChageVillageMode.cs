/*
 * Switches the village manager to the village mode state chosen in the inspector when the action
 * fires.
 */
using UnityEngine;

public class QuestTriggerAction_ChageVillageMode : QuestTriggerActionBase
{
    [SerializeField]
    protected Constants.VillageModeState _VillageModeState;


    protected override void TriggerActionProccess()
    {
        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(_VillageModeState);
    }
}
