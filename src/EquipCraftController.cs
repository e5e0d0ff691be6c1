using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the equipment that can be crafted (the recipes of ItemEquipCraft) by class and level
/// band, and asks the server to craft one when its materials are held.
/// </summary>
public class EquipCraftController
{
	public const int LevelBand = 10;

	List<EquipCraftInfo> _craftList = new List<EquipCraftInfo>();

	/// <summary>Highest level band of any recipe.</summary>
	public int _MaxLevel { get; protected set; }

	static int HeroSeq { get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; } }

	public void SetCraftCodeList()
	{
		_craftList.Clear();
		_MaxLevel = LevelBand;

		ItemEquipCraft craft = SingletonGameObjectBase<ItemEquipCraft>.Instance;
		craft.InitData();
		foreach (var classPair in craft._dic) {
			foreach (var recipe in classPair.Value) {
				for (int i = 0; i < recipe.Value.Count; ++i) {
					int equipCode = recipe.Value[i]._code;
					ItemTableInfo info = new ItemTableInfo(equipCode);
					int count = info.CraftMaterialItemCount;
					NeedItemInfo[] needs = new NeedItemInfo[count];
					for (int k = 0; k < count; ++k) {
						int code, amount;
						info.GetCraftMaterialItemCode(k + 1, out code, out amount);
						needs[k] = new NeedItemInfo(code, amount);
					}
					_craftList.Add(new EquipCraftInfo(recipe.Key, equipCode, needs));
					int band = Mathf.Max((info.NeedLevel + LevelBand - 1) / LevelBand * LevelBand, LevelBand);
					_MaxLevel = Mathf.Max(_MaxLevel, band);
				}
			}
		}
	}

	/// <summary>
	/// The recipes of a class (and those of every class) whose equipment needs a level in the band
	/// that ends at level, of one season (0: any).
	/// </summary>
	public List<EquipCraftInfo> GetEquipCraftInfoList(int classCode, int level, int seasonCode)
	{
		List<EquipCraftInfo> list = new List<EquipCraftInfo>();
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		for (int i = 0; i < _craftList.Count; ++i) {
			ItemTableInfo info = new ItemTableInfo(_craftList[i]._EquipCode);
			int needClass = info.NeedClassInt;
			if (needClass != 0 && needClass != classCode)
				continue;
			if (info.NeedLevel > level || info.NeedLevel <= level - LevelBand)
				continue;
			if (seasonCode > 0 && table.HasData(_craftList[i]._CraftCode, "season_code")
				&& System.Convert.ToInt32(table.GetData(_craftList[i]._CraftCode, "season_code")) != seasonCode)
				continue;
			list.Add(_craftList[i]);
		}
		return list;
	}

	/// <summary>
	/// Crafts the equipment when every material is held; false (nothing sent) otherwise.
	/// </summary>
	public bool TryCraft(int equipCode)
	{
		ItemTableInfo info = new ItemTableInfo(equipCode);
		int count = info.CraftMaterialItemCount;
		for (int k = 0; k < count; ++k) {
			int code, amount;
			info.GetCraftMaterialItemCode(k + 1, out code, out amount);
			if (SingletonBase<ItemManager>.Instance.GetInvenItemCount(HeroSeq, code) < amount)
				return false;
		}

		ProtocolManager.Instance.itemProtocol.RequestPieceProducedItem(equipCode);
		return true;
	}
}
