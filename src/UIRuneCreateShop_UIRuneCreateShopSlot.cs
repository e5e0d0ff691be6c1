/*
 * Shows one rune scroll recipe as a scroll list item: the scroll's icon, grade and name, two
 * crafting materials with owned and required counts, and two buttons. UIRuneCreateShopSlotRoot
 * holds a single slot. InsertSlot stores the item's ItemTableInfo, marks the slot taken and
 * enables its child object. Initialize draws the scroll and both materials, looking up each
 * material's icon and grade in the data table and counting the hero's inventory. RefreshSlotItem
 * repeats only the counts. Sprite loads refresh the item root's clip rect when they report
 * success.
 */
using UnityEngine;
using static UIContainerRoot;

public class UIRuneCreateShopSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351269;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}

public class UIRuneCreateShopSlotBase : UILItemChildContainerBase
{
    protected UIRuneCreateShopSlot _uiRoot;
    protected BTButton _imgBg;
    protected SpriteText _txtRuneScrollName;
    protected PackedSprite _imgNeedItemSlotLeft;
    protected SimpleSprite _imgNeedItemLeft;
    protected PackedSprite _imgNeedItemLeftGrade;
    protected SpriteText _txtNeedItemLeftCount;
    protected PackedSprite _imgNeedItemSlotRight;
    protected SimpleSprite _imgNeedItemRight;
    protected PackedSprite _imgNeedItemRightGrade;
    protected SpriteText _txtNeedItemRightCount;
    protected PackedSprite _imgMagicSquare;
    protected PackedSprite _imgScrollSlot;
    protected SimpleSprite _imgItem;
    protected PackedSprite _imgItemGrade;
    protected UIButton _btnScrollInfo;
    protected UIButton _btnCreate;
    protected SpriteText _txtCreate;

    /// <summary>
    /// Source of the scroll and its materials. Initialize and RefreshSlotItem read it without a
    /// null check, so InsertSlot has to set it first.
    /// </summary>
    private ItemTableInfo _itemTableInfo;

