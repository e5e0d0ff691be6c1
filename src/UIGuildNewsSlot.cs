/*
 * Builds the rows of a guild news list, where each row is either a day header or a single news
 * entry. UIGuildNewsSlot is the view component kept in the prefab pool; the Base class finds its
 * labels and fills them, and the Root holds one Base per 850 by 40 row. The InsertItem overloads
 * choose the mode: the date overload clears the entry, while the entry overload also sets a
 * default date. SetBtnState checks the entry first, so an entry row never shows the date header.
 */
using System;
using System.Text;

using UnityEngine;

// UIGuildNewsSlot
public class UIGuildNewsSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 4282;
    }

    public override void InitializeResoucre()
    {
        // Resets the view's scale to one.
        this.transform.localScale = Vector3.one;
    }
}

// UIGuildNewsSlotBase
public class UIGuildNewsSlotBase : UILItemChildContainerBase
{
    #region member variable
    protected UIGuildNewsSlot _uiRoot = null;      // fix reference

    protected UIButton      _btn = null;
    protected BTButton      _bt = null;

    protected SpriteText    _txtDay = null;
    protected SpriteText    _txtDate = null;
    protected SpriteText    _txtNews = null;

    /// <summary>
    /// Nullable so that a row with neither value can be detected; after either InsertItem call it
    /// is non-null.
    /// </summary>
    protected DateTime?          _logDate = null;
    /// <summary>
    /// When set, the row is a news entry and _logDate is not shown.
    /// </summary>
    protected GuildUtil.NewsInfo _logInfo = null;
    #endregion
    #region UILItemChildContainerBase override function
    public UIGuildNewsSlotBase(string name, UILItemRoot itemRoot, Vector3 position) :
        base(name, itemRoot, position)
    { }

    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIGuildNewsSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIGuildNewsSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIGuildNewsSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIGuildNewsSlot prefabSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIGuildNewsSlot).ToString()) as UIGuildNewsSlot;
        if (prefabSlot == null)
            return null;
        
        return prefabSlot.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;

        _uiRoot = _child.GetComponent<UIGuildNewsSlot>();

        // Lookups are nested: _bt under _btn, _txtDay under _bt, _txtDate under _btn, and _txtNews
        // under _txtDate, so _txtNews is placed relative to the time label.
        _btn = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn");

        _bt = UIContainerRoot.FindChildComponent<BTButton>(_btn.transform, "_bt");

        _txtDay = UIContainerRoot.FindChildComponent<SpriteText>(_bt.transform, "_txtDay");

        _txtDate = UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtDate");

        _txtNews = UIContainerRoot.FindChildComponent<SpriteText>(_txtDate.transform, "_txtNews");
    }

    protected override void Initialize()
    {
        // Either value is enough; SetBtnState picks the mode.
        if (_logDate != null || _logInfo != null)
        {
            SetBtnState();
        }
    }
    #endregion

    public void InsertItem(DateTime logDate)
    {
        _logDate  = logDate;
        _logInfo  = null;
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    public void InsertItem(GuildUtil.NewsInfo logInfo)
    {
        // A default date keeps _logDate non-null; it is never shown, because the entry is checked
        // first.
        _logDate  = new DateTime();
        _logInfo  = logInfo;
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    private void SetBtnState()
    {
        if (_child == null)
            return;

        if (_logInfo != null)
        {
            // Entry mode shows the time label and hides the day header.
            _txtDate.gameObject.SetActive(true);
            _bt.gameObject.SetActive(false);

            StringBuilder stringBd = new StringBuilder();
            // Hour and minute are zero padded, so 9:05 shows as "09 : 05".
            stringBd.Append(_logInfo._logDate.Hour.ToString("00"));
            stringBd.Append(" : ");
            stringBd.Append(_logInfo._logDate.Minute.ToString("00"));

            _txtDate.Text = stringBd.ToString();

            stringBd.Length = 0;

            // The message starts 15 units right of the time label's drawn width, e.g. a width of
            // 60 puts it at x 75.
            _txtNews.transform.localPosition = new Vector3(_txtDate.TotalWidth + 15f, 0f, -10f);
            
            Constants.StringReplace sr = null;
            // The localized text for the action code is the format, filled with the actor name
            // and, if present, the target name.
            string format = LocalizationUtil.GetMent(_logInfo._actCode);
            if (!string.IsNullOrEmpty(_logInfo._reactName))
                sr = new Constants.StringReplace(format, _logInfo._actName, _logInfo._reactName);
            else
                sr = new Constants.StringReplace(format, _logInfo._actName);

            // The filled text then goes through FontReplace with the colour tag [#c0ab84].
            Constants.FontReplace fr = new Constants.FontReplace(sr._NewText, "[#c0ab84]");

            _txtNews.Text = fr._NewText;
        }
        else 
        {
            if (_logDate != null)
            {
                // Header mode hides the time label and shows the month and day, e.g. 7 March gives
                // "3", the localized month suffix, a space, "7" and the localized day suffix.
                _txtDate.gameObject.SetActive(false);
                _bt.gameObject.SetActive(true);

                StringBuilder stringBd = new StringBuilder();
                stringBd.Append(_logDate.Value.Month);
                stringBd.Append(LocalizationUtil.GetMent(920275802));
                stringBd.Append(" ");
                stringBd.Append(_logDate.Value.Day);
                stringBd.Append(LocalizationUtil.GetMent(920275803));
                _txtDay.Text = stringBd.ToString();

                stringBd.Length = 0;
            }
            else
            {
                // With neither value set, both labels are hidden.
                ResetBtnState();
            }
        }

        _uiLitemRoot.RefreshClipedRect();
    }

    public void ResetBtnState()
    {
        if (_child == null)
            return;

        // Hiding _txtDate also hides _txtNews, which sits under it.
        _bt.gameObject.SetActive(false);
        _txtDate.gameObject.SetActive(false);
    }
}

// UIGuildNewsSlotRoot
public class UIGuildNewsSlotRoot : UILItemRoot
{
    #region member variable
    public UIGuildNewsSlotBase _itemSlot = null;

    #endregion
    #region UILItemRoot override function
    public static string GetDefaultName()
    {
        return "UIGuildNewsSlotRoot";
    }

    public static UIGuildNewsSlotRoot Create(UIScrollList targetScroll)
    {
        // Every news row is 850 wide and 40 high.
        UIGuildNewsSlotRoot itemRoot = UILItemRoot.Create<UIGuildNewsSlotRoot>(
            GetDefaultName(),
            targetScroll,
            850f,
            40f
        );
        return itemRoot;
    }


    protected override void _Awake()
    {
        // The slot sits at z -10, in front of the row root.
        _itemSlot = new UIGuildNewsSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
