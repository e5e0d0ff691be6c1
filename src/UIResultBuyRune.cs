/*
 * Shows the runes from a rune purchase ten at a time. Create reuses or builds the single
 * container, Setup stores the runes and flags, and CreateRandomRune counts the pages and starts
 * the first one. Each page fills one or two scroll rows through the InsertSlots coroutine, adding
 * one slot every 0.2 seconds with a rank-dependent sound. On earlier pages SetPageBtnState shows a
 * next button with a page counter; on the last page it shows OK and a priced retry button. Closing
 * clears the shared retry callback and destroys the container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIResultBuyRune : UIContainerBase
{
    protected PackedSprite _imgBg;
    protected BTButton _btnFrame;
    protected PackedSprite _imgTitle;
    protected UIScrollList _scrList1;
    protected UIScrollList _scrList2;
    protected UIButton _btnBg;
    protected UIButton _btnRetry;
    protected SpriteText _txtRetry;
    protected UIButton _btnOK;
    protected SpriteText _txtOK;
    protected UIButton _btnNext;
    protected SpriteText _txtNext;
    protected PackedSprite _discount_img;
    protected SpriteText _dis_txt;
    protected PackedSprite _imgPrice;
    protected SpriteText _txtTitle;

    /// <summary>
    /// Public result list; Setup replaces it, and Clear(true) empties whatever list is held at that
    /// moment.
    /// </summary>
    public List<Rune> _runes = new List<Rune>();
    private int _tableCode;
    private int _ticketIndex;
    private bool _isRetryEnable;
    private float _price;
    private UICashShopSlotBase.PriceType _priceType;
    private Action<bool, List<Rune>> _afterEvent;
    private int _currPage;
    private int _lastPage;
    private Vector3 _scrInitLocalPosition;

    private OBTARIX.Audio _normalAudio;
    private OBTARIX.Audio _legendAudio;

    /// <summary>
    /// Shared static retry callback; CloseProccess sets it back to null, so whoever opens the
    /// window has to assign it again.
    /// </summary>
    public static System.Action _retryAction;

    /// <summary>
    /// Width given to one slot when sizing the single-row layout.
    /// </summary>
    private static readonly float _SlotW = 220;

    public static string GetDefaultName()
    {
        return "UIResultBuyRune";
    }

    /// <summary>
    /// Returns the open container if there is one and otherwise creates it, running Setup in both
    /// cases; the optional parameters default to no retry and no callback.
    /// </summary>
    public static UIResultBuyRune Create(int tableCode, List<Rune> runes, int ticketIndex = 0, bool isRetryEnable = false, Action<bool, List<Rune>> afterEvent = null)
    {
        UIResultBuyRune ui;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
        {
            ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyRune;

            ui.Setup(tableCode, runes, ticketIndex, isRetryEnable, afterEvent);
            
            return ui;
        }

        ui = UIContainerBase.Create<UIResultBuyRune>(GetDefaultName(), 351167, false);

        ui.Setup(tableCode, runes, ticketIndex, isRetryEnable, afterEvent);
            
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// Back goes to the next page while the next button is active, closes through OK when OK is
    /// active, and does nothing when neither is active, as during a last-page reveal.
    /// </summary>
    public override void OnInputBack()
    {
        if (_btnNext.gameObject.activeInHierarchy == true)
        {
            OnClickNext();
        }
        else if (_btnOK.gameObject.activeInHierarchy == true)
        {
            OnClickOK();
        }
    }

    protected override void CloseProccess()
    {
        // Cleared before the container is destroyed, so a later window does not run this one's
        // callback.
        _retryAction = null;

        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
        _btnFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_btnFrame");
        _imgTitle = UIContainerRoot.FindChildComponent<PackedSprite>(_btnFrame.transform, "_imgTitle");
        _scrList1 = UIContainerRoot.FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList1");
        _scrList2 = UIContainerRoot.FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList2");

        _btnRetry = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnRetry", OnClickRetry);
        _txtRetry = UIContainerRoot.FindChildComponent<SpriteText>(_btnRetry.transform, "_txtRetry");
        _imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRetry.transform, "_imgPrice");
        _discount_img = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "discount_img");
        _dis_txt = UIContainerRoot.FindChildComponent<SpriteText>(_discount_img.transform, "_dis_txt");

        _btnOK = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnOK", OnClickOK);
        _txtOK = UIContainerRoot.FindChildComponent<SpriteText>(_btnOK.transform, "_txtOK");

        _btnNext = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnNext", OnClickNext);
        _txtNext = UIContainerRoot.FindChildComponent<SpriteText>(_btnNext.transform, "_txtNext");

        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtTitle");
        // The title text is set once here, not on each Setup.
        _txtTitle.Text = LocalizationUtil.GetMent(920105022);
    }

    public void Setup(int tableCode, List<Rune> runes, int ticketIndex, bool isRetryEnable, Action<bool, List<Rune>> afterEvent)
    {
        // Runs before the new list and position are stored, so it empties the old runes and moves
        // the lists to the previous resting position.
        Clear(true);

        this._runes = runes;
        this._tableCode = tableCode;
        this._ticketIndex = ticketIndex;
        this._isRetryEnable = isRetryEnable;
        this._afterEvent = afterEvent;

        // Fixed resting position that the Clear in InsertSlots applies before each page's layout
        // shift, so the shift never accumulates.
        this._scrInitLocalPosition = new Vector3(0, -20, 0);
        
        this._currPage = 1;
        this._lastPage = 1;

        _btnRetry.controlIsEnabled = _isRetryEnable;
        if (_isRetryEnable) _dis_txt.Text = LocalizationUtil.GetMent(920241007);
        else _dis_txt.Text = string.Empty;
        CreateRandomRune();
        Open();
        UIContainerRoot.TransformEffect(transform);
    }

    private void CreateRandomRune()
    {
        gameObject.SetActive(false);

        UILoadingIndicator.Show();

        this._currPage = 1;
        // Ten runes per page, rounded up. 25 runes give 3 pages, the last holding runes 21 to
        // 25.
        this._lastPage = (_runes.Count + 9) / 10;
        if (_lastPage == 0) _lastPage = 1;
        
        // Reactivated before SetScrList, since Unity starts no coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);

        SetPageBtnState();
        SetScrList(0);

        UILoadingIndicator.Hide();
    }

    /// <summary>
    /// Starting the coroutine by name lets StopCoroutine by name end a reveal that is still
    /// running, so a page change does not mix slots from two pages.
    /// </summary>
    private void SetScrList(int startIndex)
    {
        StopCoroutine("InsertSlots");
        StartCoroutine("InsertSlots", startIndex);
    }

    /// <summary>
    /// Clear and the hiding of OK, retry and the badge run at once inside StartCoroutine, and the
    /// slots follow one every 0.2 seconds. The next button is left as SetPageBtnState set it.
    /// </summary>
    private IEnumerator InsertSlots(int startIndex)
    {
        Clear();
        _discount_img.gameObject.SetActive(false);
        _btnOK.gameObject.SetActive(false);
        _btnRetry.gameObject.SetActive(false);

        // Fewer than six runes left from startIndex go on one row of list 1; e.g. page 3 of 25
        // runes starts at 20 and shows the last five.
        if ((_runes.Count - startIndex) < 6)
        {
            // Width covers the runes from startIndex on, e.g. four runes at 220 give 880.
            _scrList1.viewableArea = new Vector2((_runes.Count - startIndex) * _SlotW, _scrList1.viewableArea.y);

            // One frame passes after resizing before slots are added.
            yield return null;

            for (int i = startIndex; i < _runes.Count; i++)
            {
                // Only the rune at index 0 carries the flag, so on later pages low-rank runes are
                // silent.
                InsertSlot(_runes[i], _scrList1, i == 0 ? true : false);
                
                yield return new WaitForSeconds(0.2f);
            }

            // Lays the row out again once every slot is in.
            _scrList1.RepositionItems();
        }
        else
        {
            // With six or more runes left, list 1 moves up and list 2 moves down by half the view
            // height plus 5, e.g. 125 each for a height of 240.
            float scrPositionMovementY = (_scrList1.viewableArea.y * 0.5f) + 5f;
            _scrList1.transform.localPosition = new Vector2(_scrList1.transform.localPosition.x,
                                                            _scrList1.transform.localPosition.y + scrPositionMovementY);
            _scrList2.transform.localPosition = new Vector2(_scrList2.transform.localPosition.x,
                                                            _scrList2.transform.localPosition.y - scrPositionMovementY);

            yield return null;

            // The five runes for list 1 need no bounds check because at least six remain; list 2
            // takes up to five more, so page 2 of 25 runes puts 10 to 14 in list 1 and 15 to 19 in
            // list 2.
            int idx = startIndex;
            for ( ; idx < (startIndex + 5); idx++)
            {
                InsertSlot(_runes[idx], _scrList1, idx == 0 ? true : false);
                
                yield return new WaitForSeconds(0.2f);
            }

            for ( ; idx < (startIndex + 10) && idx < _runes.Count; idx++)
            {
                InsertSlot(_runes[idx], _scrList2, idx == 0 ? true : false);
                
                yield return new WaitForSeconds(0.2f);
            }
        }

        _btnOK.gameObject.SetActive(true);
        _btnRetry.gameObject.SetActive(true);

        // The badge is shown again when relay_discount for this product is above zero.
        int dis_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "relay_discount");
        if (dis_count > 0)
        {
            _discount_img.gameObject.SetActive(true);
        }
        else
        {
            _discount_img.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves to a page between 1 and _lastPage other than the current one and ignores any other
    /// value; page 2 starts at rune 10.
    /// </summary>
    private void SetPage(int page)
    {
        if (0 < page && page <= _lastPage && page != _currPage)
        {
            this._currPage = page;

            SetPageBtnState();
            SetScrList((_currPage - 1) * 10);
        }
    }

    private void SetPageBtnState()
    {
        // The last page shows OK and the priced retry, while earlier pages show only next with a
        // counter.
        bool isLast = (_lastPage <= _currPage);

        _btnNext.gameObject.SetActive(!isLast);
        _btnOK.gameObject.SetActive(isLast);
        _btnRetry.gameObject.SetActive(isLast);

        if (isLast == true)
        {
            _txtOK.Text = LocalizationUtil.GetMent(920266301);

            int dis_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "relay_discount");
            // Price multiplier: 0.9 with a relay discount, applied only when retry is allowed, so
            // 55 becomes 49.5 and rounds up to 50.
            float dc_res = 1;
            if (dis_count > 0)
            {
                dc_res = 0.9f;
                _discount_img.gameObject.SetActive(true);
            }
            else
            {
                _discount_img.gameObject.SetActive(false);
            }

            _txtOK.Text = LocalizationUtil.GetMent(920266301);

            // Fills _priceType and _price for this product through the ref parameters.
            UICashShopSlotBase.GetPriceInfo(_tableCode, ref _priceType, ref _price);

            if (_priceType == UICashShopSlotBase.PriceType.None)
            {
                _imgPrice.gameObject.SetActive(false);
                _txtRetry.Text = LocalizationUtil.GetMent(920266303);
            }
            else if (_priceType == UICashShopSlotBase.PriceType.Cash)
            {
                int priceResult = (_isRetryEnable == true) ? Mathf.CeilToInt(_price * dc_res) : Mathf.CeilToInt(_price);

                _imgPrice.gameObject.SetActive(false);

                // The two-character currency prefix's length is passed so that no comma lands
                // inside it.
                string prevText = "￥ ";
                string price = prevText + priceResult;
                SetPriceText(price, prevText.Length);
            }
            else
            {
                int priceResult = (_isRetryEnable == true) ? Mathf.CeilToInt(_price * dc_res) : Mathf.CeilToInt(_price);

                // The icon animation index is the price type's enum value minus one.
                _imgPrice.PlayAnim((int)_priceType - 1);

                SetPriceText(priceResult.ToString());
            }
        }
        else
        {
            // Earlier pages hide the badge and label next with the localized text, a space and the
            // current and last page, e.g. 1 / 3 on the first of three pages.
            _discount_img.gameObject.SetActive(false);
            StringBuilder sb = new StringBuilder();
            sb.Append(LocalizationUtil.GetMent(920266302));
            sb.Append(" ");
            sb.Append(_currPage);
            sb.Append(" / ");
            sb.Append(_lastPage);
            _txtNext.Text = sb.ToString();
        }
    }

    /// <summary>
    /// Inserts commas from the right, stepping pos back by 4 until it reaches stopIndex; for
    /// example, 12345 becomes 12,345, and ￥ 12345 with stopIndex 2 becomes ￥ 12,345.
    /// </summary>
    protected void SetPriceText(string price, int stopIndex = 0)
    {
        int pos = price.Length - 3;
        for ( ; (stopIndex < pos) ; pos -= 4)
        {
            price = price.Insert(pos, ",");
        }

        _txtRetry.Text = price;
    }

    private void PlayRuneSound(Rune rune, bool isPlayNormalSound)
    {
        RuneConstant.RuneRank rank = rune.GetTableInfo().GetRankType();
        // S and higher always play the legend sound. Lower ranks play the normal sound only
        // when flagged, which keeps a long reveal quieter.
        if ((int)rank >= (int)RuneConstant.RuneRank.S)
        {
            // A stored audio handle of the matching kind is stopped before the sound plays.
            if (_legendAudio != null) SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_legendAudio);
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1f, false);
        }
        else if (isPlayNormalSound == true)
        {
            if (_normalAudio != null) SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_normalAudio);
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1f, false);
        }
    }

    /// <summary>
    /// Each rune gets its own root on the given list and goes into that root's empty slot; a null
    /// rune adds nothing.
    /// </summary>
    private void InsertSlot(Rune rune, UIScrollList scrList, bool isPlayNormalSound)
    {
        if (rune == null) return;

        PlayRuneSound(rune, isPlayNormalSound);

        UIResultBuyRuneRoot resultRuneRoot = UIResultBuyRuneRoot.Create(scrList);
        UIResultBuyRuneBase emptySlot = resultRuneRoot.GetEmptySlot();
        emptySlot.InsertResultRuneSlot(rune);
    }

    /// <summary>
    /// Empties both scroll lists and returns both to the stored position; passing true also empties
    /// the current rune list.
    /// </summary>
    private void Clear(bool clearResultRuneList = false)
    {
        if (clearResultRuneList == true) _runes.Clear();

        if (0 < _scrList1.Count) _scrList1.ClearList(true);
        if (0 < _scrList2.Count) _scrList2.ClearList(true);

        _scrList1.transform.localPosition = _scrInitLocalPosition;
        _scrList2.transform.localPosition = _scrInitLocalPosition;
    }

    /// <summary>
    /// Reacts to taps only. The loading indicator is shown and hidden in the same call around the
    /// shared callback, which may be null.
    /// </summary>
    protected void OnClickRetry(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            UILoadingIndicator.Show();

            if (_retryAction != null) _retryAction();
            
            UILoadingIndicator.Hide();
        }
    }

    protected void OnClickOK(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            OnClickOK();
        }
    }

    /// <summary>
    /// On a page before the last, OK advances a page as next does; on the last page it closes the
    /// window, which clears the callback and destroys the container.
    /// </summary>
    private void OnClickOK()
    {
        UIContainerRoot.PlayClickAction(_btnOK.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        if (_currPage < _lastPage)
        {
            SetPage(_currPage + 1);
        }
        else
        {
            Close();
        }
    }

    protected void OnClickNext(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            OnClickNext();
        }
    }

    /// <summary>
    /// Shared by the next button and the back key; SetPage ignores a page past the last.
    /// </summary>
    private void OnClickNext()
    {
        UIContainerRoot.PlayClickAction(_btnNext.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        SetPage(_currPage + 1);
    }
}
