/*
 * Checks whether the bag of a chosen open screen holds an item code on any of its pages, for a
 * hero of one class only, and starts _InTimeChecker when it does. CheckCondition returns at once
 * for any other class. It then picks the screen's bag by _invenUIType and hands it to GetItemSlot.
 * GetItemSlot searches the current page and moves the bag on through SetCustomMovePage until the
 * item turns up or the moves stop. Unlike ExistInvenSlot, nothing is stored in trigger parameters.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_FindItemPage : QuestTriggerConditionBase
{
	[SerializeField]
	protected int _itemCode;

	[SerializeField]
	protected InvenUIType _invenUIType;

	/// <summary>
	/// Class the current hero must have; its integer value is compared with _CharacterClassCode.
	/// </summary>
	[SerializeField]
	private HeroClassCode	_heroClassType;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public enum InvenUIType
	{
		CharacterState,
		EquipCompose,
		EquipExtract,
		RuneEquipInfo,
	};

	////////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 상속받은 클래스와 부모 클래스 각각에서 override된 클래스를 호출해주려면 사용.
	/// </summary>
	public override void StartProcess()
	{

	} // StartProcess ()

	////////////////////////////////////////////////////////////////////////////////////////////////////

	protected override void CheckCondition()
	{
		Hero currentHero	= SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		// The class gate comes first, so for another class no screen is looked up at all.
		if( currentHero._Info._CharacterClassCode != (int)_heroClassType )
		{
			return;
		}

		UIBag targetInventory		= null;
		bool isEquippedAllRuneSlot	= false;

		switch( _invenUIType )
		{
		case InvenUIType.CharacterState :
			UICharacterState uiCharacterState = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UICharacterState.GetDefaultName() ) as UICharacterState;
			if( uiCharacterState != null )
			{
				targetInventory = uiCharacterState._uiBag;
			}
			break;

		case InvenUIType.EquipCompose :
			UIEquipLevelUp uiEquipLevelUp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIEquipLevelUp.GetDefaultName() ) as UIEquipLevelUp;
			if( uiEquipLevelUp != null )
			{
				targetInventory = uiEquipLevelUp.GetUIBag();
			}
			break;

		case InvenUIType.EquipExtract :
			UIEquipExtract uiEquipExtract = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIEquipExtract.GetDefaultName() ) as UIEquipExtract;
			if( uiEquipExtract != null )
			{
				targetInventory = uiEquipExtract._uiInven;
			}
			break;

		case InvenUIType.RuneEquipInfo :
			UIRuneEquipInfo uiRuneEquipInfoList	= SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIRuneEquipInfo.GetDefaultName() ) as UIRuneEquipInfo;
			if( uiRuneEquipInfoList != null )
			{
				isEquippedAllRuneSlot	= uiRuneEquipInfoList.AllSlotsAreNotEquiped();
			}
			break;
		}

		if( targetInventory != null )
		{
			// GetItemSlot may call SetCustomMovePage, so the bag can be left on another page after
			// the search.
			UIItem targetItemSlot = GetItemSlot( targetInventory, _itemCode ); 
			if( targetItemSlot == null )  return;
			_InTimeChecker.Start();
		}
	} // CheckCondition ()

	/// <summary>
	/// Returns the slot holding itemCode, moving the bag's page and searching again each time the
	/// item isn't found on the current page. The search ends at the last page, returning null when
	/// no page holds the item.
	/// </summary>
	private UIItem GetItemSlot( UIBag uiBag, int itemCode )
	{
		UIItem targetItemSlot = uiBag.FindItemSlot( itemCode );
		// The && order matters: SetCustomMovePage is called only when the current page lacked the
		// item, so finding the slot leaves the page where it is.
		if( targetItemSlot == null && uiBag.SetCustomMovePage() )
		{
			// Example: with the item on the third page, the searches go null, move, null, move,
			// found, which is three searches and two page moves.
			targetItemSlot = GetItemSlot( uiBag, itemCode );
		}

		return targetItemSlot;
	}
} // QuestTriggerCondition_FindItemPage
