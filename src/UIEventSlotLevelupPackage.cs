/*
 * Renders one row of the level-up package list: a reward icon, a title and a receive button whose
 * look depends on the purchase and the item's status. SetData stores the event and product codes
 * and calls EnableChildObject. SetChildObject resolves the child controls and wires the receive
 * tap, and Initialize calls SetBtnState. State is read from EventManager's package list. A
 * successful receive request shows a popup and then recomputes the button.
 */
using UnityEngine;
using static UIContainerRoot;
using Holoville.HOTween;

public class UIEventSlotLevelupPackage : UILItemChildContainerBaseEx
{
    /// <summary>
    /// The cast value of State is passed to _imgBtnState.PlayAnim, so reordering these members
    /// changes which animation plays.
    /// </summary>
    public enum eBtnState
    { 
        Able = 0,
        Disable,
        InsufficientCondition
    }


    #region UnityInspector
    private UIButton _btnReceive;               //에벤트 받기
    private PackedSprite _imgBtnState;            //버튼 - 배경이미지
    private SpriteText _txtReceive;            //버튼 - 문구

    private PackedSprite _imgItemSlot;      //아이템 슬롯
    private SimpleSprite _imgItem;       //아이템 이미지
    private SpriteText _txtItemCount;    //아이템 갯수
    private SpriteText _txtTitle;       //이벤트 이름
    private BTButton _btBg;
    private BTButton _btReceived;       
    private BTButton _btNotPurchase;       

    private UIIconHelper _rewardItem;
	#endregion

	public int _eventCode;
    public int _productCode;

    protected override GameObject GetChildResource()
    {
        return null;
    }
    protected override int GetChildObjectPathKey()
    {
        return 351400;
    }


    protected override void SetChildObject()
    {
        // Until the child object exists there are no controls to look up.
        if (_child == null)
            return;

        _btBg = FindChildComponent<BTButton>(_child.transform, "_btnEvnetPackageLevelUpSlot");
        _btReceived = FindChildComponent<BTButton>(_btBg.transform, "_imgReceived"); 
        _btNotPurchase = FindChildComponent<BTButton>(_btBg.transform, "_imgNotPurchase"); 
        _btnReceive = FindChildComponent<UIButton>(_btBg.transform, "_uiBtnReceive");     
        _imgBtnState = FindChildComponent<PackedSprite>(_btnReceive.transform, "_imgBtnState");    
        _txtReceive = FindChildComponent<SpriteText>(_btnReceive.transform, "_txtText");       
        
        _imgItemSlot = FindChildComponent<PackedSprite>(_btBg.transform, "_bgItemSlot");
        _imgItem = FindChildComponent<SimpleSprite>(_imgItemSlot.transform, "_imgItem");  
        _txtItemCount = FindChildComponent<SpriteText>(_imgItemSlot.transform, "_txtItemCount");
        _txtTitle = FindChildComponent<SpriteText>(_btBg.transform, "_txtTitleName");

        if (_btnReceive != null)
            _btnReceive.SetInputDelegate(OnClickReceive);
    }

    protected override void Initialize()
    { 
        SetBtnState();
	}
        

