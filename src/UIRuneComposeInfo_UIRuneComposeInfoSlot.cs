/*
 * Builds a scroll list item of two stacked panels, one for Compose and one for DesignCompose, each
 * with a localized title and description. UIRuneComposeInfoSlotRoot creates both slots in _Awake,
 * fills them through InsertSlot and places each one below the last using the previous background's
 * height. Each slot borrows a pooled prefab and binds its widgets in SetChildObject. Initialize
 * then writes the cached text, sizes the background to the description's line count and places two
 * decorative lines beside the title.
 */
using UnityEngine;
using static UIContainerRoot;

public class UIRuneComposeInfoSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351277;
    }

    /// <summary>
    /// Resets the pooled prefab to unit scale.
    /// </summary>
    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}

public class UIRuneComposeInfoSlotBase : UILItemChildContainerBase
{
    protected UIRuneComposeInfoSlot _uiRoot;
    protected BTButton _btComposeInfoBg;
    protected SpriteText _txtTitle;
    protected SpriteText _txtDescription;
    protected PackedSprite _imgLeftLine;
    protected PackedSprite _imgRightLine;

    /// <summary>
    /// Cached on the slot object so Initialize can write them again whenever a pooled prefab is
    /// bound.
    /// </summary>
    private string _titleTxt;
    private string _descriptionTxt;

    public UIRuneComposeInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    protected override void DetachChildObject()
    {
        // Same pooling pattern as the other slots: the prefab is pooled under the type name that
        // GetChildResource reads from.
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIRuneComposeInfoSlot>();

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRuneComposeInfoSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIRuneComposeInfoSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIRuneComposeInfoSlot newSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRuneComposeInfoSlot).ToString()) as UIRuneComposeInfoSlot;
        if (newSlot == null)
            return null;

        return newSlot.gameObject;

    }

    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIRuneComposeInfoSlot>();

            // Every other widget is looked up under the background button, so it must be found
            // first.
            _btComposeInfoBg = FindChildComponent<BTButton>(_child.transform, "_btComposeInfoBg");
            _txtTitle = FindChildComponent<SpriteText>(_btComposeInfoBg.transform, "_txtTitle");
            _txtDescription = FindChildComponent<SpriteText>(_btComposeInfoBg.transform, "_txtDescription");
            _imgLeftLine = FindChildComponent<PackedSprite>(_btComposeInfoBg.transform, "_imgLeftLine");
            _imgRightLine = FindChildComponent<PackedSprite>(_btComposeInfoBg.transform, "_imgRightLine");
        }
    }

    protected override void Initialize()
    {
        _txtTitle.Text = _titleTxt;
        _txtDescription.Text = _descriptionTxt;

        // The line offset is the title's line count times its line span plus 30. For example, 1
        // line with span 24 gives 54, so the lines sit at x -54 and 54 at the title's height.
        float moveXPos = (_txtTitle.GetDisplayLineCount() * _txtTitle.LineSpan) + 30.0f;
        float moveYPos = _txtTitle.transform.localPosition.y;

        _imgLeftLine.transform.localPosition = new Vector3(-moveXPos, moveYPos, -30.0f);
        _imgLeftLine.gameObject.SetActive(true);
        _imgRightLine.transform.localPosition = new Vector3(moveXPos, moveYPos, -30.0f);
        _imgRightLine.gameObject.SetActive(true);

        // The background is 615 wide and as tall as the description's lines plus 65. For example,
        // 3 lines of span 20 give 125.
        float bgSizeYPos = _txtDescription.GetDisplayLineCount() * _txtDescription.LineSpan;
        _btComposeInfoBg.SetSize(615, bgSizeYPos + 65.0f);
        // Refreshes the sprite's UVs for the size just set.
        _btComposeInfoBg.UpdateUVs();
    }

    /// <summary>
    /// The root uses this as the step to the next slot. It is 0 while the background is not bound.
    /// </summary>
    public float GetNextYPosition()
    {
        if(_btComposeInfoBg != null)
            return _btComposeInfoBg.height;

        return 0.0f;        
    }

    public void InsertSlot(RuneConstant.RuneOpenUIType runeOpenUIType)
    {
        // For other open types both texts keep their earlier values, which are null on a fresh
        // slot.
        switch (runeOpenUIType)
        {
            case RuneConstant.RuneOpenUIType.Compose:
                _titleTxt = LocalizationUtil.GetMent(920266702);
                _descriptionTxt = LocalizationUtil.GetMent(920266703);
                break;
            case RuneConstant.RuneOpenUIType.DesignCompose:
                _titleTxt = LocalizationUtil.GetMent(920266704);
                _descriptionTxt = LocalizationUtil.GetMent(920266705);
                break;
        }

        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }
}

public class UIRuneComposeInfoSlotRoot : UILItemRoot
{
    public UIRuneComposeInfoSlotBase[] _slot;

    public static string GetDefaultName()
    {
        return "UIRuneComposeInfoSlotRoot";
    }

    public static UIRuneComposeInfoSlotRoot Create(UIScrollList targetScroll)
    {
        UIRuneComposeInfoSlotRoot uiRoot = Create<UIRuneComposeInfoSlotRoot>(GetDefaultName(), targetScroll, targetScroll.viewableArea.x, targetScroll.viewableArea.y);

        return uiRoot;
    }

    protected override void _Awake()
    {
        // 슬롯은 일단 2개 고정
        int slotCount = 2;
        _slot = new UIRuneComposeInfoSlotBase[slotCount];

        // Slots stack down from y 185, each one lower by the previous height plus a gap of 20. A
        // 125-tall first slot puts the second at 185 - 125 - 20 = 40, and an unbound background
        // steps by the gap alone.
        float initYPos = 185;
        for (int i = 0; i < _slot.Length; ++i)
        {
            _slot[i] = new UIRuneComposeInfoSlotBase("slot", this, new Vector3(0, initYPos, -30));
            // Casts i + 1, so slot 0 gets open-type value 1 and slot 1 gets value 2.
            _slot[i].InsertSlot((RuneConstant.RuneOpenUIType)(i + 1));

            initYPos -= _slot[i].GetNextYPosition();
            initYPos -= 20.0f;
        }
    }

    protected override void EnableChildObject()
    {
        // Null entries are skipped here and in the other loops.
        for (int i = 0; i < _slot.Length; ++i)
        {
            if (_slot[i] != null)
                _slot[i].EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            if (_slot[i] != null)
                _slot[i].ReleaseChildObject();
        }
    }

    /// <summary>
    /// _Awake already calls InsertSlot on both slots, which sets _isInit, so this returns null
    /// afterwards.
    /// </summary>
    public UIRuneComposeInfoSlotBase GetEmptySlot()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            if (_slot[i] != null && _slot[i]._isInit == false)
                return _slot[i];
        }

        return null;
    }

    protected override void _Upate()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            if (_slot[i] != null)
                _slot[i].Update();
        }
    }
}
