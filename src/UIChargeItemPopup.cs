/*
 * Shows a popup of three item slots, each with an icon, name, owned count and either a Use or a
 * Buy button. Create instantiates the container and calls Setup, which parents it to the caller,
 * fills every slot from the item table and the hero's inventory, and opens it. The caller supplies
 * the use and buy behavior as delegates, and CreateStaminaPopup is a ready-made caller that fills
 * the slots with three potion codes. The button handlers recover the slot index from the last
 * character of the tapped button's name and invoke the matching delegate with the slot's stored
 * item code (and its price when buying). They then close the popup.
 */
using UnityEngine;
using System;

public class UIChargeItemPopup : UIContainerBase
{
    //상위 타이틀 요소
    protected BTButton _imgPopupBg = null;

    protected UIButton _btnClose = null;

    protected SpriteText _txtTitle = null;

    //슬롯 영역
    protected BTButton _imgFrameBg = null;

    /// <summary>
    /// Slot count; SetChild looks for this many slot objects, and Setup reads this many entries
    /// from codes.
    /// </summary>
    private static readonly int _MaxSlot = 3;
    /// <summary>
    /// ChargeItemSlot is a struct, so members are written through _slots[i] to change the array
    /// element itself; editing a copy held in a local would leave the array untouched.
    /// </summary>
    private ChargeItemSlot[] _slots = null;



    /// <summary>
    /// Receives the slot's item code when a Use button is tapped; if null, the popup only closes.
    /// </summary>
    private Action<int> _useAction = null;
    private Action<int, int> _buyAction = null; //int, int : itemCode, Price

    /// <summary>
    /// Holds one slot's controls together with the item code and price that the click handlers pass
    /// on.
    /// </summary>
    private struct ChargeItemSlot
    {
        public PackedSprite _imgSlotBg;
        public SpriteText _txtSlotTitle;        
        public SpriteText _txtAmount;
        public SpriteText _txtMent;

        public UIButton _btnUse;
        public SpriteText _txtUse;

        public UIButton _btnBuy;
        public SpriteText _txtPrice;
        public PackedSprite _imgPrice;

        public SimpleSprite _imgItem;

        /// <summary>
        /// Resolved code from the table entry's GetItem, not the code passed to Setup;
        /// RefreshAmount matches against it and the delegates receive it.
        /// </summary>
        public int _itemCode;
        public int _price;
    }

    public static string GetDefaultName()
    {
        return "UIChargeItemPopup";
    }

    /// <summary>
    /// Plays a warning sound, then opens the popup with buttons enabled and default descriptions.
    /// Using looks the item up in the hero's inventory and, only if it is found, uses it on the
    /// hero's actor before calling useAfterEvent. Buying requests one unit at the slot price and
    /// calls buyAfterEvent from the purchase completion callback.
    /// </summary>
    public static UIChargeItemPopup CreateStaminaPopup(Transform callerTransform, Action useAfterEvent = null, Action buyAfterEvent = null)
    {
        PlayUISound(UIConstants.UISound.effect_warning);

        return Create(callerTransform,
            920254301, //상점
            new int[] {
                140610003, //체력 물약 (소)
                140610004, //체력 물약 (중)
                140610012, //체력 물약 (대)
            },
            null, //설명 텍스트 기본 타입 사용
            true,

            (itemCode) =>
            {
                ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(
                                   SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
                if (item != null)
                {
                    SingletonBase<ItemManager>.Instance.UseItem(
                               SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item._ItemSerialCode,
                               SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);

                    if(useAfterEvent != null)
                    {
                        useAfterEvent();
                    }
                }
            },

            (itemCode, price) =>
            {
                SingletonBase<ItemManager>.Instance.BuyCashItem(itemCode, 1, 0, price, 0, true, () =>
                {
                    if(buyAfterEvent != null)
                    {
                        buyAfterEvent();
                    }
                });
            });
    }

    /// <summary>
    /// codes must hold at least _MaxSlot entries, and ments, when not null, just as many; Setup
    /// reads indices 0 to 2 of each.
    /// </summary>
    public static UIChargeItemPopup Create(Transform callerTransform, int titleCode, 
        int[] codes, string[] ments, bool isBtnEnable, //call data
        Action<int> useAction, Action<int, int> buyAction)
    {
        UIChargeItemPopup container = Create<UIChargeItemPopup>(GetDefaultName(), 
             351068, false, null);

        container.Setup(callerTransform, titleCode, codes, ments, isBtnEnable, useAction, buyAction);
        
        return container;
    }

    /// <summary>
    /// Lets the back input reach OnInputBack, which closes with the same click effect and sound as
    /// the close button.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickClose();
    }

