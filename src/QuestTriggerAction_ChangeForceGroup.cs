/*
 * Edits the force groups of every ObjectBase in the linked parameter list. The change type decides
 * whether the group is added, removed, or set in place of the existing groups. Other entries are
 * skipped, and a missing parameter component does nothing.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeForceGroup : QuestTriggerActionBase
{
    /// <summary>
    /// Selects which ObjectBase force-group call runs for each object; Set maps to
    /// ChangeForceGroup.
    /// </summary>
    public enum ChangeType
    {
        Add,
        Remove,
        Set
    }
    [SerializeField]
    protected QuestTriggerParameters _QuestTriggerParameters;

    [SerializeField]
    protected Constants.ForceGroupType _forceGroupType;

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
						tempObject.AddForceGroup(_forceGroupType);
						break;
					case ChangeType.Remove:
						tempObject.RemoveForceGroup(_forceGroupType);
						break;
					case ChangeType.Set:
						tempObject.ChangeForceGroup(_forceGroupType);
						break;
					}
                }
            }
        }
    }
}
