/*
 * Equips an item the hero already owns. The item is looked up by the hero's sequence and the
 * serialized item code, and it is equipped by its serial code only when the hero exists, the code
 * is positive and the item is an EquipmentItem.
 */
using UnityEngine;

public class QuestTriggerAction_EquipItemToHero : QuestTriggerActionBase
{
    [SerializeField]
    protected int _itemCode;

    protected override void TriggerActionProccess()
    {
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && _itemCode > 0)
        {
            EquipmentItem item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode) as EquipmentItem;

            if(item != null)
            {
                // Only items that are currently unequipped or in village storage are equipped; an
                // item already on some part is left as it is.
                if (item._EquipedParts == Constants.EquipmentParts.Unequip || item._EquipedParts == Constants.EquipmentParts.VillageStorage)
                {
                    SingletonBase<ItemManager>.Instance.Equip(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item._ItemSerialCode);
                }
            }
        }
    }
}
