/*
 * Prepares and sends an equipment composing request. SetBaseItem picks the item to upgrade and
 * clones it as a preview. SetResourceItem must then be called: it resolves the material items,
 * totals their experience, predicts the level gain on the clone and computes the gold and gem
 * prices. ComposeItem checks that the chosen currency can be afforded and rolls a weighted success
 * grade. It scales the experience by that grade's bonus, clamps it at the highest reachable level
 * and sends everything through the item protocol. Formula constants all come from the data table.
 */
using System.Collections.Generic;

public class EquipAlchemyController
{
}

public class EquipComposeController
{
    /* Properties */
    public EquipmentItem _BaseItem { get; protected set; }
    public EquipmentItem _ExpectComposeItem { get; protected set; }
    public ResourceItemInfo[] _resourceItemInfoList = null;
    public List<EquipmentItem> _ResourceItemList = null;

    public int _ExpectDeltaComposeLevel { get; protected set; }
    public int _TotalAddExp { get; protected set; }

    public int _PriceGold { get; protected set; }
    public int _PriceGem { get; protected set; }

    public ComposingSuccessGrade _ComposingSuccesssGrade { get; protected set; }
	private float _expRevisionValue = 0f;

    public int _BonusPercent
	{
		get
		{
			// The bonus factor becomes a percentage, so 1.2 gives 20; the factor is set only in
			// ComposeItem and starts at 0.
			return (int)((_expRevisionValue - 1f) * 100f);
		}
	}
    
    /* Public Methods */
    public bool SetBaseItem(string itemSerial)
    {
        // The item is looked up among the current hero's items, and anything that is not an
        // EquipmentItem fails the cast and returns false.
        _BaseItem = SingletonBase<ItemManager>.Instance.GetItem(
            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
            itemSerial) as EquipmentItem;

        if (_BaseItem == null)
        {
            return false;
        }

        if(_BaseItem._ItemTableInfo.LevelupAble == false)
        {
            return false;
        }

        // A fresh clone replaces the earlier preview, so the level and experience shown on it
        // start from the base item again.
        MakeExpectComposeItem();

        return true;        
    }

    public bool ResetBaseItem()
    {
        // Reloads the base item by its serial, which picks up its current level and experience
        // after a compose.
        return SetBaseItem(_BaseItem != null ? _BaseItem._ItemSerialCode : string.Empty);
    }

    public bool SetResourceItem(ResourceItemInfo[] resourceItemInfoList)
    {
        if (_BaseItem == null)
        {
            return false;
        }

        // The info array is stored and the list rebuilt before validation, so a false return
        // leaves them holding the rejected selection.
        _resourceItemInfoList = resourceItemInfoList;
        _ResourceItemList = new List<EquipmentItem>();
        if (resourceItemInfoList != null)
        {
            

            for (int i = 0; i < resourceItemInfoList.Length; i++)
            {
                EquipmentItem resourceItem = SingletonBase<ItemManager>.Instance.GetItem(
                    SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                    resourceItemInfoList[i]._MaterialSerial) as EquipmentItem;

                // A material is accepted only if it is equipment with positive compose experience;
                // the first one that fails rejects the whole selection.
                if(resourceItem != null && resourceItem._ItemTableInfo.ComposeMaterialExp > 0)
                {
                    _ResourceItemList.Add(resourceItem);
                                       
                }
                else
                {
                    return false;
                }

            }
        }

        // A null info array gives an empty list, zero added experience and zero level gain.
        _TotalAddExp = CalculateTotalAddExp();
        int resultMaxAccumulateExp = 0;
        _ExpectDeltaComposeLevel = CalculateDeltaComposeLevel(_BaseItem._Exp + _TotalAddExp, out resultMaxAccumulateExp);
        // _ExpectComposeItem comes from SetBaseItem, so that call must come first.
        _ExpectComposeItem.SetComposeInfo(_BaseItem._Level + _ExpectDeltaComposeLevel, _BaseItem._Exp + _TotalAddExp);

        CalculatePrice();

        return true;
    }

    public void MakeExpectComposeItem()
    {
        _ExpectComposeItem = _BaseItem.Clone() as EquipmentItem;
    }

