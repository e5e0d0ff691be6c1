/*
 * Holds the equipment item picked for evolution, previews what it becomes, lists its materials and
 * prices, and decides whether the hero can evolve it. SetTargetEquip looks the item up by serial
 * and builds the preview. The material list is rebuilt from the item table and the inventory on
 * each read of _EvolutionResourceInfoList. TryEvolution checks the price, then either calls
 * Evolution(1) at once or, when materials are short but enough of item 120710001 is held, shows a
 * confirm popup whose OK calls Evolution(2) on ItemManager's controller. Evolution(1) sends the
 * request, and its reply callback refreshes the hero, the result popup and the UI.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using static Constants.Networks.Protocols;
using UnityEngine;

public class EvolveEquipController
{
	/// <summary>
	/// Set only by SetTargetEquip. It becomes null when the lookup finds nothing or finds a
	/// non-EquipmentItem. It keeps the found item even when the ComposeAble check then fails.
	/// </summary>
	public EquipmentItem _TargetEquip
	{
		get;
		protected set;
	}
	/// <summary>
	/// Preview from MakeOutcomeItem. Null when the target's table has no EvolutionItemCode above
	/// zero. It is left unchanged when SetTargetEquip fails.
	/// </summary>
	public EquipmentItem _OutcomeEquip
	{
		get;
		protected set;
	}
	public bool _AddNewOption
	{
		get;
		protected set;
	}
	public List<EquipItemOption> _NewOptionList
	{
		get;
		protected set;
	}
	/// <summary>
	/// Recomputed on every get, with five inventory lookups per read. A null _TargetEquip throws
	/// here.
	/// </summary>
	public List<EvolotionResourceInfo> _EvolutionResourceInfoList
	{
		get { return GetEvolutionResourceInfoList(_TargetEquip); }
	}
	/// <summary>
	/// Both prices read the target's table row, so a non-null _TargetEquip is needed first.
	/// </summary>
	public int _Price_HeroCoin
	{
		get { return _TargetEquip._ItemTableInfo.GetEvolvePriceHeroCoin; }
	}

	public int _Price_Gold
	{
		get { return _TargetEquip._ItemTableInfo.GetEvolvePriceGold; }
	}
	private SortedDictionary<string, int> _evolutionAbleItems = new SortedDictionary<string, int>();

	/// <summary>
	/// Returns false when the serial is missing, is not an EquipmentItem, or its row is not
	/// ComposeAble. The outcome preview is rebuilt only on success.
	/// </summary>
	public bool SetTargetEquip(string itemSerial)
	{
		_TargetEquip = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial) as EquipmentItem;
		if (_TargetEquip == null)
			return false;

		if (!_TargetEquip._ItemTableInfo.ComposeAble)
			return false;

		MakeOutcomeItem();
		return true;
	}
	
	/// <summary>
	/// Re-runs the lookup with the current target's serial, so the held reference and preview are
	/// rebuilt from ItemManager's current data.
	/// </summary>
	public bool ResetTargetEquip()
	{
		return SetTargetEquip(_TargetEquip != null ? _TargetEquip._ItemSerialCode : string.Empty);
	}

	/// <summary>
	/// Copies the target's level and enchant onto a fresh amount-1 item of the evolved code. For
	/// example, a level 30, +5 target previews as a level 30, +5 item.
	/// </summary>
	void MakeOutcomeItem()
	{
		if (_TargetEquip._ItemTableInfo.EvolutionItemCode > 0)
		{
			_OutcomeEquip = new EquipmentItem(_TargetEquip._ItemTableInfo.EvolutionItemCode, 1);
			_OutcomeEquip.SetLevel(_TargetEquip._Level);
			_OutcomeEquip.SetReinforceLv(_TargetEquip._EnchantLevel);
		}
		else _OutcomeEquip = null;

	}
	public bool IsEnoughResource()
	{
        return IsEnoughResource(_EvolutionResourceInfoList);
	}

    /// <summary>
    /// A slot fails when its code is above zero but no item is held, or when the held amount is
    /// below _NeedCount (need 3, hold 2 gives false). Slots with code 0 and no item pass. An empty
    /// list returns true.
    /// </summary>
    private bool IsEnoughResource(List<EvolotionResourceInfo> evolutionResourceInfoList)
    {
        for(int i=0; i < evolutionResourceInfoList.Count; i++)
        {
            if(evolutionResourceInfoList[i]._ItemCode > 0)
            {
                if (evolutionResourceInfoList[i]._ResourceItem == null)
                    return false;
            }
            if(evolutionResourceInfoList[i]._ResourceItem != null)
            {
                if (evolutionResourceInfoList[i]._NeedCount > evolutionResourceInfoList[i]._ResourceItem._Amount)
                    return false;
            }
        }
        return true;
    }

	/// <summary>
	/// Builds exactly five slots, pairing each table code and count with the hero's matching item
	/// or null. Both table arrays must have at least five entries, or indexing throws.
	/// </summary>
	private List<EvolotionResourceInfo> GetEvolutionResourceInfoList(ItemBase item)
	{
		var evolutionResourceInfoList = new List<EvolotionResourceInfo>();
		var materialResourceSize = 5;
		var materialItemCodes = item._ItemTableInfo.EvolutionMaterialCodes;
		var materialItemCounts = item._ItemTableInfo.EvolutionMaterialCounts;
		for (var index = 0; index < materialResourceSize; ++index)
		{
			//이 밑에 메소드가 무거워서 딜레이가 심했음.. 리스트에 바로넣으면 GetItem에서 비싼 작업을 하기때문에 지역 변수로 빼고있다.
			var resItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, materialItemCodes[index]);
			var itemInfo = new EvolotionResourceInfo(materialItemCodes[index], materialItemCounts[index], resItem);
			evolutionResourceInfoList.Add(itemInfo);
		}

		return evolutionResourceInfoList;
	}
    
    /// <summary>
    /// The price check comes first and shows warning 920801015 on failure. When materials are
    /// short, nothing happens unless GetNeedJoker is positive and no more than the held count, so
    /// its -1 and -2 results are skipped silently.
    /// </summary>
    public void TryEvolution()
    {
        if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(_Price_Gold, 0, _Price_HeroCoin))
        {            
            UISystemFadeOutPopUp.Warning(920801015);
            return;
        }

        if (!IsEnoughResource())
        {
            int bagJokerCount = 0;
            int needJoker = GetNeedJoker(out bagJokerCount);

            // Example: need 4 and hold 5, so the popup shows "4" and "5". Need 6 and hold 5 shows
            // nothing.
            if (needJoker > 0 && bagJokerCount >= needJoker)
            {
                // OK resolves the controller through ItemManager when pressed. The string array
                // fills the popup text with the needed and held counts in N0 format.
                UISystemPopUp.Show(
                    new SystemPopupInfo(
                        920853007,
                        () => SingletonBase<ItemManager>.Instance._EvolveEquipController.Evolution(2),
                        null,
                        UISystemPopUp.ButtonTextCode.OK,
                        UISystemPopUp.ButtonTextCode.Cancel,
                        null,
                        new string[] { needJoker.ToString("N0"), bagJokerCount.ToString("N0") }));
            }
        }
        else
        {
            SingletonBase<ItemManager>.Instance._EvolveEquipController.Evolution(1);
        }
    }

	/// <summary>
	/// Rechecks the price on its own, so a call from the popup callback returns silently if the
	/// hero can no longer pay. Values other than 1, 2 and 3 do nothing.
	/// </summary>
	public void Evolution(int evolveType)
	{        
        if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(_Price_Gold, 0, _Price_HeroCoin))
            return;

        switch (evolveType)
		{
		case 1:
			{
				if (IsEnoughResource())
				{					
                    // prevItem captures the reference held at send time. The callback reads
                    // _TargetEquip when the reply arrives, and the result popup gets both.
                    EquipmentItem prevItem = _TargetEquip;
                    ProtocolManager.Instance.itemProtocol.RequestEquipEvolve(_TargetEquip._ItemIdx,
                        (bool ret) =>
                        {
                            // On a failed reply, the hero, the popup and the UI are not refreshed.
                            if (ret == false)
                            {
                                return;
                            }
                            Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
                            // The hero's score is refreshed before the result popup and the
                            // refresh of the evolve UI container.
                            hero.RefreshGs();

                            UIEquipEvolveResultPopup.Create(prevItem, _TargetEquip);

                            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEquipEvolve.GetDefaultName());
                        });
				}
				break;
			}
		case 2:
			{
				if (!IsEnoughResource())
				{
                    int bagJokerCount = 0;
                    int needJoker = GetNeedJoker(out bagJokerCount);
                    // Repeats the TryEvolution condition: the held count covers the need and the
                    // need is above zero.
                    if (bagJokerCount >= needJoker && needJoker > 0)
                    {
                        List<EvolotionResourceInfo> evoItemList = SingletonBase<ItemManager>.Instance._EvolveEquipController._EvolutionResourceInfoList;
                        ArrayList evoItemArry = new ArrayList();
                        ArrayList evoItem = new ArrayList();

                        ItemBase gachaBase = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 120710001);
                        if (gachaBase != null)
                        {
                            evoItem.Add(gachaBase._ItemSequence);
                            evoItem.Add(needJoker);
                        }
                        else
                        {
                            return;
                        }
                        evoItemArry.Add(evoItem);
                    }
				}
                
				break;
			}
        case 3:
            {
                if (!IsEnoughResource())
                {
                    int bagJokerCount = 0;
                    int needJoker = GetNeedJoker(out bagJokerCount);
                    if (needJoker > 0)
                    {
                        List<EvolotionResourceInfo> evoItemList = SingletonBase<ItemManager>.Instance._EvolveEquipController._EvolutionResourceInfoList;
                        ArrayList evoItemArry = new ArrayList();
                        ArrayList evoItem = new ArrayList();

                        ItemBase gachaBase = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 120710001);
                        if (gachaBase != null)
                        {
                            evoItem.Add(gachaBase._ItemSequence);
                            evoItem.Add(gachaBase._Amount);
                                                        
                            evoItemArry.Add(evoItem);
                            // The held count is replaced by the current amount of item 120710001,
                            // or 0 without it, before the shortfall is priced.
                            bagJokerCount = gachaBase._Amount;
                        }
                        else
                        {
                            bagJokerCount = 0;
                        }
                        
                        int costUnitPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(120710001, "price_gem");

                        // Example: need 6, hold 2 and price_gem 10 give (6 - 2) * 10 = 40 gems.
                        int totalCost = (needJoker - bagJokerCount) * costUnitPrice;

                        // When the gem balance is below the total, the gem-shortage popup opens
                        // with the cash shop callback.
                        if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < totalCost)
                        {
                            UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupCashShop);
                        }
                    }
                }
                break;
            }
		default:
			{
				break;
			}
		}
	}

    /// <summary>
    /// Works on any equipment, not just the target. A null or non-evolvable item fails, then its
    /// own five slots must all be covered. Gold and hero coin are not checked.
    /// </summary>
    public bool IsEvolutionAble(EquipmentItem equipmentItem)
    {
        if (equipmentItem == null)
            return false;

        if (!equipmentItem.IsEvolutionAbleItem())
            return false;

        var evoList = GetEvolutionResourceInfoList(equipmentItem);

        if (!IsEnoughResource(evoList))
            return false;

        return true;
    }


    /// <summary>
    /// Sums, over short slots, the missing count times the value in row 800403000 + grade. Returns
    /// -2 when a grade has no value row, and -1 only for an empty list. curCount gets the held
    /// amount of 120710001, or 0. Example: need 3, hold 1, value 5 gives 10. A missing item with
    /// need 2 and value 3 adds 6, for a total of 16.
    /// </summary>
    public int GetNeedJoker(out int curCount)
    {
        curCount = 0;
        int totalCost = 0;
        
        ItemBase gachaBase = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 120710001);
        if (gachaBase != null && gachaBase._Amount > 0)
        {
            curCount = gachaBase._Amount;
        }

        if (_EvolutionResourceInfoList.Count > 0)
        {
            var size = _EvolutionResourceInfoList.Count;
            for (int i = 0; i < size; ++i)
            {
                // With no held item, the whole _NeedCount is charged at the grade read from the
                // slot code's table row.
                if (_EvolutionResourceInfoList[i]._ResourceItem == null)
                {
                    var itemInfo = new ItemTableInfo(_EvolutionResourceInfoList[i]._ItemCode);
                    int grade = itemInfo.GradeInt;
                    float value = 0.0f;
                    if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(800403000 + grade, "value"))
                    {
                        value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800403000 + grade, "value");
                        // Convert.ToInt32 rounds the float to the nearest integer, with halves
                        // going to even, so 2.5 counts as 2 and 3.5 as 4.
                        totalCost += System.Convert.ToInt32(value) * _EvolutionResourceInfoList[i]._NeedCount;
                    }
                    else
                    {
                        return -2;
                    }
                }
                else if (_EvolutionResourceInfoList[i]._ResourceItem != null)
                {
                    // A held item adds only its shortfall. Fully covered slots add nothing.
                    if (_EvolutionResourceInfoList[i]._NeedCount > _EvolutionResourceInfoList[i]._ResourceItem._Amount)
                    {
                        int grade = _EvolutionResourceInfoList[i]._ResourceItem._ItemTableInfo.GradeInt;
                        float value = 0.0f;
                        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(800403000 + grade, "value"))
                        {
                            value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800403000 + grade, "value");
                            totalCost = totalCost + System.Convert.ToInt32(value) * (_EvolutionResourceInfoList[i]._NeedCount - _EvolutionResourceInfoList[i]._ResourceItem._Amount);
                        }
                        else
                        {
                            return -2;
                        }
                    }
                }
            }
            return totalCost;
        }
        return -1;
    }
}
