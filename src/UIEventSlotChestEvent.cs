/*
 * Shows one chest tier: the box name, how many boxes and keys the hero holds, the tier icons, and
 * a button that opens a box. SetData stores the codes, loads shop data for the box and for its key
 * (the box's NeedItemCode), and maps the chest code to a tier. Initialize and Refresh run SetSlot,
 * which first finds the box and key items in the consumable inventory and then updates text, icons
 * and button. Counts are looked up again from ItemManager by serial code on every call. SetBox
 * reads _boxInfo, so SetData must run before SetSlot.
 */
using UnityEngine;

public class UIEventSlotChestEvent : UILItemChildContainerBaseEx
{
    /// <summary>
    /// The numeric tier value (0, 1, 2) indexes _chestImgKey and _keyImgKey and selects the title
    /// icon's animation.
    /// </summary>
    enum ChestType
    {
        Bronze,
        Silver,
        Gold
    }

    int _eventCode;
    int _chestCode;
    ItemBase _box;
    ItemBase _key;

    EventItemInfo _eventInfo;
    ShopItemDataTable _boxInfo;
    ShopItemDataTable _keyInfo;

    Transform _bg;
    Transform _buyContainer;

    /** 버튼 */
    UIButton _btnBuy;
    SpriteText _txtReceive;
    SimpleSprite _imgKey;
    SpriteText _txtKeyRemain;

    SpriteText _txtTitle;
    SpriteText _txtChestRemain;
    PackedSprite _imgTitleIcon;

    PackedSprite _imgItemSlot;
    SimpleSprite _imgChest;

    int _totalItemCount = 3;
    ChestType _chestType;

    /// <summary>
    /// Image shown on the button when the price is shown in gold rather than in keys.
    /// </summary>
    int _goldPathKey = 160000;
    int[] _chestImgKey = { 953054, 953055, 953056 };
    int[] _keyImgKey = { 953057, 953058, 953059 };

    protected override void Initialize()
    {
        SetSlot();
    }

    protected override GameObject GetChildResource()
    {
        return null;
    }

    protected override int GetChildObjectPathKey()
    {
        return 351398;
    }

