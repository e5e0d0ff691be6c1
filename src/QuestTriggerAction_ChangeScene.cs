/*
 * Asks the scene manager to change to the scene type set in the inspector.
 */
using UnityEngine;


public class QuestTriggerAction_ChangeScene : QuestTriggerActionBase
{
    [SerializeField]
    protected SceneType	_sceneType;


    protected override void TriggerActionProccess()
    {
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState(_sceneType);
    }
}
