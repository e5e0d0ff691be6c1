/*
 * Shows one costume set in the shop list: a banner with the set's localized name and description,
 * a sale ribbon, a set icon taken from its weapon piece, and up to three buyable item slots.
 * SetData stores the owning UICostume and the purchase rows, sets _isInit and calls
 * EnableChildObject. SetChildObject finds the widgets and builds the three GroupSlotItem helpers.
 * Initialize uses the first row's item code as the set code and then fills the title, the slots,
 * the ribbon and the icon. Each GroupSlotItem reads its price and ownership from the data table
 * and the hero's costume inventory, sends purchase requests, and on a tap adds the set's pieces to
 * the parent's costume preview.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UICostumeBuyEquip : UILItemChildContainerBaseEx
{
    //1. Resources ==============================================================================================================
    private PackedSprite _imgSaleState;
    private SimpleSprite _imgTitleState;
    private SimpleSprite _imgCostumeSetIcon;

    private UIText _txtTitleName;
    private UIText _txtTitleDesc;

    /// <summary>
    /// Always three entries, created in SetChildObject to match the "_groupSlot_0" to
    /// "_groupSlot_2" children. SetItem fills the first datas.Count of them and hides the rest.
    /// </summary>
    private GroupSlotItem[] _groupItems;
    //1. Resources ==============================================================================================================
    private int _costumeSetCode;

    private long _saleStartTime;
    private long _saleEndTime;
    /// <summary>
    /// Holds the raw ribbon_type value cast to eSALE_STATE; it is written only when the first row
    /// is on sale.
    /// </summary>
    private eSALE_STATE _saleState;
    //1. Resources -------------------------------------------------
    private UICostume _parent;
    /// <summary>
    /// Purchase rows given to SetData. The first row's _itemCode also serves as the set code for
    /// the title and ribbon lookups, and the first row's _isSale decides whether the ribbon is
    /// shown.
    /// </summary>
    private List<CostumePurcharseData> _datas;

    public enum eCOSTUME_SET_TYPE
    {
        NONE = 0,
        STUDENT,
        PARTY,
        ANIMAL,
    }

    //======================================================================================================================
    // ----------------------------------------------------
    // Override
    // ----------------------------------------------------
    protected override void Initialize()
    {
        // With no rows the method returns before touching any widget, so whatever was shown
        // earlier stays on screen.
        if (_datas == null)
        {
            return;
        }

        if (_datas.Count <= 0)
        {
            return;
        }

        _costumeSetCode = _datas[0]._itemCode;
        // Order matters here: SetTitle shows or hides _imgTitleState, and the sale ribbon and both
        // title texts are children of it. A set with no banner therefore hides its ribbon even
        // when SetSaleState turns the ribbon on.
        SetTitle(_costumeSetCode);
        SetItem(_datas);
        SetSaleState();
        SetCostumeIcon(_datas);
    }
    //======================================================================================================================
    protected override GameObject GetChildResource() { return null; }
    protected override int GetChildObjectPathKey() { return 568337; }
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        //1. Set Title
        Transform _tfimgBG = UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_imgBG").transform;            
        // The title background is looked up first because the sale ribbon and both title texts are
        // searched under its transform.
        _imgTitleState = UIContainerRoot.FindChildComponent<SimpleSprite>(_tfimgBG, "_imgTitleBG");
        _imgSaleState = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTitleState.transform, "_imgSaleState");

        _txtTitleName = UIContainerRoot.FindChildComponent<UIText>(_imgTitleState.transform, "_txtTitleName");
        _txtTitleDesc = UIContainerRoot.FindChildComponent<UIText>(_imgTitleState.transform, "_txtTitleDesc");
        _imgCostumeSetIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_tfimgBG, "_imgCostumeIcon");

        //2. Set buy item
        Transform _tr = null;
        _groupItems = new GroupSlotItem[3];
        for (int i = 0; i < _groupItems.Length; i++)
        {
            _tr = UIContainerRoot.FindChildComponent<Transform>(_tfimgBG, "_groupSlot_" + i);
            _groupItems[i] = new GroupSlotItem();
            _groupItems[i].Init(_tr);
            // The item widget and the price icon of each slot are registered with _uiLitemRoot,
            // the same root whose clip rect SetData refreshes.
            _uiLitemRoot.AddChildren(_groupItems[i]._uiItem.gameObject);
            _uiLitemRoot.AddChildren(_groupItems[i]._uiProperty.gameObject);
        }
    }

    /// <summary>
    /// Stores the parent and the rows before enabling the child object, because Initialize and the
    /// slot handlers read _parent and _datas.
    /// </summary>
    public void SetData(UICostume parent, List<CostumePurcharseData> datas)
    {
        _parent = parent;
        _datas = datas;
        _isInit = true;

        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// Looks through every row, resolves its get_code1 item and keeps set_img_key only from rows
    /// whose item is a Weapon; when several rows qualify, the last one wins. For example, with rows
    /// [armor, weapon] the icon comes from the second row. If no row is a weapon, icon stays 0 and
    /// the current sprite is left unchanged.
    /// </summary>
    private void SetCostumeIcon(List<CostumePurcharseData> datas)
    {
        int setCode = 0;
        int icon = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            // Despite its name, setCode holds the row's get_code1 value, which is then looked up
            // as an item to read its equipment part.
            setCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(datas[i]._itemCode, "get_code1");
            Constants.EquipmentParts parts = ItemTableInfo.GetItemInfo(setCode).EquipParts;
            if(parts != Constants.EquipmentParts.Weapon)
            {
                continue;
            }

            icon = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(datas[i]._itemCode, "set_img_key");
        }

        if(icon <= 0)
        {
            return;
        }

        SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_imgCostumeSetIcon, icon, 202, 310, false, null, false);
    }

    private void SetTitle(int setCode)
    {
        // The name and description are written only when the set has a description_code; otherwise
        // both texts keep their earlier contents.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_costumeSetCode, "description_code") )
        {
            int usedescCode = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeSetCode, "description_code"));
            _txtTitleName.Text = LocalizationUtil.GetName(usedescCode);
            _txtTitleDesc.Text = LocalizationUtil.GetMent(usedescCode);
        }

        int bannerKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(setCode, "set_banner_key");
        // A non-positive set_banner_key hides the whole title background, and with it the title
        // texts and the sale ribbon.
        if (bannerKey <= 0)
        {
            _imgTitleState.gameObject.SetActive(false);
            return;
        }

        _imgTitleState.gameObject.SetActive(true);
        SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_imgTitleState, bannerKey, 746, 120, false, null, false);
    }

    private void SetItem(List<CostumePurcharseData> datas)
    {
        // Only the first datas.Count slots are written; the remaining slots are hidden.
        for (int i = 0; i < datas.Count; i++)
        {
            _groupItems[i]._uiItem.gameObject.SetActive(true);
            _groupItems[i]._txtName.gameObject.SetActive(true);
            // The row's _itemCode is passed as the slot's set code, together with that row's own
            // sale flag.
            _groupItems[i].SetData(_parent, datas[i]._itemCode, datas[i]._isSale);
        }

        // The buy button, the possession mark and the option rows are separate objects from
        // _uiItem, so each one has to be hidden on its own for an unused slot.
        for (int i = datas.Count; i < _groupItems.Length; i++)
        {
            _groupItems[i]._uiItem.gameObject.SetActive(false);
            _groupItems[i]._txtName.gameObject.SetActive(false);
            _groupItems[i]._btnBuy.gameObject.SetActive(false);
            _groupItems[i]._imgPossession.gameObject.SetActive(false);
            for (int j = 0; j < _groupItems[i]._imgOptions.Length; j++)
            {
                _groupItems[i]._imgOptions[j].gameObject.SetActive(false);
                _groupItems[i]._txtOptions[j].gameObject.SetActive(false);
            }
        }
    }

    private void SetSaleState()
    {
        // The ribbon is hidden first so that a reused entry whose data is not on sale shows no
        // leftover ribbon.
        _imgSaleState.gameObject.SetActive(false);
        if (_datas == null)
        {
            return;
        }

        if (_datas.Count <= 0)
        {
            return;
        }

        if (_datas[0]._isSale == false)
        {
            return;
        }

        int saleState = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeSetCode, "ribbon_type");
        _imgSaleState.gameObject.SetActive(true);
        // ribbon_type is treated as 1-based here: a value of 1 plays animation 0, and a value of 2
        // plays animation 1.
        _imgSaleState.PlayAnim(saleState - 1);
        _saleState = (eSALE_STATE)saleState;
    }


    #region GROUP_SLOT_ITEM
    //======================================================================================================================
    public class GroupSlotItem
    {
        public UIItem _uiItem;
        public UIText _txtName;
        public PackedSprite[] _imgOptions;
        public UIText[] _txtOptions;     
        public UIButton _btnBuy;
        public UIText _txtPrice;
        public UIIconThumbnail _uiProperty;
        public PackedSprite _imgPossession;

        /// <summary>
        /// Set code of the row: price, ribbon and purchase lookups use it, and OnClickEquip reads
        /// get_code1 and get_code2 from it.
        /// </summary>
        public int _costumeSetcode;
        /// <summary>
        /// The get_code1 item shown in the slot; SetPrice looks for this code in the inventory to
        /// decide whether the item is owned.
        /// </summary>
        public int _costumeCode;
        /// <summary>
        /// _price and _priceType are stored by SetPrice and sent as they are by OnClickBuy, so they
        /// reflect the most recent SetPrice call that reached the price step.
        /// </summary>
        private int _price;
        private int _priceType;

        private UICostume _uiCostume;

        /// <summary>
        /// Builds the item widget at 0.8 scale under "_slotItem", three option icon and text pairs,
        /// the buy button with its tap handler, and the currency thumbnail placed under the button.
        /// </summary>
        public void Init(Transform parent)
        {
            Transform _tr = UIContainerRoot.FindChildComponent<Transform>(parent, "_slotItem");
            _uiItem = UIItem.Create(_tr, Vector2.zero, 0.8f);

            _txtName = UIContainerRoot.FindChildComponent<UIText>(parent, "_txtName");
            _imgOptions = new PackedSprite[3];
            _txtOptions = new UIText[3];
            for (int i = 0; i < _imgOptions.Length; i++)
            {
                _imgOptions[i] = UIContainerRoot.FindChildComponent<PackedSprite>(parent, "_imgOption_" + i.ToString());
                // Each option text is searched under its own option icon, so the icon and the text
                // at the same index always belong together.
                _txtOptions[i] = UIContainerRoot.FindChildComponent<UIText>(_imgOptions[i].transform, "_txtOption");
            }

            _btnBuy = UIContainerRoot.AddInputDelegate<UIButton>(parent, "_btnBuy", OnClickBuy);
            _txtPrice = UIContainerRoot.FindChildComponent<UIText>(_btnBuy.transform, "_txtPrice");
            Transform _prop = UIContainerRoot.FindChildComponent<Transform>(_btnBuy.transform, "_slotProperty");
            _uiProperty = UIIconThumbnail.Create(_prop, Vector2.zero, 1.0f);

            _imgPossession = UIContainerRoot.FindChildComponent<PackedSprite>(parent, "_imgPossession");
        }

        public void SetData(UICostume parent, int costumeSetCode, bool isSale)
        {
            // Non-positive codes leave the slot untouched, including _uiCostume. The call order
            // below matters: SetIcon sets the codes and the item widget's data, and SetName,
            // SetPrice and SetOption then read them.
            if(costumeSetCode <= 0)
            {
                return;
            }

            _uiCostume = parent;
            SetIcon(costumeSetCode);
            SetName();
            SetPrice(costumeSetCode, isSale);
            SetOption();
        }

        private void SetIcon(int costumeSetCode)
        {
            _costumeSetcode = costumeSetCode;

            // get_code1 of the set row gives the equipment item that is displayed in the slot.
            _costumeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeSetcode, "get_code1");

            EquipmentItem data = new EquipmentItem(_costumeCode, 1);
            _uiItem.SetData(data);
            // Tapping the item widget runs OnClickEquip, which previews the set's pieces on the
            // parent.
            _uiItem.SetCmdLBtnDown(OnClickEquip);
        }

        private void SetName()
        {
            _txtName.Text = _uiItem._item._ItemTableInfo.ItemName;
        }

        private void SetPrice(int costumeSetCode, bool isSale)
        {
            // An item counts as owned only when the hero's costume inventory exists and FindItem
            // returns an EquipmentItem for _costumeCode. A missing inventory counts as not owned.
            InventoryCostume _inv = SingletonBase<CostumeManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
            EquipmentItem _equip = null;
            if (_inv != null)
            {
                _equip = _inv.FindItem(_costumeCode) as EquipmentItem;
            }

            bool isPossession = _equip == null ? false : true;
            _imgPossession.gameObject.SetActive(isPossession);
            _btnBuy.gameObject.SetActive(!isPossession);

            // For an owned item the price text, currency icon, _price and _priceType are not
            // updated and keep their previous values.
            if (isPossession)
            {
                return;
            }

            _btnBuy.controlIsEnabled = true;

            int price = 0;
            // The sale flag picks the column: true reads price_sale_money_value, false reads
            // price_money_value.
            if (isSale)
            {
                price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(costumeSetCode, "price_sale_money_value");
            }
            else
            {
                price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(costumeSetCode, "price_money_value");
            }

            _txtPrice.Text = price.ToString();
            // price_money_type is cast to RewardType to pick the currency icon, and the same value
            // is stored as _priceType for the purchase call.
            int txtPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(costumeSetCode, "price_money_type");
            _uiProperty.SetData((Constants.RewardType)txtPrice, 0);

            _price = price;
            _priceType = txtPrice;
        }

        private void SetOption()
        {
            if(_uiItem == null)
            {
                return;
            }

            EquipmentItem _equipItem = _uiItem._item as EquipmentItem;
            if(_equipItem == null)
            {
                return;
            }

            int maxOption = _txtOptions.Length;
            // All three option rows are hidden first so that a slot reused for an item with fewer
            // options shows no stale rows.
            for (int i = 0; i < maxOption; i++)
            {
                _imgOptions[i].gameObject.SetActive(false);
                _txtOptions[i].gameObject.SetActive(false);
            }

            int opCount = _equipItem._ItemTableInfo.OptionCount;
            int opCode = 0;
            for(int i = 0; i < opCount; i++)
            {
                // Option codes are fetched with a 1-based index while rows use a 0-based one. A
                // skipped code leaves its row hidden, so the visible rows can have gaps.
                opCode = _equipItem._ItemTableInfo.GetDefaultOptionCode(i + 1);
                if(opCode <= 0)
                {
                    continue;
                }

                _txtOptions[i].gameObject.SetActive(true);
                _imgOptions[i].gameObject.SetActive(true);

                EquipItemOption option = new EquipItemOption(opCode);
                float value = _equipItem.GetOptionValue(opCode);

                // Options whose buff value type is 2 are shown multiplied by 100, so a value of
                // 0.15 is displayed as 15.
                if (option.GetBuffValueType == 2)
                {
                    value = value * 100.0f;
                }

                _txtOptions[i].Text = GameUtil.InsertName(option.GetName, value.ToString());
            }
        }

        private void OnClickBuy(ref POINTER_INFO ptr)
        {
            if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            {
                return;
            }

            // When SendPurcharse returns true the slot switches to owned at once; the inventory is
            // not read again here.
            bool send = SingletonBase<CostumeManager>.Instance.SendPurcharse(_costumeSetcode, _price, _priceType);
            if(send == true)
            {
                _imgPossession.gameObject.SetActive(true);
                _btnBuy.gameObject.SetActive(false);
            }
        }

        private void OnClickEquip(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            {
                return;
            }

            int costumeCode = 0;
            bool isChanged = false;
            // Tries get_code1 and get_code2 of the set. Non-positive codes and pieces already in
            // the parent's preview are skipped, and each remaining piece is added as a worn,
            // visible item.
            for (int i = 0; i < 2; i++)
            {
                costumeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_costumeSetcode, "get_code" + (i+1));
                if(costumeCode <= 0)
                {
                    continue;
                }

                if(_uiCostume.isExistPrevCostume(costumeCode))
                {
                    continue;
                }

                EquipmentItem item = new EquipmentItem(costumeCode, 1);
                item._ofWearing = 1;
                item._visible = true;
                // isChanged keeps only the result of the last AddPrevCostume call made, and
                // RefreshSlot runs only when that result is true.
                isChanged = _uiCostume.AddPrevCostume(item);
            }

            if(!isChanged)
            {
                return;
            }

            _uiCostume.RefreshSlot();
        }
    }
    #endregion
}
