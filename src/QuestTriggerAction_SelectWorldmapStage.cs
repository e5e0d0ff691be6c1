/*
 * Selects a stage on the world map UI. This happens only when the data table has the serialized
 * stage code and a world map container is found under its default name.
 */
using UnityEngine;

public class QuestTriggerAction_SelectWorldmapStage : QuestTriggerActionBase
{
    [SerializeField]
    private int _stageCode;

    protected override void TriggerActionProccess()
    {
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_stageCode))
        {
            return;
        }

        UIWorldmap worldmap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIWorldmap.GetDefaultName()) as UIWorldmap;

        if (worldmap != null)
        {
            worldmap.SelectStage(_stageCode);
        }
    }
}
