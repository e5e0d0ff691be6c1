/*
 * Shows a seven-day attendance reward board for new or returning players. Create rejects a missing
 * record, a None type or a zero count by calling the close callback at once and returning null, so
 * callers must handle null. Otherwise SetChild resolves each slot's widgets, and Setup fills the
 * texts, fills every slot from data table rows that start at a type-specific code, animates the
 * stamp for the current count and opens the board. Tapping OK or pressing back closes it, and
 * CloseProccess destroys the container before invoking the close callback.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using OBTARIX;

public class UISpecialAttend : UIContainerBase
{
    /// <summary>
    /// Widgets of one day slot, resolved once in SetChild.
    /// </summary>
    private struct SlotPackage
    {
        public BTButton _imgSlot;
        public SpriteText _txtDate;
        public SimpleSprite _imgItem;
        public SpriteText _txtAmount;
        public SpriteText _txtItemDesc;
        public PackedSprite _imgStamp;
    }

    /// <summary>
    /// The order must match countKeys in SetSlot, since the matching key's index is cast to this
    /// enum; the last two entries get an X prefix on the amount.
    /// </summary>
    private enum SlotTypeKeys
    {
        Gold,
        Gem,
        HeroCoin,
        BattleTicket,
        CashItem,
        Item,
    }

    /// <summary>
    /// Matches the seven _imgSlot0 to _imgSlot6 children searched in SetChild.
    /// </summary>
    private const int SlotCount = 7;
    /// <summary>
    /// Allocated in SetChild; SetSlot logs and returns if it is still null.
    /// </summary>
    private SlotPackage[] _slots = null;
    private UIButton _btnOK = null;
    private SpriteText _txtOK = null;
    private SpriteText _txtTitle = null;
    private SpriteText _txtNoticeType = null;
    private SpriteText _txtNoticeDay = null;
    private SpriteText _txtNoticePost = null;

    /// <summary>
    /// Read by SetText, SetSlot and PlayStampAnim for its type, dates and count.
    /// </summary>
    private SpecialAttend _specialAttend = null;
    /// <summary>
    /// May be null; every caller of it checks first.
    /// </summary>
    private Action _closeAction = null;

    // ====================================================================================================

    public static string GetDefaultName()
    {
        return "UISpecialAttend";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        // Back runs the same close path as OK, without the pointer handling.
        OnClickOK();
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();

        // Destroys the container first and invokes the callback afterwards, if one was given.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name);
        if (_closeAction != null)
        {
            _closeAction();
        }
    }

    public static UISpecialAttend Create(SpecialAttend specialAttend, Action closeAction)
    {
        // Each rejected case still invokes the callback, so a caller chaining screens continues
        // even when nothing is shown.
        if (specialAttend == null)
        {
            if (closeAction != null)
            {
                closeAction();
            }
            return null;
        }

        if (specialAttend._AttendType == SpecialAttend.AttendType.None)
        {
            if (closeAction != null)
            {
                closeAction();
            }
            return null;
        }

        if (specialAttend._Count == 0)
        {
            if (closeAction != null)
            {
                closeAction();
            }
            return null;
        }

        UISpecialAttend uiSpecialAttend = UIContainerBase.Create<UISpecialAttend>(UISpecialAttend.GetDefaultName(), 351248, false);
        uiSpecialAttend.Setup(specialAttend, closeAction);
        return uiSpecialAttend;
    }

    protected override void SetChild()
    {
        base.SetChild();

        BTButton imgBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBg");
        BTButton imgFrame = UIContainerRoot.FindChildComponent<BTButton>(imgBg.transform, "_imgFrame");

        _slots = new SlotPackage[SlotCount];
        // Slot i reads its widgets from the _imgSlot{i} child, and the date text sits one level
        // deeper under _imgDateBg.
        for (int i = 0; i < _slots.Length; ++i)
        {
            _slots[i]._imgSlot = UIContainerRoot.FindChildComponent<BTButton>(imgFrame.transform, "_imgSlot" + i);

            PackedSprite imgDateBg = UIContainerRoot.FindChildComponent<PackedSprite>(_slots[i]._imgSlot.transform, "_imgDateBg");
            _slots[i]._txtDate = UIContainerRoot.FindChildComponent<SpriteText>(imgDateBg.transform, "_txtDate");

            _slots[i]._imgItem = UIContainerRoot.FindChildComponent<SimpleSprite>(_slots[i]._imgSlot.transform, "_imgItem");
            _slots[i]._txtAmount = UIContainerRoot.FindChildComponent<SpriteText>(_slots[i]._imgSlot.transform, "_txtAmount");
            _slots[i]._txtItemDesc = UIContainerRoot.FindChildComponent<SpriteText>(_slots[i]._imgSlot.transform, "_txtItemDesc");
            _slots[i]._imgStamp = UIContainerRoot.FindChildComponent<PackedSprite>(_slots[i]._imgSlot.transform, "_imgStamp");
        }

        // OK is wired on the background, and its label is found under the button itself.
        _btnOK = UIContainerRoot.AddInputDelegate<UIButton>(imgBg.transform, "_btnOK", new EZInputDelegate(this.OnClickOK));
        _txtOK = UIContainerRoot.FindChildComponent<SpriteText>(_btnOK.transform, "_txtOK");

        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(imgBg.transform, "_txtTitle");
        _txtNoticeType = UIContainerRoot.FindChildComponent<SpriteText>(imgBg.transform, "_txtNoticeType");
        _txtNoticeDay = UIContainerRoot.FindChildComponent<SpriteText>(imgBg.transform, "_txtNoticeDay");
        _txtNoticePost = UIContainerRoot.FindChildComponent<SpriteText>(imgBg.transform, "_txtNoticePost");
    }

    public void Setup(SpecialAttend specialAttend, Action closeAction)
    {
        _specialAttend = specialAttend;
        _closeAction = closeAction;

        // Order matters: SetSlot hides the current day's stamp, and PlayStampAnim reveals it when
        // its tween starts.
        SetText();
        SetSlot();
        PlayStampAnim();

        // Open is called last, after every widget holds its final text and the stamp tween is
        // queued.
        Open();
    }

    private void SetText()
    {
        int titleCode = 0;
        int noticeTypeCode = 0;
        int noticeDayCode = 0;

        const int commonNoticePostCode = 920279001;

        // Only New and Comeback set codes; another type leaves them at 0, and each label is
        // written only when the table has its code.
        switch (_specialAttend._AttendType)
        {
            case SpecialAttend.AttendType.New:
                { // 출석부(신규)
                    titleCode = 920279101;
                    noticeTypeCode = 920279102;
                    noticeDayCode = 920279103;

                    break;
                }
            case SpecialAttend.AttendType.Comeback:
                { // 출석부(복귀)
                    titleCode = 920279201;
                    noticeTypeCode = 920279202;
                    noticeDayCode = 920279203;

                    break;
                }
        }

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(titleCode))
        {
            string title = LocalizationUtil.GetMent(titleCode);
            // The title reads as the localized name followed by the start and end dates in
            // parentheses, joined by a tilde.
            _txtTitle.Text = title + " (" + _specialAttend._StartDate + '~' + _specialAttend._EndDate + ')';
        }

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(noticeTypeCode))
        {
            _txtNoticeType.Text = LocalizationUtil.GetMent(noticeTypeCode);
        }
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(noticeDayCode))
        {
            _txtNoticeDay.Text = LocalizationUtil.GetMent(noticeDayCode);
        }
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(commonNoticePostCode))
        {
            _txtNoticePost.Text = LocalizationUtil.GetMent(commonNoticePostCode);
        }

        // The OK label is set unconditionally.
        _txtOK.Text = LocalizationUtil.GetMent(920800001);
    }

    private void SetSlot()
    {
        if (_slots == null)
        {
            Debug.LogError("slots is null. code bug");
            return;
        }

        int specialAttendStartCode = 0;
        string[] countKeys = {
            "gold",
            "gem",
            "herocoin",
            "battleticket",
            "cash_item_count",
            "item_count",
        };

        switch (_specialAttend._AttendType)
        {
            case SpecialAttend.AttendType.New:
                {
                    specialAttendStartCode = 232101001;

                    break;
                }

            case SpecialAttend.AttendType.Comeback:
                {
                    specialAttendStartCode = 233101001;

                    break;
                }

            // An unknown type logs and leaves every slot unfilled.
            default:
                {
                    Debug.LogError("unknown type ! attendType : " + _specialAttend._AttendType);
                    return;
                }
        }

        for (int i = 0; i < _slots.Length; ++i)
        {
            _slots[i]._txtDate.Text = (i + 1).ToString();
            // Stamps show on days before the current count: with _Count 3, slots 0 and 1 are
            // stamped and slot 2 is left for PlayStampAnim.
            if (i + 1 < _specialAttend._Count)
            {
                _slots[i]._imgStamp.gameObject.SetActive(true);
            }
            else
            {
                _slots[i]._imgStamp.gameObject.SetActive(false);
            }

            // Day rows are consecutive codes from the start code, one per slot; a missing row
            // leaves that slot with only its date and stamp.
            int code = specialAttendStartCode + i;
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code)) continue;

            SlotTypeKeys slotTypeKey = SlotTypeKeys.Gold;
            string countText = string.Empty;
            int count = 0;
            // The first key with a positive count decides the reward type: gold 0 and gem 50 give
            // Gem with the text 50.
            for (int j = 0; j < countKeys.Length; ++j)
            {
                count = 0;
                // A failed parse is logged and counts as 0, so the search moves on to the next
                // key.
                if (!Int32.TryParse(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, countKeys[j]).ToString(), out count))
                {
                    Debug.LogError(countKeys[j].ToString() + " Int32.TryParse failed !");
                }

                if (0 < count)
                {
                    countText = count.ToString();
                    slotTypeKey = (SlotTypeKeys)j;
                    break;
                }
            }

            if (string.IsNullOrEmpty(countText))
            {
                Debug.LogError("not has count data code : " + code);
                continue;
            }

            // Cash items and items, enum values 4 and above, show the count as X followed by the
            // number, for example X2.
            if (4 <= (int)slotTypeKey)
            {
                countText = "X" + countText;
            }
            _slots[i]._txtAmount.Text = countText;

            // Every reward type needs an item_code column here, not only items; without it the
            // image and name are skipped.
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, "item_code"))
            {
                Debug.LogError("not has item_code data : " + code);
                continue;
            }

            //이미지
            int imagePathKey = 0;
            imagePathKey = GetImagePathKey(slotTypeKey, code);
            // 0 signals a failed lookup, which leaves the image and name unset.
            if (imagePathKey == 0) continue;

            ChangeSimpleSprite(_slots[i]._imgItem, imagePathKey, 80, 80);

            //아이템 이름
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, "name_code"))
            {
                Debug.LogError("not has name data : " + code);
                continue;
            }

            int nameCode = 0;
            if (!Int32.TryParse(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "name_code").ToString(), out nameCode))
            {
                Debug.LogError("Int32.TryParse failed! code : " + code);
                continue;
            }

            // A zero name code or an empty localized name leaves the description blank.
            if (nameCode == 0) continue;

            string itemName = LocalizationUtil.GetName(nameCode);
            if (string.IsNullOrEmpty(itemName)) continue;

            _slots[i]._txtItemDesc.Text = itemName;
        }
    }

    /// <summary>
    /// Currencies map to fixed sprite keys; cash items and items follow their row's cash_item_code
    /// or item_code to another row and read its image column.
    /// </summary>
    private int GetImagePathKey(SlotTypeKeys slotTypeKey, int code)
    {
        int imagePathKey = 0;

        switch (slotTypeKey)
        {
            case SlotTypeKeys.Gold:
                {
                    imagePathKey = 150021;
                    break;
                }
            case SlotTypeKeys.Gem:
                {
                    imagePathKey = 150022;
                    break;
                }
            case SlotTypeKeys.HeroCoin:
                {
                    imagePathKey = 150026;
                    break;
                }
            case SlotTypeKeys.BattleTicket:
                {
                    imagePathKey = 150025;
                    break;
                }
            case SlotTypeKeys.CashItem:
                {
                    int itemCode = 0;
                    if (!Int32.TryParse(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "cash_item_code").ToString(), out itemCode))
                    { // error
                        // Every failed parse or lookup returns 0, which SetSlot treats as no
                        // image.
                        return 0;
                    }

                    if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(itemCode))
                    { // error
                        return 0;
                    }

                    if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(itemCode, "attendance_img"))
                    { // error
                        return 0;
                    }

                    if (!Int32.TryParse(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "attendance_img").ToString(), out imagePathKey))
                    { // error
                        return 0;
                    }

                    break;
                }
            case SlotTypeKeys.Item:
                {
                    int itemCode = 0;
                    if (!Int32.TryParse(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "item_code").ToString(), out itemCode))
                    { // error
                        return 0;
                    }

                    if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(itemCode))
                    { // error
                        return 0;
                    }

                    if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(itemCode, "item_img_key"))
                    { // error
                        return 0;
                    }

                    if (!Int32.TryParse(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_img_key").ToString(), out imagePathKey))
                    { // error
                        return 0;
                    }
                    break;
                }
        }
        return imagePathKey;
    }

    private void PlayStampAnim()
    {
        // The current day's slot is the one at _Count - 1; counts above seven are logged and not
        // animated.
        int idx = _specialAttend._Count - 1;

        if (_slots.Length <= idx)
        {
            Debug.LogError("_slots.Length <= idx ! specialAttendCount : " + _specialAttend._Count);
            return;
        }

        // Killing earlier tweens on the stamp stops a previous animation from fighting this one.
        HOTween.Kill(_slots[idx]._imgStamp.transform);

        // Scale is reset to 1 first so the From value below is exactly 2x.
        _slots[idx]._imgStamp.transform.localScale = new Vector3(1f, 1f, 1f);
        // HOTween.From plays from the given value to the current one: after a 0.3 second delay,
        // the stamp shrinks from double size over 0.2 seconds with an overshooting ease.
        Tweener tweener = HOTween.From(_slots[idx]._imgStamp.transform, 0.2f, new TweenParms()
           .Prop("localScale", new PlugVector3(_slots[idx]._imgStamp.transform.localScale * 2.0f, false))
           .Ease(EaseType.EaseOutBack)
           .Delay(0.3f)
           .OnStart(new TweenDelegate.TweenCallback(delegate()
           {
               // The stamp becomes visible only when the tween actually starts after the delay,
               // together with the grade sound.
               _slots[idx]._imgStamp.gameObject.SetActive(true);
               PlayUISound(UIConstants.UISound.effect_grade, 1f, false);
           }))
           );

        _hotweenList.Add(tweener);
    }

    private void OnClickOK(ref POINTER_INFO ptr)
    {
        // Only a completed tap closes the board, not a press or release.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOK();
        }
    }

    private void OnClickOK()
    {
        PlayClickAction(_btnOK.transform);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);

        Close();
    }
}
