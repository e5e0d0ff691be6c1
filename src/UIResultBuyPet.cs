/*
 * Shows the result of a pet or item purchase. Create reuses or builds the single container, and
 * Setup stores the result list and flags. CreateRandomRune then works out the page count, fills in
 * the button labels and price through SetPageBtnState, and starts the InsertSlots coroutine. That
 * coroutine hides the buttons, lays out one or two scroll rows and adds one slot every 0.2 seconds
 * with a rank-dependent sound. When it finishes it opens the red ticket popup and shows the
 * buttons and the discount badge again. Retry runs the shared static _retryAction, while OK and
 * the back key play a click and close, which destroys the container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIResultBuyPet : UIContainerBase
{
    protected PackedSprite _imgBg;
    protected BTButton _btnFrame;
    protected SpriteText _imgTitle;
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

    private int _tableCode;
    /// <summary>
    /// Mixed result list; an entry is shown only if it is a PetInfo or an ItemBase, as dispatched
    /// in InsertSlot(object).
    /// </summary>
    private List<object> _Items = new List<object>();
    private int _ticketIndex;
    private float _price;
    private UICashShopSlotBase.PriceType _priceType;
    private bool _isRetryEnable;
    /// <summary>
    /// Page range: _lastPage is Items.Count / 10, at least 1, and OK and retry are shown only once
    /// _currPage has reached it.
    /// </summary>
    private int _currPage;
    private int _lastPage;
    /// <summary>
    /// Resting position that Clear returns both scroll lists to, so the vertical split applied in
    /// InsertSlots does not add up across refills.
    /// </summary>
    private Vector3 _scrInitLocalPosition;

    private OBTARIX.Audio _normalAudio;
    private OBTARIX.Audio _legendAudio;

    /// <summary>
    /// Static, so one callback is shared by every instance; retry runs it if it is set and
    /// otherwise only shows and hides the loading indicator.
    /// </summary>
    public static System.Action _retryAction;

    /// <summary>
    /// Red tickets earned with this result; above zero, the red ticket popup opens after the
    /// reveal.
    /// </summary>
    private int _redTicketCount;

    /// <summary>
    /// Width given to one slot when sizing the single-row layout.
    /// </summary>
    private static readonly float _SlotW = 200;

    public static string GetDefaultName()
    {
        return "UIResultBuyPet";
    }

    /// <summary>
    /// Returns the open container when one exists under the default name, and otherwise creates a
    /// new one; Setup runs in both cases, so a second purchase refreshes the shown window rather
    /// than stacking another.
    /// </summary>
    public static UIResultBuyPet Create(int tableCode, List<object> items, int ticketIndex, bool isRetryEnable, int redTicketCount)
    {
        UIResultBuyPet ui;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
        {
            ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyPet;

            ui.Setup(tableCode, items, ticketIndex, isRetryEnable, redTicketCount);
            
            return ui;
        }

        ui = UIContainerBase.Create<UIResultBuyPet>(GetDefaultName(), 351376, false);

        ui.Setup(tableCode, items, ticketIndex, isRetryEnable, redTicketCount);
            
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// The back key behaves like OK and closes the window.
    /// </summary>
    public override void OnInputBack()
    {
        OnClickOK();
    }

    /// <summary>
    /// Destroying the container after the base close means the next Create builds a new one.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
        _btnFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_btnFrame");
        _imgTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnFrame.transform, "_imgTitle");
        _scrList1 = UIContainerRoot.FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList1");
        _scrList2 = UIContainerRoot.FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList2");
        // Recorded before any layout shift so that Clear can restore it.
        _scrInitLocalPosition = _scrList1.transform.localPosition;

        _btnRetry = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnRetry", OnClickRetry);
        _txtRetry = UIContainerRoot.FindChildComponent<SpriteText>(_btnRetry.transform, "_txtRetry");
        _imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRetry.transform, "_imgPrice");
        _discount_img = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "discount_img");
        _dis_txt = UIContainerRoot.FindChildComponent<SpriteText>(_discount_img.transform, "_dis_txt");

        _btnOK = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnOK", OnClickOK);
        _txtOK = UIContainerRoot.FindChildComponent<SpriteText>(_btnOK.transform, "_txtOK");
    }

    public void Setup(int tableCode, List<object> items, int ticketIndex, bool isRetryEnable, int redTicketCount)
    {
        // Runs before the new list is assigned, so it empties the previous result list and resets
        // both rows.
        Clear(true);

        this._Items = items;
        this._tableCode = tableCode;
        this._ticketIndex = ticketIndex;
        this._isRetryEnable = isRetryEnable;
        this._redTicketCount = redTicketCount;

        // Read again after Clear has put list 1 back at the stored spot.
        this._scrInitLocalPosition = _scrList1.transform.localPosition;
        
        this._currPage = 1;
        this._lastPage = 1;

        // Retry stays in the layout but takes input only when retry is allowed; the discount label
        // text follows the same flag.
        _btnRetry.controlIsEnabled = _isRetryEnable;
        if (_isRetryEnable) _dis_txt.Text = LocalizationUtil.GetMent(920241007);
        else _dis_txt.Text = string.Empty;
        _imgTitle.Text = LocalizationUtil.GetMent(920254803);
        CreateRandomRune();
        Open();
        UIContainerRoot.TransformEffect(transform);
    }

    private void CreateRandomRune()
    {
        gameObject.SetActive(false);

        UILoadingIndicator.Show();

        this._currPage = 1;
        // Ten items per page with the remainder dropped: 25 items give 2 pages, and 7 items give
        // 0, which is raised to 1 below.
        this._lastPage = _Items.Count / 10;
        if (_lastPage == 0) _lastPage = 1;
        
        // Reactivated before SetScrList, because Unity cannot start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);

        SetPageBtnState();
        SetScrList(0);

        UILoadingIndicator.Hide();
    }

    /// <summary>
    /// Starts the reveal coroutine at startIndex; the caller in this class passes 0.
    /// </summary>
    private void SetScrList(int startIndex)
    {
        StopCoroutine("InsertSlots");
        StartCoroutine(InsertSlots(startIndex));
    }

    /// <summary>
    /// Clear and the hiding of the badge and buttons run at once inside StartCoroutine; the slots
    /// then appear over later frames.
    /// </summary>
    private IEnumerator InsertSlots(int startIndex)
    {
        Clear();
        _discount_img.gameObject.SetActive(false);
        _btnOK.gameObject.SetActive(false);
        _btnRetry.gameObject.SetActive(false);

        // Fewer than six entries left fit on one row sized to the whole list, e.g. 4 entries at
        // 200 give an 800 wide area, and the loop adds every entry from index 0.
        if ((_Items.Count - startIndex) < 6)
        {
            _scrList1.viewableArea = new Vector2(_Items.Count * _SlotW, _scrList1.viewableArea.y);

            // Waits one frame after the size change before adding slots.
            yield return null;

            for (int i = 0; i < _Items.Count; i++)
            {
                // Only the first entry overall gets the true flag.
                InsertSlot(_Items[i], _scrList1, i == 0 ? true : false);
                
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            // Six or more entries use two rows: list 1 moves up and list 2 moves down by half the
            // view height plus 5, e.g. a height of 240 moves each list by 125.
            float scrPositionMovementY = (_scrList1.viewableArea.y * 0.5f) + 5f;
            _scrList1.transform.localPosition = new Vector2(_scrList1.transform.localPosition.x,
                                                            _scrList1.transform.localPosition.y + scrPositionMovementY);
            _scrList2.transform.localPosition = new Vector2(_scrList2.transform.localPosition.x,
                                                            _scrList2.transform.localPosition.y - scrPositionMovementY);

            yield return null;

            // The first loop takes five entries without a bounds check, which the six-or-more test
            // guarantees; the second takes up to five more and stops at the end of the list.
            int idx = startIndex;
            for ( ; idx < (startIndex + 5); idx++)
            {
                InsertSlot(_Items[idx], _scrList1, idx == 0 ? true : false);
                
                yield return new WaitForSeconds(0.2f);
            }

            for ( ; idx < (startIndex + 10) && idx < _Items.Count; idx++)
            {
                InsertSlot(_Items[idx], _scrList2, idx == 0 ? true : false);
                
                yield return new WaitForSeconds(0.2f);
            }
        }

        // The popup opens only after every slot has been added.
        ShowRedTicketUI();

        _btnOK.gameObject.SetActive(true);
        _btnRetry.gameObject.SetActive(true);

        // The badge hidden at the start is shown again when the table's relay_discount for this
        // product is above zero.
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
    /// Opens the red ticket popup once; nothing happens when no tickets were earned or when that
    /// popup is already open.
    /// </summary>
    private void ShowRedTicketUI()
    {
        if (_redTicketCount <= 0)
            return;

        if (true == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGetRedTicket.GetDefaultName()))
            return;
        
        UIGetRedTicket.Create(null);
    }

    private void SetPageBtnState()
    {
        // Reaching or passing the last page shows OK and retry; InsertSlots hides them again for
        // the length of the reveal.
        bool isLast = (_lastPage <= _currPage);

        _btnOK.gameObject.SetActive(isLast);
        _btnRetry.gameObject.SetActive(isLast);

        int dis_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "relay_discount");
        // Price multiplier: 0.9 when the product has a relay discount, applied below only when
        // retry is allowed, so 55 becomes 49.5 and rounds up to 50.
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

        // With no price type, retry shows a text label and the price icon is hidden.
        if (_priceType == UICashShopSlotBase.PriceType.None)
        {
            _imgPrice.gameObject.SetActive(false);
            _txtRetry.Text = LocalizationUtil.GetMent(920266303);
        }
        else if (_priceType == UICashShopSlotBase.PriceType.Cash)
        {
            int priceResult = (_isRetryEnable == true) ? Mathf.CeilToInt(_price * dc_res) : Mathf.CeilToInt(_price);

            _imgPrice.gameObject.SetActive(false);

            // Cash prices carry a two-character currency prefix; passing its length keeps
            // SetPriceText from putting a comma inside it.
            string prevText = "￥ ";
            string price = prevText + priceResult;
            SetPriceText(price, prevText.Length);
        }
        else
        {
            int priceResult = (_isRetryEnable == true) ? Mathf.CeilToInt(_price * dc_res) : Mathf.CeilToInt(_price);

            // Other price types pick the icon animation by the type's enum value minus one and
            // show the number alone.
            _imgPrice.PlayAnim((int)_priceType - 1);

            SetPriceText(priceResult.ToString());
        }
    }

    /// <summary>
    /// Inserts commas from the right, stepping pos back by 4 until it reaches stopIndex. For
    /// example, 12345 gives pos 2 and becomes 12,345, after which pos -2 ends the loop. With
    /// stopIndex 2, ￥ 12345 becomes ￥ 12,345.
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

    /// <summary>
    /// Above rank R plays the legend sound and anything else plays the normal sound, for every
    /// slot; a stored audio handle of that kind is stopped first.
    /// </summary>
    private void PlayRuneSound(PetInfo item, bool isPlayNormalSound)
    {
        if ((int)item._petRank > (int)PetConstant.PetRank.R)
        {
            if (_legendAudio != null) SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_legendAudio);
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1f, false);
        }
        else
        {
            if (_normalAudio != null) SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_normalAudio);
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1f, false);
        }
    }
    private void PlayRuneSound(ItemBase item, bool isPlayNormalSound)
    {
        // An item without rank info counts as normal.
        if ((item._ItemTableInfo.GetRank != null) && (int)item._ItemTableInfo.GetRank.RankValue > (int)PetConstant.PetRank.R)
        {
            if (_legendAudio != null) SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_legendAudio);
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1f, false);
        }
        else
        {
            if (_normalAudio != null) SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_normalAudio);
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1f, false);
        }
    }

    /// <summary>
    /// Dispatches by runtime type; an entry that is neither a PetInfo nor an ItemBase adds no slot
    /// and plays no sound.
    /// </summary>
    private void InsertSlot(object item, UIScrollList scrList, bool isPlayNormalSound)
    {
        PetInfo petItem = item as PetInfo;
        ItemBase bItem = item as ItemBase;
        if (null != petItem)
        {
            InsertSlot(petItem, scrList, isPlayNormalSound);
        }
        else if (null != bItem)
        {
            InsertSlot(bItem, scrList, isPlayNormalSound);
        }
    }

    private void InsertSlot(PetInfo item, UIScrollList scrList, bool isPlayNormalSound)
    {
        if (item == null) return;

        PlayRuneSound(item, isPlayNormalSound);

        // Each entry gets its own root added to the given list and goes into that root's empty
        // slot.
        UIResultBuyItemRoot resultItemRoot = UIResultBuyItemRoot.Create(scrList);
        UIResultBuyItemBase emptySlot = resultItemRoot.GetEmptySlot();
        emptySlot.InsertResultItemSlot(item);
    }

    private void InsertSlot(ItemBase item, UIScrollList scrList, bool isPlayNormalSound)
    {
        if (item == null) return;

        PlayRuneSound(item, isPlayNormalSound);

        UIResultBuyItemRoot resultItemRoot = UIResultBuyItemRoot.Create(scrList);
        UIResultBuyItemBase emptySlot = resultItemRoot.GetEmptySlot();
        emptySlot.InsertResultItemSlot(item);
    }

    /// <summary>
    /// Empties the scroll lists and puts both back at the stored position; passing true also
    /// empties the current result list.
    /// </summary>
    private void Clear(bool clearResultRuneList = false)
    {
        if (clearResultRuneList == true) _Items.Clear();

        if (0 < _scrList1.Count) _scrList1.ClearList(true);
        if (0 < _scrList2.Count) _scrList2.ClearList(true);

        _scrList1.transform.localPosition = _scrInitLocalPosition;
        _scrList2.transform.localPosition = _scrInitLocalPosition;
    }

    /// <summary>
    /// Reacts to taps only. The loading indicator is shown and hidden around the callback within
    /// the same call.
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
    /// Shared by the OK button handler and the back key.
    /// </summary>
    private void OnClickOK()
    {
        UIContainerRoot.PlayClickAction(_btnOK.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        Close();
    }
}
