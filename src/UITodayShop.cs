/*
 * Runs the daily shop screen, whose six slots are picked in a reproducible way from a server seed.
 * Setup creates the buttons and texts and opens the screen. Server data then arrives through
 * CallSetInform: SetInform draws one buyable row from each of two shop tables by seeding Unity's
 * global Random, and SetItemBySeed turns the three slot codes of each row into six slots.
 * SetBtnList sorts the slots, shuffles them with a seed, marks recommended slots against the
 * hero's evolution material needs, and pushes them to the buttons. CallSetBuyFlag later updates
 * sold-out states, and the refresh button asks the server for a paid refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITodayShop : UIContainerBase
{
    // UI Object
    protected BTButton              _btOutBg;
    protected BTButton              _btItemsBg;
    protected BTButton              _btNpcBg;
    protected BTButton              _btMentBg;
    protected SpriteText            _txtMent1;
    protected SpriteText            _txtMent2;
    protected SpriteText            _txtRemainTime;
    protected BTButton              _btRefreshBg;
    protected UIButton              _btnRefresh;
    protected SpriteText            _txtRefresh;
    protected SpriteText            _txtRefreshMent;
    protected SimpleSprite          _imgNpc;
    protected SpriteText            _txtTip;
    protected UICommonBase          _uiTitle;

    // Member
    protected int                   _shopSlotCount = 6;
    /// <summary>
    /// Holds the global Random.seed while this class seeds the generator itself, so it can be
    /// restored afterwards.
    /// </summary>
    protected int                   _prevSeed;
    protected int                   _firstSeed;
    /// <summary>
    /// The 1-based index chosen by the last RandomSlot call for each table. It also seeds retries
    /// and the shuffle.
    /// </summary>
    protected int                   _secondSeed;
    protected int                   _firstCode;
    protected int                   _secondCode;
    /// <summary>
    /// One character per slot index, read by CheckSoldOut and SetBuyFlag.
    /// </summary>
    protected string                _buyFlag;
    /// <summary>
    /// Refreshes already used, compared against the VIP benefit value to find how many remain.
    /// </summary>
    protected int                   _refreshCount;
    /// <summary>
    /// Whole seconds last drawn, so Update rebuilds the text only when this changes.
    /// </summary>
    protected int                   _remainTime;
    /// <summary>
    /// Set when Refresh is called while the object is inactive; OnEnable consumes it.
    /// </summary>
    protected bool                  _isRefresh;

    // Class
    protected List<UIBtnTodayShop>      _btnList              = new List<UIBtnTodayShop>();
    protected List<TodayShopSlot>       _todayShopSlotList    = new List<TodayShopSlot>();
    protected List<IngredientItem>      _ingredientList       = new List<IngredientItem>();

    /// <summary>
    /// One evolution material of the hero's equipped items: the summed amount needed and the amount
    /// held.
    /// </summary>
    public class IngredientItem
    {
        public int _itemCode;
        public int _curAmount;
        public int _needAmount;
    }

    /// <summary>
    /// Orders slots by item code descending, then by granted amount descending, then by price
    /// descending. Negating CompareTo reverses the default ascending order.
    /// </summary>
    public class TodayShopSort : IComparer<TodayShopSlot>
    {
        public int Compare(TodayShopSlot x, TodayShopSlot y)
        {
            if (x._ItemCode == y._ItemCode)
            {
                if (x._GetAmount == y._GetAmount)
                {
                    return -x._Price.CompareTo(y._Price);
                }
                else
                {
                    return -x._GetAmount.CompareTo(y._GetAmount);
                }
            }
            else
            {
                return -x._ItemCode.CompareTo(y._ItemCode);
            }
        }
    }

    public static string GetDefaultName()
    {
        return "UITodayShop";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    // OnClick_Close
    public override void OnInputBack()
    {
        Close();
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    /// <summary>
    /// Setup relies on the children found in SetChild. It must run before any SetInform, because
    /// SetBtnList indexes the buttons that Setup creates.
    /// </summary>
    public static UITodayShop Create()
    {
        UITodayShop ui = UIContainerBase.Create<UITodayShop>(GetDefaultName(), 4031, false);
        ui.Setup();
        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _btOutBg            = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btOutBg");
        _btItemsBg          = UIContainerRoot.FindChildComponent<BTButton>(_btOutBg.transform, "_btItemsBg");
        _btNpcBg            = UIContainerRoot.FindChildComponent<BTButton>(_btOutBg.transform, "_btNpcBg");
        _btMentBg           = UIContainerRoot.FindChildComponent<BTButton>(_btNpcBg.transform, "_btMentBg");
        _txtMent1           = UIContainerRoot.FindChildComponent<SpriteText>(_btMentBg.transform, "_txtMent1");
        _txtMent2           = UIContainerRoot.FindChildComponent<SpriteText>(_btMentBg.transform, "_txtMent2");
        _txtRemainTime      = UIContainerRoot.FindChildComponent<SpriteText>(_btMentBg.transform, "_txtRemainTime");
        _btRefreshBg        = UIContainerRoot.FindChildComponent<BTButton>(_btNpcBg.transform, "_btRefreshBg");
        _btnRefresh         = UIContainerRoot.AddInputDelegate<UIButton>(_btRefreshBg.transform, "_btnRefresh", OnClickRefresh);
        _txtRefresh         = UIContainerRoot.FindChildComponent<SpriteText>(_btnRefresh.transform, "_txtRefresh");
        _txtRefreshMent     = UIContainerRoot.FindChildComponent<SpriteText>(_btRefreshBg.transform, "_txtRefreshMent");
        _imgNpc             = UIContainerRoot.FindChildComponent<SimpleSprite>(_btNpcBg.transform, "_imgNpc");
        _txtTip             = UIContainerRoot.FindChildComponent<SpriteText>(_btOutBg.transform, "_txtTip");
    }

    #region Setup
    public void Setup()
    {
        // Setup List
        if (_btnList != null)
        {
            // Buttons are created only when the list is empty, so a second Setup keeps the same
            // six. Their count matches the six slots SetItemBySeed builds.
            if (_btnList.Count == 0)
            {
                for (int i = 0; i < _shopSlotCount; i++)
                {
                    _btnList.Add(UIBtnTodayShop.Create(_btItemsBg.transform, GetPosition(i)));
                }
            }
        }

        // Setup BackGround Image
        ChangeSimpleSprite(_imgNpc, 100913, 440, 619, false, null);

        // Setup Text
        _txtMent1.Text      = LocalizationUtil.GetMent(920242002);
        _txtMent2.Text      = LocalizationUtil.GetMent(920242003);
        _txtRefreshMent.Text = LocalizationUtil.GetMent(920242004);
        _txtTip.Text        = LocalizationUtil.GetMent(920242006);

        // Registers a callback with DailyInitManager under this screen's name; the callback asks
        // the server for the shop information.
        SingletonGameObjectBase<DailyInitManager>.Instance.CheckRefreshUI(GetDefaultName(), (obj) =>
        {
            ProtocolManager.Instance.couponProtocol.RequestInformTodayShop();
        });

        Open();
    }

    /// <summary>
    /// Compares whole seconds, so the text is rebuilt once per second rather than every frame.
    /// </summary>
    void Update()
    {
        if (_remainTime != System.Convert.ToInt32(SingletonGameObjectBase<DailyInitManager>.Instance._RemainTime))
        {
            UpdateTimeTxt();
        }
    }

    /// <summary>
    /// Formats the remaining seconds as hours, minutes and seconds. For example, 3725 gives
    /// 3725/3600 = 1, 125/60 = 2 and 3725%60 = 5, shown as "01 : 02 : 05".
    /// </summary>
    void UpdateTimeTxt()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        _remainTime = System.Convert.ToInt32(SingletonGameObjectBase<DailyInitManager>.Instance._RemainTime);
        sb.Append((_remainTime / 3600).ToString("00"));
        sb.Append(" : ");
        sb.Append((_remainTime % 3600 / 60).ToString("00"));
        sb.Append(" : ");
        sb.Append((_remainTime % 60).ToString("00"));
        _txtRemainTime.Text = sb.ToString();
        sb.Length = 0;
    }

    #region Inform
    // CallSetInform
    static public void CallSetInform(int seed, string buyFlag, int refreshCount)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UITodayShop.GetDefaultName()) == true)
        {
            var uiTodayShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UITodayShop.GetDefaultName()) as UITodayShop;
            if (uiTodayShop != null)
            {
                uiTodayShop.SetInform(seed, buyFlag, refreshCount);
            }
        }
    }

    // SetInform
    public void SetInform(int seed, string buyFlag, int refreshCount)
    {
        // Unity's Random is global, so the current seed is saved here and restored once both codes
        // are chosen. This keeps other users of Random out of the fixed sequence.
        _prevSeed = Random.seed;
        _buyFlag = buyFlag;
        _refreshCount = refreshCount;

        // Ingredients are gathered first so that CheckRecommend, reached later through
        // SetItemBySeed, sees the current needs.
        CheckEvolutionMaterials();

        List<int> firstCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes((int)DataTableType.PMTodayShop);
        // Adding the user sequence here and subtracting it for the second table gives each user,
        // and each of the two tables, a different pick from the same server seed.
        RandomSlot(seed + SingletonBase<GameInfo>.Instance._userInfo._Sequence, firstCodeList, out _firstSeed, out _firstCode);

        // Every copy of a rejected code is removed, and the next draw is seeded from the previous
        // 1-based index plus the sequence, so retries are reproducible too. Example: with 4 codes
        // and a draw of 3, index 2 is tried; if it is not buyable, it is removed and the generator
        // is reseeded with 3 plus the sequence. Once the list is empty, RandomSlot yields code 0
        // and the loop ends.
        while (CheckBuyAble(_firstCode) == false && firstCodeList.Count > 0)
        {
            for (int i = firstCodeList.Count - 1; i >= 0; i--)
            {
                if (_firstCode == firstCodeList[i])
                {
                    firstCodeList.RemoveAt(i);
                }
            }
            RandomSlot(_firstSeed + SingletonBase<GameInfo>.Instance._userInfo._Sequence, firstCodeList, out _firstSeed, out _firstCode);
        }

        List<int> secondCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes((int)DataTableType.BMTodayShop);
        RandomSlot(seed - SingletonBase<GameInfo>.Instance._userInfo._Sequence, secondCodeList, out _secondSeed, out _secondCode);

        while (CheckBuyAble(_secondCode) == false && secondCodeList.Count > 0)
        {
            for (int i = secondCodeList.Count - 1; i >= 0; i--)
            {
                if (_secondCode == secondCodeList[i])
                {
                    secondCodeList.RemoveAt(i);
                }
            }
            RandomSlot(_secondSeed - SingletonBase<GameInfo>.Instance._userInfo._Sequence, secondCodeList, out _secondSeed, out _secondCode);
        }

        Random.seed = _prevSeed;

        // A code of 0 means no buyable row was found in that table, so the screen closes instead
        // of showing a partial shop.
        if (_firstCode == 0 || _secondCode == 0)
        {
            Close();
        }
        else
        {
            SetItemBySeed();
            SetRefreshTxt();
        }
    }

    // SetRefreshTxt
    public void SetRefreshTxt()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append(LocalizationUtil.GetMent(920242005));

        var benefit = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue(BenefitType.FREE_REVIVAL);
        sb.Append(" ");
        if (benefit > _refreshCount)
        {
            sb.Append(benefit - _refreshCount);
        }
        else
        {
            sb.Append("[#ED1C24]");
            sb.Append(0);
            sb.Append("[#FFFFFF]");
        }
        sb.Append(" / ");
        sb.Append(benefit);

        _txtRefresh.Text = sb.ToString();
    }

    // RandomSlotInfo
    public void RandomSlot(int seed, List<int> codeList, out int numSeed, out int numCode)
    {
        Random.seed = seed;
        if (codeList == null || codeList.Count == 0)
        {
            numSeed = 0;
            numCode = 0;
            return;
        }
        numSeed = Random.Range(1, codeList.Count + 1);
        numCode = codeList[numSeed - 1];
    }

    // CheckBuyAble
    public bool CheckBuyAble(int todayCode)
    {
        int slot1Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(todayCode, TodayShopSlot.TABLE_DATA_KEY_SLOT1);
        int slot1Buy = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slot1Code, TodayShopSlot.TABLE_DATA_KEY_BUYABLE);

        int slot2Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(todayCode, TodayShopSlot.TABLE_DATA_KEYE_SLOT2);
        int slot2Buy = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slot2Code, TodayShopSlot.TABLE_DATA_KEY_BUYABLE);
        
        int slot3Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(todayCode, TodayShopSlot.TABLE_DATA_KEY_SLOT3);
        int slot3Buy = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slot3Code, TodayShopSlot.TABLE_DATA_KEY_BUYABLE);
        
        return (slot1Buy > 0 && slot2Buy > 0 && slot3Buy > 0);
    }

    // SetItemBySeed
    public void SetItemBySeed()
    {
        if (_todayShopSlotList.Count > 0)
        {
            _todayShopSlotList.Clear();
        }

        _todayShopSlotList.Add(new TodayShopSlot(0, CheckSoldOut(0), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_firstCode, TodayShopSlot.TABLE_DATA_KEY_SLOT1)));
        _todayShopSlotList.Add(new TodayShopSlot(1, CheckSoldOut(1), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_firstCode, TodayShopSlot.TABLE_DATA_KEYE_SLOT2)));
        _todayShopSlotList.Add(new TodayShopSlot(2, CheckSoldOut(2), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_firstCode, TodayShopSlot.TABLE_DATA_KEY_SLOT3)));
        _todayShopSlotList.Add(new TodayShopSlot(3, CheckSoldOut(3), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_secondCode, TodayShopSlot.TABLE_DATA_KEY_SLOT1)));
        _todayShopSlotList.Add(new TodayShopSlot(4, CheckSoldOut(4), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_secondCode, TodayShopSlot.TABLE_DATA_KEYE_SLOT2)));
        _todayShopSlotList.Add(new TodayShopSlot(5, CheckSoldOut(5), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_secondCode, TodayShopSlot.TABLE_DATA_KEY_SLOT3)));

        SetBtnList();
    }

    /// <summary>
    /// Sorting first fixes the input order, so the seeded shuffle repeats the same layout each time
    /// SetBuyFlag redraws. Recommendations are marked before the buttons read the slots.
    /// </summary>
    public void SetBtnList()
    {
        _todayShopSlotList.Sort(new TodayShopSort());
        ShuffleList();
        CheckRecommend();

        for (int i = 0; i < _todayShopSlotList.Count; i++)
        {
            _btnList[i].Setup(_todayShopSlotList[i]);
        }
    }

    /// <summary>
    /// Only a '0' at the slot's index counts as available. A null or empty flag, a flag too short
    /// to reach the index, or any other character marks the slot sold out.
    /// </summary>
    public bool CheckSoldOut(int index)
    {
        if(string.IsNullOrEmpty(_buyFlag) == true)
            return true;
        
        if (_buyFlag.Length > index)
        {
            if (_buyFlag[index] == '0')
                return false;
            return true;
        }
        return true;
    }
    #endregion Inform

    // GetPosition
    private Vector3 GetPosition(int index)
    {
        float xOffset = 265f;
        float yOffset = 140f;
        float zOffset = -10f;

        switch (index)
        {
            case 0:
                return new Vector3(-xOffset, yOffset, zOffset);
            case 1:
                return new Vector3(0, yOffset, zOffset);
            case 2:
                return new Vector3(xOffset, yOffset, zOffset);
            case 3:
                return new Vector3(-xOffset, -yOffset, zOffset);
            case 4:
                return new Vector3(0, -yOffset, zOffset);
            case 5:
                return new Vector3(xOffset, -yOffset, zOffset);
        }
        return new Vector3(0, 0, 0);
    }
    #endregion Setup

    #region OnClick_Refresh
    /// <summary>
    /// Acts only on taps. While the VIP value exceeds the refreshes used, it asks for confirmation
    /// of a refresh paid with the item found by FindItem, showing the held amount, if the hero
    /// holds any. Otherwise it uses the gem price from ETCCOSTData. The request is sent only from
    /// the popup's confirm callback.
    /// </summary>
    protected void OnClickRefresh(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            var benefit = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue(BenefitType.FREE_REVIVAL);
            if (benefit > _refreshCount)
            {
                ItemBase token = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 110610001);

                if (token != null && token._Amount > 0)
                {
                    UISystemPopUp.Show(new SystemPopupInfo(920842001, 
                                                    () =>
                                                    {
                                                        // Sends the item's sequence and code, a count of 1
                                                        // and a gem price of 0; a successful reply shows a
                                                        // confirmation.
                                                        ProtocolManager.Instance.couponProtocol.RequestRefreshTodayShop(token._ItemSequence, token._ItemCode, 1, 0, (bool obj) =>
                                                        {
                                                            if (obj == true) 
                                                            { 
                                                                UISystemFadeOutPopUp.Confirm(920842004); 
                                                            }
                                                        });
                                                    },
                                                    null, 
                                                    (UISystemPopUp.ButtonTextCode)920800001, 
                                                    (UISystemPopUp.ButtonTextCode)920800002, 
                                                    null,
                                                    new string[] { token._Amount.ToString() }), false);
                }
                else
                {
                    // Item fields are zero here, so only the gem price is sent.
                    int gemPrice = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)DataTableKeyCode.ETCCOSTData, "value"));
                    UISystemPopUp.Show(new SystemPopupInfo( 920842002, 
                                                    () => 
                                                    {
                                                        ProtocolManager.Instance.couponProtocol.RequestRefreshTodayShop(0, 0, 0, gemPrice, (bool obj) =>
                                                        {
                                                            if (obj == true) 
                                                            { 
                                                                UISystemFadeOutPopUp.Confirm(920842004); 
                                                            }
                                                        });
                                                    }, 
                                                    null,
                                                    UISystemPopUp.ButtonTextCode.OK, 
                                                    UISystemPopUp.ButtonTextCode.Cancel, 
                                                    null, 
                                                    new string[] {                                                         
                                                                    gemPrice.ToString()
                                                                    }), false);
                }
            }
            else
            {
                // No refreshes remain, so only an OK popup is shown and no request is made.
                UISystemPopUp.Show(new SystemPopupInfo(920842003, null, UISystemPopUp.ButtonTextCode.OK), false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Carries out a refresh that was requested while the object was inactive, and also refreshes
    /// on any re-enable after the screen has been opened.
    /// </summary>
    private void OnEnable()
    {
        if (_isRefresh == true || _isOpened == true)
        {
            _isRefresh = false;
            Refresh();
        }
    }

    /// <summary>
    /// While inactive, this only records _isRefresh. While active, it requests VIP information
    /// first and asks for the shop information only after a successful reply.
    /// </summary>
    public override void Refresh()
    {
        if (gameObject.activeInHierarchy == true)
        {
            base.Refresh();

            ProtocolManager.Instance.userProtocol.ReqInformVIP((bool obj) =>
            {
                if (obj == true)
                {
                    ProtocolManager.Instance.couponProtocol.RequestInformTodayShop();
                }
            });
        }
        else
        {
            _isRefresh = true;
        }
    }

    #region CallSetBuyFlag
    // CallSetBuyFlag
    static public void CallSetBuyFlag(string buyFlag)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UITodayShop.GetDefaultName()) == true)
        {
            var uiTodayShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UITodayShop.GetDefaultName()) as UITodayShop;
            if (uiTodayShop != null)
            {
                uiTodayShop.SetBuyFlag(buyFlag);
            }
        }
    }

    /// <summary>
    /// Ignores null or empty flags. Here only '1' sets sold out and any other character clears it,
    /// and slots whose index lies past the end of the flag keep their state. SetBtnList then
    /// re-sorts, reshuffles and redraws every button.
    /// </summary>
    public void SetBuyFlag(string buyFlag)
    {
        if (string.IsNullOrEmpty(buyFlag) == false)
        {
            _buyFlag = buyFlag;

            for (int i = 0; i < _todayShopSlotList.Count; i++)
            {
                if (_todayShopSlotList[i] != null && _buyFlag.Length > _todayShopSlotList[i]._Index)
                {
                    bool soldOut = (_buyFlag[_todayShopSlotList[i]._Index] == '1') ? true : false;
                    _todayShopSlotList[i]._SoldOut = soldOut;
                }
            }            
            SetBtnList();
        }
    }

    /// <summary>
    /// A Fisher-Yates shuffle seeded with both chosen indexes plus DailyInitManager's day of the
    /// month, so the same picks on the same day give the same order. Range(i, Count) picks from i
    /// to Count - 1, and the previous seed is restored afterwards.
    /// </summary>
    public void ShuffleList()
    {
        _prevSeed = Random.seed;
        Random.seed = _firstSeed + _secondSeed + SingletonGameObjectBase<DailyInitManager>.Instance._Today.Day;

        for (int i = 0; i < _todayShopSlotList.Count; i++)
        {
            TodayShopSlot temp = _todayShopSlotList[i];
            int RandomIndex = Random.Range(i, _todayShopSlotList.Count);
            _todayShopSlotList[i] = _todayShopSlotList[RandomIndex];
            _todayShopSlotList[RandomIndex] = temp;
        }
        Random.seed = _prevSeed;
    }
    #endregion

    /// <summary>
    /// Rebuilds the ingredient list from every equipped item of the current hero. A material pair
    /// is added only where both code and count are above zero and the count array reaches that
    /// position; held amounts are filled in afterwards.
    /// </summary>
    public void CheckEvolutionMaterials()
    {
        if(_ingredientList.Count > 0)
        {
            _ingredientList.Clear();
        }

        var dic = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        if(dic != null && dic.Count > 0)
        {
            foreach(var equip in dic.Values)
            {
                int [] codes = equip._ItemTableInfo.EvolutionMaterialCodes;
                int [] counts = equip._ItemTableInfo.EvolutionMaterialCounts;
                if (codes != null && codes.Length > 0 && counts != null && counts.Length > 0)
                {
                    for (int i = 0; i < codes.Length; ++i)
                    {
                        if (codes[i] > 0 && i < counts.Length && counts[i] > 0)
                        {
                            AddIngredient(codes[i], counts[i]);
                        }
                    }
                }
            }
        }

        CheckCurAmount();
    }

    /// <summary>
    /// Merges entries by item code. For example, two equipped items that each need 3 of one
    /// material give a single entry needing 6.
    /// </summary>
    public void AddIngredient(int itemCode, int needAmount)
    {
        // 기존재료가 중첩시키고
        bool isExist = false;

        if(_ingredientList.Count > 0)
        {
            for(int i = 0; i < _ingredientList.Count; i++)
            {
                if(_ingredientList[i]._itemCode == itemCode)
                {
                    _ingredientList[i]._needAmount += needAmount;
                    isExist = true;
                    break;
                }
            }
        }
        // 신규재료 삽입
        if(isExist == false)
        {
            IngredientItem newItem = new IngredientItem();
            newItem._itemCode = itemCode;
            newItem._needAmount = needAmount;
            _ingredientList.Add(newItem);
        }
    }

    /// <summary>
    /// Takes the held amount from the hero's inventory; an item that is not found counts as 0.
    /// </summary>
    public void CheckCurAmount()
    {
        if(_ingredientList != null && _ingredientList.Count > 0)
        {
            for(int i = 0; i < _ingredientList.Count; i++)
            {
                var item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _ingredientList[i]._itemCode);
                if(item != null)
                {
                    _ingredientList[i]._curAmount = item._Amount;
                }
                else
                {
                    _ingredientList[i]._curAmount = 0;
                }
            }
        }
    }

    /// <summary>
    /// A slot is recommended when the item it grants is a material the hero holds less of than the
    /// equipped items need. A true flag is never cleared here, so it stays on that slot until
    /// SetItemBySeed builds new ones.
    /// </summary>
    public void CheckRecommend()
    {
        for(int i = 0; i < _todayShopSlotList.Count; i++)
        {
            for(int k = 0; k < _ingredientList.Count; k++)
            {
                if(_todayShopSlotList[i]._GetItemCode == _ingredientList[k]._itemCode
                    && _todayShopSlotList[i]._isRecommend == false)
                {
                    _todayShopSlotList[i]._isRecommend = _ingredientList[k]._curAmount < _ingredientList[k]._needAmount;
                }
            }
        }
    }
}
