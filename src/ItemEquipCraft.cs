/*
 * Builds once a craftable-recipe index from the equipment data table. It is keyed by class code,
 * with 0 for shared rows, then by each craftable row code, holding up to ten CraftData entries
 * from columns item1_code through item10_code. Some entries of the hero's class or class 0
 * register an inventory callback that raises a badge on the entry and on this singleton.
 * GetCraftItems merges shared and class rows for one grade, and ResetBadge clears the flags.
 */
using System;
using System.Collections.Generic;
using System.Data;

public class ItemEquipCraft : SingletonGameObjectBase<ItemEquipCraft>
{
	public class CraftData
	{
		public int _code = 0;
		public bool _newBadge = false;

		/// <summary>
		/// Registers UpdateBadge under this code only when an inventory is given. Entries built
		/// with null get no updates.
		/// </summary>
		public CraftData(int code, Inventory inven, bool newBadge = false)
		{
			_code = code;
			_newBadge = newBadge;

			if (inven != null)
			{
				inven.AddCmd(_code, UpdateBadge);
			}
		}

		/// <summary>
		/// Compares the item's amount with the count of craft material 1 of this code (amount 5
		/// against count 5 sets both flags). A false result clears only this entry, and the
		/// singleton flag stays set until ResetBadge.
		/// </summary>
		public bool UpdateBadge(ItemBase item)
		{
			int code = 0;
			int count = 0;
			ItemTableInfo.GetItemInfo(_code).GetCraftMaterialItemCode(1, out code, out count);
			if (item._Amount >= count)
			{
				_newBadge = true;
				SingletonGameObjectBase<ItemEquipCraft>.Instance._newBadge = true;
			}
			else
			{
				_newBadge = false;
			}
			return _newBadge;
		}
	}

	public bool _newBadge = false;
	public Dictionary<int, Dictionary<int, List<CraftData>>> _dic = new Dictionary<int, Dictionary<int, List<CraftData>>>();
	public readonly int START_INDEX = 140010001;

	protected override void _Awake()
	{
		InitData();
	}

	public void InitData()
	{
		// Returns once filled, so repeat calls do not duplicate entries.
		if (_dic.Count > 0)
		{
			return;
		}

		List<int> code_list = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes((int)DataTableInfo.DataTableIndex.ITEM_EQUIP);
		if (code_list.Count <= 0)
		{
			return;
		}

		int char_class = 0;
		int itemcode = 0;
		Dictionary<int, List<CraftData>> dic = null;
		List<CraftData> craftitemlist = null;
		Inventory inven = SingletonBase<ItemManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		// The hero must already exist when this runs, since its class is read here.
		int playerhero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;

		ItemBase findItem = null;
		
		for (int i = 0; i < code_list.Count; ++i)
		{
			if (!IsCraft(code_list[i]))
			{
				continue;
			}

			char_class = Class(code_list[i]);

			if (!_dic.ContainsKey(char_class))
			{
				_dic.Add(char_class, new Dictionary<int, List<CraftData>>());
			}

			if (!_dic.TryGetValue(char_class, out dic))
			{
				continue;
			}

			if (!dic.ContainsKey(code_list[i]))
			{
				dic.Add(code_list[i], new List<CraftData>());
			}

			if (!dic.TryGetValue(code_list[i], out craftitemlist))
			{
				continue;
			}

			// Stops at the first non-positive code, so a row yields at most ten entries from
			// consecutive columns.
			for (int j = 0; j < 10; ++j)
			{
				itemcode = ItemCode(code_list[i], j + 1);
				if (itemcode <= 0)
				{
					break;
				}

				if (char_class == 0 || playerhero == char_class)
				{
					findItem = inven.FindItem(itemcode);
					int needcode = 0;
					int needcount = 0;
					ItemTableInfo.GetItemInfo(itemcode).GetCraftMaterialItemCode(1, out needcode, out needcount);
					// A callback is registered only when the item is held and its amount is at
					// most the material count (hold 3, need 5 registers). Unheld items get none.
					if (findItem != null && findItem._Amount <= needcount)
					{
						craftitemlist.Add(new CraftData(itemcode, inven, false));
					}
					else
					{
						craftitemlist.Add(new CraftData(itemcode, null, false));
					}

				}
				else
				{
					craftitemlist.Add(new CraftData(itemcode, null, false));
				}
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown class. The returned lists are the same objects as in _dic, so
	/// flag changes show in both.
	/// </summary>
	public Dictionary<int, List<CraftData>> GetCraftItems(int char_class, int grade)
	{
		if(!_dic.ContainsKey(char_class))
		{
			return null;
		}

		Dictionary<int, List<CraftData>> select_dic = new Dictionary<int, List<CraftData>>();

		Dictionary<int, List<CraftData>> basic_dic = null;
		// Shared class 0 recipes come first. If the class is itself 0, only the second pass adds them.
		if(char_class != 0 && _dic.TryGetValue(0, out basic_dic))
		{

			foreach(var item in basic_dic)
			{
				if (Grade(item.Key) != grade)
				{
					continue;
				}

				select_dic.Add(item.Key, item.Value);
			}
		}

		Dictionary<int, List<CraftData>> dic = null;
		if (!_dic.TryGetValue(char_class, out dic))
		{
			return select_dic;
		}

		foreach (var item in dic)
		{
			if(Grade(item.Key) != grade)
			{
				continue;
			}

			select_dic.Add(item.Key, item.Value);
		}


		return select_dic;
	}

	/// <summary>
	/// Registered callbacks stay, so later inventory updates can set the flags again.
	/// </summary>
	public void ResetBadge()
	{
		_newBadge = false;
		foreach(var grade in _dic)
		{
			foreach(var list in grade.Value)
			{
				foreach(var item in list.Value)
				{
					if(item == null)
					{
						continue;
					}

					item._newBadge = false;
				}
			}
		}

	}

	#region NAME DESC
	public string ItemName(int code)		{	return LocalizationUtil.FindName(code);	}
	public string Description(int code)		{	return LocalizationUtil.FindDescription(code);	}
	
	#endregion

	public int Class(int code)			{	return (int)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "cha_class_code"));				}
	public int Grade(int code)			{	return (int)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "grade_type"));					}
	public bool IsCraft(int code)		{	return Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "craft_able"));		}
	/// <summary>
	/// idx 3 reads column item3_code.
	/// </summary>
	public int ItemCode(int code, int idx)	{	return (int)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "item" + idx + "_code"));		}
}