    /// <summary>
    /// 구매 여부와 상태에 따라 수령 버튼 상태를 정한다.
    /// </summary>
    public void SetBtnState()
    {
        if (_child == null)
            return;

		var info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
		// A missing event, a missing key or a null entry falls back to ResetBtnState, which blanks
		// the texts and shows the not-purchased mark.
		if (info == null || !info._dicItemList.ContainsKey(_productCode) || info._dicItemList[_productCode] == null)
		{
			ResetBtnState();
			return;
		}

		bool isPurchase = info.IsPurchase;
		EventItemInfo item = info._dicItemList[_productCode];
							
		_txtTitle.Text = EventItemDataTable.GetData(_productCode).GetName;

		// These defaults cover the not-purchased case: the Disable animation, a disabled button
		// and message 920205109.
		UIEventSlotLevelupPackage.eBtnState State = eBtnState.Disable;     
		int txt = 920205109;
		bool enabled = false;

		_btReceived.gameObject.SetActive(false);
		_btNotPurchase.gameObject.SetActive(false);


		if (isPurchase)
		{
			// 구매한 경우
			if (item._status == (int)eMonthlyItem_Status.WAITING)
			{
				State = eBtnState.InsufficientCondition; // 대기중
				// When the user's VIP code is below the item's requirement, the text is written
				// directly with the VIP value substituted. txt is set to 0 so the localized-text
				// line below does not overwrite it.
				if (SingletonBase<GameInfo>.Instance._userInfo._VipCode._Value < EventItemDataTable.GetData(_productCode).NeedVipCode)
				{
					var vipValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(EventItemDataTable.GetData(_productCode).NeedVipCode, "vip_value");
					txt = 0;
					_txtReceive.Text = new Constants.StringReplace(LocalizationUtil.GetMent(920205104), vipValue.ToString())._NewText;
				}
				else
				{
					txt = 920205101;
				}
			}
			else if (item._status == (int)eMonthlyItem_Status.READY_REWARD)
			{
				State = eBtnState.Able; // 수령 가능
				txt = 920205102;
				enabled = true;
			}
			else
			{
				// Any status other than WAITING and READY_REWARD keeps the Disable animation and
				// shows the received mark.
				txt = 920205103;
				_btReceived.gameObject.SetActive(true);
			}
		}
		else
		{
			_btNotPurchase.gameObject.SetActive(true);
		}
		// Only a purchased package whose item is READY_REWARD reaches this line with the button
		// enabled.
		_btnReceive.controlIsEnabled = enabled;
		_imgBtnState.PlayAnim((int)State);
		if (txt > 0) _txtReceive.Text = LocalizationUtil.GetMent(txt);

		// The reward icon is set in every branch, using the item's first reward code.
		int rewardCode = EventItemDataTable.GetData(_productCode).GetRewardCode(1);
		SetResultItem(rewardCode);
	}

	private void SetResultItem(int RewardCode)
	{
		// The icon helper is created once per slot and reused on later calls; its game object is
		// registered with the list item root.
		if (_rewardItem == null)
		{
			_rewardItem = UIIconHelper.Create(_imgItemSlot.transform, new Vector2(0, 0), 1f);
			_uiLitemRoot.AddChildren(_rewardItem.gameObject);
		}

		_rewardItem.SetRewardData(RewardCode);

		string defaultName = _rewardItem.GetIconDefaultName();

		// An empty name, or a child with that name already under the root, skips adding the icon,
		// so repeated refreshes do not register it twice.
		if (defaultName == string.Empty)
			return;

		if (_uiLitemRoot.transform.FindChild(defaultName) != null)
			return;

		GameObject icon = _rewardItem.GetIcon();
		if (icon == null)
			return;

		// 찾아보고 있으면 추가안함.
		_uiLitemRoot.AddChildren(icon);
	}
	
    public void ResetBtnState()
    {
        if (_child == null)
            return;

		// Only the title, receive text, button and not-purchased mark are reset; _btReceived keeps
		// its current visibility.
		_txtTitle.Text = string.Empty;
		_txtReceive.Text = string.Empty;

		_btnReceive.controlIsEnabled = false;
		_btNotPurchase.gameObject.SetActive(true);

		if(_rewardItem!=null) _rewardItem.Clear();
	}

	public void SetData(int EventCode, int ProductCode)
    {
		_eventCode = EventCode;
        _productCode = ProductCode;

        _isInit = true;
        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }

    protected void OnClickReceive(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            // Taps on a disabled button stop here. The button is disabled before the request so
            // that a second tap cannot send another one. It is enabled again only when SetBtnState
            // runs.
            if (!_btnReceive.controlIsEnabled)
                return;

            _btnReceive.controlIsEnabled = false;

            SingletonGameObjectBase<EventManager>.Instance.SendEventReward(_eventCode, _productCode, (res) =>
            {
                if (res)
                {
                    UISystemPopUp.Show(new SystemPopupInfo(920805004), false);

                    SetBtnState();
                }
            });


        }
    }
}
