/*
 * Starts the time checker on each poll while the cash shop UI exists and shows the configured tab.
 * While that UI is absent, nothing happens.
 */
using UnityEngine;

public class QuestTriggerCondition_CurrentCashshopTap : QuestTriggerConditionBase
{
    [SerializeField]
    private UICashShop.CashShopTabType _tapType;
	
    protected override void CheckCondition()
	{

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
		{
			UICashShop uiCashShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
			if (uiCashShop._curTabType == _tapType)
			{
				_InTimeChecker.Start();
			}
		}
	}
}
