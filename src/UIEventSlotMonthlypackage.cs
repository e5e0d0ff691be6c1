/*
 * Renders one row of the monthly package list: an image, a title, an event label, a ribbon
 * description and either a buy or a receive button. SetData stores the event and product codes and
 * enables the child object. SetChildObject resolves the controls and wires the taps, and
 * Initialize calls SetBtnState. SetBtnState reads the item from EventManager's package list and
 * the display data from ShopItemDataTable. Buying goes through UIEventPackagePopup and, on
 * success, requests a package list refresh. Receiving sends a reward request and, on success,
 * shows the received count and recomputes the row.
 */
using UnityEngine;
using static UIContainerRoot;
using Holoville.HOTween;

public class UIEventSlotMonthlypackage : UILItemChildContainerBaseEx
{
    #region UnityInspector
    private UIButton _btnBuy;               // 구매 버튼
    private SpriteText _txtBuy;             // 구매 버튼 텍스트

    private UIButton _btnReceive;           // 수령 버튼
    private SpriteText _txtReceive;         // 수령 버튼 텍스트
    
    private PackedSprite _imgEvent;
    private SpriteText _txtEvent;
    
    private SimpleSprite _imgItem;       // 슬롯 이미지
    private SpriteText _txtTitle;        // 타이틀

    private PackedSprite _imgDescBg;         // 설명 영역 배경
    private SpriteText _txtDesc1;        // 설명1
    private SpriteText _txtDesc2;       // 설명2

    #endregion

    public int _eventCode;
    public int _productCode;

    protected override GameObject GetChildResource()
    {
        return null;
    }
    protected override int GetChildObjectPathKey()
    {
        return 351402;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;

        // The slash paths find the buttons nested under the buy container.
        _btnBuy = FindChildComponent<UIButton>(_child.transform, "_buyContainer/_btnBuy");
        _txtBuy = FindChildComponent<SpriteText>(_btnBuy.transform, "_txtBuy");
        _btnReceive = FindChildComponent<UIButton>(_child.transform, "_buyContainer/_btnReceive");
        _txtReceive = FindChildComponent<SpriteText>(_btnReceive.transform, "_txtReceive");
        _imgEvent = FindChildComponent<PackedSprite>(_child.transform, "_imgEvent");
        _txtEvent = FindChildComponent<SpriteText>(_imgEvent.transform, "_txtEvent");
        _imgItem = FindChildComponent<SimpleSprite>(_child.transform, "_imgItem");
        _txtTitle = FindChildComponent<SpriteText>(_child.transform, "_txtTitle");
        _imgDescBg = FindChildComponent<PackedSprite>(_child.transform, "_imgDescBg");
        _txtDesc1 = FindChildComponent<SpriteText>(_child.transform, "_txtDesc1");
        _txtDesc2 = FindChildComponent<SpriteText>(_child.transform, "_txtDesc2");

        if (_btnBuy != null)
            _btnBuy.SetInputDelegate(OnClickBuy);
        if (_btnReceive != null)
            _btnReceive.SetInputDelegate(OnClickReceive);
        // The receive label is set once here; SetBtnState changes only the button's visibility and
        // enabled state, not this text.
        if (_txtReceive != null)
            _txtReceive.Text = LocalizationUtil.GetMent(920205002);
    }

    protected override void Initialize()
    {
		SetBtnState();
	}

