/*
 * Looks up an item code among the hero's items and starts _InTimeChecker when its presence matches
 * _isExist. An equipment item must also match _isEquip in its equipped state; any other item
 * counts on presence alone.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ExistItem : QuestTriggerConditionBase
{
	[SerializeField]
	private int _itemCode;

	/// <summary>
	/// Consulted only for equipment items, and only when _isExist is true.
	/// </summary>
	[SerializeField]
	private bool _isEquip;

	[SerializeField]
	private bool _isExist	= true;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	protected override void CheckCondition()
	{
		ItemBase item	= SingletonBase<ItemManager>.Instance.FindItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode );
		if( _isExist == true )
		{
			if( item != null )
			{
				EquipmentItem equipmentItem	= item as EquipmentItem;
				if( equipmentItem != null )
				{
					if( _isEquip == equipmentItem.IsEquiped )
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
		else
		{
			if( item == null )
			{
				_InTimeChecker.Start();
			}
		}
	} // CheckCondition ()
} // QuestTriggerCondition_ExistItem
