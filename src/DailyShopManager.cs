using UnityEngine;
using System.Collections.Generic;

public class ShopDataTable
{    
    public int _code = 0;

    static ShopDataTable _table_info = null;

    public ShopDataTable(int code)
    {
        _code = code;
    }
    
    static string[] _getRewardTable = new string[]{
        "get_code_knight",
        "get_code_archer",
        "get_code_wizard",
        "get_code_hammerlin",
        "get_code_assassin",
    };

    public static ShopDataTable GetData(int code)
    {
        if (_table_info == null)
        {
            _table_info = new ShopDataTable(code);
        }
        else
        {
            _table_info._code = code;
        }

        return _table_info;
    }
    
    public bool HasData(string column)
    {
        return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_code, column);
    }

    public int GetNameCode
    {
        get
        {
            int resultCode = 0;

            switch ((Constants.RewardType)GetRewardType)
            {
                case Constants.RewardType.Gem:
                case Constants.RewardType.Gold:
                case Constants.RewardType.HeroCoin:
                case Constants.RewardType.FairyPowder:
                case Constants.RewardType.LuxuryFairyPowder:
                case Constants.RewardType.PVPCoin:
                case Constants.RewardType.AsyncPVPCoin:
                case Constants.RewardType.GuildCoin:
                case Constants.RewardType.FriendPoint:
                    {
                        resultCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "name_code");
                    }
                    break;
                default:
                    {
                        int classCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
                        int outputCode = GetRewardCode(classCode);

                        if (outputCode > 0)
                        {
                            resultCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(outputCode, "name_code");
                        }
                    }
                    break;
            }

            return resultCode;
        }
    }

    public string GetName
    {
        get
        {
            int nameCode = GetNameCode;

            if (nameCode > 0)
            {
                return LocalizationUtil.GetName(nameCode);
            }

            return string.Empty;
        }
    }
    
    public int GetRewardType { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "get_type"); } }
    public int GetRewardCount { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "get_count"); } }
    public int GetRewardCode(int classCode)
    {
        int index = classCode - 300000001;

        int outputCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, _getRewardTable[index]);
        
        return outputCode;
    }

    public int ShppType { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "shop_type"); } }
    public int GroupType { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "group_type"); } }

    public int GetPriceMoneyType { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "price_money_type"); } }
    public int GetPriceMoneyValue { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "price_money_value"); } }

    public int GetPriceSaleMoneyValue { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "price_sale_money_value"); } }
    public string GetSaleStartDate { get { return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "sale_start_date"); } }
    public string GetSaleEndDate { get { return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "sale_end_date"); } }
}

public class ShopData
{
    public int _item;
	public int _buy;
    public int _idx;
    public int _isSale;
}

public class DailyShopData
{
    public DailyShopManager.eSHOP_TYPE _t;
    public List<ShopData> _data = new List<ShopData>();
    public float _remainStartTime;

    public int _remain;
    public int _renew;
    public int _renewLimit;
}

public class DailyShopBadgeData
{
    public DailyShopManager.eSHOP_TYPE _t;
    public float _remain;
    public float _startTime;
    public bool _isBadge;
}

public class DailyShopManager : SingletonGameObjectBase<DailyShopManager>
{
    public enum eSHOP_TYPE
    {
        None = 0,

        Luxury = 1,
        Alchemy = 2,
        SyncPvp = 3,
        ASyncPvp = 4,
        Friend = 5,
        Guild = 6,
    }

    Dictionary<eSHOP_TYPE, DailyShopData> _dicData = new Dictionary<eSHOP_TYPE, DailyShopData>();
    Dictionary<eSHOP_TYPE, DailyShopBadgeData> _dicBadge = new Dictionary<eSHOP_TYPE, DailyShopBadgeData>();

    public int _curShop = 0;
    public int _curIdx = 0;
    public int _curCode = 0;
    public int _curPrice = 0;

    public EZInputDelegate _buyCmd;

    public void AddData(eSHOP_TYPE t, DailyShopData data)
    {
        if(_dicData.ContainsKey(t) == false)
        {
            _dicData.Add(t, data);
        }

        _dicData[t] = data;

        RefreshBadgeInfo(data);
    }

    public void RefreshData(DailyShopData data)
    {
        if(_curShop <= 0)
        {
            return;
        }

        if(_dicData.ContainsKey((eSHOP_TYPE)_curShop) == false)
        {
            return;
        }

        _dicData[(eSHOP_TYPE)_curShop] = data;

        RefreshBadgeInfo(data);

        // 상점 새로고침 되었습니다.
        UISystemFadeOutPopUp.Confirm(920842004);
    }

    public void RefreshBadgeInfo(DailyShopData data)
    {
        if(_dicBadge.ContainsKey(data._t) == false)
        {
            _dicBadge.Add(data._t, new DailyShopBadgeData());
        }

        _dicBadge[data._t]._t = data._t;
        _dicBadge[data._t]._remain = data._remain;
        _dicBadge[data._t]._startTime = data._remainStartTime;        
    }

    public void RefreshBadgeInfo(eSHOP_TYPE t, float remain)
    {
        if (_dicBadge.ContainsKey(t) == false)
        {
            _dicBadge.Add(t, new DailyShopBadgeData());
        }

        _dicBadge[t]._t = t;
        _dicBadge[t]._remain = remain;
        _dicBadge[t]._startTime = Time.realtimeSinceStartup;
    }