    protected override void SetChild()
    {
        base.SetChild();

        //UI Bg
        _imgPopupBg = FindChildComponent<BTButton>(this.transform, "_imgPopupBg");
        _btnClose = AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnClose", OnClickClose);
        _txtTitle = FindChildComponent<SpriteText>(_imgPopupBg.transform, "_txtTitle");

        _imgFrameBg = FindChildComponent<BTButton>(_imgPopupBg.transform, "_imgFrameBg");
            
        //Sloat
        _slots = new ChargeItemSlot[UIChargeItemPopup._MaxSlot];
        // Child names carry the slot index as a suffix, e.g. "_imgSlotBg1" and "_btnUse1"; the
        // click handlers parse that single trailing digit back into the index.
        for (int i = 0; i < _slots.Length; i++)
        {
            _slots[i] = new ChargeItemSlot();

            _slots[i]._imgSlotBg = FindChildComponent<PackedSprite>(_imgFrameBg.transform, "_imgSlotBg" + i);
            _slots[i]._txtSlotTitle = FindChildComponent<SpriteText>(_slots[i]._imgSlotBg.transform, "_txtSlotTitle");
            _slots[i]._txtAmount = FindChildComponent<SpriteText>(_slots[i]._imgSlotBg.transform, "_txtAmount");
            _slots[i]._txtMent = FindChildComponent<SpriteText>(_slots[i]._imgSlotBg.transform, "_txtMent");

            _slots[i]._btnUse = AddInputDelegate<UIButton>(_slots[i]._imgSlotBg.transform, "_btnUse" + i, OnClickUse);
            _slots[i]._txtUse = FindChildComponent<SpriteText>(_slots[i]._btnUse.transform, "_txtUse");

            _slots[i]._btnBuy = AddInputDelegate<UIButton>(_slots[i]._imgSlotBg.transform, "_btnBuy" + i, OnClickBuy);
            _slots[i]._txtPrice = FindChildComponent<SpriteText>(_slots[i]._btnBuy.transform, "_txtPrice");
            _slots[i]._imgPrice = FindChildComponent<PackedSprite>(_slots[i]._btnBuy.transform, "_imgPrice");
            _slots[i]._imgItem = FindChildComponent<SimpleSprite>(_slots[i]._imgSlotBg.transform, "_imgItem");
        }
    }

