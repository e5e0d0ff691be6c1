/*
 * Changes the ment of every ObjectBase in the linked parameter list when the action fires; entries
 * of other types are skipped, and a missing parameter component does nothing.
 */
using UnityEngine;

public class QuestTriggerAction_AddObjectMent : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _QuestTriggerParameters = null;

    [SerializeField]
    protected int _mentInfoCode = 0;

    [SerializeField]
    protected bool _isClearObjectMent = false;

    protected override void TriggerActionProccess()
    {
        if(_QuestTriggerParameters != null)
        {
            object[] listContainer = _QuestTriggerParameters.GetParameters();
            ObjectBase tempObject = null;
            for(int i = 0; i< listContainer.Length; i++ )
            {
                tempObject = listContainer[i] as ObjectBase;
                if(tempObject != null)
                {
                    // A ment code of 0 restores each object's default ment and ignores the clear
                    // flag. Any other code is added, after clearing the existing ments when the
                    // flag is set.
                    if (_mentInfoCode == 0)
                    {
                        tempObject._ObjectMentController.SetDefaultMent();
                    }
                    else
                    {
                        if (_isClearObjectMent)
                        {
                            tempObject._ObjectMentController.ClearMent();
                        }

                        tempObject._ObjectMentController.AddMent(_mentInfoCode);
                    }
                }
            }
        }
    }
}
