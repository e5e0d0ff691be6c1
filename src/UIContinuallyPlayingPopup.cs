/*
 * Drives a popup where the player sets up repeated auto play of a stage: four grade checkers, an
 * automatic stamina purchase toggle, an unlimited play toggle and a play count with step buttons.
 * SetChild finds the child widgets by path and wires their input handlers. SetUp then fills the
 * labels, loads the PlayInfo from StageReplayManager into _autoInfo, shows the stage's stamina
 * cost and opens the popup. Each toggle or count button writes into _autoInfo and redraws its own
 * widget. On confirm, a system popup asks for approval, and its OK callback passes _autoInfo to
 * AutoPlayStart and calls the after-action with true.
 */
using UnityEngine;
using System;
using Holoville.HOTween.Core;

public class UIContinuallyPlayingPopup : UIContainerBase
{
    private UIText _txtPopupTitle;
    private UIText _txtAutoExtract;
    private UIText _txtAutoPurchase;
    private UIText _txtAutoPurchaseDesc;
    private UIText _txtCountPlaying;
    private UIText _txtCountPlayingCheck;
    private UIText _txtConfirm;
    private UIText _txtStamina;
    private UIButton _btnClose;
    private UIButton _btnConfirm;

    /// <summary>
    /// Four entries; index 0 to 3 lines up with the path suffixes _Green, _Blue, _Purple and _Gold,
    /// with the bit values 1, 2, 4 and 8 used for _extractType, and with the label ids in SetText.
    /// </summary>
    private ItemExtractCheckButton[] _ExtractChecker;

    private UIButton _btnAutoPurchaseCheck;
    private PackedSprite _imgAutoPurchaseCheck;
    private UIText _txtGemCount;
    private UIText _txtStaminaCount;
    private UIButton _btnCountCheck;
    private PackedSprite _imgCountCheck;
    private UIText _txtCount;
    private UIButton _btnCountPlus;
    private UIButton _btnCountPlus10;
    private UIButton _btnCountMinus;
    private UIButton _btnCountMinus10;

    /// <summary>
    /// Stored by SetUp and called only from the confirm popup's OK callback, always with true;
    /// closing this popup without confirming never calls it.
    /// </summary>
    private System.Action<bool> _afterAction;
    /// <summary>
    /// Stays null when StageReplayManager has no auto play info; each click handler then stops
    /// after its click feedback, and no setting can change.
    /// </summary>
    private StageReplayManager.PlayInfo _autoInfo;
    /// <summary>
    /// Widgets of one grade checker; _imgSel and _txtGrade stay null when its button is not found,
    /// and later loops skip such entries.
    /// </summary>
    public class ItemExtractCheckButton
    {
        public UIButton _btn;
        public PackedSprite _imgSel;
        public UIText _txtGrade;
    }
    public static string GetDefaultName()
    {
        return "UIContinuallyPlayingPopup";
    }

    /// <summary>
    /// Returns null without calling SetUp if the container could not be created, so callers must
    /// check the result.
    /// </summary>
    public static UIContinuallyPlayingPopup Create(int stageCode, System.Action<bool> afterAction = null)
    {
        var newUi =
            UIContainerBase.Create<UIContinuallyPlayingPopup>(
                GetDefaultName(),
                351380, false, null);

        if (newUi != null)
            newUi.SetUp(stageCode, afterAction);

        return newUi;
    }

