/*
 * Starts the time checker while the current scene has the configured type. With _isLoadingComplete
 * set, it also waits until that scene reports that loading is complete.
 */
using UnityEngine;

public class QuestTriggerCondition_CurrentScene : QuestTriggerConditionBase
{
	[SerializeField]
	protected SceneType _sceneType;
	[SerializeField]
	protected bool _isLoadingComplete = false;

	protected override void CheckCondition()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == _sceneType)
		{
			if (_isLoadingComplete == true)
			{
				if (SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true)
				{
					_InTimeChecker.Start();
				}
			}
			else
			{
				_InTimeChecker.Start();
			}
		}
	}

	public void SetSceneType(SceneType sceneType)
	{
		_sceneType = sceneType;
	}
}
