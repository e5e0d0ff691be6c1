using System.Collections.Generic;
using UnityEngine;
using Constants;

/// <summary>
/// GameUtil: helpers about equipment and items.
/// </summary>
public static partial class GameUtil
{
	/// <summary>
	/// Whether the hero holds every evolve material (evolve_material_item[n]_code/_count) of a skill.
	/// </summary>
	public static bool IsEvolveSkillMaterialItem(int skillCode)
	{
		bool hasMaterial = false;
		int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

		for (int i = 1; i <= MaxBuffSlot; ++i)
		{
			string column = "evolve_material_item" + i;
			if (OBTARIX.DataTable.Instance.HasData(skillCode, column + "_code") == false)
				break;

			int itemCode = GetTableDataToInt(skillCode, column + "_code");
			if (itemCode <= 0)
				continue;

			int needCount = GetTableDataToInt(skillCode, column + "_count");
			ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(heroSeq, itemCode);
			if (item == null || item._Amount < needCount)
				return false;

			hasMaterial = true;
		}

		return hasMaterial;
	}

	/// <summary>
	/// Enchant level of the weapon a character has equipped; 0 without one.
	/// </summary>
	public static int GetWeaponForgeLevel(int characterSeq)
	{
		Dictionary<EquipmentParts, EquipmentItem> items = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(characterSeq);
		if (items == null || items.ContainsKey(EquipmentParts.Weapon) == false || items[EquipmentParts.Weapon] == null)
			return 0;

		return items[EquipmentParts.Weapon]._EnchantLevel;
	}

	/// <summary>
	/// The full-enchant effect of a set of equipment: the "full_effect" of the forge row for the
	/// lowest enchant level among the equipped parts; 0 when nothing is equipped or the row has none.
	/// </summary>
	public static int GetFullEnchantEffectPathKey(Dictionary<EquipmentParts, EquipmentItem> equipItems)
	{
		if (equipItems == null || equipItems.Count == 0)
			return 0;

		int minLevel = int.MaxValue;
		foreach (EquipmentItem item in equipItems.Values)
		{
			if (item == null)
				return 0;

			minLevel = Mathf.Min(minLevel, item._EnchantLevel);
		}

		if (minLevel <= 0 || minLevel == int.MaxValue)
			return 0;

		return GetTableDataToInt(810110001 + minLevel, "full_effect");
	}
}
