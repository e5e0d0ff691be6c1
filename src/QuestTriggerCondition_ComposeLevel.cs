/*
 * Compares the level of the hero's item with the configured code against a threshold, using the
 * selected comparison, and starts the time checker when it holds. If the hero lacks the item, or
 * it is not an EquipmentItem, nothing happens.
 */
using UnityEngine;

public class QuestTriggerCondition_ComposeLevel : QuestTriggerConditionBase
{
	[SerializeField]
	private int _itemCode = 0;       
		
	[SerializeField]
	private int _composeLevel = 0;
	
	[SerializeField]
	private Constants.ComparisonType _comparisonType;

    protected override void CheckCondition()
	{
		EquipmentItem equipment = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode) as EquipmentItem;
		if (equipment != null)
		{
			// Example with a threshold of 5: Equal_High passes levels 5 and up, Low passes 4 and
			// below, and Unequal passes everything except 5.
			switch (_comparisonType)
			{
			case Constants.ComparisonType.Low:
				if (equipment._Level < _composeLevel)
				{
					_InTimeChecker.Start();
				}
				break;
			case Constants.ComparisonType.Equal:
				if (equipment._Level == _composeLevel)
				{
					_InTimeChecker.Start();
				}
				break;
			case Constants.ComparisonType.High:
				if (equipment._Level > _composeLevel)
				{
					_InTimeChecker.Start();
				}
				break;
			case Constants.ComparisonType.Unequal:
				if (equipment._Level != _composeLevel)
				{
					_InTimeChecker.Start();
				}
				break;
			case Constants.ComparisonType.Equal_Low:
				if (equipment._Level <= _composeLevel)
				{
					_InTimeChecker.Start();
				}
				break;
			case Constants.ComparisonType.Equal_High:
				if (equipment._Level >= _composeLevel)
				{
					_InTimeChecker.Start();
				}
				break;
			}
		}
	}
}