    /// <summary>
    /// 구매 했는지 안했는 따라 버튼 상태가 달라진다.
    /// </summary>
    public void SetBtnState()
    {
        if (_child == null)
            return;

        var info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
        // A missing event, a missing key or a null entry falls back to ResetBtnState, which hides
        // the buttons and clears the row.
        if (info == null || !info._dicItemList.ContainsKey(_productCode) || info._dicItemList[_productCode] == null)
        {
            ResetBtnState();
            return;
        }

        EventItemInfo item = info._dicItemList[_productCode];

        // Only one of the two buttons is visible: buy until the item is purchased, receive after
        // that.
        _btnBuy.gameObject.SetActive(!item._purchase);
        _btnReceive.gameObject.SetActive(item._purchase);
        // After purchase, receive is enabled only while the status is READY_REWARD. Before
        // purchase, the buy label is filled with the price.
        if (item._purchase)
        {
            //한번 구매했기 때문에 상태에 따라 수령 버튼이 활성화 된다.
            if (item._status == (int)eMonthlyItem_Status.READY_REWARD)
            {
                _btnReceive.controlIsEnabled = true;
            }
            else
            {
                _btnReceive.controlIsEnabled = false;
            }
        }
        else
        {
            SetBuyText();
        }

        if (_txtTitle != null)
            _txtTitle.Text = ShopItemDataTable.GetData(_productCode).GetName;

        var image = ShopItemDataTable.GetData(_productCode).ItemImgKey;
        // A positive key loads the sprite at 353 by 257 and refreshes the clip rect when the load
        // callback reports success; zero or less clears the image.
        if (image > 0)
        {
            _uiLitemRoot.ChangeSimpleSprite(_imgItem, image, 353, 257, false, (obj) =>
            {
                if (obj)
                    _uiLitemRoot.RefreshClipedRect();
            }
                                        );
        }
        else
        {
            _uiLitemRoot.ClearSimpleSprite(_imgItem);
        }

        _imgEvent.gameObject.SetActive(true);
        // One product code gets its own event label, and every other product uses the default
        // label.
        if (_productCode == 250110002)
        {
            _txtEvent.Text = LocalizationUtil.GetMent(920205509);
        }
        else
        {
            _txtEvent.Text = LocalizationUtil.GetMent(920205508);
        }

        int ribbonType = ShopItemDataTable.GetData(_productCode).RibbonType;
        // A ribbon type of 0 or less hides the ribbon. Otherwise the animation index is the type
        // minus one, so type 1 plays animation 0.
        if (ribbonType <= 0)
        {
            _imgDescBg.gameObject.SetActive(false);
        }
        else
        {
            _imgDescBg.gameObject.SetActive(true);
            _imgDescBg.PlayAnim(ribbonType - 1);
        }

        // Both descriptions are filled even when the ribbon is hidden. The first goes through
        // GetMent and the second through GetName.
        _txtDesc1.Text = LocalizationUtil.GetMent(ShopItemDataTable.GetData(_productCode).RibbonTextCode);
        _txtDesc2.Text = LocalizationUtil.GetName(ShopItemDataTable.GetData(_productCode).BandTextCode);
    }

    public void SetBuyText()
    {
        if (_txtBuy == null)
            return;

        _txtBuy.Text = UIEventBase.GetPriceString(_productCode);
    }

    /// <summary>
    /// Clears the title and descriptions, hides the buttons and decorations, and clears the image;
    /// _txtBuy and _txtEvent keep their text and are only hidden.
    /// </summary>
    public void ResetBtnState()
    {
        if (_child == null)
            return;

        _txtDesc1.Text = string.Empty;
        _txtDesc2.Text = string.Empty;
        _txtTitle.Text = string.Empty;

        _btnBuy.gameObject.SetActive(false);
        _btnReceive.gameObject.SetActive(false);
        _imgDescBg.gameObject.SetActive(false);
        _imgEvent.gameObject.SetActive(false);
        _uiLitemRoot.ClearSimpleSprite(_imgItem);
    }

    public void SetData(int EventCode, int ProductCode)
    {
        _eventCode = EventCode;
        _productCode = ProductCode;

        _isInit = true;
        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }
    public int GetCode()
    {
        return _productCode;
    }

    protected void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            // The popup handles the purchase. On success this handler shows a message and requests
            // a package list refresh, but does not call SetBtnState itself.
            UIEventPackagePopup.Create(_eventCode, _productCode, (res) =>
            {
                if (res)
                {
                    UISystemPopUp.Show(new SystemPopupInfo(920805003), false);
                    SingletonGameObjectBase<EventManager>.Instance.SendRefreshPackageList();
                }
            });
        }
    }

    protected void OnClickReceive(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            // Taps on a disabled button stop here. The button is disabled before the request so
            // that a second tap cannot send another one.
            if (!_btnReceive.controlIsEnabled)
                return;

            _btnReceive.controlIsEnabled = false;

            SingletonGameObjectBase<EventManager>.Instance.SendEventReward(_eventCode, _productCode, (res) =>
            {
                if (res)
                {
                    // The item is read again after the reward so the count shown comes from the
                    // current data. If the item is gone, the popup and SetBtnState are skipped.
                    EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
                    if (info == null || !info._dicItemList.ContainsKey(_productCode) || info._dicItemList[_productCode] == null)
                    {
                        return;
                    }
                    EventItemInfo item = info._dicItemList[_productCode];
                    if (item == null)
                        return;

                    // The item's count is passed as the text inserted into the confirm message.
                    UISystemFadeOutPopUp.Confirm(920805002, null, item._count.ToString());

                    SetBtnState();
                }
            });
        }
    }

}
