using System;
using UnityEngine;

/// <summary>
/// Drives equipment enchanting (reinforce): the target item, a preview one level higher, the
/// material and protection items and gold of the enchant row, and the mileage that fills with
/// each failed try.
/// </summary>
public class ReinforceEquipController
{
	public EquipmentItem _TargetEquip { get; protected set; }
	public EquipmentItem _OutcomeEquip { get; protected set; }
	public string _targetSerial = string.Empty;
	/// <summary>Mileage gathered (from the server).</summary>
	public int _mileage;
	/// <summary>When set, the next try uses the protection item.</summary>
	public bool _IsProtectItem;

	static OBTARIX.DataTable Table { get { return SingletonGameObjectBase<OBTARIX.DataTable>.Instance; } }
	static int HeroSeq { get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; } }

	int EnchantData(string column)
	{
		if (_TargetEquip == null || Table.HasData(_TargetEquip._EnchantCode, column) == false)
			return 0;
		return Convert.ToInt32(Table.GetData(_TargetEquip._EnchantCode, column));
	}

	/// <summary>Gold for one try at the target's enchant level.</summary>
	public int _Price { get { return EnchantData("price_gold"); } }

	/// <summary>Mileage that makes a try sure to succeed.</summary>
	public int _useMileage { get { return EnchantData("mileage"); } }

	/// <summary>The held material of the enchant row.</summary>
	public ItemBase _IngredientItem { get; protected set; }

	/// <summary>Item code of the protection item (the enchant screen's protect material).</summary>
	public const int ProtectItemCode = 100220001;

	/// <summary>The held protection item (keeps the level on failure).</summary>
	public ItemBase _DefItem
	{
		get { return SingletonBase<ItemManager>.Instance.FindItem(HeroSeq, ProtectItemCode); }
	}

	public bool _IsEnableDef
	{
		get { return _DefItem != null && _DefItem._Amount > 0; }
	}

	/// <summary>
	/// Sets the item to enchant; false when it is not an enchantable held item or is at its cap.
	/// </summary>
	public bool SetTargetEquip(string serial)
	{
		ReleaseTargetEquip();
		EquipmentItem item = SingletonBase<ItemManager>.Instance.GetItem(HeroSeq, serial) as EquipmentItem;
		if (item == null || item._ItemTableInfo.EnchantAble == false || item._EnchantLevel >= item._ItemTableInfo.MaxEnchant())
			return false;

		_TargetEquip = item;
		_targetSerial = serial;
		_OutcomeEquip = item.Clone() as EquipmentItem;
		_OutcomeEquip.SetReinforceLv(item._EnchantLevel + 1);
		ResetIngredientItem();
		return true;
	}

	public void ReleaseTargetEquip()
	{
		_TargetEquip = null;
		_OutcomeEquip = null;
		_targetSerial = string.Empty;
		ReleaseIngredientItem();
	}

	/// <summary>
	/// Sets the target again from the inventory (after a try changed it); false when it is gone.
	/// </summary>
	public bool ResetTargetEquip()
	{
		return string.IsNullOrEmpty(_targetSerial) == false && SetTargetEquip(_targetSerial);
	}

	/// <summary>
	/// The held upgrade stone of the target's enchant level.
	/// </summary>
	public void ResetIngredientItem()
	{
		_IngredientItem = _TargetEquip == null ? null
			: SingletonBase<ItemManager>.Instance.FindItem(HeroSeq, _TargetEquip._ItemTableInfo.UpgradeStoneIndex(_TargetEquip._EnchantLevel));
	}

	public void ReleaseIngredientItem()
	{
		_IngredientItem = null;
	}

	/// <summary>
	/// The server's answer to a try: the target is set again with its new level, the result is
	/// shown and the enchant screen shows the next try.
	/// </summary>
	public void CompleteEnchant(string serial, bool isSuccess)
	{
		if (isSuccess == false)
			Debug.Log("enchant failed: " + serial);
		SetTargetEquip(serial);
		SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(HeroSeq);
		if (_TargetEquip != null)
			UIEquipUpgradeResult.Create(isSuccess ? UIEquipUpgradeResult.ResultType.ReinforceSuccess : UIEquipUpgradeResult.ResultType.ReinforceFail,
				_TargetEquip, _TargetEquip._EnchantLevel, _IsProtectItem);
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEquipEnchant.GetDefaultName());
	}
}
