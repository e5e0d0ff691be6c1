using System;
using System.Collections;
using System.Collections.Generic;
using Constants;
using UnityEngine;

/// <summary>
/// Holds one inventory per character sequence (the hero's with slot limits), the village storage
/// and the temporary loot bag, turns the server's item blocks into items, and keeps the "new item"
/// badges and the equipment work controllers (reinforce, evolve, option change, craft).
/// </summary>
public class ItemManager : SingletonBase<ItemManager>
{
	public enum RewardType
	{
		Gold,
		Gem,
		Ticket,
		Item
	}

	/// <summary>
	/// Sum of one passive option over the worn equipment.
	/// </summary>
	public class OptionValue
	{
		public int _option_code;
		public float _total_value;
	}

	public static class ItemSort
	{
		static int Level(ItemBase item)
		{
			EquipmentItem equip = item as EquipmentItem;
			return equip == null ? 0 : equip._Level;
		}

		/// <summary>
		/// Grade first (high first), then parts, then class, then level (ascending or descending).
		/// </summary>
		static int GradePartsClassLevel(ItemBase x, ItemBase y, int levelOrder)
		{
			int c = y._ItemTableInfo.GradeInt.CompareTo(x._ItemTableInfo.GradeInt);
			if (c != 0) return c;
			c = ((int)x._ItemTableInfo.EquipParts).CompareTo((int)y._ItemTableInfo.EquipParts);
			if (c != 0) return c;
			c = x._ItemTableInfo.NeedClassInt.CompareTo(y._ItemTableInfo.NeedClassInt);
			if (c != 0) return c;
			c = Level(x).CompareTo(Level(y)) * levelOrder;
			if (c != 0) return c;
			return string.CompareOrdinal(x._ItemSerialCode, y._ItemSerialCode);
		}

		static int GradeCodeLevel(ItemBase x, ItemBase y, int levelOrder)
		{
			int c = y._ItemTableInfo.GradeInt.CompareTo(x._ItemTableInfo.GradeInt);
			if (c != 0) return c;
			c = x._ItemCode.CompareTo(y._ItemCode);
			if (c != 0) return c;
			c = Level(x).CompareTo(Level(y)) * levelOrder;
			if (c != 0) return c;
			return string.CompareOrdinal(x._ItemSerialCode, y._ItemSerialCode);
		}

		public class SortGradePartsClassLevelUp : IComparer<ItemBase>
		{
			public int Compare(ItemBase x, ItemBase y) { return GradePartsClassLevel(x, y, 1); }
		}

		public class SortGradePartsClassLevelDown : IComparer<ItemBase>
		{
			public int Compare(ItemBase x, ItemBase y) { return GradePartsClassLevel(x, y, -1); }
		}

		public class SortGradeCodeLevelUp : IComparer<ItemBase>
		{
			public int Compare(ItemBase x, ItemBase y) { return GradeCodeLevel(x, y, 1); }
		}

		public class SortGradeCodeLevelDown : IComparer<ItemBase>
		{
			public int Compare(ItemBase x, ItemBase y) { return GradeCodeLevel(x, y, -1); }
		}
	}

	/// <summary>
	/// The server's inventory blocks in category order: "item_inven" is category 1 (Equip), and
	/// so on to "consumable_inven", category 4.
	/// </summary>
	static readonly string[] InvenNames = new string[] { "item_inven", "piece_inven", "material_inven", "consumable_inven" };

	static readonly InventoryCategory[] InvenCategories = new InventoryCategory[] {
		InventoryCategory.Equip, InventoryCategory.Piece, InventoryCategory.Normal, InventoryCategory.Consumable };

	public static ItemManager instance { get { return Instance; } }

	private Dictionary<int, Inventory> _inventorys = new Dictionary<int, Inventory>();
	private Dictionary<InventoryCategory, HashSet<string>> _newItems = new Dictionary<InventoryCategory, HashSet<string>>();
	private bool _isFirstInvenPacket = false;

	private ReinforceEquipController _reinforceEquipController;
	private EvolveEquipController _evolveEquipController;
	private EquipOptionChangeController _equipOptionChangeController;
	private EquipCraftController _equipCraftController;
	private Dictionary<ObjectStatusType, OptionValue> _passiveOptionValues = new Dictionary<ObjectStatusType, OptionValue>();

	public ReinforceEquipController _ReinforceEquipController
	{
		get
		{
			if (_reinforceEquipController == null)
				_reinforceEquipController = new ReinforceEquipController();
			return _reinforceEquipController;
		}
	}

	public EvolveEquipController _EvolveEquipController
	{
		get
		{
			if (_evolveEquipController == null)
				_evolveEquipController = new EvolveEquipController();
			return _evolveEquipController;
		}
	}

	public EquipOptionChangeController _EquipOptionChangeController
	{
		get
		{
			if (_equipOptionChangeController == null)
				_equipOptionChangeController = new EquipOptionChangeController();
			return _equipOptionChangeController;
		}
	}

	public EquipCraftController _EquipCraftController
	{
		get
		{
			if (_equipCraftController == null)
				_equipCraftController = new EquipCraftController();
			return _equipCraftController;
		}
	}

	public void ReleaseEvolutionItemController()	{ _evolveEquipController = null; }
	public void ReleaseEquipCraftController()		{ _equipCraftController = null; }

	public override void Release()
	{
		ClearAllInven();
		_reinforceEquipController = null;
		_evolveEquipController = null;
		_equipOptionChangeController = null;
		_equipCraftController = null;
	}

