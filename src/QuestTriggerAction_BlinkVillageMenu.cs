/*
 * Turns the blink icon on a village sub-menu on or off, chosen by anchor and array index. Nothing
 * happens when no village menu container is found.
 */
using UnityEngine;

public class QuestTriggerAction_BlinkVillageMenu : QuestTriggerActionBase
{
    [SerializeField]
    private UIConstants.Anchor _anchor;
    [SerializeField]
    private int _arrayIndex = 0;
    [SerializeField]
    private bool _isBlink = false;


    protected override void TriggerActionProccess()
    {
        UIVillageMenu uiVillageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
		
		if(uiVillageMenu != null)
			uiVillageMenu.SetSubMenuBlinkIcon(_anchor, _arrayIndex, _isBlink, string.Empty);
    }
}
