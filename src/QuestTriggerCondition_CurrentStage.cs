/*
 * The stage code is compared only in Field or TutorialField scenes, after loading completes. In
 * any other scene the stage counts as different, so only _isSame false passes. A field scene that
 * is still loading passes neither setting.
 */
using UnityEngine;

public class QuestTriggerCondition_CurrentStage : QuestTriggerConditionBase
{
	[SerializeField]
	protected int _stageCode = 0;

	[SerializeField]
	protected bool _isSame = true;
	
	public override void StartProcess()
	{}

	protected override void CheckCondition()
	{
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.Field:
		case SceneType.TutorialField:
		{
           	if (SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene)
           	{
				if(_isSame)
				{
					if(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode == _stageCode)
					{
						_InTimeChecker.Start();
					}
				}
				else
				{
					if(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode != _stageCode)
					{
						_InTimeChecker.Start();
					}
				}
     		}
		}
			break;
			
		default:
		{
            // Outside field scenes there is no current stage to compare, so only the "not same"
            // setting can succeed.
            if (_isSame == false)
			{
           		_InTimeChecker.Start();
            }
		}
			break;
		}
	}
	
	public void SetStageCode(int code)
	{
		_stageCode = code;
	}
}
