/*
 * A confirmation popup for box keys with two modes, chosen by Create's flag. In buy mode it works
 * out how many keys are missing, prices them in gold from the key item's table entry and, on OK,
 * asks the server to open the current box. In open mode it shows the box and the held key count
 * and, on OK, has BoxOpenManager use the box. SetData picks the mode and wires the OK button to
 * the matching handler; cancel and back input only close.
 */
using UnityEngine;

public class UIOpenBoxKeyBuyPopup : UIContainerBase
{
	private SimpleSprite _imgCash;
	private SimpleSprite _imgResult;

	private UIText _txtCash;
	private UIText _txtResult;

	private UIItem _uiItemCash;
	private UIItem _uiItemKey;

	private UIButton _btnOk;

	private UIText _txtTitle;
	private UIText _txtMent;

	public UIOpenBoxKeyBuyPopup() {}
	
	public static string GetDefaultName()
	{
		return "UIOpenBoxKeyBuyPopup";
	}
	
	public static UIOpenBoxKeyBuyPopup Create(bool buyKey = true)
	{
		UIOpenBoxKeyBuyPopup ui = Create<UIOpenBoxKeyBuyPopup>(GetDefaultName(), 568331, false);
		ui.SetData(buyKey);
		
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;		
	}

	protected override void _Awake ()
	{
	}

	public override void OnInputBack ()
	{
		Close();
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		Transform cachedTransfrom = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg").transform;

		_imgCash = UIContainerRoot.FindChildComponent<SimpleSprite>(cachedTransfrom, "_imgNeed");
		_imgResult = UIContainerRoot.FindChildComponent<SimpleSprite>(cachedTransfrom, "_imgResult");

		_txtCash = UIContainerRoot.FindChildComponent<UIText>(cachedTransfrom, "_txtNeed");
		_txtResult = UIContainerRoot.FindChildComponent<UIText>(cachedTransfrom, "_txtResult");

		Transform slotCashTr = UIContainerRoot.FindChildComponent<Transform>(cachedTransfrom, "_slotCash");
		// The left slot shows the cost item in buy mode and the box in open mode; the right slot
		// always shows the needed key item.
		_uiItemCash = UIItem.Create(slotCashTr, Vector2.zero, 1f);

		slotCashTr = UIContainerRoot.FindChildComponent<Transform>(cachedTransfrom, "_slotKey");
		_uiItemKey = UIItem.Create(slotCashTr, Vector2.zero, 1f);

		_txtTitle = UIContainerRoot.FindChildComponent<UIText>(cachedTransfrom, "_txtTitle");

		Transform messageBgTr = UIContainerRoot.FindChildComponent<BTButton>(cachedTransfrom, "_btnMentBg").transform;
		_txtMent = UIContainerRoot.FindChildComponent<UIText>(messageBgTr, "_txtMent");
		
		UIContainerRoot.SetInputDelegate<UIButton>(cachedTransfrom, "_btnCancel", OnClickClose);

		// Found but not wired here: BuyKey or OpenBox attaches the OK handler once the mode is
		// known.
		_btnOk = UIContainerRoot.FindChildComponent<UIButton>(cachedTransfrom, "_btnOk");
	}
	
	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public void SetData(bool buyKey)
	{
		Open();

		if(buyKey)
			BuyKey();
		else
			OpenBox();
	}

	private void BuyKey()
	{
		int needKey = SingletonBase<BoxOpenManager>.Instance.GetNeedKey();
		int curInvenCount = SingletonBase<BoxOpenManager>.Instance.GetInvenKeyCount(0);
		int needKeyCount =SingletonBase<BoxOpenManager>.Instance.GetNeedKeyCount();
		// Keys to buy are the required count minus the held count: needing 5 with 2 held gives 3,
		// and at 100 gold each the total is 300.
		int needCashCount = needKeyCount - curInvenCount;

		int keyCash = ItemTableInfo.GetItemInfo(needKey).PriceGold;
		int totalCash = keyCash * needCashCount;

		_txtTitle.Text = LocalizationUtil.GetName(920882001);
		_txtMent.Text = LocalizationUtil.GetMent(920882001);

		SetNeedGold(totalCash);

		SetResult(needCashCount);
		CreateEffect();

		_btnOk.SetInputDelegate(OnClickBuy);
	}

