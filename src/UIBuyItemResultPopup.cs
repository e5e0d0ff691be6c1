/*
 * Shows the result of buying an item: its icon, grade frame, bought count and name, with buttons
 * to use it, confirm or close. Create instantiates the container and runs Setup. Setup fills the
 * texts, enables the use button only when the caller allows it, then opens the popup. Use asks
 * ItemManager to use the item for the hero and closes; OK, close and back input only play feedback
 * and close.
 */
using UnityEngine;

public class UIBuyItemResultPopup : UIContainerBase
{
	protected BTButton _imgToolTipBg;
	
	protected BTButton _imgFrame;
	protected Transform _itemContainer;
	protected PackedSprite _imgSlotBg;
	protected PackedSprite _imgGrade;
	protected SimpleSprite _imgItem;
	protected SpriteText _txtCount;
	
	protected PackedSprite _imgItemNameBg;
	protected SpriteText _txtItemName;
	
	protected SpriteText _txtTitle;
	
	protected UIButton _btnUse;
	protected SpriteText _txtUse;
	
	protected UIButton _btnOk;
	protected SpriteText _txtOk;

	protected UIButton _btnClose;

	/// <summary>
	/// Item shown by Setup. OnClickUse reads its serial code, so Setup must run before the use
	/// button can act.
	/// </summary>
	private ItemBase _item;
	
	public static string GetDefaultName()
	{
		return "UIBuyItemResultPopup";
	}
	
	public static UIBuyItemResultPopup Create(ItemBase item, int buyCount, bool useAble)
	{
		UIBuyItemResultPopup uiContainer = Create<UIBuyItemResultPopup>(GetDefaultName(), 351062);
		uiContainer.Setup(item, buyCount, useAble);
		return uiContainer;
	}
	
	protected override void CloseProccess ()
	{
		// Runs the base close step before destroying the container by name.
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	protected override void SetActivatedInputBack ()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack ()
	{
		// Back input reuses the close path but plays the click animation on the OK button.
		OnClickClose(_btnOk.transform);
	}
	
	protected override void SetChild ()
	{
		base.SetChild ();
		
		// Each lookup starts from the previously found child, so the names must follow the
		// prefab's nesting: tooltip background, then frame, item container and slot background,
		// then grade, icon and count.
		_imgToolTipBg = FindChildComponent<BTButton>(transform, "_imgToolTipBg");
		_imgFrame = FindChildComponent<BTButton>(_imgToolTipBg.transform, "_imgFrame");
		_itemContainer = FindChildComponent<Transform>(_imgFrame.transform, "_itemContainer");
		_imgSlotBg = FindChildComponent<PackedSprite>(_itemContainer, "_imgSlotBg");		
		_imgGrade = FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgGrade");
		_imgItem = FindChildComponent<SimpleSprite>(_imgSlotBg.transform, "_imgItem");		
		_txtCount = FindChildComponent<SpriteText>(_imgItem.transform, "_txtCount");
		
		_imgItemNameBg = FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgItemNameBg");
		_txtItemName = FindChildComponent<SpriteText>(_imgItemNameBg.transform, "_txtItemName");
		
		_txtTitle = FindChildComponent<SpriteText>(_imgToolTipBg.transform, "_txtTitle");
		
		_btnUse = AddInputDelegate<UIButton>(_imgToolTipBg.transform, "_btnUse", OnClickUse);
		_txtUse = FindChildComponent<SpriteText>(_btnUse.transform, "_txtUse");
		
		_btnOk = AddInputDelegate<UIButton>(_imgToolTipBg.transform, "_btnOk", OnClickOK);
		_txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
		
		_btnClose = AddInputDelegate<UIButton>(_imgToolTipBg.transform, "_btnClose", OnClickClose);
	}
	
	public void Setup(ItemBase item, int buyCount, bool useAble)
	{
		_item = item;
		_txtTitle.Text = LocalizationUtil.GetMent(920254201);
		_txtUse.Text = LocalizationUtil.GetMent(920254202);
		_txtOk.Text = LocalizationUtil.GetMent(920254203);
		// The grade animation is named by the grade's integer value, so a grade of 3 plays
		// animation "3".
		_imgGrade.PlayAnim(((int)item._ItemTableInfo.Grade).ToString());
		_txtItemName.Text = item._ItemTableInfo.ItemName;
		_txtCount.Text = buyCount.ToString();
		// When useAble is false, the use button stays visible but ignores input.
		_btnUse.controlIsEnabled = useAble;
		// The icon is drawn at 80 by 80.
		ChangeSimpleSprite(_imgItem, item._ItemTableInfo.IconPathKey, 80, 80, false, null, false);

		Open();
	}
	
	private void OnClickUse(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// Uses the item by serial code for the current hero, then closes without checking any
			// result.
			SingletonBase<ItemManager>.Instance.UseItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _item._ItemSerialCode, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
			
			Close();		
		}
	}
	
	private void OnClickOK(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			Close();		
		}
	}
	
	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickClose(ptr.targetObj.transform);
		}
	}
	
	/// <summary>
	/// Shared by the close button's tap handler and back input.
	/// </summary>
	private void OnClickClose(Transform target)
	{
		UIContainerRoot.PlayClickAction(target, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		Close();
	}
}