	static int HeroSeq { get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; } }

	#region inventories

	/// <summary>
	/// The inventory of a character (created on first use: the hero's has slot limits), of the
	/// village storage (InventoryType.VillageStorage) or of the loot bag (InventoryType.TempRooting).
	/// </summary>
	public Inventory GetInventory(int charSeq)
	{
		bool isHero = charSeq == HeroSeq && charSeq != (int)InventoryType.VillageStorage && charSeq != (int)InventoryType.TempRooting;
		Inventory inven;
		if (_inventorys.TryGetValue(charSeq, out inven) && (isHero == false || inven is CharacterInventory))
			return inven;

		Inventory held = inven;
		if (isHero) {
			CharacterInventory charInven = new CharacterInventory(charSeq);
			charInven.SetInvenCode();
			inven = charInven;
		} else {
			inven = new Inventory(charSeq);
		}

		// A character that has become the hero keeps what it held (nothing of it is new).
		if (held != null) {
			bool isFirst = _isFirstInvenPacket;
			_isFirstInvenPacket = true;
			for (InventoryCategory cat = InventoryCategory.Equip; cat <= InventoryCategory.CharacterEquip; ++cat)
				inven.AddItems(cat, held.GetItemList(cat));
			_isFirstInvenPacket = isFirst;
		}

		_inventorys[charSeq] = inven;
		return inven;
	}

	public T GetInventory<T>(int charSeq) where T : Inventory
	{
		return GetInventory(charSeq) as T;
	}

	public void ClearInven(int charSeq)
	{
		Inventory inven;
		if (_inventorys.TryGetValue(charSeq, out inven))
			inven.ClearInven();
	}

	public void RemoveInven(int charSeq)
	{
		Inventory inven;
		if (_inventorys.TryGetValue(charSeq, out inven) == false)
			return;

		inven.ClearInven();
		_inventorys.Remove(charSeq);
	}

	public void ClearAllInven()
	{
		foreach (var pair in _inventorys)
			pair.Value.ClearInven();

		_inventorys.Clear();
		_newItems.Clear();
		_passiveOptionValues.Clear();
	}

	public void ClearTabItemList(int charSeq, InventoryCategory cat)
	{
		GetInventory(charSeq).ClearTabItemList(cat);
	}

	public void AddItem(int charSeq, ItemBase item, InventoryCategory cat)
	{
		if (item == null)
			return;

		GetInventory(charSeq).AddItem(cat, item);
	}

	public void AddItems(int charSeq, List<ItemBase> itemList, InventoryCategory cat)
	{
		if (itemList == null)
			return;

		GetInventory(charSeq).AddItems(cat, itemList);
	}

	public void DelItem(int charSeq, string serial)
	{
		ItemBase item = GetItem(charSeq, serial);
		GetInventory(charSeq).DelItem(serial);
		if (item != null)
			RemoveNewItem(item);
	}

	public ItemBase GetItem(int charSeq, string serial)
	{
		if (string.IsNullOrEmpty(serial))
			return null;

		return GetInventory(charSeq).GetItem(serial);
	}

	public ItemBase FindItem(int charSeq, int itemCode)
	{
		return GetInventory(charSeq).FindItem(itemCode);
	}

	public ItemBase FindItem(InventoryCategory cat, int charSeq, int itemCode)
	{
		return GetInventory(charSeq).FindItem(cat, itemCode);
	}

	public List<ItemBase> FindItems(int charSeq, int itemCode)
	{
		return GetInventory(charSeq).FindItems(itemCode);
	}

	public bool IsExistItem(int charSeq, string serial)
	{
		return GetInventory(charSeq).IsExistItem(serial);
	}

	public List<ItemBase> GetItemList(InventoryCategory cat, int charSeq)
	{
		return GetInventory(charSeq).GetItemList(cat);
	}

	/// <summary>
	/// Every item of an inventory (the loot bag, InventoryType.TempRooting, when none is named).
	/// </summary>
	public List<ItemBase> GetInvenItemList(int invenSeq = (int)InventoryType.TempRooting)
	{
		return GetInventory(invenSeq).GetItemList();
	}

	/// <summary>
	/// Total amount held of one item code, over all its stacks.
	/// </summary>
	public int GetInvenItemCount(int charSeq, int itemCode)
	{
		int count = 0;
		List<ItemBase> items = FindItems(charSeq, itemCode);
		for (int i = 0; i < items.Count; ++i)
			count += items[i]._Amount;
		return count;
	}

	public Dictionary<EquipmentParts, EquipmentItem> GetCharacterEquipItems(int charSeq)
	{
		return GetInventory(charSeq).GetCharacterEquipItems();
	}

	public List<EquipmentItem> GetCharacterEquipItemList(int charSeq)
	{
		return GetInventory(charSeq).GetCharacterEquipItemList();
	}

	public EquipmentItem GetCharacterEquipItem(int charSeq, EquipmentParts parts)
	{
		return GetInventory(charSeq).GetCharacterEquipItem(parts);
	}

	/// <summary>
	/// The worn item of a part, in the worn gear first, then in the bag.
	/// </summary>
	public EquipmentItem GetEquipParts(int charSeq, EquipmentParts parts)
	{
		EquipmentItem item = GetCharacterEquipItem(charSeq, parts);
		if (item != null)
			return item;

		return GetInventory(charSeq).GetEquipParts(parts);
	}

	/// <summary>
	/// What the character shows: the worn gear, with each visible worn costume over its part.
	/// </summary>
	public Dictionary<EquipmentParts, EquipmentItem> GetCharacterDisplayEquips(int charSeq)
	{
		Dictionary<EquipmentParts, EquipmentItem> dic = GetCharacterEquipItems(charSeq);
		Dictionary<EquipmentParts, EquipmentItem> costumes = SingletonBase<CostumeManager>.Instance.GetCharacterEquipCostumes(charSeq);
		if (costumes == null)
			return dic;

		foreach (var pair in costumes) {
			if (pair.Value == null || pair.Value._visible == false)
				continue;
			dic[pair.Key] = pair.Value;
		}
		return dic;
	}

	public void RefreshHeroEquipment(int charSeq)
	{
		SetupOption();
		GetInventory(charSeq).RefreshHeroEquipment();
	}

	public void Equip(int charSeq, string serial)
	{
		EquipmentItem item = GetItem(charSeq, serial) as EquipmentItem;
		if (item == null || item.IsEquiped)
			return;

		ProtocolManager.Instance.itemProtocol.RequestCharacterEquipChange(item._ItemIdx);
	}

	public void UseItem(int charSeq, string serial, Actor actor)
	{
		ItemBase item = GetItem(charSeq, serial);
		if (item == null || item._Amount <= 0)
			return;

		ProtocolManager.Instance.itemProtocol.RequestUseItem(item._ItemIdx, item._ItemCode, 1);
	}

	/// <summary>
	/// Uses one potion of the quick slot (0: hp, 1: mp) from the hero's consumables; false when none
	/// is held.
	/// </summary>
	public bool UsePotion(int index)
	{
		List<ItemBase> list = GetItemList(InventoryCategory.Consumable, HeroSeq);
		ConsumableType type = index == 0 ? ConsumableType.HealthRecovery : ConsumableType.ManaRecovery;
		for (int i = 0; i < list.Count; ++i) {
			if (list[i]._Amount <= 0 || list[i]._ItemTableInfo.UseType != type)
				continue;

			list[i].AddAmount(-1);
			ProtocolManager.Instance.itemProtocol.RequestUseItem(list[i]._ItemIdx, list[i]._ItemCode, 1);
			return true;
		}
		return false;
	}

	public void SellItem(int charSeq, ItemBase item, int amount)
	{
		GetInventory(charSeq).SellItem(item, amount);
	}

	public bool IsWeapon(string serial)
	{
		ItemBase item = GetItem(HeroSeq, serial);
		return item != null && item._ItemTableInfo.IsWeapon();
	}

	public void KeepVillageStorage(string serial)
	{
		MoveStorage(HeroSeq, (int)InventoryType.VillageStorage, serial, 1);
	}

	public void TakeoutVillageStorage(string serial)
	{
		MoveStorage((int)InventoryType.VillageStorage, HeroSeq, serial, 0);
	}

	void MoveStorage(int fromSeq, int toSeq, string serial, int equipType)
	{
		ItemBase item = GetItem(fromSeq, serial);
		if (item == null)
			return;

		ProtocolManager.Instance.itemProtocol.RequestMoveItem(serial, equipType, (bool res) => {
			if (res == false)
				return;
			GetInventory(fromSeq).DelItem(serial);
			GetInventory(toSeq).AddItem(CategoryOf(item), item);
		});
	}

	#endregion

	#region slots

	/// <summary>
	/// True while the hero's inventory of this category (1..4) has a free slot.
	/// </summary>
	public bool IsRemainSlot(InventoryCategory cat)
	{
		CharacterInventory inven = GetInventory<CharacterInventory>(HeroSeq);
		if (inven == null)
			return true;
		return inven.GetRemainItemSlotCount(cat) > 0;
	}

	/// <summary>
	/// True when the equipment bag has no room for count more items, after telling the player; its
	/// callers (the cash shop's boxes, the mileage boxes, the post box) then send nothing.
	/// </summary>
	public bool CheckEquipInvenAmount(int count)
	{
		CharacterInventory inven = GetInventory<CharacterInventory>(HeroSeq);
		if (inven == null || inven.GetRemainItemSlotCount(InventoryCategory.Equip) >= count)
			return false;

		UISystemPopUp.Show(new SystemPopupInfo((int)SystemMentTextCode.NomoreInvenTryAgain, null, UISystemPopUp.ButtonTextCode.OK), false);
		return true;
	}

	/// <summary>
	/// True when count of itemCode fit in the hero's inventory: a stack of an owned accumulating item
	/// needs no new slot.
	/// </summary>
	public bool CheckExpendInvenAndFullAmount(int itemCode, int count)
	{
		CharacterInventory inven = GetInventory<CharacterInventory>(HeroSeq);
		if (inven == null || itemCode <= 0)
			return true;

		ItemTableInfo info = new ItemTableInfo(itemCode);
		InventoryCategory cat = (InventoryCategory)info.SortType;
		if (cat <= InventoryCategory.None || cat > InventoryCategory.Max)
			return true;

		int need = info.IsAccumulateItem ? (inven.IsExistItemByCode(itemCode) ? 0 : 1) : count;
		if (inven.GetRemainItemSlotCount(cat) >= need)
			return true;

		UISystemPopUp.Show(new SystemPopupInfo((int)SystemMentTextCode.NomoreInvenTryAgain, null, UISystemPopUp.ButtonTextCode.OK), false);
		return false;
	}

	/// <summary>
	/// True when any category of the hero's bag has no free slot left.
	/// </summary>
	public bool CheckCharacterBagIsFull()
	{
		for (InventoryCategory cat = InventoryCategory.Equip; cat <= InventoryCategory.Max; ++cat) {
			if (IsRemainSlot(cat) == false)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Before a stage: every category must have a free slot. When one is full the player is told, and
	/// the answer (may the stage start) goes to the callback and is returned.
	/// </summary>
	public bool InvenCheckBeforeStage(Action<bool> afterEvent = null)
	{
		bool startable = CheckCharacterBagIsFull() == false;
		if (startable == false) {
			UISystemPopUp.Show(new SystemPopupInfo((int)SystemMentTextCode.NomoreInvenTryAgain, null, UISystemPopUp.ButtonTextCode.OK), false);
		}

		if (afterEvent != null)
			afterEvent(startable);
		return startable;
	}

	#endregion

	#region new badges

	public void SetFirstInvenPacket(bool isFirst)
	{
		_isFirstInvenPacket = isFirst;
	}

	/// <summary>
	/// Marks an item as newly acquired; the first inventory load marks nothing.
	/// </summary>
	public void AddNewItem(InventoryCategory cat, ItemBase item)
	{
		if (_isFirstInvenPacket || item == null || string.IsNullOrEmpty(item._ItemSerialCode))
			return;

		HashSet<string> set;
		if (_newItems.TryGetValue(cat, out set) == false) {
			set = new HashSet<string>();
			_newItems.Add(cat, set);
		}
		set.Add(item._ItemSerialCode);
	}

	public bool IsNewItem(ItemBase item)
	{
		if (item == null)
			return false;

		foreach (var pair in _newItems) {
			if (pair.Value.Contains(item._ItemSerialCode))
				return true;
		}
		return false;
	}

	public bool IsNewItem()
	{
		foreach (var pair in _newItems) {
			if (pair.Value.Count > 0)
				return true;
		}
		return false;
	}

	public void RemoveNewItem(ItemBase item)
	{
		if (item == null)
			return;

		foreach (var pair in _newItems)
			pair.Value.Remove(item._ItemSerialCode);
	}

	public bool IsNewBadgeGroup(int cat)
	{
		HashSet<string> set;
		return _newItems.TryGetValue((InventoryCategory)cat, out set) && set.Count > 0;
	}

	public void RemoveNewBadgeGroup(int cat)
	{
		_newItems.Remove((InventoryCategory)cat);
	}

	public bool isCharacterEquipNewBadge()
	{
		return IsNewBadgeGroup((int)InventoryCategory.CharacterEquip);
	}

	/// <summary>
	/// Codes of the piece items the hero can turn into equipment (enough pieces held).
	/// </summary>
	public bool IsAlert(AlertType type, ref List<int> list)
	{
		if (list == null)
			list = new List<int>();

		if (type != AlertType.ItemAlchemyAble)
			return false;

		List<ItemBase> pieces = GetItemList(InventoryCategory.Piece, HeroSeq);
		for (int i = 0; i < pieces.Count; ++i) {
			ItemTableInfo info = pieces[i]._ItemTableInfo;
			int need = info.CraftMaterialItemCount;
			if (need > 0 && pieces[i]._Amount >= need && list.Contains(pieces[i]._ItemCode) == false)
				list.Add(pieces[i]._ItemCode);
		}
		return list.Count > 0;
	}

	#endregion

	#region parsing

	/// <summary>
	/// The bag category of an item: that of its sort type.
	/// </summary>
	static InventoryCategory CategoryOf(ItemBase item)
	{
		int sortType = item._ItemTableInfo.SortType;
		if (sortType <= 0)
			return InventoryCategory.Normal;
		return (InventoryCategory)sortType;
	}

	static int GetInt(Dictionary<string, object> data, string key, int defaultValue = 0)
	{
		object value;
		if (data.TryGetValue(key, out value) == false || value == null)
			return defaultValue;
		return Convert.ToInt32(value);
	}

	/// <summary>
	/// An item from its server record (serial_code, item_idx, item_seq, item_code, item_count,
	/// item_exp, item_level, item_enchant_code, item_option1..5, option_change_count, item_equip):
	/// equipment becomes an EquipmentItem, anything else an ItemBase.
	/// </summary>
	public ItemBase CreateItem(Dictionary<string, object> itemData)
	{
		if (itemData == null || itemData.ContainsKey("item_code") == false)
			return null;

		int code = GetInt(itemData, "item_code");
		string serial = itemData.ContainsKey("serial_code") ? Convert.ToString(itemData["serial_code"]) : string.Empty;
		int idx = GetInt(itemData, "item_idx");
		int seq = GetInt(itemData, "item_seq");
		int amount = GetInt(itemData, "item_count", 1);

		if (ItemTableInfo.GetItemInfo(code).IsEquipmentItem == false) {
			ItemBase item = new ItemBase(idx, seq, serial, code, amount);
			item.SetCmdUseItem(UseCommand(item._ItemTableInfo.UseType));
			return item;
		}

		int[] options = new int[EquipmentItem.MaxOptionCount];
		for (int i = 0; i < options.Length; ++i)
			options[i] = GetInt(itemData, "item_option" + (i + 1));

		EquipmentItem equip = new EquipmentItem(idx, seq, serial, code, amount, GetInt(itemData, "item_exp"), GetInt(itemData, "item_level"), 0,
			options, GetInt(itemData, "option_change_count"), GetInt(itemData, "item_equip"));
		equip.SetEnchantCode(GetInt(itemData, "item_enchant_code"));
		return equip;
	}

	/// <summary>
	/// What the bag's Use button does with a consumable of a use type (null: nothing).
	/// </summary>
	static UseableItemBase UseCommand(ConsumableType useType)
	{
		switch (useType) {
		case ConsumableType.StaminaCharge: return new StaminaPotion();
		case ConsumableType.OpenBox: return new OpenBox();
		}
		return null;
	}

	public ItemBase CreateItem(TempItemInfo info)
	{
		if (info == null)
			return null;

		string serial = string.IsNullOrEmpty(info._ItemSerialCode) ? SingletonBase<CostumeManager>.Instance.GetTempItemSeq() : info._ItemSerialCode;
		if (info._ItemTableInfo.IsEquipmentItem == false)
			return new ItemBase(info._ItemIdx, info._ItemSequence, serial, info._ItemCode, info._Amount);

		EquipmentItem equip = new EquipmentItem(info._ItemIdx, info._ItemSequence, serial, info._ItemCode, info._Amount, info._Exp, info._Level,
			info._EnchantCode, (int[])info._options.Clone(), info._optionChangeCount, info._ofWearing);
		return equip;
	}

	/// <summary>
	/// An item whose options were just changed: the record replaces the held one.
	/// </summary>
	public ItemBase CreateOptionItem(Dictionary<string, object> itemData)
	{
		ItemBase item = CreateItem(itemData);
		if (item == null)
			return null;

		UpdateItem(HeroSeq, item, InventoryCategory.None);
		return item;
	}

	/// <summary>
	/// Creates the item of a record and files it (in cat, or where it belongs when cat is None);
	/// a serial already held is updated in place.
	/// </summary>
	public ItemBase CreateAndAddItem(int charSeq, Dictionary<string, object> itemData, InventoryCategory cat, Action<ItemBase> afterAdd = null)
	{
		ItemBase item = CreateItem(itemData);
		if (item == null)
			return null;

		UpdateItem(charSeq, item, cat);
		if (afterAdd != null)
			afterAdd(item);
		return item;
	}

	/// <summary>
	/// A client-only item (another player's worn gear, shown from its code and enchant code).
	/// </summary>
	public ItemBase CreateAndAddTempItem(int charSeq, InventoryCategory cat, int itemCode, int amount, int exp, int level, int enchantCode, int optionChangeCount, int ofWearing)
	{
		EquipmentItem item = new EquipmentItem(0, 0, SingletonBase<CostumeManager>.Instance.GetTempItemSeq(), itemCode, amount, exp, level, 0,
			new int[EquipmentItem.MaxOptionCount], optionChangeCount, cat == InventoryCategory.CharacterEquip ? 1 : ofWearing);
		item.SetEnchantCode(enchantCode);
		GetInventory(charSeq).AddItem(cat, item);
		return item;
	}

	/// <summary>
	/// Files an item: worn equipment (or any item filed as worn) goes to the worn gear, the rest to
	/// cat or, when none is named, to the category of its sort type. A held item of the same serial
	/// is replaced (keeping its new badge as it was); a count of 0 takes it out.
	/// </summary>
	ItemBase UpdateItem(int charSeq, ItemBase item, InventoryCategory cat)
	{
		Inventory inven = GetInventory(charSeq);
		ItemBase old = inven.GetItem(item._ItemSerialCode);
		if (item._Amount <= 0) {
			if (old != null)
				DelItem(charSeq, item._ItemSerialCode);
			return null;
		}

		EquipmentItem equip = item as EquipmentItem;
		InventoryCategory target;
		if (cat == InventoryCategory.CharacterEquip || (equip != null && equip.IsEquiped)) {
			target = InventoryCategory.CharacterEquip;
			if (equip != null)
				equip._ofWearing = 1;
		} else {
			target = cat != InventoryCategory.None ? cat : CategoryOf(item);
		}

		bool wasNew = old != null && IsNewItem(old);
		if (old != null)
			inven.DelItem(item._ItemSerialCode);
		inven.AddItem(target, item);
		if (old != null && wasNew == false)
			RemoveNewItem(item);
		return item;
	}

	/// <summary>
	/// The items of an inventory block ({ "item_inven": [...], "piece_inven": [...], ... }) or of a
	/// plain list of records, filed into the hero's inventory.
	/// </summary>
	public List<ItemBase> ParseItemData(Dictionary<string, object> invenData)
	{
		List<ItemBase> result = new List<ItemBase>();
		if (invenData == null)
			return result;

		for (int i = 0; i < InvenNames.Length; ++i) {
			if (invenData.ContainsKey(InvenNames[i]) == false)
				continue;
			// The whole inventory (first packet) replaces what the category held.
			if (_isFirstInvenPacket) {
				ClearTabItemList(HeroSeq, InvenCategories[i]);
				if (InvenCategories[i] == InventoryCategory.Equip)
					ClearTabItemList(HeroSeq, InventoryCategory.CharacterEquip);
			}
			ParseList(invenData[InvenNames[i]] as ArrayList, InvenCategories[i], result);
		}

		// A single record.
		if (invenData.ContainsKey("item_code"))
			ParseList(new ArrayList { invenData }, InventoryCategory.None, result);

		return result;
	}

	public List<ItemBase> ParseItemData(ArrayList list)
	{
		List<ItemBase> result = new List<ItemBase>();
		ParseList(list, InventoryCategory.None, result);
		return result;
	}

	void ParseList(ArrayList list, InventoryCategory cat, List<ItemBase> result)
	{
		if (list == null)
			return;

		int heroSeq = HeroSeq;
		for (int i = 0; i < list.Count; ++i) {
			Dictionary<string, object> itemData = list[i] as Dictionary<string, object>;
			ItemBase item = CreateAndAddItem(heroSeq, itemData, cat);
			if (item != null)
				result.Add(item);
		}
	}

	/// <summary>
	/// Applies an item update: "item_add" and "item_change_info" blocks (and inventory blocks at the
	/// top level) are filed, "item_remove" serials are taken out. Returns the added and changed items.
	/// </summary>
	public List<ItemBase> ParseUpdateItemData(Dictionary<string, object> data)
	{
		List<ItemBase> result = new List<ItemBase>();
		if (data == null)
			return result;

		bool equipChanged = false;
		foreach (string key in new string[] { "item_add", "item_change_info" }) {
			Dictionary<string, object> block = data.ContainsKey(key) ? data[key] as Dictionary<string, object> : null;
			if (block != null)
				result.AddRange(ParseItemData(block));
		}
		for (int i = 0; i < InvenNames.Length; ++i) {
			if (data.ContainsKey(InvenNames[i]))
				ParseList(data[InvenNames[i]] as ArrayList, InvenCategories[i], result);
		}

		ArrayList removeList = data.ContainsKey("item_remove") ? data["item_remove"] as ArrayList : null;
		if (removeList != null) {
			for (int i = 0; i < removeList.Count; ++i) {
				Dictionary<string, object> removeData = removeList[i] as Dictionary<string, object>;
				string serial = removeData != null ? (removeData.ContainsKey("serial_code") ? Convert.ToString(removeData["serial_code"]) : null)
					: Convert.ToString(removeList[i]);
				if (string.IsNullOrEmpty(serial))
					continue;
				EquipmentItem removed = GetItem(HeroSeq, serial) as EquipmentItem;
				if (removed != null && removed.IsEquiped)
					equipChanged = true;
				DelItem(HeroSeq, serial);
			}
		}

		for (int i = 0; i < result.Count && equipChanged == false; ++i) {
			EquipmentItem equip = result[i] as EquipmentItem;
			equipChanged = equip != null && equip.IsEquiped;
		}
		if (equipChanged)
			RefreshHeroEquipment(HeroSeq);

		return result;
	}

	/// <summary>
	/// The items of a purchase reply: its "item" block (or the reply itself) parsed as an update.
	/// </summary>
	public List<ItemBase> ParseChangeItemDatas(Dictionary<string, object> data)
	{
		if (data == null)
			return new List<ItemBase>();

		Dictionary<string, object> itemData = data.ContainsKey("item") ? data["item"] as Dictionary<string, object> : null;
		return ParseUpdateItemData(itemData ?? data);
	}

	/// <summary>
	/// The currency totals of a reply ("cash"/"gem", "gold", "hero_coin", "fairy_powder",
	/// "luxury_fairy_powder", and the shops' coins "sync_pvp_coin", "async_pvp_league_coin",
	/// "guild_coin", "friend_coin"; also under "property"); an absent one keeps its value.
	/// </summary>
	public void ParseGoldData(Dictionary<string, object> data)
	{
		if (data == null)
			return;

		if (data.ContainsKey("property") && data["property"] is Dictionary<string, object>)
			ParseGoldData(data["property"] as Dictionary<string, object>);

		string[] keys = { "cash", "gem", "gold", "hero_coin", "fairy_powder", "luxury_fairy_powder",
			"sync_pvp_coin", "async_pvp_league_coin", "guild_coin", "friend_coin" };
		bool found = false;
		for (int i = 0; i < keys.Length; ++i)
			found |= data.ContainsKey(keys[i]);
		if (found == false)
			return;

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		GameInfo gameInfo = SingletonBase<GameInfo>.Instance;
		int gem = GetInt(data, "gem", GetInt(data, "cash", gameInfo._userInfo._Gem._Value));
		if (hero == null) {
			gameInfo._userInfo.SetGem(gem);
			return;
		}

		CharacterInfo info = hero._Info;
		hero.SetProperty_syncCoin(GetInt(data, "sync_pvp_coin", info._SyncCoin._Value));
		hero.SetProperty_asyncLeagueCoin(GetInt(data, "async_pvp_league_coin", info._AsyncLeagueCoin._Value));
		hero.SetProperty_guildCoin(GetInt(data, "guild_coin", info._GuildCoin._Value));
		hero.SetProperty_friendCoin(GetInt(data, "friend_coin", info._FriendCoin._Value));
		gameInfo.SetMoney(gem, GetInt(data, "gold", info._Gold._Value), GetInt(data, "hero_coin", info._HeroCoin._Value),
			GetInt(data, "fairy_powder", info._Powder._Value), GetInt(data, "luxury_fairy_powder", info._PremiumPowder._Value));
	}

	/// <summary>
	/// The display list of a reply ("display": { "items": [...] }).
	/// </summary>
	public ArrayList ParseDisplayInfo(Dictionary<string, object> data)
	{
		ArrayList result = new ArrayList();
		Dictionary<string, object> display = (data != null && data.ContainsKey("display")) ? data["display"] as Dictionary<string, object> : null;
		if (display == null)
			return result;

		ArrayList items = display.ContainsKey("items") ? display["items"] as ArrayList : null;
		if (items != null)
			result.AddRange(items);
		return result;
	}

	/// <summary>
	/// Pets of a reward block go to the pet manager.
	/// </summary>
	public void SetPetInfo(Dictionary<string, object> rewardInfo)
	{
		if (rewardInfo != null && rewardInfo.ContainsKey("pet"))
			SingletonGameObjectBase<PetManager>.Instance.SetPetInfoParse(rewardInfo);
	}

	public void SetRuneInfo(Dictionary<string, object> rewardInfo)
	{
		if (rewardInfo != null && rewardInfo.ContainsKey("rune"))
			SingletonBase<RuneManager>.Instance.SetRuneInfoParse(rewardInfo);
	}

	#endregion

	#region made items

	/// <summary>
	/// An equipment item as the server would make it: the default options of its table row, then
	/// options drawn by weight from its option groups up to its option count. The seed makes the
	/// draw repeatable (the same seed gives the same item).
	/// </summary>
	public TempItemInfo GetRandomItemInfo(string seed, int itemCode, int amount, bool isEquip = false)
	{
		return GetRandomItemInfo(seed, itemCode, itemCode, amount, isEquip);
	}

	public TempItemInfo GetRandomItemInfo(string seed, int itemCode, int optionItemCode, int amount, bool isEquip)
	{
		System.Random random = string.IsNullOrEmpty(seed) ? new System.Random() : new System.Random(StableHash(seed));
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		int[] options = new int[EquipmentItem.MaxOptionCount];
		int n = 0;
		for (int i = 1; i <= 3 && n < options.Length; ++i) {
			int code = RowInt(table, optionItemCode, "default_option" + i + "_code");
			if (code > 0)
				options[n++] = code;
		}

		int[] groups = new int[5];
		int[] rates = new int[5];
		int total = 0;
		for (int i = 0; i < groups.Length; ++i) {
			groups[i] = RowInt(table, optionItemCode, "option_group" + (i + 1) + "_code");
			rates[i] = Mathf.Max(RowInt(table, optionItemCode, "option_group" + (i + 1) + "_rate"), 0);
			total += rates[i];
		}

		int count = Mathf.Min(RowInt(table, optionItemCode, "option_count"), options.Length);
		while (n < count && total > 0) {
			int pick = random.Next(total);
			for (int i = 0; i < rates.Length; ++i) {
				if (pick < rates[i]) {
					options[n] = groups[i];
					break;
				}
				pick -= rates[i];
			}
			++n;
		}

		return new TempItemInfo(0, 0, string.Empty, itemCode, amount, 0, 1, 0,
			options[0], options[1], options[2], options[3], options[4], 0, isEquip ? 1 : 0);
	}

	static int RowInt(OBTARIX.DataTable table, int code, string column)
	{
		return table.HasData(code, column) ? Convert.ToInt32(table.GetData(code, column)) : 0;
	}

	/// <summary>
	/// An item of fixed options: the option columns of an equipment info row.
	/// </summary>
	public TempItemInfo GetFixedItemInfo(int itemCode, int infoCode, int amount, bool isEquip)
	{
		int[] options = new int[EquipmentItem.MaxOptionCount];
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		for (int i = 0; i < options.Length; ++i) {
			options[i] = RowInt(table, infoCode, "option" + (i + 1) + "_code");
		}
		return new TempItemInfo(0, 0, string.Empty, itemCode, amount, 0, 1, 0,
			options[0], options[1], options[2], options[3], options[4], 0, isEquip ? 1 : 0);
	}

	/// <summary>
	/// The held item of a code as a temporary copy, or a new one of count when none is held.
	/// </summary>
	public TempItemInfo GetTempItemInfo_SerchInven(int itemCode, int itemCount)
	{
		EquipmentItem held = FindItem(HeroSeq, itemCode) as EquipmentItem;
		if (held == null)
			return GetRandomItemInfo(string.Empty, itemCode, itemCount);

		return new TempItemInfo(held._ItemIdx, held._ItemSequence, held._ItemSerialCode, itemCode, itemCount, held._Exp, held._Level, held._EnchantCode,
			held.GetOptionCode(0), held.GetOptionCode(1), held.GetOptionCode(2), held.GetOptionCode(3), held.GetOptionCode(4), held._optionChangeCount, 0);
	}

	/// <summary>
	/// Draws count items from a gacha box row (item1_code..item10_code weighted by item1_rate..) and
	/// asks the server for them at the price.
	/// </summary>
	public TempItemInfo[] GetRandomBoxItems(int boxCode, int count, int price)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		List<int> codes = new List<int>();
		List<int> rates = new List<int>();
		int total = 0;
		for (int i = 1; i <= 10; ++i) {
			int code = RowInt(table, boxCode, "item" + i + "_code");
			int rate = table.HasData(boxCode, "item" + i + "_rate") ? RowInt(table, boxCode, "item" + i + "_rate") : 1;
			if (code <= 0 || rate <= 0)
				continue;
			codes.Add(code);
			rates.Add(rate);
			total += rate;
		}

		TempItemInfo[] items = new TempItemInfo[total > 0 ? count : 0];
		System.Random random = new System.Random();
		for (int n = 0; n < items.Length; ++n) {
			int pick = random.Next(total);
			int k = 0;
			while (pick >= rates[k]) {
				pick -= rates[k];
				++k;
			}
			items[n] = GetRandomItemInfo(string.Empty, codes[k], 1);
		}

		if (items.Length > 0)
			ProtocolManager.Instance.itemProtocol.RequestBuyItems(items, price, 0, 0, boxCode, ItemProtocol.BuyType.Normal, 0, 0);
		return items;
	}

	static int StableHash(string s)
	{
		unchecked {
			int h = 17;
			for (int i = 0; i < s.Length; ++i)
				h = h * 31 + s[i];
			return h;
		}
	}

	/// <summary>
	/// The hero's temporary items (the tutorial field's pack, a tutorial's lent gear), made here with their
	/// drawn options and kept by this client alone: filed in the hero's inventory, gear worn when marked so,
	/// and the hero's gear shown again.
	/// </summary>
	public void RequestCreateItem_Temp(List<RequestCreateItemInfo> createItems)
	{
		if (createItems == null || createItems.Count == 0)
			return;

		for (int i = 0; i < createItems.Count; ++i) {
			ItemBase item = CreateItem(GetRandomItemInfo(string.Empty, createItems[i]._ItemCode, createItems[i]._Amount, createItems[i]._IsEquip));
			bool wear = item is EquipmentItem && createItems[i]._IsEquip;
			UpdateItem(HeroSeq, item, wear ? InventoryCategory.CharacterEquip : InventoryCategory.None);
		}
		RefreshHeroEquipment(HeroSeq);
	}

	/// <summary>
	/// The items of an item pack row (item1_code/item1_count ..) made and asked for, each worn when the
	/// caller asks it or the row marks it so (item1_equip .. 1).
	/// </summary>
	public void RequestCreateItemPack(int packCode, bool isEquip)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		List<RequestCreateItemInfo> list = new List<RequestCreateItemInfo>();
		for (int i = 1; i <= 10; ++i) {
			int code = RowInt(table, packCode, "item" + i + "_code");
			if (code <= 0)
				continue;
			int amount = RowInt(table, packCode, "item" + i + "_count");
			list.Add(new RequestCreateItemInfo(code, Mathf.Max(amount, 1), isEquip || RowInt(table, packCode, "item" + i + "_equip") == 1));
		}
		RequestCreateItem_Temp(list);
	}

	public void BuyItem(int itemCode, int count, Action<bool> afterEvent)
	{
		ItemTableInfo info = new ItemTableInfo(itemCode);
		ProtocolManager.Instance.itemProtocol.RequestBuyItem(string.Empty, itemCode, count, new int[EquipmentItem.MaxOptionCount],
			info.PriceGold * count, info.PriceGem * count, 0, afterEvent);
	}

	/// <summary>
	/// Buys an item for gem, gold or hero coin; equipment gets its drawn options. The action runs
	/// after a successful purchase.
	/// </summary>
	public void BuyCashItem(int itemCode, int count, int gold, int gem, int heroCoin, bool isEquip, Action afterEvent)
	{
		TempItemInfo info = GetRandomItemInfo(string.Empty, itemCode, itemCode, count, isEquip);
		int[] options = new int[] { info.GetOptionCode(0), info.GetOptionCode(1), info.GetOptionCode(2), info.GetOptionCode(3), info.GetOptionCode(4) };
		ProtocolManager.Instance.itemProtocol.RequestBuyItem(string.Empty, itemCode, count, options, gold, gem, heroCoin, (bool res) => {
			if (res && afterEvent != null)
				afterEvent();
		});
	}

	public void BuyShopItem(int storeCode, int count)
	{
		ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(storeCode, 0, 0, count);
	}

	#endregion

	#region options

	public int GetNextRankCode(int itemCode)
	{
		ItemTableInfo info = new ItemTableInfo(itemCode);
		int next = info.EvolutionItemCode;
		return next > 0 ? next : itemCode;
	}

	/// <summary>
	/// Sets the piece (set) bonuses of the hero's worn gear: an item's n-th set option is active
	/// when 2n worn items share its set options.
	/// </summary>
	public void SetupOption()
	{
		_passiveOptionValues.Clear();
		List<EquipmentItem> worn = GetCharacterEquipItemList(HeroSeq);
		HashSet<int> done = new HashSet<int>();
		for (int i = 0; i < worn.Count; ++i) {
			List<int> codes = SetOptionCodes(worn[i]);
			if (codes.Count == 0 || done.Add(codes[0]) == false)
				continue;

			int count = CountSetItems(worn, codes[0]);
			for (int k = 0; k < codes.Count; ++k) {
				if (count < (k + 1) * 2)
					break;
				ObjectStatusType type = EquipItemOption.GetOptionData(codes[k]).StatusType;
				OptionValue value;
				if (_passiveOptionValues.TryGetValue(type, out value) == false) {
					value = new OptionValue();
					value._option_code = codes[k];
					_passiveOptionValues.Add(type, value);
				}
				value._total_value += PassiveValue(codes[k]);
			}
		}
	}

	static float PassiveValue(int code)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		return table.HasData(code, "buff_value") ? Convert.ToSingle(table.GetData(code, "buff_value")) : 0f;
	}

	/// <summary>
	/// The set options of an item (none when its row has no set columns).
	/// </summary>
	static List<int> SetOptionCodes(ItemBase item)
	{
		return item._ItemTableInfo.HasData("set_option1_code") ? item._ItemTableInfo.PassivePieceOptionCodes : new List<int>();
	}

	static List<int> SetSkillCodes(ItemBase item)
	{
		return item._ItemTableInfo.HasData("set_skill1_code") ? item._ItemTableInfo.ActivePieceOptionCodes : new List<int>();
	}

	static int CountSetItems(List<EquipmentItem> worn, int firstSetCode)
	{
		int count = 0;
		for (int i = 0; i < worn.Count; ++i) {
			List<int> codes = SetOptionCodes(worn[i]);
			if (codes.Count > 0 && codes[0] == firstSetCode)
				++count;
		}
		return count;
	}

	public Dictionary<ObjectStatusType, OptionValue> GetPassiveOptionValues()
	{
		return _passiveOptionValues;
	}

	/// <summary>
	/// The set options of an item with, for each, whether the character wears too few of its set.
	/// </summary>
	public List<PassiveOptionInfo> GetPassiveOptionInfo(int charSeq, ItemBase item)
	{
		if (item == null)
			return null;

		List<int> codes = SetOptionCodes(item);
		if (codes.Count == 0)
			return null;

		int count = CountSetItems(GetCharacterEquipItemList(charSeq), codes[0]);
		List<PassiveOptionInfo> list = new List<PassiveOptionInfo>();
		for (int i = 0; i < codes.Count; ++i) {
			EquipItemOption option = EquipItemOption.GetOptionData(codes[i]);
			PassiveOptionInfo info = new PassiveOptionInfo();
			info._option_code = codes[i];
			info._count_lack = count < (i + 1) * 2;
			info._buffValueType = (EquipItemOption.eBUFF_VALUE_TYPE)option.GetBuffValueType;
			info._def_value = PassiveValue(codes[i]);
			info._total_value = info._count_lack ? 0f : info._def_value;
			info._type = option.StatusType;
			list.Add(info);
		}
		return list;
	}

	public List<ActiveOptionInfo> GetActiveOptionInfo(int charSeq, ItemBase item)
	{
		if (item == null)
			return null;

		List<int> codes = SetSkillCodes(item);
		if (codes.Count == 0)
			return null;

		int count = CountSetItems(GetCharacterEquipItemList(charSeq), FirstSetCode(item));
		List<ActiveOptionInfo> list = new List<ActiveOptionInfo>();
		for (int i = 0; i < codes.Count; ++i) {
			ActiveOptionInfo info = new ActiveOptionInfo();
			info._option_code = codes[i];
			info._count_lack = count < (i + 1) * 2;
			list.Add(info);
		}
		return list;
	}

	static int FirstSetCode(ItemBase item)
	{
		List<int> codes = SetOptionCodes(item);
		return codes.Count > 0 ? codes[0] : 0;
	}

	/// <summary>
	/// The skill of the highest set bonus that the character's worn gear completes (0: none).
	/// </summary>
	public int GetActiveOptionCode(int charSeq)
	{
		List<EquipmentItem> worn = GetCharacterEquipItemList(charSeq);
		int skillCode = 0;
		for (int i = 0; i < worn.Count; ++i) {
			List<ActiveOptionInfo> infos = GetActiveOptionInfo(charSeq, worn[i]);
			if (infos == null)
				continue;
			for (int k = 0; k < infos.Count; ++k) {
				if (infos[k]._count_lack == false)
					skillCode = infos[k]._option_code;
			}
		}
		return skillCode;
	}

	#endregion
}
