/*
 * Binds a use button, a count and a name for each _slotN child, one per code in PotionCodes.
 * Refresh reads the hero's amount of each potion from ItemManager to fill those fields, and
 * enables only the buttons whose count is above 0. A use sends RequestUseItem for one potion;
 * success closes the popup, and failure refreshes the counts. Every tap passes through OnClick,
 * which accepts only TAP, detargets other controls and plays the click sound.
 */
using UnityEngine;

/// <summary>
/// Offered instead of the stamina charge when the hero holds stamina potions: a slot per potion
/// (the three codes StageManager checks) with its icon, count and a use button; the last button opens
/// the gem charge instead.
/// </summary>
public class UIStaminaPotionUsePopup : UIContainerBase
{
	/// <summary>
	/// The order of this array fixes the slot order: index i pairs with _slot i and with OnClickUse
	/// i.
	/// </summary>
	protected static readonly int[] PotionCodes = { 100210005, 100210006, 100210007 };

	protected BTButton _btnOutBg;
	protected BTButton _btnInBg;
	protected UIButton[] _btnUse = new UIButton[PotionCodes.Length];
	protected SpriteText[] _txtCount = new SpriteText[PotionCodes.Length];
	protected SpriteText[] _txtName = new SpriteText[PotionCodes.Length];
	protected UIButton _btnCharge;
	protected UIButton _btnClose;

	public static string GetDefaultName()
	{
		return "UIStaminaPotionUsePopup";
	}

	public static UIStaminaPotionUsePopup Create()
	{
		UIStaminaPotionUsePopup container = UIContainerBase.Create<UIStaminaPotionUsePopup>(GetDefaultName(), 1000231);
		if (container != null)
			container.Setup();
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = SetInputDelegate<BTButton>(transform, "_btnOutBg", OnClickClose);
		_btnInBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		// This array must have as many entries as PotionCodes, because the loop indexes it with
		// the same i.
		EZInputDelegate[] useDelegates = { OnClickUse0, OnClickUse1, OnClickUse2 };
		for (int i = 0; i < PotionCodes.Length; i++)
		{
			Transform slot = _btnInBg.transform.FindChild("_slot" + i.ToString());
			if (slot == null)
				continue;
			_btnUse[i] = AddInputDelegate<UIButton>(slot, "_btnUse", useDelegates[i]);
			_txtCount[i] = FindChildComponent<SpriteText>(slot, "_txtCount");
			_txtName[i] = FindChildComponent<SpriteText>(slot, "_txtName");
		}
		_btnCharge = AddInputDelegate<UIButton>(_btnInBg.transform, "_btnCharge", OnClickCharge);
		_btnClose = AddInputDelegate<UIButton>(_btnInBg.transform, "_btnClose", OnClickClose);
	}

	public void Setup()
	{
		Refresh();
		Open();
		UIContainerRoot.TransformEffect(transform);
	}

	public override void Refresh()
	{
		for (int i = 0; i < PotionCodes.Length; i++)
		{
			ItemBase item = ItemManager.Instance.FindItem(CharacterManager.Instance._HeroSeq, PotionCodes[i]);
			// A missing item counts as 0, which also disables that slot's button.
			int count = item != null ? item._Amount : 0;
			if (_txtName[i] != null)
				_txtName[i].Text = LocalizationUtil.FindName(PotionCodes[i]);
			if (_txtCount[i] != null)
				_txtCount[i].Text = count.ToString();
			if (_btnUse[i] != null)
				_btnUse[i].controlIsEnabled = count > 0;
		}
	}

	protected void UsePotion(int index)
	{
		ItemBase item = ItemManager.Instance.FindItem(CharacterManager.Instance._HeroSeq, PotionCodes[index]);
		// The amount is read again at tap time rather than taken from the label, and nothing is
		// sent when it is 0.
		if (item == null || item._Amount <= 0)
			return;

		// Each tap uses exactly one potion.
		ProtocolManager.Instance.itemProtocol.RequestUseItem(item._ItemIdx, item._ItemCode, 1, isSuccess =>
		{
			// If the popup was destroyed before the reply arrives, the callback does nothing.
			if (this == null)
				return;

			if (isSuccess)
				Close();
			else
				Refresh();
		});
	}

	/// <summary>
	/// Returns false for any event other than TAP, so each caller acts only on a tap.
	/// </summary>
	private bool OnClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return false;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		return true;
	}

	private void OnClickUse0(ref POINTER_INFO ptr)
	{
		if (OnClick(ref ptr)) UsePotion(0);
	}

	private void OnClickUse1(ref POINTER_INFO ptr)
	{
		if (OnClick(ref ptr)) UsePotion(1);
	}

	private void OnClickUse2(ref POINTER_INFO ptr)
	{
		if (OnClick(ref ptr)) UsePotion(2);
	}

	private void OnClickCharge(ref POINTER_INFO ptr)
	{
		if (!OnClick(ref ptr))
			return;

		// This popup is closed and a new UIStaminaCharge is created in its place.
		Close();
		UIStaminaCharge.Create();
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (!OnClick(ref ptr))
			return;

		Close();
	}
}
