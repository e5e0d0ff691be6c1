/*
 * Opens a shop content through the contents manager, chosen by the public cash shop tab type
 * field.
 */
using UnityEngine;

public class QuestTriggerAction_CreateCashShopUI : QuestTriggerActionBase
{
    /// <summary>
    /// Public, so the tab is serialized and shown in the inspector without SerializeField.
    /// </summary>
    public UICashShop.CashShopTabType _tapType;

    protected override void TriggerActionProccess()
    {
        // Tabs map as follows: EquipMent to GachaShop, Expend to ConsumableItemShop, Gem to
        // GemShop, Gold to GoldShop and Rune to BuyRun. Any other tab opens GemShop.
        switch(_tapType)
        {
            case UICashShop.CashShopTabType.EquipMent:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop);
                break;
            case UICashShop.CashShopTabType.Expend:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
                break;
            case UICashShop.CashShopTabType.Gem:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
                break;
            case UICashShop.CashShopTabType.Gold:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
                break;
            case UICashShop.CashShopTabType.Rune:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BuyRun);
                break;
            default:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
                break;
        }
    }
}
