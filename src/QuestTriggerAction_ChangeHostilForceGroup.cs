/*
 * Edits the hostile force groups of every ObjectBase in the linked parameter list. The change type
 * decides whether the group is added, removed, or set in place of the existing hostile groups.
 * Other entries are skipped, and a missing parameter component does nothing.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeHostilForceGroup : QuestTriggerActionBase
{
    /// <summary>
    /// Selects which ObjectBase hostile-group call runs for each object; Set maps to
    /// ChangeHostileForceGroup.
    /// </summary>
    public enum ChangeType
    {
        Add,
        Remove,
        Set
    }
    [SerializeField]
    protected	QuestTriggerParameters		_QuestTriggerParameters;

    [SerializeField]
    protected	Constants.ForceGroupType	_forceGroupType;

    [SerializeField]
    protected ChangeType _changeType;

   

    protected override void TriggerActionProccess()
    {
        if (_QuestTriggerParameters != null)
        {
            object[] listContainer = _QuestTriggerParameters.GetParameters();
            ObjectBase tempObject = null;
            for (int i = 0; i < listContainer.Length; i++)
            {
                tempObject = listContainer[i] as ObjectBase;
                if (tempObject != null)
                {
					switch(_changeType)
					{
					case ChangeType.Add:
						tempObject.AddHostileForceGroup(_forceGroupType);
						break;
					case ChangeType.Remove:
						tempObject.RemoveHostileForceGroup(_forceGroupType);
						break;
					case ChangeType.Set:
						tempObject.ChangeHostileForceGroup(_forceGroupType);
						break;
					}
                }
            }
        }
    }
}
