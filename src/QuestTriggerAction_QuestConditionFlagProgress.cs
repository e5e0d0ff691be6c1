/*
 * Advances or resets one condition flag of the parent quest. InitStart resolves the flag by index
 * once, and each trigger then either resets that flag or advances it by one.
 */
using UnityEngine;

public class QuestTriggerAction_QuestConditionFlagProgress : QuestTriggerActionBase
{
    [SerializeField]
    protected int _targetFlagIndex;

    [HideInInspector]
    [SerializeField]
    protected Quest _parentQuest;

    protected QuestConditionFlag _targetQuestConditionFlag;

    [SerializeField]
    protected bool _isReset;

    protected override void InitStart()
    {
        if (_parentQuest != null)
        {
            // The flag is cached here, so calling SetTargetFlagIndex after InitStart does not
            // change which flag is affected. Without a parent quest the flag stays null, and
            // triggering does nothing.
            _targetQuestConditionFlag = _parentQuest._QuestConditionFlag[_targetFlagIndex];
        }
    }

    protected override void TriggerActionProccess()
    {
        if (_targetQuestConditionFlag != null)
        {
            if(_isReset)
            {
                _targetQuestConditionFlag.FlagReset();
            }
            else
            {
                _targetQuestConditionFlag.FlagProgress(1);
            }
        }
    }

    public void SetTargetFlagIndex(int flagIndex)
    {
        _targetFlagIndex = flagIndex;
    }
}