    public UIRuneCreateShopSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    protected override void DetachChildObject()
    {
        // Same pooling pattern as the other slots, keyed by this slot type's name.
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIRuneCreateShopSlot>();

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRuneCreateShopSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIRuneCreateShopSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIRuneCreateShopSlot newSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRuneCreateShopSlot).ToString()) as UIRuneCreateShopSlot;
        if (newSlot == null)
            return null;

        return newSlot.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIRuneCreateShopSlot>();

            // The lookups follow the prefab's nesting, each parent before its children. The two
            // buttons get OnClickScrollInfo and OnClickCreate as input handlers.
            _imgBg = FindChildComponent<BTButton>(_child.transform, "_imgBg");
            _txtRuneScrollName = FindChildComponent<SpriteText>(_imgBg.transform, "_txtRuneScrollName");
            _imgNeedItemSlotLeft = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgNeedItemSlotLeft");
            _imgNeedItemLeft = FindChildComponent<SimpleSprite>(_imgNeedItemSlotLeft.transform, "_imgNeedItemLeft");
            _imgNeedItemLeftGrade = FindChildComponent<PackedSprite>(_imgNeedItemLeft.transform, "_imgNeedItemLeftGrade");
            _txtNeedItemLeftCount = FindChildComponent<SpriteText>(_imgNeedItemLeft.transform, "_txtNeedItemLeftCount");
            _imgNeedItemSlotRight = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgNeedItemSlotRight");
            _imgNeedItemRight = FindChildComponent<SimpleSprite>(_imgNeedItemSlotRight.transform, "_imgNeedItemRight");
            _imgNeedItemRightGrade = FindChildComponent<PackedSprite>(_imgNeedItemRight.transform, "_imgNeedItemRightGrade");
            _txtNeedItemRightCount = FindChildComponent<SpriteText>(_imgNeedItemRight.transform, "_txtNeedItemRightCount");
            _imgMagicSquare = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgMagicSquare");
            _imgScrollSlot = FindChildComponent<PackedSprite>(_imgMagicSquare.transform, "_imgScrollSlot");
            _imgItem = FindChildComponent<SimpleSprite>(_imgScrollSlot.transform, "_imgItem");
            _imgItemGrade = FindChildComponent<PackedSprite>(_imgItem.transform, "_imgItemGrade");
            _btnScrollInfo = AddInputDelegate<UIButton>(_imgBg.transform, "_btnScrollInfo", OnClickScrollInfo);
            _btnCreate = AddInputDelegate<UIButton>(_imgBg.transform, "_btnCreate", OnClickCreate);
            _txtCreate = FindChildComponent<SpriteText>(_btnCreate.transform, "_txtCreate");
        }
    }

    protected override void Initialize()
    {
        // Materials are numbered 1 and 2 and map to the left and right widgets.
        _txtCreate.Text = LocalizationUtil.GetMent(920266905);

        SetScroll(_itemTableInfo.IconPathKey, _itemTableInfo.GradeInt, _itemTableInfo.ItemName);

        int itemCode = 0;
        int value = 0;
        // Each material is read twice: SetNeedItem reads it for the icon, and the next call reads
        // it for the code and the required amount.
        SetNeedItem(1, SetNeedLeftItem);
        _itemTableInfo.GetCraftMaterialItemCode(1, out itemCode, out value);
        int itemCount = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
        // A negative inventory count is shown as 0.
        if (itemCount < 0)
            itemCount = 0;
        SetNeedItemCount(ref _txtNeedItemLeftCount, itemCount, value);

        itemCode = 0;
        value = 0;
        SetNeedItem(2, SetNeedRightItem);
        _itemTableInfo.GetCraftMaterialItemCode(2, out itemCode, out value);
        itemCount = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
        if (itemCount < 0)
            itemCount = 0;
        SetNeedItemCount(ref _txtNeedItemRightCount, itemCount, value);
    }

    /// <summary>
    /// Same count logic as Initialize, but it updates only the owned/required labels and leaves the
    /// icons and grades as they are.
    /// </summary>
    public void RefreshSlotItem()
    {
        int itemCode = 0;
        int value = 0;
        _itemTableInfo.GetCraftMaterialItemCode(1, out itemCode, out value);
        int itemCount = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
        if (itemCount < 0)
            itemCount = 0;
        SetNeedItemCount(ref _txtNeedItemLeftCount, itemCount, value);

        itemCode = 0;
        value = 0;
        _itemTableInfo.GetCraftMaterialItemCode(2, out itemCode, out value);
        itemCount = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
        if (itemCount < 0)
            itemCount = 0;
        SetNeedItemCount(ref _txtNeedItemRightCount, itemCount, value);
    }

    /// <summary>
    /// Resolves the icon in two steps: item code to item_img_key and item_grade_code, then grade
    /// code to grade_type. The callback runs only when both codes exist, so a missing one leaves
    /// the previous icon.
    /// </summary>
    private void SetNeedItem(int materialNumber, System.Action<int, int> action)
    {
        int itemCode = 0;
        int value = 0;
        _itemTableInfo.GetCraftMaterialItemCode(materialNumber, out itemCode, out value);

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(itemCode))
        {
            int iconPathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_img_key");
            int gradeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_grade_code");
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(gradeCode))
            {
                int itemGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "grade_type");

                if (action != null)
                    action(iconPathKey, itemGrade);
            }
        }
    }

    /// <summary>
    /// Writes owned/required. For example, 3 of 5 shows "3/5" in the red tone from RGB 255, 52, 48,
    /// while 5 or more of 5 shows in white.
    /// </summary>
    private void SetNeedItemCount(ref SpriteText targetText, int currentValue, int maxValue)
    {
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

        if (currentValue < maxValue)
            targetText.Color = UIConstants.UIConst.ConvertRGBToHex(255, 52, 48, 255);
        else
            targetText.Color = Color.white;

        strBuilder.Append(currentValue);
        strBuilder.Append("/");
        strBuilder.Append(maxValue);

        targetText.Text = strBuilder.ToString();
        strBuilder.Length = 0;
    }

    /// <summary>
    /// An open scroll info window is destroyed first so only one exists, then a new one is created
    /// for this slot's item.
    /// </summary>
    private void ShowScrollInfo()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCreateScrollInfo.GetDefaultName()))
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIRuneCreateScrollInfo.GetDefaultName(), null);

        UIRuneCreateScrollInfo.Create(_itemTableInfo);
    }

    private void OnClickScrollInfo(ref POINTER_INFO ptr)
    {
        // Only taps act. Other controls are detargeted except this pointer, then a sound and the
        // press animation play before the window opens.
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
            PlayClickAction(ptr.targetObj.transform, null);

            ShowScrollInfo();
        }
    }

    private void OnClickCreate(ref POINTER_INFO ptr)
    {
        // Runs the same tap steps as OnClickScrollInfo and ends by opening the scroll info window.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);
            PlayClickAction(ptr.targetObj.transform, null);

            ShowScrollInfo();
        }
    }

    public void InsertSlot(ItemTableInfo itemTableInfo)
    {
        _itemTableInfo = itemTableInfo;

        // Marks the slot taken so the root's GetEmptySlot skips it.
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    private void SetScroll(int pathKey, int itemGrade, string itemName)
    {
        _txtRuneScrollName.Text = itemName;
        _imgItemGrade.PlayAnim(itemGrade);
        // The scroll icon loads at 90 by 90, and the clip rect is refreshed only when the load
        // reports true.
        _uiRoot.ChangeSimpleSprite(_imgItem, pathKey, 90, 90, false, (obj) =>
            {
                if (obj == true)
                    _uiLitemRoot.RefreshClipedRect();
            }, false);
    }

    private void SetNeedLeftItem(int pathKey, int itemGrade)
    {
        _imgNeedItemLeftGrade.PlayAnim(itemGrade);
        // Material icons load at 60 by 60; otherwise this matches SetScroll. SetNeedRightItem does
        // the same for the right widgets.
        _uiRoot.ChangeSimpleSprite(_imgNeedItemLeft, pathKey, 60, 60, false, (obj) =>
        {
            if (obj == true)
                _uiLitemRoot.RefreshClipedRect();
        }, false);
    }

    private void SetNeedRightItem(int pathKey, int itemGrade)
    {
        _imgNeedItemRightGrade.PlayAnim(itemGrade);
        _uiRoot.ChangeSimpleSprite(_imgNeedItemRight, pathKey, 60, 60, false, (obj) =>
        {
            if (obj == true)
                _uiLitemRoot.RefreshClipedRect();
        }, false);
    }
}

/// <summary>
/// One-slot item created with width 300 and the scroll list's viewable height.
/// </summary>
public class UIRuneCreateShopSlotRoot : UILItemRoot
{
    public UIRuneCreateShopSlotBase[] _slot = new UIRuneCreateShopSlotBase[1];

    public static string GetDefaultName()
    {
        return "UIRuneCreateShopSlotRoot";
    }

    public static UIRuneCreateShopSlotRoot Create(UIScrollList targetScroll)
    {
        UIRuneCreateShopSlotRoot uiRoot = Create<UIRuneCreateShopSlotRoot>(GetDefaultName(), targetScroll, 300, targetScroll.viewableArea.y);

        return uiRoot;
    }

    protected override void _Awake()
    {
        _slot[0] = new UIRuneCreateShopSlotBase("slot", this, new Vector3(0, 0, 0));
    }

    protected override void EnableChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].ReleaseChildObject();
    }

    /// <summary>
    /// Gives the first slot without data, or null once its one slot is taken.
    /// </summary>
    public UIRuneCreateShopSlotBase GetEmptySlot()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            if (_slot[i]._isInit == false)
                return _slot[i];
        }

        return null;
    }

    protected override void _Upate()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].Update();
    }
}
