/*
 * Starts the time checker on each poll while the common mode UI exists and its current mode equals
 * the configured mode type. While that UI is absent, nothing happens.
 */
using UnityEngine;

public class QuestTriggerCondition_CurrentModeGameUIType : QuestTriggerConditionBase
{
    [SerializeField]
    private ModeInfoManager.ModeType _modeType;
	
    protected override void CheckCondition()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICommonMode.GetDefaultName()))
		{
			UICommonMode uiCommonMode = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICommonMode.GetDefaultName()) as UICommonMode;
			if (uiCommonMode._curMode == _modeType)
			{
				_InTimeChecker.Start();
			}
		}
	}
}
