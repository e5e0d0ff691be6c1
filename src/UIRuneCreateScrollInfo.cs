/*
 * An info popup for one craftable scroll, showing its name, type, description, icon and grade from
 * an ItemTableInfo, with a create button. Pressing create checks the inventory for the recipe's
 * two materials and then asks the server to craft the scroll. When the server reports success, a
 * UIRuneComposeResult opens, and the rune create shop, if it exists, refreshes its slots, after
 * which this popup closes. The close button destroys the container directly, while the back input
 * goes through Close.
 */
using UnityEngine;

public class UIRuneCreateScrollInfo : UIContainerBase
{
	protected BTButton _btnBg;
	protected UIButton _btnCreate;
	protected SpriteText _txtCreate;
	protected UIButton _btnClose;
	
	#region Information
	protected SpriteText _txtScrollInfo;
	protected SpriteText _txtScrollName;
	protected SpriteText _txtScrollType;
	#endregion

	#region Slot
	protected PackedSprite _imgSlot;
	protected SimpleSprite _imgItem;
	protected PackedSprite _imgItemGrade;
	#endregion

	/// <summary>
	/// Kept from SetInfo so OnClickCreate can read the recipe and item code later.
	/// </summary>
	private ItemTableInfo _itemTableInfo;

	public static string GetDefaultName()
	{
		return "UIRuneCreateScrollInfo";
	}
	
	// Input, Touch Block 형태 만들 때,
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack()
	{
		Close();
	}

	public static UIRuneCreateScrollInfo Create(ItemTableInfo itemTableInfo)
	{
		UIRuneCreateScrollInfo uiContainer = Create<UIRuneCreateScrollInfo>(GetDefaultName(), 351272, false);

		uiContainer.Setup(itemTableInfo);

		return uiContainer;
	}

	protected override void SetChild()
	{
		base.SetChild();

		// Find
		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");

		// Button
		_btnCreate = AddInputDelegate<UIButton>(_btnBg.transform, "_btnCreate", OnClickCreate);
		_txtCreate = FindChildComponent<SpriteText>(_btnCreate.transform, "_txtCreate");
		_btnClose = AddInputDelegate<UIButton>(_btnBg.transform, "_btnClose", OnClickClose);

		// Label
		_txtScrollInfo = FindChildComponent<SpriteText>(_btnBg.transform, "_txtScrollInfo");
		_txtScrollName = FindChildComponent<SpriteText>(_btnBg.transform, "_txtScrollName");
		_txtScrollType = FindChildComponent<SpriteText>(_btnBg.transform, "_txtScrollType");

		// Item
		_imgSlot = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgSlot");
		_imgItem = FindChildComponent<SimpleSprite>(_imgSlot.transform, "_imgItem");
		_imgItemGrade = FindChildComponent<PackedSprite>(_imgItem.transform, "_imgItemGrade");
	}

	public void Setup(ItemTableInfo itemTableInfo)
	{
		// The background is anchored to the middle centre before the contents are filled in and
		// the popup opens.
		SetAnchorPosition(_btnBg.transform, UIConstants.Anchor.Middle_Center);

		SetInfo(itemTableInfo);

		// Open
		Open();

		// Effect
		TransformEffect(transform);
	}

	#region override
	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	#endregion

	public void SetInfo(ItemTableInfo itemTableInfo)
	{
		_itemTableInfo = itemTableInfo;

		_txtScrollName.Text = itemTableInfo.ItemName;
		_txtScrollType.Text = itemTableInfo.ItemType;
		_txtScrollInfo.Text = itemTableInfo.Description;

		_txtCreate.Text = LocalizationUtil.GetMent(920266905); // 제작

		// The icon loads from the item's path key at 90 by 90, and the grade sprite plays the
		// animation indexed by the item's grade.
		ChangeSimpleSprite(_imgItem, itemTableInfo.IconPathKey, 90, 90);
		_imgItemGrade.PlayAnim(itemTableInfo.GradeInt);
	}

	private void OnClickCreate(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		PlayUISound(UIConstants.UISound.button_basic);

		// Each recipe slot yields a material code and the count needed. Owned counts below zero
		// are clamped to 0. As a result, a slot needing 0 always passes, while needing 3 with 5
		// owned passes and needing 3 with 2 owned fails.
		int craftMaterialItemCode1 = 0;
		int craftMaterialItemCount1 = 0;
		_itemTableInfo.GetCraftMaterialItemCode(1, out craftMaterialItemCode1, out craftMaterialItemCount1);
		int count1 = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, craftMaterialItemCode1);
		if (count1 < 0)
			count1 = 0;
		
		int craftMaterialItemCode2 = 0;
		int craftMaterialItemCount2 = 0;
		_itemTableInfo.GetCraftMaterialItemCode(2, out craftMaterialItemCode2, out craftMaterialItemCount2);
		int count2 = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, craftMaterialItemCode2);
		if (count2 < 0)
			count2 = 0;

		if (count1 >= craftMaterialItemCount1 && count2 >= craftMaterialItemCount2)
		{
			// The request runs asynchronously, and the callback captures this popup. On failure
			// nothing happens and the popup stays open. On success, if no UIRuneCreateShop
			// container is found, the result popup still opens but this popup is not closed.
			ProtocolManager.Instance.runeProtocol.RequestCreateScroll(_itemTableInfo._ItemCode, (isResult) => 
			{
				if (isResult)
				{
					UIRuneComposeResult.Create(_itemTableInfo._ItemCode, _itemTableInfo.IconPathKey);
					
					UIRuneCreateShop uiRuneCreateShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCreateShop>(UIRuneCreateShop.GetDefaultName());
					if (uiRuneCreateShop)
					{
						uiRuneCreateShop.RefreshSlots();
						Close();
					}
				}
			});
		}
		else
		{
			UISystemPopUp.Show(new SystemPopupInfo(920878009), false); // 스크롤 제작에 필요한 재료가 모자랍니다.
		}
	}
	
	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		PlayUISound(UIConstants.UISound.button_return);
		
		// The container is destroyed directly, without calling Close.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
}