    /// <summary>
    /// Turns on back input handling so that OnInputBack closes the popup.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    protected override void SetChild()
    {
        _txtPopupTitle = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_txtPopupTitle");
        _txtAutoExtract = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnAutoExtract/_txtAutoExtract");
        _txtAutoPurchase = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnAutoPurchase/_txtAutoPurchase");
        _txtAutoPurchaseDesc = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnAutoPurchase/_txtAutoPurchaseDesc");
        _txtCountPlaying = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_txtCountPlaying");
        _txtCountPlayingCheck = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_txtCountPlayingCheck");
        _txtConfirm = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnConfirm/_txtConfirm");
        _txtStamina = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnConfirm/_imgStamina/_txtStamina");
        _btnClose = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnClose");
        _btnConfirm = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnConfirm");

        // The array and its entries are created only when missing, so a second SetChild call
        // refreshes the widget references on the same objects.
        if (_ExtractChecker == null)
        {
            _ExtractChecker = new ItemExtractCheckButton[4];
        }

        string[] ExtractCheckAry = { "_Green", "_Blue", "_Purple", "_Gold" };
        for (int i = 0; i < _ExtractChecker.Length; i++)
        {
            if (_ExtractChecker[i] == null)
            {
                _ExtractChecker[i] = new ItemExtractCheckButton();
            }

            _ExtractChecker[i]._btn = UIContainerRoot.FindChildComponent<UIButton>(
                                        transform,
                                        "_btnBg/_btnAutoExtract/_btnEquipGrade"+ExtractCheckAry[i]);
            // With no button there is no transform to search under, so the select image and grade
            // label for this index stay null.
            if (_ExtractChecker[i]._btn == null)
            {
                continue;
            }
            _ExtractChecker[i]._imgSel = UIContainerRoot.FindChildComponent<PackedSprite>(
                                        _ExtractChecker[i]._btn.transform,
                                        "_imgEquipSelect" + ExtractCheckAry[i]);
            _ExtractChecker[i]._txtGrade = UIContainerRoot.FindChildComponent<UIText>(
            							_ExtractChecker[i]._btn.transform,
            							"_txtEquipGrade" + ExtractCheckAry[i]);
        }

        _btnAutoPurchaseCheck = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnAutoPurchase/_btnAutoPurchaseCheck");
        // The check image is searched under the button, so a missing button leaves it null, and
        // SetAutoPurchaseCheck then returns without storing the flag.
        if(_btnAutoPurchaseCheck != null)
            _imgAutoPurchaseCheck = UIContainerRoot.FindChildComponent<PackedSprite>(
                                        _btnAutoPurchaseCheck.transform,
                                        "_imgAutoPurchaseCheck");

        _txtGemCount = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnAutoPurchase/_imgGem/_txtGemCount");
        _txtStaminaCount = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnAutoPurchase/_imgStamina/_txtStaminaCount");
        _btnCountCheck = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_btnCountCheck");
        if(_btnCountCheck != null)
            _imgCountCheck = UIContainerRoot.FindChildComponent<PackedSprite>(
                                        _btnCountCheck.transform,
                                        "_imgCountCheck");

        _txtCount = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_btnCountBg/_txtCount");
        _btnCountPlus = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_btnCountBg/_btnCountPlus");
        _btnCountPlus10 = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_btnCountBg/_btnCountPlus10");
        _btnCountMinus = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_btnCountBg/_btnCountMinus");
        _btnCountMinus10 = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnCountPlaying/_btnCountBg/_btnCountMinus10");

        if (_btnClose != null)
            _btnClose.AddInputDelegate(OnClickClose);

        if (_btnConfirm != null)
            _btnConfirm.AddInputDelegate(OnClickConfirm);

        if (_btnAutoPurchaseCheck != null)
            _btnAutoPurchaseCheck.AddInputDelegate(OnClickPurchase);

        if (_btnCountCheck != null)
            _btnCountCheck.AddInputDelegate(OnClickInfinite);

        // Every entry is non-null here because the first loop created all four; only the button
        // can be missing.
        for (int i = 0; i < _ExtractChecker.Length; i++)
        {
            if (_ExtractChecker[i]._btn == null)
            {
                continue;
            }

            // The input delegate gets only the pointer info, so each command object holds its
            // checker index and forwards it to OnClickExtractItem.
            var cmd = new ItemExtractBtnCmd(i, this);
            _ExtractChecker[i]._btn.AddInputDelegate(cmd.execute);
        }
        
        // The two arrays pair each button with its step by index (+1, +10, -1, -10); a missing
        // button is skipped and its step is unused.
        UIButton[] CountChangeBtn = { _btnCountPlus, _btnCountPlus10, _btnCountMinus, _btnCountMinus10 };
        int[] changeValue = {1, 10, -1, -10};
        for (int i = 0; i < CountChangeBtn.Length; i++)
        {
            if (CountChangeBtn[i] == null)
            {
                continue;
            }

            var cmd = new PlayCountChangeBtnCmd(changeValue[i], this);
            CountChangeBtn[i].AddInputDelegate(cmd.execute);
        }
    }

    /// <summary>
    /// SetText walks _ExtractChecker, so SetChild must already have filled it; SetAutoInfo runs
    /// before Open so the toggles show their stored state when the popup appears.
    /// </summary>
    public void SetUp(int stageCode, System.Action<bool> afterAction = null)
    {
        _afterAction = afterAction;
        SetText();
        SetAutoInfo();
        SetStaminaText(stageCode);
        Open();
    }

