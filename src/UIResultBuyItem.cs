/*
 * Shows the items from a purchase and offers retry and OK buttons. Create reuses an open container
 * or makes one, then Setup stores the items, table code, retry flag and red-ticket count and calls
 * CreateRandomRune. That computes the page count and the price and button state, then starts the
 * InsertSlots coroutine. The coroutine reveals slots one every 0.2 seconds in one or two scroll
 * rows, then shows the buttons, may open the red-ticket popup and sets the discount badge. Retry
 * invokes the static _retryAction, which any caller may assign; OK and back close and destroy the
 * container.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UIResultBuyItem : UIContainerBase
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

    int _tableCode;
    int _ticketIndex;

    List<ItemBase> _Items = new List<ItemBase>();

    float _price;
    UICashShopSlotBase.PriceType _priceType;

    bool _isRetryEnable;

    System.Action<bool, List<Rune>> _afterEvent;

    int _currPage;
    int _lastPage;


    public static System.Action _retryAction;
    /// <summary>
    /// Slot width used to size the single-row view, e.g. 4 items give a width of 800.
    /// </summary>
    static readonly float _SlotW = 200;

    UnityEngine.Vector3 _scrInitLocalPosition;

    OBTARIX.Audio _normalAudio;
    OBTARIX.Audio _legendAudio;

    int _redTicketCount = 0;

    #region ASSET_NAME

    public static string GetDefaultName()
    {
        return "UIResultBuyItem";
    }
    #endregion

    #region CREATE
    /// <summary>
    /// When the container already exists it is set up again with the new results instead of being
    /// created twice.
    /// </summary>
    public static UIResultBuyItem Create( int tableCode, List<ItemBase> items, int ticketIndex, bool isRetryEnable ,int redTicketCount , System.Action<bool, List<Rune>> afterEvent = null)
    {
        UIResultBuyItem instance;
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            instance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyItem;

            instance.Setup( tableCode, items, ticketIndex, isRetryEnable, redTicketCount, afterEvent );
            return instance;
        }

        instance = UIContainerBase.Create<UIResultBuyItem>(GetDefaultName(), 351376);

        instance.Setup( tableCode , items, ticketIndex, isRetryEnable ,redTicketCount, afterEvent);
        
        return instance;
    }
    #endregion CREATE

    #region INPUT
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickOK();
    }
    #endregion INPUT

    #region CLOSE
    /// <summary>
    /// After the base close steps, the container is destroyed by name, so the next Create builds a
    /// new one.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
    #endregion CLOSE

    #region SET_CHILD
    /// <summary>
    /// Each lookup searches under the previous result's transform; for example, the title and both
    /// scroll lists must sit under the frame, which sits under the background.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");

        _btnFrame = FindChildComponent<BTButton>(_imgBg.transform, "_btnFrame");
        _imgTitle = FindChildComponent<SpriteText>(_btnFrame.transform, "_imgTitle");
        _scrList1 = FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList1");
        _scrList2 = FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList2");


        _btnRetry = AddInputDelegate<UIButton>(_imgBg.transform, "_btnRetry", OnClickRetry);
        _txtRetry = FindChildComponent<SpriteText>(_btnRetry.transform, "_txtRetry");
        _imgPrice = FindChildComponent<PackedSprite>(_btnRetry.transform, "_imgPrice");

        _discount_img = FindChildComponent<PackedSprite>(_imgBg.transform, "discount_img");
        _dis_txt = FindChildComponent<SpriteText>( _discount_img.transform, "_dis_txt");

        _btnOK = AddInputDelegate<UIButton>(_imgBg.transform, "_btnOK", OnClickOK);
        _txtOK = FindChildComponent <SpriteText>(_btnOK.transform, "_txtOK");
    }
    #endregion SET_CHILD

    public void Setup( int tableCode , List<ItemBase> items, int ticketIndex, bool isRetryEnable, int redTicketCount ,System.Action<bool, List<Rune>> afterEvent)
    {
        Clear(true);
        _Items = items;
        _tableCode = tableCode;
        _ticketIndex = ticketIndex;
        _isRetryEnable = isRetryEnable;
        _redTicketCount = redTicketCount;
        _afterEvent = afterEvent;

        // The first row's position becomes the baseline that Clear restores both rows to after
        // InsertSlots has shifted them apart.
        _scrInitLocalPosition = _scrList1.transform.localPosition;

        _currPage = 1;
        _lastPage = 1;

        // The retry flag also decides the discount text here and whether SetPriceText gets the
        // discounted price.
        _btnRetry.controlIsEnabled = _isRetryEnable;

        if ( _isRetryEnable == true )
        {
            _dis_txt.Text = LocalizationUtil.GetMent( 920241007 );
        }
        else
        {
            _dis_txt.Text = string.Empty;
        }

        _imgTitle.Text = LocalizationUtil.GetMent( 920254802 );

        CreateRandomRune();
        Open();

        TransformEffect(transform);
    }

    private void CreateRandomRune()
    {
        gameObject.SetActive(false);
        UILoadingIndicator.Show(0f);

        #region PAGE ---View Next Page
        _currPage = 1;
        // Ten items per page, rounded down and at least 1, e.g. 7 items give 1 page and 25 items
        // give 2.
        _lastPage = _Items.Count / 10;

        if (_lastPage == 0)
        {
            _lastPage = 1;
        }
        #endregion PAGE

        gameObject.SetActive(true);

        SetPageBtnState();
        SetScrList(0);
        UILoadingIndicator.Hide();
    }

    void SetScrList(int startIndex)
    {
        StopCoroutine("InsertSlots");
        StartCoroutine(InsertSlots(startIndex));
    }

    /// <summary>
    /// Opens the red-ticket popup only when tickets were granted and no such popup is open; its
    /// callback checks the items with the equip-change manager.
    /// </summary>
    private void ShowRedTicketUI()
    {
        if (_redTicketCount <= 0)
        {
            return;
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGetRedTicket.GetDefaultName()) == true)
        {
            return;
        }
    
        UIGetRedTicket.Create(() => SingletonBase<EquipChangeManager>.Instance.CanShow(_Items, false));
    }

    private IEnumerator InsertSlots(int startIndex)
    {
        // Clear(false) keeps the item list but empties both rows; the buttons and badge stay
        // hidden until every slot has been revealed.
        Clear(false);

        _discount_img.gameObject.SetActive(false);
        _btnOK.gameObject.SetActive(false);
        _btnRetry.gameObject.SetActive(false);

        #region INSERT SLOT

        // With fewer than 6 items left, one row is sized to fit them; otherwise the two rows split
        // apart, the first takes five items and the second takes up to five more, e.g. 8 items
        // give rows of 5 and 3.
        if (_Items.Count - startIndex < 6)
        {
            _scrList1.viewableArea = new Vector2(_Items.Count * _SlotW, _scrList1.viewableArea.y);
            yield return null;

            for (int i = 0; i < _Items.Count; i++)
            {
                InsertSlot(_Items[i], _scrList1, i == 0);
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            // Moves the rows half the view height plus 5 in opposite directions, e.g. a height of
            // 200 moves each row by 105.
            float scrPositionMovementY = (_scrList1.viewableArea.y/2) + 5;
            _scrList1.transform.localPosition = new Vector2(_scrList1.transform.localPosition.x, _scrList1.transform.localPosition.y + scrPositionMovementY);
            _scrList2.transform.localPosition = new Vector2(_scrList2.transform.localPosition.x, _scrList2.transform.localPosition.y - scrPositionMovementY);

            yield return null;

            for (int idx = startIndex; idx < startIndex + 5; idx++)
            {
                InsertSlot(_Items[idx], _scrList1, idx == 0);
                yield return new WaitForSeconds(0.2f);
            }

            for (int idx = startIndex + 5; idx < startIndex + 10 && idx < _Items.Count; idx++)
            {
                InsertSlot(_Items[idx], _scrList2, idx == 0);
                yield return new WaitForSeconds(0.2f);
            }
        }

        ShowRedTicketUI();

        _btnOK.gameObject.SetActive(true);
        _btnRetry.gameObject.SetActive(true);

        #endregion

        // The discount badge is shown only when the table's relay_discount value is above zero.
        int dis_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _tableCode, "relay_discount" );

        if ( dis_count > 0 )
        {
            _discount_img.gameObject.SetActive( true );
        }
        else
        {
            _discount_img.gameObject.SetActive( false );
        }
    }

    void SetPageBtnState()
    {
        // OK and Retry are visible only once the current page reaches the last page.
        bool _lastPageCheck = ( _lastPage <= _currPage ) ;

        _btnOK.gameObject.SetActive( _lastPageCheck );
        _btnRetry.gameObject.SetActive( _lastPageCheck );

        _txtOK.Text = LocalizationUtil.GetMent( 920266301 );

        int dis_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _tableCode, "relay_discount" );

        float discount_rate = 1f;

        if ( dis_count > 0  )
        {
            discount_rate = 0.9f;
            _discount_img.gameObject.SetActive( true );
        }
        else
        {
            _discount_img.gameObject.SetActive( false );
        }

        // Fills _priceType and _price for this table code. None hides the price icon and shows a
        // fixed text, Cash shows a currency prefix, and any other type picks an icon frame.
        UICashShopSlotBase.GetPriceInfo( _tableCode, ref _priceType, ref _price );

        if ( _priceType == UICashShopSlotBase.PriceType.None )
        {
            _imgPrice.gameObject.SetActive( false );
            _txtRetry.Text = LocalizationUtil.GetMent( 920266303 );
        }
        else if ( _priceType == UICashShopSlotBase.PriceType.Cash )
        {
            // The 10% discount applies only when retry is enabled, rounded up, e.g. 999 gives 900.
            int price = _isRetryEnable == true ? Mathf.CeilToInt( _price * discount_rate ) : Mathf.CeilToInt( _price );

            _imgPrice.gameObject.SetActive( false );
            string text = "￥ " + price;
            SetPriceText( text, "￥ ".Length );
        }
        else
        {
            int price = _isRetryEnable == true ? Mathf.CeilToInt( _price * discount_rate  ) : Mathf.CeilToInt( _price );
            // The price type's value minus one selects the icon animation.
            int idx = ( int)_priceType - 1;

            _imgPrice.PlayAnim( idx );
            SetPriceText( price.ToString() );
        }
    }

    protected void SetPriceText( string price, int stopIndex = 0 )
    {
        // stopIndex keeps commas out of a prefix, e.g. "￥ 12345" with stopIndex 2 becomes "￥
        // 12,345".
        int idx = price.Length - 3;

        while ( stopIndex < idx )
        {
            price = price.Insert( idx, "," );
            idx -= 4;    //가격은 4자리 간격(쉼표 하나당)
        }

        _txtRetry.Text = price;
    }

    private void PlayRuneSound( ItemBase item, bool isPlayNormalSound )
    {
        // Items ranked above 3 play the legend effect, and all others play the normal effect.
        if ( item._ItemTableInfo.GetRank != null && ( int)item._ItemTableInfo.GetRank.RankValue > 3 )
        {
            if (_legendAudio != null)
            {
                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_legendAudio);
            }

            PlayUISound(UIConstants.UISound.effect_legend);
        }
        else
        {
            if (_normalAudio != null)
            {
                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_normalAudio);
            }

            PlayUISound(UIConstants.UISound.effect_normal);
        }
    }

    private void InsertSlot(ItemBase item, UIScrollList scrList, bool isPlayNormalSound)
    {
        if (item == null)
        {
            return;
        }

        PlayRuneSound(item, isPlayNormalSound);

        // Each item gets its own root created inside the target list, and its empty slot is filled
        // with the item.
        UIResultBuyItemRoot slotRootItem = UIResultBuyItemRoot.Create(scrList);

        UIResultBuyItemBase slotItem = slotRootItem.GetEmptySlot();

        slotItem.InsertResultItemSlot(item);
    }

    /// <summary>
    /// Passing true also empties the stored item list; both rows are always emptied and moved back
    /// to the saved baseline.
    /// </summary>
    void Clear(bool clearResultRuneList)
    {
        if (clearResultRuneList == true)
        {
            _Items.Clear();
        }

        if (_scrList1.Count > 0)
        {
            _scrList1.ClearList(true);
        }

        if (_scrList2.Count > 0)
        {
            _scrList2.ClearList(true);
        }

        _scrList1.transform.localPosition = _scrInitLocalPosition;
        _scrList2.transform.localPosition = _scrInitLocalPosition;
    }
    #region CLICK_EVENT

    /// <summary>
    /// Retry shows the loading indicator around _retryAction; if no action is assigned, the tap
    /// only plays the click effect and sound.
    /// </summary>
    protected void OnClickRetry( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
            UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
            UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

            UILoadingIndicator.Show(0f);

            if ( _retryAction != null )
            {
                _retryAction();
            }

            UILoadingIndicator.Hide();
        }
    }

    protected void OnClickOK( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

            OnClickOK();
        }
    }

    /// <summary>
    /// Shared by the OK tap and the back key.
    /// </summary>
    void OnClickOK()
    {
        UIContainerRoot.PlayClickAction( _btnOK.transform );
        UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

        Close();
    }
    #endregion
}
