using System.Collections.Generic;

/// <summary>
/// Offers the hero gear just gained that is better than what is worn: each such item is shown (a
/// comparison tooltip) in the village; gained elsewhere (in a stage) it is held until the hero is
/// back in the village.
/// </summary>
public class EquipChangeManager : SingletonBase<EquipChangeManager>
{
	List<EquipmentItem> _heldItems = new List<EquipmentItem>();

	static int HeroSeq { get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; } }

	/// <summary>
	/// True when the hero may wear the item and it beats the worn item of its part.
	/// </summary>
	static bool IsBetter(EquipmentItem item)
	{
		if (item == null || item.IsEquiped || item._ItemTableInfo.IsEquipable() == false)
			return false;

		EquipmentItem worn = SingletonBase<ItemManager>.Instance.GetCharacterEquipItem(HeroSeq, item._ItemTableInfo.EquipParts);
		return worn == null || item.GetMaxGearValue() > worn.GetMaxGearValue();
	}

	/// <summary>
	/// Keeps the better gear of a list to offer later.
	/// </summary>
	public void HoldItemList(List<ItemBase> items)
	{
		if (items == null)
			return;

		for (int i = 0; i < items.Count; ++i) {
			EquipmentItem item = items[i] as EquipmentItem;
			if (IsBetter(item) && _heldItems.Contains(item) == false)
				_heldItems.Add(item);
		}
	}

	/// <summary>
	/// Offers the better gear of a list now when in the village (or always when isForce), else
	/// holds it.
	/// </summary>
	public void CanShow(List<ItemBase> items, bool isForce)
	{
		HoldItemList(items);
		if (isForce || SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
			CanShow();
	}

	/// <summary>
	/// Offers the best held item that still beats the worn gear; the rest are dropped.
	/// </summary>
	public void CanShow()
	{
		EquipmentItem best = null;
		for (int i = 0; i < _heldItems.Count; ++i) {
			EquipmentItem item = _heldItems[i];
			if (SingletonBase<ItemManager>.Instance.IsExistItem(HeroSeq, item._ItemSerialCode) == false || IsBetter(item) == false)
				continue;
			if (best == null || item.GetMaxGearValue() > best.GetMaxGearValue())
				best = item;
		}
		_heldItems.Clear();

		if (best != null)
			SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(best, eUI_TYPE.EQUIP_CHANGE);
	}
}