    private void SetText()
    {
        if (_txtPopupTitle != null)
        {
            _txtPopupTitle.Text = LocalizationUtil.GetMent(920297001);
        }
        if (_txtAutoExtract != null)
        {
            _txtAutoExtract.Text = LocalizationUtil.GetMent(920297002);
        }
        if (_txtAutoPurchase != null)
        {
            _txtAutoPurchase.Text = LocalizationUtil.GetMent(920297003);
        }
        if (_txtAutoPurchaseDesc != null)
        {
            _txtAutoPurchaseDesc.Text = LocalizationUtil.GetMent(920297007);
        }
        if (_txtCountPlaying != null)
        {
            _txtCountPlaying.Text = LocalizationUtil.GetMent(920297004);
        }
        if (_txtCountPlayingCheck != null)
        {
            _txtCountPlayingCheck.Text = LocalizationUtil.GetMent(920297005);
        }
        if (_txtConfirm != null)
        {
            _txtConfirm.Text = LocalizationUtil.GetMent(920297006);
        }

        // Each table value is read as a float and cast to int, which truncates (12.9 becomes 12,
        // shown as "x12"); a missing entry shows "x0".
        int cash = 0;
        if (_txtGemCount != null)
        {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(800800001, "value"))
            {
                cash = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800800001, "value");
            }
            _txtGemCount.Text = "x" + cash.ToString();
        }
        // Reset so that a missing stamina entry shows x0 instead of the gem value read just above.
        cash = 0;
        if (_txtStaminaCount != null)
        {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(800800002, "value"))
            {
                cash = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800800002, "value");
            }
            _txtStaminaCount.Text = "x" + cash.ToString();
        }
        // Label ids are index-aligned with _ExtractChecker, one per grade checker.
        int[] idAry = { 920297101, 920297102, 920297103, 920297104 };
        for (int i = 0; i < _ExtractChecker.Length; i++)
        {
            if(_ExtractChecker[i] == null)
                continue;
            if (_ExtractChecker[i]._txtGrade == null)
                continue;
            _ExtractChecker[i]._txtGrade.Text = LocalizationUtil.GetMent(idAry[i]);
        }
    }

    /// <summary>
    /// Runs the base close first, then destroys this container by its name; unlike the result
    /// popup, it calls no after-action here.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

/*=================auto info==*/
    private void SetAutoInfo()
    {
        // When no info is returned, the widgets keep their prefab state and the setters below are
        // not reached.
        _autoInfo = SingletonGameObjectBase<StageReplayManager>.Instance.GetAutoPlayInfo;

        if (_autoInfo == null)
        {
            return;
        }
        // Each setter both stores its value back into _autoInfo and draws it, so rerunning them
        // with the values just read changes no data.
        SetExtractChecker(_autoInfo._extractType);
        SetAutoPurchaseCheck(_autoInfo._autoPurchaseStamina);
        // When unlimited play is on, the count setter below returns early, so the unlimited label
        // written here stays on the count text.
        SetInfinitePlay(_autoInfo._infinitePlay);
        SetAutoPlayCountChange(_autoInfo._replayCount);
    }

    private void SetStaminaText(int stageCode)
    {
        if (_txtStamina == null)
        {
            return;
        }
        int stamina = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(stageCode);
        _txtStamina.Text = Convert.ToString(stamina);
    }

    /// <summary>
    /// Bit values 1, 2, 4 and 8 are distinct powers of two, so one int can carry all four choices;
    /// each select image is shown when GameUtil.IsMarked reports its checker's value as set in
    /// extractType.
    /// </summary>
    private void SetExtractChecker(int extractType)
    {
        int[] grades = { 1, 2, 4, 8 };
        for (int i = 0; i < _ExtractChecker.Length; i++)
        {
            if(_ExtractChecker[i] == null)
                continue;
            if (_ExtractChecker[i]._imgSel == null)
                continue;

            _ExtractChecker[i]._imgSel.gameObject.SetActive(GameUtil.IsMarked(extractType, grades[i]));
        }
    }

    /// <summary>
    /// Animation 1 draws the checked state and 0 the unchecked one; if the sprite is missing, the
    /// method returns before the flag is written too.
    /// </summary>
    private void SetAutoPurchaseCheck(bool check)
    {
        if (_autoInfo == null)
        {
            return;
        }

        if (_imgAutoPurchaseCheck == null)
        {
            return;
        }
        _autoInfo._autoPurchaseStamina = check;
        _imgAutoPurchaseCheck.PlayAnim(check ? 1 : 0);
    }

    private void SetInfinitePlay(bool check)
    {
        if (_autoInfo == null)
        {
            return;
        }
        if (_imgCountCheck == null)
        {
            return;
        }
        _autoInfo._infinitePlay = check;
        _imgCountCheck.PlayAnim(check ? 1 : 0);
        // While unlimited play is on, the count text shows a localized label in place of a number;
        // turning it off brings back the stored _replayCount.
        if (check)
        {
            SetPlayCountText(LocalizationUtil.GetMent(920297008));
        }
        else
        {
            SetPlayCountText(_autoInfo._replayCount.ToString());
        }
    }

    /// <summary>
    /// Count changes are ignored while unlimited play is on; the text is read back from
    /// _replayCount after SetPlayCount, so it shows what SetPlayCount kept and not the raw
    /// argument.
    /// </summary>
    private void SetAutoPlayCountChange(int Count)
    {
        if (_autoInfo == null)
        {
            return;
        }

        if(_autoInfo._infinitePlay)
        {
            return;
        }
        _autoInfo.SetPlayCount(Count);
        SetPlayCountText(_autoInfo._replayCount.ToString());
    }

    private void SetPlayCountText(string strCount)
    {
        if (_txtCount == null)
        {
            return;
        }
        _txtCount.Text = strCount;

    }

