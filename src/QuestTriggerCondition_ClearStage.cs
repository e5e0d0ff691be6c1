/*
 * Starts the time checker once the configured stage has clear info with a play count above zero. A
 * missing record counts as zero plays.
 */
using UnityEngine;

public class QuestTriggerCondition_ClearStage : QuestTriggerConditionBase
{
	[SerializeField]
	protected int stageCode = 0;

	protected override void CheckCondition()
	{
		int playCount = 0;
		StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(stageCode);
		if (stageInfo != null)
			playCount = stageInfo.PlayCount;

        if (playCount > 0)
		{
			_InTimeChecker.Start();
		}
	}
}
