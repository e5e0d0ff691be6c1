/*
 * Fills one rune scroll list row with a scroll item's icon, grade, name and held count, and offers
 * register and create buttons. A caller takes an empty slot from the row root and calls InsertSlot
 * with an item table entry and a rune design type. The row prefab comes from PrefabPoolManager
 * through GetChildResource, has its parts looked up and wired in SetChildObject, and is filled
 * from the stored entry in Initialize. Register hands the scroll to an open UIRuneDesignCompose,
 * create launches the item-design content, and DetachChildObject returns the prefab instance to
 * the pool.
 */
using UnityEngine;
using static UIContainerRoot;
using ProtocolEnum;
using static Constants.Networks.Protocols;
using Constants;

public class UIRuneScrollSlotBase : UILItemChildContainerBase
{
    protected UIRuneScrollSlot _uiRoot;
    protected PackedSprite _imgBgListSlot; // 이미지 배경

    protected UIButton _btnRegistration; // 스크롤 등록 버튼 
    protected SpriteText _txtRegistration; // 스크롤 등록 버튼 텍스트 
    
    protected UIButton _btnCreate; // 스크롤 제작 버튼
    protected SpriteText _txtCreate; // 스크롤 제작 버튼 텍스트 

    protected SpriteText _txtScrollName; // 스크롤 이름 텍스트 
    protected SpriteText _txtScrollHoldingCount; // 스크롤 보유 개수 텍스트 
    protected SimpleSprite _imgItem; // 스크롤 아이템 이미지 
    protected PackedSprite _imgItemGrade; // 스크롤 아이템 등급 이미지 

    /// <summary>
    /// Both fields are set only by InsertSlot and read by Initialize and the two click handlers.
    /// </summary>
    private ItemTableInfo _itemTableInfo;
    private RuneConstant.RuneDesignType _runeDesignType;

    public UIRuneScrollSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {

    }

    /// <summary>
    /// Returns the row's prefab instance to the pool under the type name used by GetChildResource;
    /// _uiRoot is fetched here if SetChildObject has not filled it yet.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIRuneScrollSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRuneScrollSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIRuneScrollSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Reuses a pooled instance stored under this type's name; null means no pooled instance was
    /// available.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UIRuneScrollSlot Obj = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRuneScrollSlot).ToString()) as UIRuneScrollSlot;
        if (Obj == null)
        {
            return null;
        }

        return Obj.gameObject;
    }

    /// <summary>
    /// Parts are looked up by child name, each under the one found before it, so the grade image is
    /// only reachable once the item image has been found.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIRuneScrollSlot>();
        _imgBgListSlot = _child.transform.FindChildComponent<PackedSprite>("_imgBgListSlot");

        _btnRegistration = _imgBgListSlot.transform.AddInputDelegate<UIButton>("_btnRegistration", OnClickRegistration);
        _txtRegistration = _btnRegistration.transform.FindChildComponent<SpriteText>("_txtRegistration");

        _btnCreate = _imgBgListSlot.transform.AddInputDelegate<UIButton>("_btnCreate", OnClickCreate);
        _txtCreate = _btnCreate.transform.FindChildComponent<SpriteText>("_txtCreate");

        _txtScrollName = _imgBgListSlot.transform.FindChildComponent<SpriteText>("_txtScrollName");
        _txtScrollHoldingCount = _imgBgListSlot.transform.FindChildComponent<SpriteText>("_txtScrollHoldingCount");
        _imgItem = _imgBgListSlot.transform.FindChildComponent<SimpleSprite>("_imgItem");
        _imgItemGrade = _imgItem.transform.FindChildComponent<PackedSprite>("_imgItemGrade");
    }
    
    /// <summary>
    /// Reads _itemTableInfo, so InsertSlot must have supplied an entry before the slot is
    /// initialized.
    /// </summary>
    protected override void Initialize()
    {
        SetScroll(_itemTableInfo.IconPathKey, _itemTableInfo.GradeInt, _itemTableInfo.ItemName);

        int ItemCount = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemTableInfo._ItemCode);
        // A zero or negative inventory count is shown as 0 and disables registration, so a scroll
        // the hero does not hold cannot be registered.
        if (ItemCount <= 0)
        {
            ItemCount = 0;
            _btnRegistration.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
        else
        {
            _btnRegistration.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

        _txtScrollHoldingCount.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920266605), ItemCount.ToString());
        _txtRegistration.Text = LocalizationUtil.GetMent(920266606);
        _txtCreate.Text = LocalizationUtil.GetMent(920266607);
    }

    /// <summary>
    /// Acts on taps only; if no UIRuneDesignCompose container is found the tap plays its click
    /// feedback and does nothing else.
    /// </summary>
    private void OnClickRegistration(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            UIRuneDesignCompose runeDesignCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
            if (runeDesignCompose)
            {
                runeDesignCompose.RegisterScroll(_runeDesignType, _itemTableInfo);
            }
        }
    }

    /// <summary>
    /// Only taps count; the design type is stored in RuneManager first, so it is already in place
    /// when the item-design content is launched.
    /// </summary>
    private void OnClickCreate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

	        SingletonBase<RuneManager>.Instance.SetRuneDesignType(_runeDesignType);
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CreateItemDesign);
        }
    }

    /// <summary>
    /// Stores the entry and design type that Initialize and the click handlers read, marks the slot
    /// as taken so the row root's GetEmptySlot stops returning it, then enables the child object
    /// and refreshes the row's clip rect.
    /// </summary>
    public void InsertSlot(ItemTableInfo itemTableInfo, RuneConstant.RuneDesignType runeDesignType)
    {
        _runeDesignType = runeDesignType;
        _itemTableInfo = itemTableInfo;
        _isInit = true;

        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// The grade value is used directly as the grade sprite's animation index, and the icon is
    /// loaded at 56 by 56; the clip rect is refreshed only when that load reports success.
    /// </summary>
    private void SetScroll(int pathKey, int itemGrade, string itemName)
    {
        _txtScrollName.Text = itemName;
        _imgItemGrade.PlayAnim(itemGrade);
        _uiRoot.ChangeSimpleSprite(_imgItem, pathKey, 56, 56, false, (bool isSuccess) => { if (isSuccess) { _uiLitemRoot.RefreshClipedRect(); } });
    }
}