/*=== btn event==*/
    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        // Like every handler here, it acts only on TAP events; other pointer events pass with no
        // effect.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
            Close();
        }
    }

    protected void OnClickConfirm(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            // The click sound and animation have already played, so a tap with no auto info still
            // gives feedback but opens no confirm popup.
            if (_autoInfo == null)
            {
                return;
            }

            // The confirm message depends on whether automatic stamina purchase is on.
            int msgId = _autoInfo._autoPurchaseStamina ? 920897002 : 920897001;
            // Cancel passes a null callback; only OK starts auto play with the current _autoInfo
            // and then reports true to the after-action.
            UISystemPopUp.Show(new SystemPopupInfo(msgId, () =>
            {
                SingletonGameObjectBase<StageReplayManager>.Instance.AutoPlayStart(_autoInfo);
                if (_afterAction != null)
                {
                    _afterAction(true);
                }
                return;
            }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel), false);
        }
    }

    protected void OnClickPurchase(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            if (_autoInfo != null)
            {
                // Flips the stored flag and redraws the check image in one step.
                SetAutoPurchaseCheck(!_autoInfo._autoPurchaseStamina);
            }
        }
    }

    protected void OnClickInfinite(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            if (_autoInfo != null)
            {
                SetInfinitePlay(!_autoInfo._infinitePlay);
            }
        }
    }

    protected void OnClickExtractItem(ref POINTER_INFO ptr, int gradeIdx)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            if (_autoInfo == null)
            {
                return;
            }
        
            // A toggle: with _extractType 0, tapping index 2 tests value 4, finds it unset, so val
            // is true and SetMarked stores the value with 4 marked; tapping again clears it, after
            // which all four images are redrawn.
            int[] grades = { 1, 2, 4, 8 };
            bool val = !GameUtil.IsMarked(_autoInfo._extractType, grades[gradeIdx]);
            _autoInfo._extractType = GameUtil.SetMarked(_autoInfo._extractType, grades[gradeIdx], val);
            SetExtractChecker(_autoInfo._extractType);
        }
    }

    /// <summary>
    /// Binds one checker index to the parent's handler; a null parent makes execute do nothing.
    /// </summary>
    public class ItemExtractBtnCmd
    {
        private int _gradeIdx;
        private UIContinuallyPlayingPopup _parent;
        public ItemExtractBtnCmd(int idx, UIContinuallyPlayingPopup parent)
        {
            _gradeIdx = idx;
            _parent = parent;
        }
        public void execute(ref POINTER_INFO ptr)
        {
            if (_parent != null)
            {
                _parent.OnClickExtractItem(ref ptr, _gradeIdx);
            }
        }
    }

    protected void OnClickPlayCountChanger(ref POINTER_INFO ptr, int count)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            if (_autoInfo == null)
            {
                return;
            }

            // Adds the button's step to the current count, for example 3 plus 10 asks for 13; the
            // result goes through SetPlayCount, so the stored value depends on it.
            SetAutoPlayCountChange(_autoInfo._replayCount + count);
        }
    }

    /// <summary>
    /// Binds one count step (+1, +10, -1 or -10) to the parent's count handler.
    /// </summary>
    public class PlayCountChangeBtnCmd
    {
        private int _changeCnt;
        private UIContinuallyPlayingPopup _parent;
        public PlayCountChangeBtnCmd(int changeCtn, UIContinuallyPlayingPopup parent)
        {
            _changeCnt = changeCtn;
            _parent = parent;
        }
        public void execute(ref POINTER_INFO ptr)
        {
            if (_parent != null)
            {
                _parent.OnClickPlayCountChanger(ref ptr, _changeCnt);
            }
        }
    }
}