    public bool IsBuy(eSHOP_TYPE t, int idx)
    {
        if(_dicData.ContainsKey(t) == false)
        {
            return false;
        }

        DailyShopData d = _dicData[t];

        if(d == null)
        {
            return false;
        }

        for(int i=0, cnt = d._data.Count; i<cnt; i++)
        {
            if(d._data[i]._idx != idx)
            {
                continue;
            }

            return d._data[i]._buy == 1 ? true : false;
        }

        return false;
    }

    public void SetSelectedItem(eSHOP_TYPE t, int idx, int code, int price)
    {
        _curShop = (int)t;
        _curIdx = idx;
        _curCode = code;
        _curPrice = price;
    }

    public void BuyItemRefresh(eSHOP_TYPE t, int idx)
    {
        if (_dicData.ContainsKey(t) == false)
        {
            return;
        }

        DailyShopData d = _dicData[t];

        if (d == null)
        {
            return;
        }

        for (int i = 0, cnt = d._data.Count; i < cnt; i++)
        {
            if (d._data[i]._idx != idx)
            {
                continue;
            }

            d._data[i]._buy = 1;
            break;
        }

        // 해당 UI 갱신
        if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIDailyShop.GetDefaultName()) == true)
        {
            UIDailyShop ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIDailyShop>(UIDailyShop.GetDefaultName());
            if(ui != null)
            {
                ui.SetProperty(t);
            }
        }

#if UNITY_EDITOR
        CustomDebug.Log("[DailyShopManager::BuyItemRefresh] - Refresh!!!");
#endif
    }

    public DailyShopData GetData(eSHOP_TYPE t)
    {
        if (_dicData.ContainsKey(t) == false)
        {
            return null;
        }

        return _dicData[t];
    }

    public DailyShopData GetRefreshData()
    {
        return GetData((eSHOP_TYPE)_curShop);
    }

    public void SetCurShopIdx(int idx)
    {
        _curShop = idx;
    }

    public int GetRefreshGem(eSHOP_TYPE t, int refreshCnt)
    {
        float baseValue = 0f;
        float addValue = 0f;

        switch(t)
        {
            case eSHOP_TYPE.Luxury:
                {
                    baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506001, "value");
                    addValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506007, "value");
                }
                break;
            case eSHOP_TYPE.Alchemy:
                {
                    baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506101, "value");
                    addValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506107, "value");                    
                }
                break;
            case eSHOP_TYPE.SyncPvp:
                {
                    baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506201, "value");
                    addValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506207, "value");                    
                }
                break;
            case eSHOP_TYPE.ASyncPvp:
                {
                    baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506301, "value");
                    addValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506307, "value");                    
                }
                break;
            case eSHOP_TYPE.Friend:
                {
                    baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506501, "value");
                    addValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506507, "value");                    
                }
                break;
            case eSHOP_TYPE.Guild:
                {
                    baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506401, "value");
                    addValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800506407, "value");
                }
                break;
        }

        return (int)((float)baseValue + ((float)addValue * (float)refreshCnt));
    }

    public int GetMyProperty(Constants.RewardType t)
    {
        int resultValue = 0;

        switch(t)
        {
            case Constants.RewardType.Gem:
                {
                    resultValue = SingletonBase<GameInfo>.Instance._userInfo._Gem._Value;
                }
                break;
            case Constants.RewardType.Gold:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
                }
                break;
            case Constants.RewardType.HeroCoin:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;
                }
                break;
            case Constants.RewardType.FairyPowder:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value;
                }
                break;
            case Constants.RewardType.LuxuryFairyPowder:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._PremiumPowder._Value;
                }
                break;
            case Constants.RewardType.PVPCoin:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._SyncCoin._Value;
                }
                break;
            case Constants.RewardType.AsyncPVPCoin:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._AsyncLeagueCoin._Value;
                }
                break;
            case Constants.RewardType.GuildCoin:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._GuildCoin._Value;
                }
                break;
            case Constants.RewardType.FriendPoint:
                {
                    resultValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._FriendCoin._Value;
                }
                break;
        }

        return resultValue;
    }

    public bool GetNBadgeState()
    {
        bool state = false;

        Dictionary<eSHOP_TYPE, DailyShopBadgeData>.Enumerator iter = _dicBadge.GetEnumerator();

        float finishTime = 0f;
        float remainTime = 0f;

        while(iter.MoveNext())
        {
            finishTime = iter.Current.Value._remain + iter.Current.Value._startTime;
            remainTime = finishTime - Time.realtimeSinceStartup;

            iter.Current.Value._isBadge = remainTime <= 0;

            if(iter.Current.Value._isBadge == true)
            {
                state = true;
            }
        }

        return state;
    }

    public bool GetNBadgeState(eSHOP_TYPE t)
    {
        if(_dicBadge.ContainsKey(t) == false)
        {
            return false;
        }
        
        float finishTime = _dicBadge[t]._remain + _dicBadge[t]._startTime;
        float remainTime = finishTime - Time.realtimeSinceStartup;
        
        _dicBadge[t]._isBadge = remainTime <= 0;

        return _dicBadge[t]._isBadge;
    }
}
