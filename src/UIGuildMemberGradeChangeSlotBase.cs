/*
 * Builds one scroll-list row that shows a guild grade and passes taps on it to the grade-change
 * window. The root class makes a 360 by 80 row and owns a single slot object, forwarding enable,
 * release and per-frame update to it. The slot takes its view from the prefab pool, finds the
 * button, label and selection sprite by name, and labels the button from the stored grade. On
 * detach the view goes back to the pool under its type-name key.
 */
using UnityEngine;

// UIGuildMemberGradeChangeSlot
public class UIGuildMemberGradeChangeSlotBase : UILItemChildContainerBase
{
    #region member variable
    /// <summary>
    /// View component on the child object; DetachChildObject looks it up itself if SetChildObject
    /// never ran.
    /// </summary>
    protected UIGuildMemberGradeChangeSlot _uiRoot = null;      // fix reference

    protected UIButton      _btnGrade = null;

    protected SpriteText    _txtGrade = null;
    protected PackedSprite  _imgSelect = null;

    /// <summary>
    /// Grade this row stands for; with None, Initialize leaves the label as the prefab has it.
    /// </summary>
    public GuildUtil.GradeType _curGrade = GuildUtil.GradeType.None;

    /// <summary>
    /// Only SetSelect writes this; what the player sees is the selection sprite.
    /// </summary>
    protected bool _isSelect = false;
    #endregion
    #region UILItemChildContainerBase override function
    public UIGuildMemberGradeChangeSlotBase(string name, UILItemRoot itemRoot, Vector3 position) :
        base(name, itemRoot, position)
    { }

    /// <summary>
    /// Returns the view to the pool under the same type-name key GetChildResource reads, then calls
    /// TryUnloadPathKey on it.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIGuildMemberGradeChangeSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIGuildMemberGradeChangeSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIGuildMemberGradeChangeSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        // Returns null when the pool has no view of this type under that key.
        UIGuildMemberGradeChangeSlot prefabSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIGuildMemberGradeChangeSlot).ToString()) as UIGuildMemberGradeChangeSlot;
        if (prefabSlot == null)
            return null;

        return prefabSlot.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;

        _uiRoot = _child.GetComponent<UIGuildMemberGradeChangeSlot>();

        // _txtGrade and _imgSelect are searched under the button, not the row root, so the prefab
        // must keep them as button children.
        _btnGrade = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnGrade");
        // Taps on the grade button go to OnClickGrade.
        _btnGrade.SetInputDelegate(OnClickGrade);

        _txtGrade = UIContainerRoot.FindChildComponent<SpriteText>(_btnGrade.transform, "_txtGrade");
        _imgSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_btnGrade.transform, "_imgSelect");
    }

    protected override void Initialize()
    {
        if (_curGrade != GuildUtil.GradeType.None)
        {
            SetBtnState();
        }
    }
    #endregion

    /// <summary>
    /// Stores the grade; the label text is set only through Initialize, which checks this value.
    /// </summary>
    public void InsertItem(GuildUtil.GradeType curGrade)
    {
        _curGrade = curGrade;
        
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }
    
    private void SetBtnState()
    {
        if (_child == null)
            return;
        // Any grade other than Master, ViceMaster or Member leaves the label text unchanged.
        switch(_curGrade)
        {
            case GuildUtil.GradeType.Master:
                _txtGrade.Text = LocalizationUtil.GetMent(920275910);
                break;

            case GuildUtil.GradeType.ViceMaster:
                _txtGrade.Text = LocalizationUtil.GetMent(920275911);
                break;

            case GuildUtil.GradeType.Member:
                _txtGrade.Text = LocalizationUtil.GetMent(920275913);
                break;
        }
        _uiLitemRoot.RefreshClipedRect();
    }

    public void ResetBtnState()
    {
        if (_child == null)
            return;
    }

    protected void OnClickGrade(ref POINTER_INFO ptr)
    {
        // Only taps act: the open grade-change window is told both the chosen grade and which
        // grade to highlight, and nothing happens if that window is not found.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            UIGuildMemberGradeChange memGradeChange = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIGuildMemberGradeChange>(UIGuildMemberGradeChange.GetDefaultName());
            if (memGradeChange == null)
                return;

            memGradeChange.SetGrade(_curGrade);

            memGradeChange.SetSelect(_curGrade);
        }
    }

    public void SetSelect(bool isSelect)
    {
        // The flag is kept even when the sprite has not been found yet.
        _isSelect = isSelect;

        if (_imgSelect != null)
            _imgSelect.gameObject.SetActive(isSelect);
    }
}

// UIGuildMemberGradeChangeSlotRoot
public class UIGuildMemberGradeChangeSlotRoot : UILItemRoot
{
    #region member variable
    /// <summary>
    /// The row's only content, made in _Awake and driven by the overrides below.
    /// </summary>
    public UIGuildMemberGradeChangeSlotBase _itemSlot = null;
    #endregion
    #region UILItemRoot override function
    public static string GetDefaultName()
    {
        return "UIGuildMemberGradeChangeSlotRoot";
    }

    public static UIGuildMemberGradeChangeSlotRoot Create(UIScrollList targetScroll)
    {
        // Every row in the list is 360 wide and 80 high.
        UIGuildMemberGradeChangeSlotRoot itemRoot = UILItemRoot.Create<UIGuildMemberGradeChangeSlotRoot>(
            GetDefaultName(),
            targetScroll,
            360f,
            80f
        );
        return itemRoot;
    }


    protected override void _Awake()
    {
        // The slot sits at z -10, in front of the row root.
        _itemSlot = new UIGuildMemberGradeChangeSlotBase("slot", this, new Vector3(0f, 0f, -10f));
    }

    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }
    #endregion
    protected override void _Upate()
    {
        _itemSlot.Update();
    }
}
