/*
 * Starts _InTimeChecker when SceneManager's previous scene type equals _sceneType, which
 * SetSceneType can change at run time.
 */
using UnityEngine;
using Constants;

public class QuestTriggerCondition_PrevScene : QuestTriggerConditionBase 
{
	[SerializeField]
	protected SceneType _sceneType;

	protected override void CheckCondition()
	{
		if( SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == _sceneType )
		{
			_InTimeChecker.Start();
		}
	} // CheckCondition ()

	public void SetSceneType( SceneType sceneType )
	{
		_sceneType = sceneType;
	}
} // QuestTriggerCondition_PrevScene 
