/*
 * Shows the equipment mileage panel: a progress bar of current against maximum mileage and three
 * reward buttons, indexed 0 to 2, that buy mileage boxes. Setup parents the panel, calls Refresh
 * and opens it. Refresh rewrites the labels, the bar, which buttons are enabled and the button
 * names from InGamePurchaseManager and the data table. A tap passes the button's index to OpenBox,
 * which checks usability and inventory, sends a purchase request and refreshes again on success.
 * Closing destroys the container by name.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class UIBlackMarketMileage : UIContainerBase
{
	#region VARIABLE
	
	/// <summary>
	/// Data table row whose name_code column gives the first of three consecutive name codes used
	/// for the buttons.
	/// </summary>
	private static int _EquipBoxCode = 250510301;

	private BTButton _imgBg = null;
	private BTButton _imgFrame = null;
	private PackedSprite _imgProgressBg = null;
	private UIProgressBar _progress = null;
	
	private UIButton _btnEpicEquip = null;
	private SpriteText _txtEpicEquip = null;

	private UIButton _btnEpicAccessory = null;
	private SpriteText _txtEpicAccessory = null;

	private UIButton _btnLegendEquip = null;
	private SpriteText _txtLegendEquip = null;

	private SpriteText _txtMileage = null;
	private SpriteText _txtMileageValue = null;
	private SpriteText _txtNotice = null;
	
	#endregion

	#region FUNCTION
	public static string GetDefaultName()
	{
		return "UIBlackMarketMileage";
	}

	public static UIBlackMarketMileage Create(Transform parent)
	{
		UIBlackMarketMileage ui = Create<UIBlackMarketMileage>(GetDefaultName(), 351058);

		ui.Setup(parent);

		return ui;
	}

	/// <summary>
	/// After the base close step the container is destroyed through UIControlManager, so the panel
	/// does not survive closing.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	/// <summary>
	/// Clears the base back-input flag for this panel.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// The buttons and their labels hang under _imgProgressBg, and the mileage labels hang under
	/// _imgFrame. Each button's delegate fixes the index it passes to OpenBox.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_imgBg = FindChildComponent<BTButton>(transform, "_imgBg");
		_imgFrame = FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");
		_imgProgressBg = FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgProgressBg");
		_progress = FindChildComponent<UIProgressBar>(_imgProgressBg.transform, "_progress");

		_btnEpicEquip= AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnEpicEquip", OnClickEpicEquip);
		_txtEpicEquip = FindChildComponent<SpriteText>(_btnEpicEquip.transform, "_txtEpicEquip");

		_btnEpicAccessory = AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnEpicAccessory", OnClickEpicAccessory);
		_txtEpicAccessory = FindChildComponent<SpriteText>(_btnEpicAccessory.transform, "_txtEpicAccessory");

		_btnLegendEquip = AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnLegendEquip", OnClickLegendEquip);
		_txtLegendEquip = FindChildComponent<SpriteText>(_btnLegendEquip.transform, "_txtLegendEquip");

		_txtMileage = FindChildComponent<SpriteText>(_imgFrame.transform, "_txtMileage");
		_txtMileageValue = FindChildComponent<SpriteText>(_imgFrame.transform, "_txtMileageValue");
		_txtNotice = FindChildComponent<SpriteText>(_imgFrame.transform, "_txtNotice");
	}

	public void Setup(Transform parent)
	{
		SetTransform(parent);

		Refresh();

		Open();
	}
	
	private void SetTransform(Transform parent)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
	}
	
	private void SetText()
	{
		_txtMileage.Text = LocalizationUtil.GetMent(920254404);
		_txtNotice.Text = LocalizationUtil.GetMent(920254405);
	}

	private void SetMileage()
	{
		int cur = SingletonBase<InGamePurchaseManager>.Instance.GetCurrentEquipMileage();
		int max = SingletonBase<InGamePurchaseManager>.Instance.GetMaxEquipMileage();

		// The label shows the raw values, so a zero maximum still reads e.g. "30/0" while the bar
		// uses 100.
		_txtMileageValue.Text = cur + "/" + max;

		// A maximum of zero or below would divide by zero or flip the ratio, so 100 is used in its
		// place and an error is logged.
		if(max <= 0)
		{
			max = 100;

			Debug.LogError("MaxMileage Value Zero");
		}

		// Current is capped at the maximum, which keeps the bar at or below 1. For example, cur 30
		// with max 120 gives 0.25, and cur 150 with max 100 gives 1.
		float value = Mathf.Min(cur, max) / (float)max;

		_progress.Value = value;
	}

	private void SetEnable()
	{
		// Array order matches the indices the tap handlers pass to OpenBox: 0 epic equip, 1 epic
		// accessory, 2 legend equip.
		UIButton[] btns = new UIButton[3]{_btnEpicEquip, _btnEpicAccessory, _btnLegendEquip};

		for(int i = 0; i < 3; ++i)
		{
			bool enable = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEquipMileageBox(i);

			btns[i].controlIsEnabled = enable;
		}
	}

	private void SetUseAbleCount()
	{
		// Button i shows the name for code name_code + i. A name_code of N labels the buttons N,
		// N+1 and N+2.
		int names = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_EquipBoxCode, "name_code");
		SpriteText[] texts = new SpriteText[3]{_txtEpicEquip, _txtEpicAccessory, _txtLegendEquip};

		for(int i = 0; i < 3; ++i)
		{
			// A missing code logs an error and leaves that button's text unchanged.
			if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(names + i) == false)
			{
				Debug.LogError("has code failed. code : " + (names + i));
				continue;
			}

			texts[i].Text = LocalizationUtil.GetName(names + i);
		}
	}
	#endregion

	#region OVERRIDE_FUNCTION
	/// <summary>
	/// Runs at setup and again after each successful purchase, so every step reads the managers'
	/// current state.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();

		SetText();
		SetMileage();
		SetEnable();
		SetUseAbleCount();
	}

	private void OpenBox(int idx)
	{
		// An unusable slot returns before any code lookup or request.
		if(SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEquipMileageBox(idx) == false)
		{
			return;
		}

		int code = SingletonBase<InGamePurchaseManager>.Instance.GetEquipMileageBoxCode(idx);
		int boxIdx = SingletonBase<InGamePurchaseManager>.Instance.GetEquipMileageBoxIndex(code);

        // When the inventory check for one item returns true, the attempt ends and no purchase is
        // sent.
        if (SingletonBase<ItemManager>.Instance.CheckEquipInvenAmount(1))
		{
			return;
		}

		System.Action retry = null;
		if(1 < SingletonBase<InGamePurchaseManager>.Instance.GetEquipMileageBoxCount(boxIdx))
		{
			retry = () => { OpenBox(boxIdx); };
		}

		// Requests one unit of the resolved code. Only a successful reply refreshes, so the bar,
		// labels and enabled buttons then pick up the new mileage.
		ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(code, 0, 0, 1, (isSuccess) => { if(isSuccess){ Refresh(); } });
	}
	#endregion

	#region CALLBACK
	protected void OnClickEpicEquip(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			OpenBox(0);		
		}
	}

	protected void OnClickEpicAccessory(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			OpenBox(1);
		}
	}

	protected void OnClickLegendEquip(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			OpenBox(2);
		}
	}

	protected void OnClickBox(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			// The slot comes from the last character of the tapped object's name, e.g. "_box2"
			// gives 2. A non-digit character makes Convert.ToInt32 throw a FormatException.
			string numChar = ptr.targetObj.name.Substring(ptr.targetObj.name.Length - 1, 1);

			OpenBox(System.Convert.ToInt32(numChar));
		}
	}
	#endregion
}