    protected override void SetChildObject()
    {
        // With no child object, every widget reference stays unset.
        if (_child == null) { return; }

        _bg = _child.transform.FindChild("_btnEvnetPackageChestSlot");
        _buyContainer = UIContainerRoot.FindChildComponent<Transform>(_bg, "_buyContainer");
        _btnBuy = UIContainerRoot.FindChildComponent<UIButton>(_buyContainer, "_btnBuy");
        _txtReceive = UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtReceive");
        _imgKey = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBuy.transform, "_imgKey");
        _txtKeyRemain = UIContainerRoot.FindChildComponent<SpriteText>(_buyContainer, "_txtKeyRemain");
        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_bg, "_txtTitle");
        _txtChestRemain = UIContainerRoot.FindChildComponent<SpriteText>(_bg, "_txtChestRemain");
        _imgTitleIcon = UIContainerRoot.FindChildComponent<PackedSprite>(_bg, "_imgTitleIcon");
        _imgItemSlot = UIContainerRoot.FindChildComponent<PackedSprite>(_bg, "_imgItemSlot");
        _imgChest = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgItemSlot.transform, "_imgChest");

        _btnBuy.AddInputDelegate(OnClickBtn);
    }

    public void SetData(int eventCode, int chestCode)
    {
        _eventCode = eventCode;
        _chestCode = chestCode;
        _boxInfo = new ShopItemDataTable(_chestCode);
        // The key's shop row comes from the box's NeedItemCode. Its PriceGold is what the button
        // shows when keys run short.
        _keyInfo = new ShopItemDataTable(_boxInfo.NeedItemCode);

        // A code not listed here leaves _chestType as it was, which is Bronze for a fresh slot.
        switch (chestCode) 
        {
            case 251110001:
                _chestType = ChestType.Bronze;
                break;
            case 251110101:
                _chestType = ChestType.Silver;
                break;
            case 251110201:
                _chestType = ChestType.Gold;
                break;
        }

        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    public override void Refresh()
    {
        SetSlot();
    }

    public void SetSlot()
    {
        // SetBox runs first because the counts used by SetText and SetBtn depend on the _box and
        // _key it finds.
        SetBox();

        ///** 이름, 남은 갯수 등 세팅  **/
        SetText();
        SetIcon();
        ///** 버튼 텍스트, 이미지 보석 이미지 등등 세팅  **/
        SetBtn();
    }

    void SetText()
    {
        _txtTitle.Text = LocalizationUtil.GetName(_boxInfo.NameCode);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(LocalizationUtil.GetMent(920205401));
        // The remaining line is a localized prefix followed by the count, for example the prefix
        // then "3".
        sb.Append(GetBoxCount());
        _txtChestRemain.Text = sb.ToString();

        System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
        sb2.Append(LocalizationUtil.GetMent(920205402));
        sb2.Append(GetKeyCount());
        _txtKeyRemain.Text = sb2.ToString();
    }

    void SetIcon()
    {
        _imgTitleIcon.PlayAnim((int)_chestType);
        SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_imgChest, _chestImgKey[(int)_chestType], 64, 64, false, null, false);
    }

    void SetBtn()
    {
        // If a box is held and there are enough keys, the button shows the required key count with
        // the tier's key image. If a box is held but keys are short, it shows the key's gold price
        // with the gold image; for example, NeedItemCount 1 and 0 keys takes this branch. With no
        // box, the button is disabled and shows the key count.
        if (GetBoxCount() > 0)
        {
            _btnBuy.controlIsEnabled = true;

            if (CanOpenBox() == true)
            {
                _txtReceive.Text = _boxInfo.NeedItemCount.ToString();
                SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_imgKey, _keyImgKey[(int)_chestType], 50, 50, false, null, false);
            }
            else
            {
                _txtReceive.Text = _keyInfo.PriceGold.ToString();
                SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_imgKey, _goldPathKey, 50, 50, false, null, false);
            }
        }
        else
        {
            _btnBuy.controlIsEnabled = false;
            _txtReceive.Text = _boxInfo.NeedItemCount.ToString();
            SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_imgKey, _keyImgKey[(int)_chestType], 50, 50, false, null, false);
        }
    }

    void SetBox()
    {
        var itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Consumable, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        if (itemList == null) { return; }

        foreach (var data in itemList)
        {
            // When several items match, the last one in the list wins. When nothing matches, _box
            // and _key keep whatever an earlier call found.
            if (data._ItemTableInfo.EvolutionMaterialCodes[0] == _chestCode)
            {
                _box = data;
            }

            if (data._ItemTableInfo.EvolutionMaterialCodes[0] == _boxInfo.NeedItemCode)
            {
                _key = data;
            }
        }
    }

    public int GetBoxCount()
    {
        if (_box == null) { return 0; }
        // The amount is fetched fresh by serial code, so it reflects use since SetBox ran. An item
        // no longer present counts as 0.
        ItemBase item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _box._ItemSerialCode);
        if (item == null) 
        {
            return 0;
        }
        return item._Amount;
    }

    public int GetKeyCount()
    {
        if (_key == null) { return 0; }
        ItemBase item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _key._ItemSerialCode);
        if (item == null) 
        {
            return 0;
        }
        return item._Amount;
    }

    public bool CanOpenBox()
    {
        if (GetBoxCount() < 1) { return false; }
        // No box gives false whatever the key count. With one box, NeedItemCount 2 and 1 key held,
        // the result is also false.
        return GetKeyCount() >= _boxInfo.NeedItemCount;
    }

    protected void OnClickBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            // Click feedback still plays when no box was found, but nothing is opened.
            if (_box == null)
            {
                return;
            }

            // The slot does not redraw itself here; its counts change only on the next Refresh or
            // SetSlot.
            SingletonBase<BoxOpenManager>.Instance.UseBox(_box);
        }
    }

}
