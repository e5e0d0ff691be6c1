/*
 * Starts _InTimeChecker only when an equipment item with the code sits unequipped in the chosen
 * inventory category of the hero. Each failed step returns early.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ItemPosition : QuestTriggerConditionBase
{
	[SerializeField]
	private int _itemCode;

	[SerializeField]
	private InventoryCategory _inventoryCategory;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	protected override void CheckCondition()
	{
		// With category None, the condition can never pass.
		if( _inventoryCategory == InventoryCategory.None )
		{
			return;
		}

		ItemBase item	= SingletonBase<ItemManager>.Instance.FindItem( _inventoryCategory, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode );
		if( item == null )
		{
			return;
		}

		// Items that aren't equipment never pass, even when found.
		EquipmentItem equipmentItem	= item as EquipmentItem;
		if( equipmentItem == null )
		{
			return;
		}

		if( equipmentItem.IsEquiped == true )
		{
			return;
		}

		_InTimeChecker.Start();
	} // CheckCondition ()
} // QuestTriggerCondition_ItemPosition
