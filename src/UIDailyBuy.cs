/*
 * Shows a purchase popup for one fixed daily package. Create calls Setup, which resolves the
 * product ID from TableCode, reads the item name and price, fills the texts, hides the check mark
 * and opens. Tapping buy sends a purchase request, and its result goes to
 * PurchaseCompletedCallback, which closes the popup. Closing by any path runs the caller's close
 * action and then destroys the container. The check box passes its toggled state to the in-game
 * purchase manager.
 */
using UnityEngine;

public class UIDailyBuy : UIContainerBase
{
	/// <summary>
	/// The same code is used to look up the product ID and to request the purchase.
	/// </summary>
	private const int TableCode = 140910002;
	
	private BTButton _imgBg = null;
	private SpriteText _txtTitle = null;
	private PackedSprite _imgContents = null;
	private UIButton _btnTerms = null;
	private UIButton _btnBuy = null;
	private SpriteText _txtPrev = null;
	private PackedSprite _imgPrevRedLine = null;
	private PackedSprite _imgArrow = null;
	private SpriteText _txtCurr = null;
	private PackedSprite _imgCheckBg = null;
	private SpriteText _txtCheck = null;
	private UIButton _btnCheck = null;
	private PackedSprite _imgCheck = null;
	private UIButton _btnClose = null;
	
	private string _pid = null;
	
	private float _price = 0f;
	private string _itemName = null;
	
	/// <summary>
	/// Invoked in CloseProccess before the container is destroyed, whichever path closed the popup.
	/// </summary>
	System.Action _closeAction = null;
	
	public static string GetDefaultName()
	{
		return "UIDailyBuy";
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	/// <summary>
	/// Back input closes the popup the same way as the close button, with the same click feedback.
	/// </summary>
	public override void OnInputBack()
	{
		OnClickClose();
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		if(_closeAction != null)
			_closeAction();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	public static UIDailyBuy Create(System.Action closeAction)
	{
		UIDailyBuy ctn = UIContainerBase.Create<UIDailyBuy>(GetDefaultName(), 351250, false);
		ctn.Setup(closeAction);
		
		return ctn;
	}
	
	protected override void SetChild()
	{
		base.SetChild();
		
		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBg");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtTitle");
		_imgContents = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgContents");
		_btnTerms = UIContainerRoot.AddInputDelegate<UIButton>(_imgContents.transform, "_btnTerms", new EZInputDelegate(OnClickTerms));
		_btnBuy = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnBuy", new EZInputDelegate(OnClickBuy));;
		_txtPrev = UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtPrev");
		_imgPrevRedLine = UIContainerRoot.FindChildComponent<PackedSprite>(_txtPrev.transform, "_imgPrevRedLine");
		_imgArrow = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBuy.transform, "_imgArrow");
		_txtCurr = UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtCurr");
		_imgCheckBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgCheckBg");
		_txtCheck = UIContainerRoot.FindChildComponent<SpriteText>(_imgCheckBg.transform, "_txtCheck");
		_btnCheck = UIContainerRoot.AddInputDelegate<UIButton>(_imgCheckBg.transform, "_btnCheck", new EZInputDelegate(OnClickCheck));
		_imgCheck = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCheckBg.transform, "_imgCheck");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnClose", new EZInputDelegate(OnClickClose));
	}
	
	/// <summary>
	/// The order matters: SetInfo needs _pid from SetPID, and SetText needs the name and price from
	/// SetInfo.
	/// </summary>
	public void Setup(System.Action closeAction)
	{
		_closeAction = closeAction;
		SetPID();
		SetInfo();
		SetText();
		SetDefaultActive();
		Open();
	}
	
	protected override void OpenProccess()
	{
		// There is no base call here, so only the purchase manager query runs on open.
		SingletonGameObjectBase<PurchaseManager>.Instance.QueryPurchaseFinished();
	}

	private void SetPID()
	{
		_pid = SingletonGameObjectBase<PurchaseManager>.Instance.GetPID(TableCode);
	}
	
	private void SetInfo()
	{
		int code = SingletonGameObjectBase<PurchaseManager>.Instance.GetTableCode(_pid);
		_itemName = LocalizationUtil.FindName(code);
		
		// GetPrice's result is converted to float, so the price shown is this float written out as
		// text.
		_price = System.Convert.ToSingle(SingletonGameObjectBase<PurchaseManager>.Instance.GetPrice(_pid));
	}
	
	private void SetText()
	{
		_txtTitle.Text = _itemName;
		
		_txtCheck.Text = LocalizationUtil.GetMent(920284001);
		
		string priceText = LocalizationUtil.GetMent(920284002);
		// Both price texts share the two-character backslash-space prefix, and its length is
		// passed so that no comma lands inside it.
		string tryPriceText = "\\ " + priceText;
		_txtPrev.Text = GetPriceText(tryPriceText, "\\ ".Length);
		
		tryPriceText = "\\ " + _price;
		_txtCurr.Text = GetPriceText(tryPriceText, "\\ ".Length);
	}
	
	private void SetDefaultActive()
	{
		_imgCheck.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Inserts a comma every three characters from the right and stops once it reaches stopIndex.
	/// Example: "\ 12345" with stopIndex 2 gives c = 4, becomes "\ 12,345", then c = 0 ends the
	/// loop.
	/// </summary>
	private string GetPriceText(string price, int stopIndex = 0)
	{
		int c = price.Length - 3;
		while(stopIndex < c)
		{
			price = price.Insert(c, ",");
			c -= 4;
		}
		
		return price;
	}

	protected void OnClickTerms(ref POINTER_INFO ptr)
	{
		if(POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
		{
		}
	}
	
	protected void OnClickBuy(ref POINTER_INFO ptr)
	{
		if(POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
		{
			UIContainerRoot.PlayClickAction(_btnBuy.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// The request's bool maps only to SUCCESS or CONSUME_FAILED, so this path never
			// produces LAUNCH_FAILED.
			ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem(TableCode, delegate(bool isSuccess)
				{
					PurchaseCompletedCallback(isSuccess ? PurchaseManager.RESULT.SUCCESS : PurchaseManager.RESULT.CONSUME_FAILED);
				});
		}
	}

	protected void OnClickCheck(ref POINTER_INFO ptr)
	{
		if(POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
		{
			UIContainerRoot.PlayClickAction(_imgCheckBg.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// isCheck is the state before the toggle, so SetBuyableDailyPackage receives the
			// opposite of the newly shown check state.
			bool isCheck = _imgCheck.gameObject.activeInHierarchy;
			_imgCheck.gameObject.SetActive(!isCheck);
			
			SingletonBase<InGamePurchaseManager>.Instance.SetBuyableDailyPackage(isCheck, true);
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if(POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
		{
			OnClickClose();
		}
	}
	
	/// <summary>
	/// Shared by the button handler and back input.
	/// </summary>
	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction(_btnClose.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		Close();
	}
	
	public void PurchaseCompletedCallback(PurchaseManager.RESULT result)
	{
		// Each handled result closes the popup; only SUCCESS also shows a confirmation popup,
		// right after Close.
		switch(result)
		{
		case PurchaseManager.RESULT.SUCCESS:
			Close();
			UISystemPopUp.Show(new SystemPopupInfo(920874002, null, UISystemPopUp.ButtonTextCode.OK));
			break;
			
		case PurchaseManager.RESULT.LAUNCH_FAILED:
			Close();
			break;
			
		case PurchaseManager.RESULT.CONSUME_FAILED:
			Debug.LogError("consume failed");
			Close();
			break;
		}
	}
}
