using System;
using UnityEngine;

/// <summary>
/// Rerolls the options of an equipment item: one option change stone per try, doubled for each
/// locked option, plus the gold of the item's grade.
/// </summary>
public class EquipOptionChangeController
{
	/// <summary>Item code of the option change stone (material table).</summary>
	public const int OPTION_CHANGE_MAT = 100310001;

	static int HeroSeq { get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; } }

	public static int NeedMaterialCount(int lockCount)
	{
		return 1 << Mathf.Max(lockCount, 0);
	}

	/// <summary>
	/// True when the try may be sent: the item's options may change and enough stones are held.
	/// Otherwise the player is asked to buy stones for gems, and the try is checked again once they are bought.
	/// </summary>
	public bool CheckCondition(EquipmentItem target, int lockCount, Action retry)
	{
		if (target == null || target.GetOptionCount() <= lockCount)
			return false;

		int held = SingletonBase<ItemManager>.Instance.GetInvenItemCount(HeroSeq, OPTION_CHANGE_MAT);
		int need = NeedMaterialCount(lockCount);
		if (held >= need)
			return true;

		// As the material select buys a missing material: the count chosen, at the stone's gem price.
		UICount.BuyCashItem(UICount.PriceType.Gem, new ItemTableInfo(OPTION_CHANGE_MAT).PriceGem, (int count) => {
			SingletonBase<ItemManager>.Instance.BuyItem(OPTION_CHANGE_MAT, count, (bool res) => {
				if (res && retry != null && CheckCondition(target, lockCount, retry))
					retry();
			});
		});
		return false;
	}

	public void SendOptionChange(int itemIdx, bool lock1, bool lock2, bool lock3, bool lock4, bool lock5)
	{
		ProtocolManager.Instance.itemProtocol.RequestItemOptionChange(itemIdx, lock1, lock2, lock3, lock4, lock5);
	}

	public void SendOptionRevert(int itemIdx)
	{
		ProtocolManager.Instance.itemProtocol.RequestItemOptionChangeRevert(itemIdx);
	}
}
