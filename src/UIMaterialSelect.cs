/*
 * Lists item codes from the item category as a scroll list of slots, for weapons or non-weapons
 * depending on the flag given to Create. Setup asks the data table for the codes of one group,
 * creates one slot per code and hands each code to that slot's item slot. Closing by the close
 * button or the back key plays the click feedback on the close button. CloseProccess then destroys
 * the container by its name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMaterialSelect : UIContainerBase 
{
	protected BTButton						_btnOutBg;
	protected BTButton						_btnInBg;
	protected UIScrollList					_scrListMaterial;
	protected UIButton						_btnClose;
	protected SpriteText					_txtTitle;

	public static string GetDefaultName()
	{
		return "UIMaterialSelect";
	}

	public static UIMaterialSelect Create(bool isWeapon)
	{
		UIMaterialSelect container = UIContainerBase.Create<UIMaterialSelect>(GetDefaultName(), 351130);
		container.Setup(isWeapon);

		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected	override void	_Awake()
	{
		Open();
	}

	protected	override void	CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_scrListMaterial = UIContainerRoot.FindChildComponent<UIScrollList>(_btnInBg.transform, "_scrListMaterial");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnClose", OnClickClose);
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
	}

	public void Setup(bool isWeapon)
	{
		_txtTitle.Text						= LocalizationUtil.GetMent(920244101);

		List<int> indexes = new List<int>();
		int codeType = GameUtil.GetCategoryCode(Constants.CodeTableCategory.Item);

		// The flag only picks the group number passed to GetCodes: 510 for weapons and 520
		// otherwise. An empty result creates no slots.
		if(isWeapon)
          indexes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(codeType, 510);
		
		else
          indexes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(codeType, 520);
		
		for(int i = 0; i < indexes.Count; ++i)
		{
			UIMaterialSelectSlotRoot slot = UIMaterialSelectSlotRoot.Create(_scrListMaterial);
			UIMaterialSelectSlotBase itemSlot = slot._itemSlot;

			// When a newly created root has no item slot, one more root is created and its item
			// slot is used instead. InsetrItem is then called on whatever that second root holds.
			if(itemSlot == null)
			{
				slot = UIMaterialSelectSlotRoot.Create(_scrListMaterial);
				itemSlot = slot._itemSlot;
			}

			itemSlot.InsetrItem(indexes[i]);
		}
	}

    private void OnClickClose(ref POINTER_INFO ptr)
    {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickClose();
		}
    }

	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction(_btnClose.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return, 1.0f);
		Close();
	}
}
