/*
 * Tracks the instant stage clear ticket: how many are held, daily purchases made against a cap,
 * and the gem price and ticket count of one purchase. Setup loads these from the server's
 * skip_info and optional skip_buy_info dictionaries. Use spends a held ticket only after quest
 * validation, a stamina check and an inventory check, and then sends the instant stage request.
 * With no ticket held, Use opens either a buy popup, whose OK button sends the purchase request,
 * or a popup leading to the VIP contents. RefreshStageInstantUIs redraws the screens that show
 * these counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InstantStageTicket
{
    #region Get Property
    /// <summary>
    /// _Buyable stays true while purchases made are below the daily maximum; with both at 0 it is
    /// false.
    /// </summary>
    public bool _Useable   { get{ return _current > 0; } }
    public bool _Buyable   { get{ return _purchaseCount < _purchaseCountMax; } }
    public int _CalValue    { get{ return _Current; } }
    #endregion

    #region Member Variable
    private int _current = 0;
    private int _rechargeCount = 0;
    private int _purchaseCount = 0;
    private int _purchaseCountMax = 0;

    private int _buyGem = 0;              //구매 시 보석
    private int _buyAddCount = 0;

    public float _nextUpdateTime;
    #endregion


    public int _Current
    {
        get
        {
            return _current;
        }
    }

    public int _BuyGem { get { return _buyGem; } }
    public int _BuyAddCount { get { return _buyAddCount; } }

    ///////////////////////////////////////////////////////////////////////////////////////////////

    #region Function Method
    public void Setup(Dictionary<string, object> data)
    {
        if (data == null)
            return;

        // A missing key or a value of the wrong type stops here before any field is assigned, so
        // earlier values remain.
        if (!data.ContainsKey("skip_info"))
        {
            Debug.LogError("not contains key : skip_info");
			return;
        }

        Dictionary<string, object> instantData = data["skip_info"] as Dictionary<string, object>;
		if (instantData == null)
		{
			Debug.LogError("instantData is null");
			return;
		}

        string[] ary = new string[4] { 
            "dungeon_skip_count",
            "dungeon_skip_daily_chargy_count",
            "dungeon_skip_daily_buy_count",
            "dungeon_skip_daily_buy_count_max" };
        Dictionary<string, int> skipInfos = GetInfo(instantData, ary);
        if (skipInfos == null)
        {
            Debug.LogError("instant skipInfos is null");
            return;
        }
        // Indexing by the ary entries cannot miss, because GetInfo returns null unless every key
        // was found.
        Setup(skipInfos[ary[0]], skipInfos[ary[1]], skipInfos[ary[2]], skipInfos[ary[3]]);

        //스테이지 구매 정보 있으면
        if (data.ContainsKey("skip_buy_info"))
        {
            Dictionary<string, object> buyData = data["skip_buy_info"] as Dictionary<string, object>;
            if (buyData == null)
            {
                Debug.LogError("buyData is null");
                return;
            }
            ary = new string[2] { 
                "dungeon_skip_buy_gem",
                "dungeon_skip_buy_count"};
            Dictionary<string, int> buyInfos = GetInfo(buyData, ary);
            if (buyInfos != null && buyInfos.ContainsKey("dungeon_skip_buy_gem") && buyInfos.ContainsKey("dungeon_skip_buy_count"))
                SetBuyInfo(buyInfos["dungeon_skip_buy_gem"], buyInfos["dungeon_skip_buy_count"]);
        }
    }
    /// <summary>
    /// Copies the listed keys into ints in order and returns null at the first missing key,
    /// discarding partial results. Convert.ToInt32 accepts boxed numbers or numeric strings and
    /// throws on other values.
    /// </summary>
    private Dictionary<string, int> GetInfo(Dictionary<string, object> dic, string[] keys)
    {
        Dictionary<string, int> results = new Dictionary<string, int>();
        for (int i = 0; i < keys.Length; i++)
        {
            if (!dic.ContainsKey(keys[i]))
            {
                Debug.LogError("not contains key : " + keys[i]);
                return null;
            }
            results.Add(keys[i], System.Convert.ToInt32(dic[keys[i]]));
        }
        return results;
    }

    private void Setup(int current, int rechargeCount, int purchaseCount, int purchaseCountMax)
    {
        _current = current;
        _rechargeCount = rechargeCount;
        _purchaseCount = purchaseCount;
        _purchaseCountMax = purchaseCountMax;
    }

    private void SetBuyInfo(int gem, int addCount)
    {
        _buyGem = gem;
        _buyAddCount = addCount;
    }

    /// <summary>
    /// Every path returns false, so Use stops whenever no ticket is held; a purchase happens only
    /// through the popup's OK callback.
    /// </summary>
    public bool UseStageInstanctTick()
    {
        SystemPopupInfo popupInfo = null;
        if (_Buyable == true)
        {
            // Too few gems for one purchase goes straight to the gem shop prompt instead of the
            // buy popup.
            if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < _BuyGem)
            {
                UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupGemShop);
                return false;
            }

            // Purchases left today, clamped at 0: a maximum of 5 with 7 made gives -2, which is
            // shown as 0.
            int remainCount = _purchaseCountMax - _purchaseCount;        // #47223 buyCount 가 0보다 작아지지 않도록
            if (remainCount < 0)
            {
                remainCount = 0;
            }
            
            // Passed in this order as the popup's text parameters: gem cost, tickets gained,
            // purchases left and daily maximum.
            string[] parameterTexts = new string[] { _buyGem.ToString(), _buyAddCount.ToString(), remainCount.ToString(), _purchaseCountMax.ToString() };
            popupInfo = new SystemPopupInfo(920887001,
                BuyStageInstantTicket,
                null,
                UISystemPopUp.ButtonTextCode.OK,
                UISystemPopUp.ButtonTextCode.Cancel,
                null,
                parameterTexts);


        }
        else
        { 
            popupInfo = new SystemPopupInfo(920887002,
                () => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, new object[] { -1 }),
                null,
                UISystemPopUp.ButtonTextCode.OK,
                UISystemPopUp.ButtonTextCode.Cancel);
        }
        UISystemPopUp.Show(popupInfo, false);
        return false;
    }

    public void Use(int stageCode, Transform parent)
    {
        // 사용 가능 여부 체크
        if (!_Useable)
        {
            //스킵 이용권이 없을 경우
            if (UseStageInstanctTick() == false)
                return;
        }

        // The stage request is deferred until quest validation invokes this callback.
        SingletonGameObjectBase<QuestManager>.Instance.ValidateNewOrCompletedQuest( () => { UseInstantAction(stageCode); });
    }

    /// <summary>
    /// 소탕권 사용하는 액션이다.
    /// </summary>
    private void UseInstantAction(int stageCode)
    {
        // Insufficient stamina ends the action here. Otherwise the request is sent only if the
        // inventory check reports that the stage can start.
        if (SingletonGameObjectBase<StageManager>.Instance.IsUsableStamina(stageCode, true) == false)
        {
            return;
        }
        //스테미나도 있으면
        SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage(delegate (bool isStartable)
        {
            if (isStartable == true)
            {
                ProtocolManager.Instance.stageProtocol.RequestInstantStage(stageCode);
            }
        });
    }
    /// <summary>
    /// 소탕권 구매하는 액션이다.
    /// </summary>
    private void BuyStageInstantTicket()
    {
        ProtocolManager.Instance.stageProtocol.RequestBuyInstantTicket();
    }

    public void RefreshStageInstantUIs()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();

        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIStagePrepare.GetDefaultName());

        string uiName = UIWorldmap.GetDefaultName();
        // The world map is redrawn only if its container currently exists.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName))
        {
            UIWorldmap worldmap = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName) as UIWorldmap;
            worldmap.RefreshInstant();
            worldmap.RefreshStageInfo();
        }
    }
    #endregion
}