	private void OpenBox()
	{
		ItemBase box = SingletonBase<BoxOpenManager>.Instance.GetBox();

		if(box == null)
			return;

		int needKey = SingletonBase<BoxOpenManager>.Instance.GetNeedKey();
		int curInvenCount = SingletonBase<BoxOpenManager>.Instance.GetInvenKeyCount(0);

		_txtTitle.Text = LocalizationUtil.GetName(920882002);
		_txtMent.Text = LocalizationUtil.GetMent(920882002);

		SetBox(box);

		// In open mode the result shows the keys already held, not a number to buy.
		SetResult(curInvenCount);

		_btnOk.SetInputDelegate(OnClickOpenBox);
	}

	private void SetBox(ItemBase item)
	{
		int needBoxCount = SingletonBase<BoxOpenManager>.Instance.GetBoxCount();
		_txtCash.Text = needBoxCount.ToString();

		_uiItemCash.SetData(item);
	}

	private void SetNeedGold(int gold)
	{
		_txtCash.Text = gold.ToString();

		// OK is enabled only when gold is strictly greater than the cost, so holding exactly 300
		// against a cost of 300 disables it.
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value <= gold)
		{
			_btnOk.controlIsEnabled = false;
		}
		else
		{
			_btnOk.controlIsEnabled = true;
		}

		_uiItemCash.SetData(100210001, 0);
	}

	private void SetResult(int count)
	{
		_txtResult.Text = count.ToString();

		int needKey = SingletonBase<BoxOpenManager>.Instance.GetNeedKey();
		_uiItemKey.SetData(needKey, 0);
	}

	private void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		int boxCode = SingletonBase<BoxOpenManager>.Instance.CurBoxCode();
		// A non-positive box code stops here and leaves the popup open.
		if(boxCode <= 0)
			return;

		int needKey = SingletonBase<BoxOpenManager>.Instance.GetNeedKey();
		int curInvenCount = SingletonBase<BoxOpenManager>.Instance.GetInvenKeyCount(0);
		int needKeyCount =SingletonBase<BoxOpenManager>.Instance.GetNeedKeyCount();
		// The cost is recomputed at tap time with the same formula as BuyKey, and the gold test
		// repeats the strict comparison, so any change in keys or gold since the popup opened is
		// taken into account.
		int needCashCount = needKeyCount - curInvenCount;

		int keyCash = ItemTableInfo.GetItemInfo(needKey).PriceGold;
		int totalCash = keyCash * needCashCount;

		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value <= totalCash)
		{
			return;
		}

		// The popup closes right after the request is sent.
		ProtocolManager.Instance.itemProtocol.RequestUseBoxOpen(boxCode);

		Close();
	}

	private void OnClickOpenBox(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// Other UI targets are cleared, except the one for this pointer, before the click
		// animation and sound play.
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		ItemBase boxItem = SingletonBase<BoxOpenManager>.Instance.GetBox();
		
		// The box is fetched again at tap time; if there is none, the popup stays open.
		if(boxItem == null)
		{
			return;
		}

		SingletonBase<BoxOpenManager>.Instance.UseBox(boxItem);

		Close();
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		Close();
	}

	protected void CreateEffect()
	{
		// Only buy mode calls this, adding a particle under the key slot.
		UIParticleController particle = UIContainerRoot.CreateChild<UIParticleController>(_uiItemKey.transform, 
		                                                                                  890006, "UIResult_tEffect_disassembly_01", new Vector3(0f, 0f, -19f));
		particle.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);			
		particle.transform.localEulerAngles = new Vector3(0, -90f, 0f);	
		
		particle.gameObject.SetActive(true);
		particle.Play();
	}
}