    /* Protected Methods */
    protected int CalculateTotalAddExp()
    {
        if(_ResourceItemList == null)
        {
            return 0;
        }

        //장비 카테고리 평가치 계수.
        float equipCategoryCompensationValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505004, "value");
		float itemlevelDivider = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505003, "value");

        int resultValue = 0;
        int temp = 0;
        for (int i=0;i<_ResourceItemList.Count;i++)
        {
			// Each material gives its base experience, raised by its level over the divider and
			// truncated, then multiplied again when it fits the same equipment part as the base
			// item. For example, with 100 experience, level 10, a divider of 20 and a factor of
			// 1.2: 100 × 1.5 = 150, then 180.
			temp =(int) (_ResourceItemList[i]._ItemTableInfo.ComposeMaterialExp * (1f + (_ResourceItemList[i]._Level / itemlevelDivider)));
            if (_ResourceItemList[i]._ItemTableInfo.EquipParts == _BaseItem._ItemTableInfo.EquipParts)
            {
                temp = (int)((float)temp * equipCategoryCompensationValue);
            }
            resultValue += temp;
        }

        return resultValue;
    }

    protected int CalculateDeltaComposeLevel(int accumulateExp, out int maxAccumulateExp)
    {
        // If the base item is already at MaxLevel the loop never runs, 0 is returned, and this
        // stays at the current experience.
        maxAccumulateExp = _BaseItem._Exp;
        int level = _BaseItem._Level + 1;
        int comsumeLevel = 0;


        while (_BaseItem._ItemTableInfo.MaxLevel >= level)
        {
            // Each pass checks the next level's cumulative threshold. For example, from level 3
            // with thresholds 200 and 500 for levels 4 and 5, a total of 350 counts one level and
            // leaves maxAccumulateExp at 500.
            maxAccumulateExp = _BaseItem._ItemTableInfo.AccumulateNeedComposeExp(_BaseItem._Exp, level);

            if (accumulateExp < maxAccumulateExp)
            {
                break;
            }

            level++;
            comsumeLevel++;
        }

        return comsumeLevel;
    }

    protected void CalculatePrice()
    {
        _PriceGold = 0;
        _PriceGem = 0;
		
		// 기존 공식
		// (item_table.NeedLevel*800505201/800505202+(item_table.NeedLevel/800505203*(현재Item Level-1))^800505204)/10)*10 x 재료수
        //NeedLevel 40 이상 : (item_table.NeedLevel*800505205/800505206^800505207)/10)*10 x 재료수
        int goldPrice = 0;
        if (_BaseItem._ItemTableInfo.NeedLevel < 40)
        {
            float baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505201, "value");
            float baseValueDivider = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505202, "value");
            float delayValueDivider = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505203, "value");
            float delayValueExponent = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505204, "value");

            // At item level 1 the second term is the power of zero.
            float goldPriceFlt = (baseValue * (_BaseItem._ItemTableInfo.NeedLevel / baseValueDivider)
                                + UnityEngine.Mathf.Pow((_BaseItem._ItemTableInfo.NeedLevel / delayValueDivider) * (_BaseItem._Level - 1), delayValueExponent));
            // The price is rounded to the nearest ten: 1234 becomes 123.4, then 123, then 1230.
            // The total is multiplied by the number of materials.
            goldPrice = (int)(UnityEngine.Mathf.RoundToInt(goldPriceFlt * 0.1f)) * 10;
            goldPrice *= _ResourceItemList.Count;
        }
        else
        {
            float baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505205, "value");
            float baseValueDivider = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505206, "value");
            float delayValueExponent = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505207, "value");

            float goldPriceFlt = baseValue * UnityEngine.Mathf.Pow(_BaseItem._ItemTableInfo.NeedLevel / baseValueDivider, delayValueExponent);
            goldPrice = (int)(UnityEngine.Mathf.RoundToInt(goldPriceFlt * 0.1f)) * 10;
            goldPrice *= _ResourceItemList.Count;

        }

        _PriceGold = goldPrice;
        // The gem price is one thousandth of the gold, truncated, with a floor of 1: 2500 gold
        // gives 2 gems, and 0 gold still gives 1.
        _PriceGem = (int)UnityEngine.Mathf.Max(goldPrice * 0.001f, 1f);
    }

    public bool IsHaveComposeResource(int itemSeq)
    {
        List<ItemBase> itemBaseList = SingletonBase<ItemManager>.Instance.GetInvenItemList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        EquipmentItem equipItem = null;

        for (int i = 0; i < itemBaseList.Count; i++)
        {
            // Returns true as soon as it finds an inventory item that has compose experience, is
            // of the equipment script type and is not equipped.
            if (itemBaseList[i]._ItemTableInfo.ComposeMaterialExp <= 0)
            {
                continue;
            }

            Constants.ItemScriptType itemScriptType = itemBaseList[i]._ItemTableInfo.ScriptType;

            if (itemScriptType != Constants.ItemScriptType.EquipmentItem)
            {
                continue;
            }

            equipItem = itemBaseList[i] as EquipmentItem;

            if (equipItem._EquipedParts == Constants.EquipmentParts.Unequip)
            {
                return true;
            }
        }

        return false;
    }

    public bool ComposeItem(bool isPayGold)
    {

        int tempPriceGold = 0;
        int tempPriceGem = 0;

        if (_ExpectComposeItem == null)
        {
            return false;
        }

        if (_resourceItemInfoList == null)
        {
            return false;
        }

        if (_resourceItemInfoList.Length <= 0)
        {
            return false;
        }

        //가격 확인.
        if (isPayGold)
        {
            tempPriceGold = _PriceGold;
            // Only the selected currency is checked and sent; the other price stays 0 in the
            // request.
            if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(tempPriceGold, 0, 0))
            {
                UISystemPopUp.ShowNotEnoughGold(UICashShop.PopupGoldShop);
                return false;
            }
        }
        else
        {
            tempPriceGem = _PriceGem;
            if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(0, tempPriceGem, 0))
            {
                UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupCashShop);
                return false;
            }

        }

        _ComposingSuccesssGrade = GetSuccessGrade();
        _expRevisionValue = GetComposingBonusValue(_ComposingSuccesssGrade);
        // _TotalAddExp is scaled in place, so it keeps the bonus-adjusted value until
        // SetResourceItem recomputes it.
        _TotalAddExp = (int)((float)_TotalAddExp * _expRevisionValue);

        int resultMaxAccumulateExp = 0;
        // The level gain is predicted again with the bonus included, so the clone shows the rolled
        // result.
        _ExpectDeltaComposeLevel = CalculateDeltaComposeLevel(_BaseItem._Exp + _TotalAddExp, out resultMaxAccumulateExp);
        _ExpectComposeItem.SetComposeInfo(_BaseItem._Level + _ExpectDeltaComposeLevel, _BaseItem._Exp + _TotalAddExp);

        //레벨업 최대치 도달하면, Exp를 그 해당 레벨까지만 소비 하도록 처리.
        if (_BaseItem._Exp + _TotalAddExp > resultMaxAccumulateExp)
        {
            // This matters only when every level up to MaxLevel is reached, because only then can
            // the total exceed the last threshold.
            _TotalAddExp = resultMaxAccumulateExp - _BaseItem._Exp;
        }

        ProtocolManager.Instance.itemProtocol.RequestComposingItem(_ExpectComposeItem._ItemSequence, _ExpectDeltaComposeLevel, _TotalAddExp, _resourceItemInfoList, tempPriceGold, tempPriceGem, null);

        return true;
    }

    public enum ComposingSuccessGrade
    {
        Normal, Good, Great,
    }

    private ComposingSuccessGrade GetSuccessGrade()
    {
        float[] values = new float[3];
        float totalValue = 0f;

        values[0] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505301, "value");
        values[1] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505302, "value");
        values[2] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505303, "value");

        for (int i = 0; i < values.Length; i++)
        {
            totalValue += values[i];
        }

        // This is a weighted roll over the cumulative weights. With weights 70, 25 and 5 the total
        // is 100, and a roll of 80 falls in the second band and gives Good.
        float randValue = UnityEngine.Random.Range(0f, totalValue);
        float calcValue = 0f;
        int result = 0;

        for (int i = 0; i < values.Length; i++)
        {
            calcValue += values[i];
            if (randValue < calcValue)
            {
                result = i;
                break;
            }
        }

        // If no band is matched, for example when all weights are zero or the roll equals the
        // total, result stays 0 and the grade is Normal.
        return (ComposingSuccessGrade)result;
    }

    private float GetComposingBonusValue(ComposingSuccessGrade successGrade)
    {
        // The result is used as a multiplier on experience, so a table value of 1 leaves the total
        // unchanged.
        float result = 0f;

        switch (successGrade)
        {
            case ComposingSuccessGrade.Normal:
                result = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505401, "value");
                break;
            case ComposingSuccessGrade.Good:
                result = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505402, "value");
                break;
            case ComposingSuccessGrade.Great:
                result = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505403, "value");
                break;
        }

        return result;
    }
}
