/*
 * Shows a level-up package event: a background, a title, a buy button priced from the shop table,
 * a gem bonus panel and a scroll list with one slot per package item. Create loads the prefab and
 * attaches the component. Setup then parents it, stores the event code and calls SetUI, and
 * Refresh runs SetUI again. The package data comes from EventManager's package list, keyed by the
 * event code. A tap on buy sends a purchase request; on success it shows a popup and asks for the
 * package list to be refreshed. NeedNewBadge checks the same items for one that is ready to be
 * received.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIEventLevelUpPackage : UIContainerRoot, INewBadgeChecker   
{
    #region UnityInspector
    private SimpleSprite _imgBG;                 // 배경
    private SpriteText _txtTitle;                // 타이틀

    private UIScrollListEx _scr;

    private UIButton _btnBuy;                     // 구매 버튼
    private SpriteText _txtBuy;                   // 구매 버튼 텍스트

    private UIButton _btnBuyGem;                     // 구매 버튼
    private SpriteText _txtBuyGem;                   // 구매 버튼 텍스트

    private PackedSprite _imgImmediately;               // 즉시 구매시
    private SpriteText _txtGemValue;                // 주는 젬 값
    private SpriteText _txtDesc;            // 설명

    #endregion

    /// <summary>
    /// Key into EventDataTable and EventManager's package list. Setup sets it before the first
    /// SetUI.
    /// </summary>
    private int _eventCode;
    /// <summary>
    /// Cached by SetUI for OnClickPurchase; it stays 0 until SetUI finds package info.
    /// </summary>
    private int _productCode;

    public UIEventLevelUpPackage() { }

    protected void Awake()
	{
        SetChild();
	}

    protected void SetChild()
    {
        _imgBG = FindChildComponent<SimpleSprite>(this.transform, "_bgScrList");
        _txtTitle = FindChildComponent<SpriteText>(_imgBG.transform, "_txtTitle");

        _scr = FindChildComponent<UIScrollListEx>(_imgBG.transform, "_scr");

        _btnBuy = FindChildComponent<UIButton>(_imgBG.transform, "_btnBuy");
        _txtBuy = FindChildComponent<SpriteText>(_btnBuy.transform, "_txtBuy");

        _btnBuyGem = FindChildComponent<UIButton>(_imgBG.transform, "_btnBuy_Gem");
        _txtBuyGem = FindChildComponent<SpriteText>(_btnBuyGem.transform, "_txtBuyGem");

        _imgImmediately = FindChildComponent<PackedSprite>(_imgBG.transform, "_bgImmediately");
        _txtGemValue = FindChildComponent<SpriteText>(_imgImmediately.transform, "_txtGemValue");
        _txtDesc = FindChildComponent<SpriteText>(_imgImmediately.transform, "_txtDesc1");

        if (_btnBuy != null)
            _btnBuy.SetInputDelegate(OnClickPurchase);
    }

    public override void Refresh()
    {
        SetUI();
    }

	private void SetUI()
	{
		// bg 
		var bgKey = EventDataTable.GetData(_eventCode).ImgEventKey;
		// A positive image key swaps the background to that sprite at 740 by 740; zero or less
		// clears it.
		if (bgKey > 0)
		{
			ChangeSimpleSprite(_imgBG, bgKey, 740, 740);
		}
		else
		{
			ClearSimpleSprite(_imgBG);
		}

		// info
		var item = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
		// Without package info, the title, buttons and list keep what they showed before; only the
		// background is updated.
		if (item == null)
		{
			return;
		}

		_txtTitle.Text = EventDataTable.GetData(_eventCode).GetName;

		var productCode = item.GetProductCode(1);

		bool isGemPurchase = ShopItemDataTable.GetData(productCode).IsGemBuyProduct;

		// Only one of the two buy buttons is visible, chosen by whether the product is bought with
		// gems. Both are disabled once the package is purchased.
		_btnBuy.gameObject.SetActive(!isGemPurchase);
		_btnBuyGem.gameObject.SetActive(isGemPurchase);

		_btnBuy.controlIsEnabled = !item.IsPurchase;
		_btnBuyGem.controlIsEnabled = !item.IsPurchase;

		_productCode = item.GetProductCode(1);
		_txtBuy.Text = UIEventBase.GetPriceString(_productCode);

		_txtBuyGem.Text = UIEventBase.GetPriceString(_productCode);
		// The bonus panel shows only when the product grants gems. With a gem value of 0 it is
		// hidden, though its texts are still filled.
		_imgImmediately.gameObject.SetActive(ShopItemDataTable.GetData(_productCode).GetGemValue > 0 ? true : false);
		_txtDesc.Text = LocalizationUtil.GetMent(920205110);
		_txtGemValue.Text = ShopItemDataTable.GetData(_productCode).GetGemValue.ToString();

		// list
		if (_scr == null) return;
		// The list is rebuilt from scratch each time, one slot per dictionary key, and each key is
		// passed to its slot as the product code.
		_scr.ClearList(true);
		var dicItemList = item._dicItemList;
		var enumerator = dicItemList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var slot = _scr.AddItem<UIEventSlotLevelupPackage>();
			slot.SetData(_eventCode, enumerator.Current.Key);
		}
	}

    protected void OnEnable()
    { }

    
    public static UIEventLevelUpPackage Create(Transform parent, int EventCode)
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351407, null, true);
        UIEventLevelUpPackage retVal = prefab.AddComponent<UIEventLevelUpPackage>();
        retVal.Setup(parent, EventCode);
        return retVal;
    }

    public void Setup(Transform parent, int EventCode)
    {
        name = "UIEventLevelUpPackage";
        transform.parent = parent;
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = new Vector3(0f, 0f, -10f);
        _eventCode = EventCode;
        SetUI();
    }

    protected void OnClickPurchase(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            

            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

            // On success this view does not update itself; its buttons change only when Refresh
            // reruns SetUI.
            SingletonGameObjectBase<EventManager>.Instance.SendBuyEvent(_productCode, (res) =>
                {
                    if (res)
                    {
                        UISystemPopUp.Show(new SystemPopupInfo(920805005), false);
                        SingletonGameObjectBase<EventManager>.Instance.SendRefreshPackageList();
                    }
                });
        }
    }

    /// <summary>
    /// 새벳지 표시여부 반환
    /// </summary>
    public bool NeedNewBadge()
    {
        var item = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
        if (item == null)
            return false;
        var dicItemList = item._dicItemList;

        var enumerator = dicItemList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Returns true at the first item whose status is READY_REWARD. Missing info or no such
            // item gives false.
            if (enumerator.Current.Value._status == (int)eMonthlyItem_Status.READY_REWARD)
            {
                return true;
            }
        }
        return false;
    }
}
