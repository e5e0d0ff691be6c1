using UnityEngine;

/// <summary>
/// Met while the chosen quest flag's completion equals _isCompleteConditionFlag, so it can wait for
/// either completed or not completed.
/// </summary>
public class QuestTriggerCondition_CompleteQuestConditionFlag : QuestTriggerConditionBase
{
	[SerializeField]
	protected int _targetFlagIndex = 0;

	[SerializeField]
	[HideInInspector]
	protected Quest _parentQuest = null;

	protected QuestConditionFlag _targetQuestConditionFlag = null;

	[SerializeField]
	protected bool _isCompleteConditionFlag = false;

	public override void StartProcess()
    {
		if(_parentQuest != null)
		{
			// The index must be in range; the flag is resolved only here, so CheckCondition does
			// nothing until StartProcess has run.
			_targetQuestConditionFlag = _parentQuest._QuestConditionFlag[_targetFlagIndex];
		}
    }

	protected override void CheckCondition()
    {
		if(_targetQuestConditionFlag != null && _targetQuestConditionFlag._IsComplete == _isCompleteConditionFlag)
		{
			_InTimeChecker.Start();
		}
    }

	/// <summary>
	/// Takes effect only on the next StartProcess.
	/// </summary>
	public void SetFlagIndex(int flagIndex)
	{
		_targetFlagIndex = flagIndex;
	}
}
