/*
 * Checks whether the bag of one chosen open screen shows a slot holding a configured item code;
 * for the rune screen it reacts to the state of the rune slots instead. CheckCondition picks the
 * screen by _invenUIType through UIControlManager and reads that screen's bag. When the slot is
 * found, it stores the slot in _questTriggerParameters and starts _InTimeChecker. When the chosen
 * screen isn't open, none of the cases does anything.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ExistInvenSlot : QuestTriggerConditionBase
{
	/// <summary>
	/// Item code searched for in the chosen screen's bag; the RuneEquipInfo case does not use it.
	/// </summary>
	[SerializeField]
	protected int _itemCode;

	/// <summary>
	/// Receives the found item slot; in the rune case, its GameObject is also where the search for
	/// the parent Quest starts.
	/// </summary>
	[SerializeField]
	protected QuestTriggerParameters _questTriggerParameters;

	/// <summary>
	/// Selects which open screen's bag is searched; RuneEquipInfo switches to the rune-slot check
	/// instead.
	/// </summary>
	[SerializeField]
	protected InvenUIType _invenUIType;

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
		// The rune case never sets targetInventory, so for that type the item search below is
		// skipped entirely.
		UIBag targetInventory		= null;
		bool isEquippedAllRuneSlot	= false;
		bool isRuneEquipInfoOpened	= false;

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
				// Stores the value AllSlotsAreNotEquiped returns; the branch after the item search
				// decides on it.
				isEquippedAllRuneSlot	= uiRuneEquipInfoList.AllSlotsAreNotEquiped();
				isRuneEquipInfoOpened	= true;
			}	
			break;
		}

		if( targetInventory != null )
		{
			// A null slot leaves the condition unmet on this check.
			UIItem targetItemSlot = targetInventory.FindItemSlot( _itemCode );

			if( targetItemSlot != null )
			{
				_questTriggerParameters.SetParameter( targetItemSlot );
				_InTimeChecker.Start();
			}
		}

		// The rune branch acts on the inverted flag: while some slot is equipped, the parent
		// quest's reward is requested and any focus is released instead of starting the timer.
		// Nothing is done when the rune screen is absent.
		if( _invenUIType == InvenUIType.RuneEquipInfo && isRuneEquipInfoOpened )
		{
			if( isEquippedAllRuneSlot == false )
			{
				// GetComponentInParent searches from the parameters object's own GameObject
				// upward, so it must sit at or under a Quest; otherwise no reward is requested.
				Quest parentQuest = _questTriggerParameters.gameObject.GetComponentInParent<Quest>();

				if( parentQuest != null )
				{
					SingletonGameObjectBase<QuestManager>.Instance.RequestReward( parentQuest._Code );
					UIFocusScreen uiFocusScreen = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIFocusScreen.GetDefaultName() ) as UIFocusScreen;

					if( uiFocusScreen != null )
					{
						uiFocusScreen.ReleaseFocus();
					}
				}
			}
			else
			{
				_InTimeChecker.Start();
			}
		}
	} // CheckCondition ()
} // QuestTriggerCondition_ExistInvenSlot
