/*
 * Looks up a building by code through the object manager, then enters it when the flag is true or
 * exits it otherwise; an unknown code does nothing.
 */
using UnityEngine;

public class QuestTriggerAction_BuildingEnter : QuestTriggerActionBase
{
    [SerializeField]
    protected int _buildingCode = 0;
    [SerializeField]
    protected bool _isEnter = true;

    protected override void TriggerActionProccess()
    {
        BuildingBase building = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding(_buildingCode);

        if (building != null)
        {
            if (_isEnter)
            {
                building.EnterBuilding();
            }
            else
            {
                building.ExitBuilding();
            }
        }
    }
}