    /// <summary>
    /// Removes the container through the UI control manager by its name.
    /// </summary>
    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);

    }

    public void Setup(Transform callerTransform, int titleCode, 
        int[] codes, string[] ments, bool isBtnEnable,
        Action<int> useAction, Action<int,int> buyAction)
    {
        //지울때 destroy만 시켜주면 날라감
        transform.parent = callerTransform;
        // Places the popup at z -1000 in the caller's local space.
        transform.localPosition = new Vector3(0, 0, -1000);
        _useAction = useAction;
        _buyAction = buyAction;

        // Both buttons start with the caller's enable flag; the zero-price case below may still
        // disable Use.
        for (int i = 0; i < _slots.Length; i++)
        {
            _slots[i]._btnBuy.controlIsEnabled = isBtnEnable;
            _slots[i]._btnUse.controlIsEnabled = isBtnEnable;
        }
            
        _txtTitle.Text = LocalizationUtil.GetMent(titleCode);        
        
        for (int i = 0; i < _slots.Length; i++)
        {        
            // Each slot reads its table entry several times: GetItem gives the inventory item
            // code, and IconPathKey, PriceGem and ItemName fill the icon, price and title.
            int itemCode = ItemTableInfo.GetItemInfo(codes[i]).GetItem;
            int iconKey = ItemTableInfo.GetItemInfo(codes[i]).IconPathKey;
            string haveFotmat = LocalizationUtil.GetMent(920254303);//현제 심볼 소장
            ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(
                                    SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
            // An item that is not found counts as 0 owned; owning at least one shows Use,
            // otherwise Buy.
            int havingAmount = item == null ? 0 : item._Amount;
            bool isHaving = 0 < havingAmount;
            int priceCharge = ItemTableInfo.GetItemInfo(codes[i]).PriceGem;
            _slots[i]._price = priceCharge;

            //가격
            _slots[i]._txtPrice.Text = _slots[i]._price.ToString();

            //사용 / 구매 버튼
            _slots[i]._txtUse.Text = LocalizationUtil.GetMent(920254304); //사용하기
            _slots[i]._btnUse.gameObject.SetActive(isHaving);
            _slots[i]._btnBuy.gameObject.SetActive(!isHaving);
            
            //슬롯 타이틀
            _slots[i]._txtSlotTitle.Text = ItemTableInfo.GetItemInfo(codes[i]).ItemName;

            //소장량
            _slots[i]._txtAmount.Text = GameUtil.InsertName(haveFotmat, new string[] { havingAmount.ToString() });

            //설명 텍스트 (없으면 비움)
            if(ments != null && !string.IsNullOrEmpty(ments[i]))
            {
                _slots[i]._txtMent.Text = ments[i];
            }
            else
            {
                _slots[i]._txtMent.Text = string.Empty;
            }

            //이미지
            ChangeSimpleSprite(_slots[i]._imgItem, iconKey, 203, 173);

            _slots[i]._itemCode = itemCode;

            // Not owned and free: Buy is hidden and Use is shown but disabled, so the slot offers
            // no action whatever isBtnEnable was.
            if (!isHaving && 0 == priceCharge) {
                _slots[i]._btnBuy.gameObject.SetActive(false);
                _slots[i]._btnUse.gameObject.SetActive(true);
                _slots[i]._btnUse.controlIsEnabled = false;
            }
        }
        // Open runs only after all slots are filled.
        Open();
    }
          

    /// <summary>
    /// Finds the first slot whose stored item code matches and rewrites its owned count from the
    /// current inventory, in the same format as Setup; Use and Buy visibility stay as they were.
    /// </summary>
    public void RefreshAmount(int itemCode)
    {
        int index = 0;
        for (; index < UIChargeItemPopup._MaxSlot; index++)
        {
            if(_slots[index]._itemCode == itemCode)
            {
                break;
            }
        }

        string haveFotmat = LocalizationUtil.GetMent(920254303);//현제 심볼 소장 
        ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(
                                     SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
        int havingAmount = item == null ? 0 : item._Amount;
        _slots[index]._txtAmount.Text = GameUtil.InsertName(haveFotmat, new string[] { havingAmount.ToString() });
    }

    /// <summary>
    /// Acts only on TAP; other pointers are detargeted before closing.
    /// </summary>
    void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickClose();
        }
    }

    /// <summary>
    /// Shared by the close button and the back input.
    /// </summary>
    void OnClickClose()
    {
        PlayClickAction(_btnClose.transform, null);
        PlayUISound(UIConstants.UISound.button_basic);
        this.Close();
    }

    void OnClickUse(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            // The slot index is the last character of the button name, e.g. "_btnUse2" gives 2, so
            // button names must end in exactly one digit.
            string objName = ptr.targetObj.name;
            int idx = System.Convert.ToInt32(objName.Substring(objName.Length - 1, 1));
            
            //idx에 따라서 어떤 아이템을 찾아야 하는 지 달라짐
            if(_useAction != null)
            {
                _useAction(_slots[idx]._itemCode);
            }
            // Closes whether or not a use delegate was set.
            this.Close();
        }
    }

    void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            // Same name-suffix parsing as OnClickUse, e.g. "_btnBuy0" gives slot 0.
            string objName = ptr.targetObj.name;
            int idx = System.Convert.ToInt32(objName.Substring(objName.Length - 1, 1));

            if (_buyAction != null)
            {
                // Passes the stored table price, so the buy delegate charges what the slot
                // displayed.
                _buyAction(_slots[idx]._itemCode, _slots[idx]._price);
            }
            this.Close();
        }
    }


}
