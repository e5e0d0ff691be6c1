/*
 * Shows the rune equip panel: a grid of rune slots for one rune page, a page selector, and a
 * scroll list of the stat bonuses from equipped runes. Reset rebuilds the view from RuneManager in
 * a fixed order: every slot set to Enable, old UIRunes removed, equipped runes placed and their
 * slots marked Equiped, the remaining slots rated by level, purchase and unlock, then the option
 * list and page label refreshed. As an IRuneDragDropAction, it gets DragBegin, then repeated
 * DragUpdate calls, then DragDrop. Raycasts along Vector3.forward from the dragged rune's cells
 * decide whether the drop equips or unequips. Both server replies end in Reset.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using UnityEngine;
using Holoville.HOTween;
using MsgPack;

/// <summary>
/// UIRuneEquipInfo
/// </summary>
public class UIRuneEquipInfo : UIContainerBase, IRuneDragDropAction
{
	/// <summary>
	/// Display state of one slot. SetSlotState maps each value to a slot animation, and only Enable
	/// lets Slot.IsEquipPossible accept a drop.
	/// </summary>
	public enum RuneSlotState
	{
		Enable,								// 사용 가능
		Lock,								// 칸 잠김
		NotEnoughLevel,						// 레벨이 모자름
		Equiped,							// 장착중
		IsNotBuyRunePage,					// 룬페이지가 구매가 안된 상태
		None,
	}

	protected Transform _root;

	protected PackedSprite _imgTitle;
	protected SpriteText _txtTitle;
	protected PackedSprite _imgRuneSlot;
	protected SpriteText _txtNotice;

	protected PackedSprite _imgRuneStatus;
	protected SpriteText _txtRuneStatus;

	protected BTButton _imgRunePageBg;
	protected SpriteText _txtRunePage;
	protected UIButton _btnRunePagePrev;
	protected UIButton _btnRunePageNext;

	protected PackedSprite _imgRuneNeedLv;
	protected SpriteText _txtRuneNeedLv;

	private UIRuneInvenPopup _uiRunePopup;
	/// <summary>
	/// Rune being dragged; set by SetActionRune, read by EquipRune and UnEquipRune, cleared in
	/// Reset and DroppedAction.
	/// </summary>
	private Rune _actionRune;
	private UIRune _actionUIRune;
	private UIScrollList _scrList;
	
	/// <summary>
	/// Page shown by this panel. A page's slots map to server equip positions by an offset of (page
	/// - 1) * _RuneMaxSlotCount.
	/// </summary>
	private int _currentRunePage;
	private int _selectedSlotIndex;
	
	protected Transform _ContainerRuneSlot;
	/// <summary>
	/// Structs, so code mutates them through _slots[i] in place; copying an element to a local
	/// would change only the copy.
	/// </summary>
	private Slot[] _slots;

	private UIRuneInven _uiRuneInven;

	/// <summary>
	/// Drag feedback callback from DragBegin; DragUpdate reports to it whether the current hover
	/// position would succeed, and DroppedAction clears it.
	/// </summary>
	private System.Action<bool> _response;
	/// <summary>
	/// Result of the last DragUpdate, read by DragDrop to choose between equip, unequip and a
	/// failed drop.
	/// </summary>
	private bool _isEquipPossible, _isUnEquipPossible;
	/// <summary>
	/// Scratch list for one InventoryToEquip pass, one entry per rune cell that hit a slot; emptied
	/// at the end of each pass and in DroppedAction.
	/// </summary>
	private List<bool> _hitSlotList = new List<bool>();

	//==================================================================================
    // []	[method] Static Method /UIRuneEquipInfo
    //==================================================================================
    public static string GetDefaultName()
    {
        return "UIRuneEquipInfo";
    }

	//==================================================================================
    // []	[method] Close Process /UIRuneEquipInfo
    //==================================================================================
	protected override void CloseProccess() 
	{
		// Also closes the inventory popup and puts RuneManager back on the first page, so the next
		// opener does not inherit the page left here.
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIRuneInvenPopup.GetDefaultName() );

		SingletonBase<RuneManager>.Instance.SetRunePage( RuneConstant.RuneCommonInfo._RuneMinPage );
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );  
	}

	public static UIRuneEquipInfo Create()
	{
		// Setup must run right after creation, because it fills texts, picks the page and opens
		// the container.
		UIRuneEquipInfo retMailUIContainer = Create<UIRuneEquipInfo> ( GetDefaultName(), 351173, false );

		retMailUIContainer.Setup();

		return retMailUIContainer;
	}


	protected override void SetActivatedInputBack()
	{
		// Sets _IsActivatedInputBack to false for this container.
		_IsActivatedInputBack = false;
	}


    protected override void SetChild()
    {
        base.SetChild();

		_root				= FindChildComponent<Transform>( this.transform,		"_root" );
		_imgRuneSlot		= FindChildComponent<PackedSprite>( _root,				"_imgRuneSlot" );
		_imgTitle			= FindChildComponent<PackedSprite>( _root,				"_imgTitle" );
		_txtTitle			= FindChildComponent<SpriteText>( _imgTitle.transform,	"_txtTitle" );
		_txtNotice			= FindChildComponent<SpriteText>( _root,				"_txtNotice" );
		_scrList			= FindChildComponent<UIScrollList>( _root,				"_scrList" );
		
		_imgRuneStatus		= FindChildComponent<PackedSprite>( _root,				"_imgRuneStatus" );
		_txtRuneStatus		= FindChildComponent<SpriteText>( _imgRuneStatus.transform,	"_txtRuneStatus" );

		_imgRunePageBg		= FindChildComponent<BTButton>( _root,	"_imgRunePageBg" );
		_txtRunePage		= FindChildComponent<SpriteText>( _imgRunePageBg.transform,	"_txtRunePage" );
		_btnRunePagePrev		= AddInputDelegate<UIButton>( _imgRunePageBg.transform,	"_btnRunePagePrev",		OnClickRunePagePrev );
		_btnRunePageNext		= AddInputDelegate<UIButton>( _imgRunePageBg.transform,	"_btnRunePageNext",		OnClickRunePageNext );

		_imgRuneNeedLv		= FindChildComponent<PackedSprite>( _root,	"_imgRuneNeedLv" );
		_txtRuneNeedLv		= FindChildComponent<SpriteText>( _imgRuneNeedLv.transform,	"_txtRuneNeedLv" );

		// Builds the child names "_btnRuneSlot0", "_btnRuneSlot1" and so on by cutting the builder
		// back to the prefix length each pass. InventoryToEquip and DragDrop later read the index
		// back from the digits of these names.
		StringBuilder objName = new StringBuilder();

		_slots = new Slot[ RuneConstant.RuneCommonInfo._RuneMaxSlotCount ];
		objName.Length = 0;
		objName.Append( "_btnRuneSlot" );
		int nameFormatLen = objName.Length;
		for( int i=0 ; i<_slots.Length ; ++i )
		{		
			objName.Length = nameFormatLen;
			objName.Append( i );
			_slots[ i ]._btn			= AddInputDelegate<UIButton>( _imgRuneSlot.transform,	objName.ToString(),		OnClickSlot );
			_slots[ i ]._imgSlotState	= FindChildComponent<PackedSprite>( _slots[ i ]._btn.transform,	"_imgSlotState" );
			_slots[ i ]._txtUnLockLevel	= FindChildComponent<SpriteText>( _slots[ i ]._imgSlotState.transform,	"_txtUnLockLevel" );

			_slots[ i ]._imgOutLine	= FindChildComponent<PackedSprite>( _slots[ i ]._btn.transform,	"_imgOutLine" );
		
			// State markers and outlines start hidden; SetSlotState and drag begin show them.
			_slots[ i ]._imgSlotState.gameObject.SetActive( false );
			_slots[ i ]._imgOutLine.gameObject.SetActive( false );
		}
    }

	//==================================================================================
    // []	[method] Setup /UIRuneEquipInfo
    //==================================================================================
	public void Setup()
	{
		_txtTitle.Text		= LocalizationUtil.GetMent( 920266002 );
		_txtNotice.Text		= LocalizationUtil.GetMent( 920266003 );

		_txtRuneStatus.Text = LocalizationUtil.GetMent( 920266016 );

		// Puts RuneManager in equip mode before the page is chosen and the view is built.
		SingletonBase<RuneManager>.Instance.SetRuneStateType( RuneConstant.RuneStateType.Equip );

		_hitSlotList.Clear();

		UIContainerBase findUIContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIRuneInven.GetDefaultName() );

		if( !!findUIContainerBase )
		{
			_uiRuneInven = findUIContainerBase as UIRuneInven;
		}

		// Forces the first page, then reads RuneManager's current page back, so both agree before
		// Reset uses _currentRunePage.
		SingletonBase<RuneManager>.Instance.SetRunePage( RuneConstant.RuneCommonInfo._RuneMinPage );
		_currentRunePage	= SingletonBase<RuneManager>.Instance._CurrentRunePage;

		Reset();

		// Enabled slots keep their marker hidden until a drag starts.
		SetActiveEnableSlot( false );

		Open();
	}

	public override void Refresh()
	{
		base.Refresh();

		Reset();
	}

	//==================================================================================
    // []	[public][method] 초기화 /UIRuneEquipInfo
    //==================================================================================
	public void Reset()
	{
		// 슬롯 초기화
		for( int i=0 ; i<_slots.Length ; ++i )
		{
			// Every slot starts as Enable, so only the later steps can give it another state.
			SetSlotState( i , RuneSlotState.Enable );
		}

		_actionUIRune = null;

		// 페이지 변경시 UIRune 삭제
		DestroyUIRunesFromChangePage();

		// 장착 룬 세팅
		SetEquipedRunes();

		// 슬롯 세팅
		ResetSlots();

		// 장착룬 옵션 값
		SetEquipedOptionValues();

		// 페이지 번호 세팅
		SetDisplayRunePageNumber();
	}

	/// <summary>
	/// Rates each slot not already marked Equiped by SetEquipedRunes, so it must run after that.
	/// The checks go in order, and the first that fails sets the state: hero level below the page's
	/// need gives NotEnoughLevel, an unbought page gives IsNotBuyRunePage, and a slot that
	/// RuneManager cannot equip gives Lock. Only slots that pass all three stay Enable.
	/// </summary>
	private void ResetSlots()
	{
		for( int i=0 ; i<_slots.Length ; ++i )
		{
			if( _slots[ i ]._state == RuneSlotState.Equiped )
			{
				continue;
			}
			

			// 페이지 레벨 비교
			if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[ (int)Value.HeroLevel.HeroLevel_Current ]._Value < SingletonBase<RuneManager>.Instance.GetPageNeedMinLevel( _currentRunePage ) )
			{
				SetSlotState( i , RuneSlotState.NotEnoughLevel );
				continue;
			}

			// 페이지 구매
			if( !SingletonBase<RuneManager>.Instance.IsRunePageBuy( _currentRunePage ) )
			{
				SetSlotState( i , RuneSlotState.IsNotBuyRunePage );
				continue;
			}

			// 슬롯 해금
			if( SingletonBase<RuneManager>.Instance.IsEquipPossible( i ) )
			{
				SetSlotState( i , RuneSlotState.Enable );
			}
			else
			{
				SetSlotState( i , RuneSlotState.Lock );
				continue;
			}

		}

		// SetSlotState showed the Enable markers, so this hides them again outside a drag.
		SetActiveEnableSlot( false );
	}


	/// <summary>
	/// Shows "current/max"; for example page 2 with a maximum of 5 reads "2/5".
	/// </summary>
	private void SetDisplayRunePageNumber()
	{
		StringBuilder formatPage = new StringBuilder();
		formatPage.Append( _currentRunePage );
		formatPage.Append( "/" );
		formatPage.Append( RuneConstant.RuneCommonInfo._RuneMaxPage );

		_txtRunePage.Text = formatPage.ToString();
	}


	public void SetActionRune( UIRune currentActionRune )
	{
		_actionUIRune = currentActionRune;

		// A null argument just clears the action rune and changes no display.
		if( !!_actionUIRune )
		{
			
			_actionUIRune.SetDepth( true );
			_actionUIRune.SetBoxCollider( false );
		}

	}


	public void SetActiveEnableSlot( bool isActive )
	{
		for( int i=0 ; i<_slots.Length ; ++i )
		{
			if( _slots[ i ]._state == RuneSlotState.Enable )
			{
				_slots[ i ]._imgSlotState.gameObject.SetActive( isActive );
			}

		}
	}


	/// <summary>
	/// Toggles the selection highlight of every UIRune placed under a slot button, whatever the
	/// slot's state is. Slots with no rune are skipped.
	/// </summary>
	public void SetForceActiveEnableSlot( bool isActive )
	{
		for( int i=0 ; i<_slots.Length ; ++i )
		{
			UIRune findUIRune = _slots[ i ]._btn.transform.GetComponentInChildren<UIRune>();
			if( findUIRune == null )
			{
				continue;
			}

			findUIRune.SetActiveSelect( isActive );
		}
	}



	/// <summary>
	/// For each rune equipped on this page, creates its UIRune at the stored equip position. Every
	/// active cell that resolves to a slot index of zero or more marks that slot Equiped and
	/// records the index on the UIRune. The collider stays off while this runs and is turned back
	/// on at the end. Entries whose UIRune returns no Rune are skipped before any slot is marked.
	/// </summary>
	private void SetEquipedRunes()
	{
		List<Rune> equipedList = SingletonBase<RuneManager>.Instance._RuneInventory.GetEquipInventoryRuneList( _currentRunePage );

		for( int i=0 ; i<equipedList.Count ; ++i )
		{
			UIRune newUIRune = CreateUIRune( equipedList[ i ] , equipedList[ i ].GetEquippedPos() );

			if( !!newUIRune )
			{

				Rune newRune = newUIRune.GetRune();

				if( newRune == null )
				{
					continue;
				}

				newUIRune.SetDepth( false );
				newUIRune.SetBoxCollider( false );

				for( int j=0 ; j<newUIRune.GetHierachyRuneActiveCount() ; ++j )
				{
					int newRuneSlotIndex = newUIRune.GetRuneSlotIndex( j );

					if( -1 >= newRuneSlotIndex )
					{
						continue;
					}


					SetSlotState( newRuneSlotIndex , RuneSlotState.Equiped );
					newUIRune.SetEquippedPos( j , newRuneSlotIndex );

				}

				newUIRune.SetBoxCollider( true );
			}

		}	

	}

	/// <summary>
	/// The required level text appears only when the page is not unlocked and is past the first
	/// page. An unlocked page, or a locked first page, hides it.
	/// </summary>
	private void ConfirmPageOpenNeedLevel()
	{
		if( SingletonBase<RuneManager>.Instance.IsRunePageUnlock( _currentRunePage ) )
		{
			_imgRuneNeedLv.gameObject.SetActive( false );
		}
		else
		{
			if( _currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage )
			{
				_imgRuneNeedLv.gameObject.SetActive( true );
				_txtRuneNeedLv.Text = GameUtil.InsertName( LocalizationUtil.GetMent( 920266017 ) , new string[] { SingletonBase<RuneManager>.Instance.GetPageNeedMinLevel( _currentRunePage ).ToString() } );
			}
			else
			{
				_imgRuneNeedLv.gameObject.SetActive( false );
			}

		}
	}
	

	/// <summary>
	/// Sets both the stored state and its look. Lock and NotEnoughLevel share the UnLock animation,
	/// and only NotEnoughLevel also shows the level text, built from the slot's unlock level on
	/// this page. IsNotBuyRunePage plays the Lock animation. Any other value, such as None, stores
	/// the state and changes nothing on screen.
	/// </summary>
	private void SetSlotState( int index, RuneSlotState slotState )
	{
		_slots[ index ]._state = slotState;

		switch( slotState )
		{
			case RuneSlotState.Enable:
			{
				_slots[ index ]._imgSlotState.gameObject.SetActive( true );
				_slots[ index ]._imgSlotState.PlayAnim( (int)RuneConstant.RuneSlotAnimType.Enable );
				_slots[ index ]._txtUnLockLevel.gameObject.SetActive( false );
				
			}
			break;
			case RuneSlotState.Lock:
			{
				_slots[ index ]._imgSlotState.gameObject.SetActive( true );
				_slots[ index ]._imgSlotState.PlayAnim( (int)RuneConstant.RuneSlotAnimType.UnLock );
				_slots[ index ]._txtUnLockLevel.gameObject.SetActive( false );
			}
			break;
			case RuneSlotState.NotEnoughLevel:
			{
				_slots[ index ]._imgSlotState.gameObject.SetActive( true );
				_slots[ index ]._imgSlotState.PlayAnim( (int)RuneConstant.RuneSlotAnimType.UnLock );
				_slots[ index ]._txtUnLockLevel.gameObject.SetActive( true );
				_slots[ index ]._txtUnLockLevel.Text = LocalizationUtil.GetMent( 920250011 ) + SingletonBase<RuneManager>.Instance.GetSlotUnLockNeedLevel( _currentRunePage , index ).ToString();
			}
			break;
			case RuneSlotState.IsNotBuyRunePage:
			{
				_slots[ index ]._imgSlotState.gameObject.SetActive( true );
				_slots[ index ]._imgSlotState.PlayAnim( (int)RuneConstant.RuneSlotAnimType.Lock );
				_slots[ index ]._txtUnLockLevel.gameObject.SetActive( false );
			}
			break;
			case RuneSlotState.Equiped:
			{
				_slots[ index ]._imgSlotState.gameObject.SetActive( true );
				_slots[ index ]._imgSlotState.PlayAnim( (int)RuneConstant.RuneSlotAnimType.Equiped );
				_slots[ index ]._txtUnLockLevel.gameObject.SetActive( false );
			}
			break;
		}
	}


	private UIRune CreateUIRune( Rune rune , int slotIndex )
	{
		// Turns the global equip position into a slot on this page. For example, with 6 slots per
		// page, position 8 on page 2 gives 8 - 6 = 2. The result must fall inside _slots or the
		// index access throws.
		int currentRuneSlotPage = slotIndex - ( ( _currentRunePage - 1 ) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount );

		// 스냅상태로 생성
		UIRune bgRune = UIRune.Create( _slots[ currentRuneSlotPage ]._btn.transform , Vector2.zero , (float)RuneConstant.RuneDepth.AnchorDepth );
		bgRune.Setup( rune, Vector2.one, true , true );
		bgRune.SetRuneShapeCenterPosition();

		Vector3 getLocalPos = bgRune.transform.localPosition;

		// Parent and position are set again after Create, and z is replaced with the equip-info
		// slot depth so the rune sits at that layer inside the slot.
		bgRune.transform.parent = _slots[ currentRuneSlotPage ]._btn.transform;

		getLocalPos.z = (float)RuneConstant.RuneDepth.EquipInfoSlotDepth;
		bgRune.transform.localPosition = getLocalPos;

		return bgRune;
	}


	private void EquipRune( int equipPos , System.Action<bool> response = null )
	{
		// _actionUIRune must be set; the request sends that rune's sequence, code and the global
		// equip position.
		Rune actionRune = _actionUIRune.GetRune();

		ProtocolManager.Instance.runeProtocol.RequestEquip( actionRune._Sequence , actionRune._Code , equipPos ,
			( bool isSuccess ) => {

				if( isSuccess )
				{
					// On success the whole page is rebuilt from RuneManager. The caller's response
					// runs whether the request succeeds or fails.
					Reset();

					UISystemFadeOutPopUp.Confirm( 920866011 , null );
					UIContainerRoot.PlayUISound( UIConstants.UISound.effect_accept );
				}

				if( null != response )
				{
					response( isSuccess );
				}
			});
	}

	private void UnEquipRune( System.Action<bool> response = null )
	{
		Rune actionRune = _actionUIRune.GetRune();

		// Sends the rune's current position from its own data, not a slot index from this panel.
		ProtocolManager.Instance.runeProtocol.RequestUnEquip( actionRune._Sequence , actionRune._Code , actionRune._Pos , 
			( bool isSuccess ) => {

				if( isSuccess )
				{
					Reset();
					UISystemFadeOutPopUp.Confirm( 920866005 , null );
				}

				if( null != response )
				{
					response( isSuccess );
				}
			});
	}



	/// <summary>
	/// Clears the slot states and closes every UIRune placed under a slot button. It returns early,
	/// changing nothing, when the rune inventory has no entry for the current page.
	/// </summary>
	private void DestroyUIRunesFromChangePage()
	{

		if( !SingletonBase<RuneManager>.Instance._RuneInventory.IsContainsPage( _currentRunePage ) )
		{
			return;
		}

		for( int i=0 ; i<_slots.Length ; ++i )
		{
			SetSlotState( i , RuneSlotState.Enable );

			UIRune findRune = _slots[ i ]._btn.transform.GetComponentInChildren<UIRune>();

			if( findRune == null )
			{
				continue;
			}

			findRune.Close();
		}
	}

	private void SetRunePage()
	{
		// RuneManager is told the page first, because ResetSlots and SetEquipedRunes read page
		// data through it.
		SingletonBase<RuneManager>.Instance.SetRunePage( _currentRunePage );

		ConfirmPageOpenNeedLevel();
		Reset();
	}

	#region Events
	private void OnClickRunePagePrev( ref POINTER_INFO ptr)
	{
		// 클릭시
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// 다른 UI 닫기
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			// The lower bound stops at the first page; the tap still plays its sound.
			if( _currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage )
			{
				// 페이지 변경시 UIRune 삭제
				DestroyUIRunesFromChangePage();

				// The old page's runes were destroyed before the page number changed, and Reset
				// inside SetRunePage tries the same for the new page.
				--_currentRunePage;
				SetRunePage();
			}
		}
	}

	private void OnClickRunePageNext( ref POINTER_INFO ptr)
	{
		// 클릭시
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// 다른 UI 닫기
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			// The upper bound stops at _RuneMaxPage.
			if( _currentRunePage < RuneConstant.RuneCommonInfo._RuneMaxPage )
			{
				// 페이지 변경시 UIRune 삭제
				DestroyUIRunesFromChangePage();

				++_currentRunePage;

				SetRunePage();
			}

		}
	}


	/// <summary>
	/// Handles slots only on pages past the first: it warns if the hero level is too low, or offers
	/// the page for purchase if it is not bought. Taps on the first page, or on a bought page with
	/// enough level, do nothing here; equipping happens only by drag.
	/// </summary>
	private void OnClickSlot( ref POINTER_INFO ptr )
	{
		// 클릭시
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}

		// 다른 UI 닫기
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

		// 다음페이지로 가기 클릭시에만
		if( _currentRunePage > RuneConstant.RuneCommonInfo._RuneMinPage )
		{
			// 페이지 레벨 비교
			if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[ (int)Value.HeroLevel.HeroLevel_Current ]._Value < SingletonBase<RuneManager>.Instance.GetPageNeedMinLevel( _currentRunePage ) )
			{
				UISystemFadeOutPopUp.Warning( 920866016 );
				return;
			}
				

			// 페이지 구매
			if( !SingletonBase<RuneManager>.Instance.IsRunePageBuy( _currentRunePage ) )
			{

				UISystemPopUp.Show(
				new SystemPopupInfo( LocalizationUtil.GetName( 920866015 ), GameUtil.InsertName( LocalizationUtil.GetMent( 920866015 ), new string[] { SingletonBase<RuneManager>.Instance.GetUnLockNeedHeroCoin( _currentRunePage ).ToString() } ), 
				() =>
				{
					// The cost is read again when the player confirms rather than reused from the
					// message text. The buy request is sent only if the hero's coins cover it;
					// otherwise a plain OK popup is shown.
					int needHeroCoin = SingletonBase<RuneManager>.Instance.GetUnLockNeedHeroCoin( _currentRunePage );
					if( needHeroCoin <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value )
					{
						ProtocolManager.Instance.runeProtocol.RequestRunePageBuy( _currentRunePage ,
						( bool isResult ) => {

							if( isResult )
							{
								UISystemFadeOutPopUp.Confirm( 920866017 );
								// A bought page changes the purchase checks in ResetSlots, so the
								// slot states are rebuilt.
								Reset();
							}
						} );
					}
					else
					{
						UISystemPopUp.Show(
						new SystemPopupInfo( 920801015, null, UISystemPopUp.ButtonTextCode.OK ) );
					}
				},
				null,
				UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null, -1, 0, null )
				);

				return;
			}

		}

	
	}
	#endregion // Events



	/// <summary>
	/// During a drag, each slot's outline shows the Enable style if the slot accepts a drop and the
	/// Disable style otherwise. Hiding the outlines leaves their styles untouched.
	/// </summary>
	public void SetActiveOutLine( bool isActive )
	{
		for( int i=0 ; i<_slots.Length ; ++i )
		{
			_slots[ i ].SetActiveOutLine( isActive );

			if( isActive )
			{
				bool isEquipPossible = _slots[ i ].IsEquipPossible();
				_slots[ i ].SetOutLineType( isEquipPossible ? (int)RuneConstant.RuneSlotState.Enable : (int)RuneConstant.RuneSlotState.Disable );
			}
		}
	}


	/// <summary>
	/// Changes only the stored state of the slots under the dragged rune's cells, without the
	/// visuals that the index overload applies. Cells with index -1 are skipped, and nothing
	/// happens with no action rune.
	/// </summary>
	public void SetSlotState( RuneSlotState slotState )
	{
		if( _actionUIRune == null )
		{
			return;
		}

		for( int i=0 ; i<_actionUIRune.GetHierachyRuneActiveCount() ; ++i )
		{
			int targetRuneSlot = _actionUIRune.GetRuneSlotIndex( i );

			if( targetRuneSlot == -1 )
			{
				continue;
			}

			_slots[ targetRuneSlot ].SetState( slotState );
		}
	}

	/// <summary>
	/// Returns true for an empty page, checked by stored state only.
	/// </summary>
	public bool AllSlotsAreNotEquiped()
	{
		for( int i=0 ; i<_slots.Length ; ++i )
		{
			if( _slots[ i ]._state == RuneSlotState.Equiped )
			{
				return false;
			}
		}

		return true;
	}

	#region Option Values
	/// <summary>
	/// Lists one row per option of each equipped rune code that RuneManager returns for the current
	/// hero. The list is cleared first so page changes do not stack rows, and a null dictionary
	/// leaves it empty.
	/// </summary>
	private void SetEquipedOptionValues()
	{
		_scrList.ClearList( true );

		Dictionary<int , List<RuneConstant.RuneEquipValue>> equipedRuneValueList = SingletonBase<RuneManager>.Instance.GetEquipedRuneValue( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );

		

		if( null != equipedRuneValueList )
		{
			int[] runeKeys = new int[ equipedRuneValueList.Count ];

			equipedRuneValueList.Keys.CopyTo( runeKeys , 0 );

			for( int i=0 ; i<runeKeys.Length ; ++i  )
			{
				int runeCode = runeKeys[ i ];

				if( equipedRuneValueList.ContainsKey( runeCode ) )
				{
					CreateOptionValueList( equipedRuneValueList[ runeCode ] );
				}
			}
		}
	}

	/// <summary>
	/// Formats each option by value type. For example, a Constant of 10 with page bonus factor 0.2
	/// gives "[#FFFFFF]+10 [#06FF00](+2)", and a Percent of 1.5 gives "+1.50%" plus "(+0.30%)".
	/// Other value types produce an empty value string but still add a row, and each row creates
	/// its own slot root in the scroll list.
	/// </summary>
	private void CreateOptionValueList( List<RuneConstant.RuneEquipValue> equipValueList )
	{
		// CheckList
		if ( null == equipValueList || 0 >= equipValueList.Count )
		{
			return;
		}

		// The bonus factor is read once per list, but IsPageBonus is checked per entry.
		float resultBonusValue = SingletonBase<RuneManager>.Instance.GetResultBonusValue( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );

		for( int i=0 ; i<equipValueList.Count ; ++i )
		{
			RuneConstant.RuneEquipValue equipValue = equipValueList[ i ];
			if( null == equipValue )
			{
				continue;
			}

			string strValue = string.Empty;
			string strName = equipValue._Name;
			int valueType = equipValue._ValueType;

			if( valueType == (int)BuffValueType.Constant )
			{
				int value = SingletonBase<RuneManager>.Instance.GetDisplayOptionValue<int>( valueType , equipValue._value );
				strValue = string.Format( "[#FFFFFF]+{0}" , value );

				if( SingletonBase<RuneManager>.Instance.IsPageBonus( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) )
				{
					strValue = string.Format( "{0} [#06FF00](+{1})" , strValue , ( value * resultBonusValue ).ToString() );
				}
			}
			else if( valueType == (int)BuffValueType.Percent )
			{
				float value = SingletonBase<RuneManager>.Instance.GetDisplayOptionValue<float>( valueType , equipValue._value );
				strValue = string.Format( "[#FFFFFF]+{0}%" , value.ToString("F2") );

				if( SingletonBase<RuneManager>.Instance.IsPageBonus( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) )
				{
					strValue = string.Format( "{0} [#06FF00](+{1}%)" , strValue , ( value * resultBonusValue ).ToString("F2") );
				}
			}

			UIRuneEquipInfoSlotRoot uiEquipSlotroot = UIRuneEquipInfoSlotRoot.Create( _scrList );
			UIRuneEquipInfoSlotBase uiEquipSlot = uiEquipSlotroot.GetEmptySlot();
			uiEquipSlot.InsertSlot( strName , strValue );
		}
	}

	#endregion //Option Values



	#region IRuneDragOringAction Member

	public void DragBegin( UIRune curRune , System.Action<bool> response )
	{
		// Kept so DragUpdate can report drop validity back to the dragging code until
		// DroppedAction clears it.
		_response = response;

		SetActionRune( curRune );
		// Outlines and enabled markers show only for the length of the drag; DroppedAction hides
		// both.
		SetActiveOutLine( true );
		SetActiveEnableSlot( true );

	}

	public void DragUpdate( ref Transform[] targetRunes )
	{
		if( null == targetRunes || targetRunes.Length <= 0 )
		{
			return;
		}

		// Move types other than ToEquip and ToInventory leave the flags from the previous update
		// unchanged.
		switch( SingletonBase<RuneManager>.Instance._runeMoveType )
		{
			case RuneConstant.RuneMovingType.ToEquip:
				{
					InventoryToEquip( ref targetRunes );
				}
				break;
			case RuneConstant.RuneMovingType.ToInventory:
				{
					EquipToInventory( ref targetRunes );
				}
				break;
		}
	}


	/// <summary>
	/// A rune dragged off the panel may land on another slot or back in the inventory, so both are
	/// checked. InventoryToEquip runs first and resets both flags. Then any cell whose ray hits the
	/// inventory background (an "_imgBg" inside the inventory container) or an inventory slot (a
	/// "_btnSlot" under "_imgBg") allows unequip. With no inventory found at Setup, unequip stays
	/// false and no second response is sent.
	/// </summary>
	private void EquipToInventory( ref Transform[] targetRunes )
	{
		
		InventoryToEquip( ref targetRunes );

		if( _uiRuneInven != null )
		{
			bool unEquipPossible = false;

			for( int i=0 ; i<targetRunes.Length ; ++i )
			{
				RaycastHit hit;
				if( Physics.Raycast( targetRunes[ i ].position , Vector3.forward, out hit ) )
				{
					Collider hitCollider = hit.collider;

					if( hitCollider == null )
					{
						continue;
					}

					if( hitCollider.transform == null )
					{
						continue;
					}

					Transform runeDragInvenBg = hitCollider.transform.parent;

					if( runeDragInvenBg == null )
					{
						continue;
					}

					bool isBG		=	hitCollider.name.Contains( "_imgBg" ) && runeDragInvenBg.name.Contains( UIRuneInven.GetDefaultName() );
					bool isInvenSlot =	hitCollider.name.Contains( "_btnSlot" ) && runeDragInvenBg.name.Contains( "_imgBg" );

					if( isBG || isInvenSlot )
					{
						unEquipPossible = true;
						break;
					}
				}
			}

			_isUnEquipPossible = unEquipPossible;

			_uiRuneInven.SetRuneUnEquipAction( unEquipPossible );


			if( null != _response )
			{
				// The callback can run twice per update; this later call reports whether either
				// drop would succeed.
				_response( _isEquipPossible || _isUnEquipPossible );
			}
		}
	}


	/// <summary>
	/// Casts a ray forward from each cell of the dragged rune. Each hit on a rune slot button
	/// records whether that slot is Enable, using the digits of its name as the index. The drop is
	/// valid only if every cell hit a slot and every hit slot is Enable. For example, a three-cell
	/// rune with two cells over enabled slots gives 2 != 3 and fails.
	/// </summary>
	private void InventoryToEquip( ref Transform[] targetRunes )
	{
		_isEquipPossible = false;
		_isUnEquipPossible = false;

		for( int i=0 ; i<targetRunes.Length ; ++i )
		{
			bool isEquipPossibleRune = false;

			RaycastHit hit;
			if( Physics.Raycast( targetRunes[ i ].position , Vector3.forward , out hit ) )
			{
				if( hit.collider.name.Contains( "_btnRuneSlot" ) )
				{
					string slotObjName = hit.collider.gameObject.name;

					string number = string.Empty;
					for( int j=0 ; j<slotObjName.Length ; ++j )
					{
						if( char.IsDigit( slotObjName[ j ] ) )
						{
							number += slotObjName[ j ];
						}
					}

					int slotIndex = Convert.ToInt32( number );

					isEquipPossibleRune = _slots[ slotIndex ].IsEquipPossible();

					_hitSlotList.Add( isEquipPossibleRune );
				}
			}
		}

		// The result is computed only when a callback is set, so without one _isEquipPossible
		// stays false from the reset above.
		if( null != _response )
		{
			bool isEquipPossibleCheck = true;

			for( int i=0 ; i<_hitSlotList.Count ; ++i )
			{
				if( _hitSlotList[ i ] == false )
				{
					isEquipPossibleCheck = false;
					break;
				}
			}

			if( _hitSlotList.Count != targetRunes.Length )
			{
				isEquipPossibleCheck = false;
			}

			_isEquipPossible = isEquipPossibleCheck;
			_response( _isEquipPossible );
		}

		_hitSlotList.Clear();
	}



	/// <summary>
	/// If the last update said equip, this snaps the rune container onto the slot under it, keeping
	/// its own z depth, and sends an equip request with the global position. A drop where any
	/// cell's recorded position already equals that slot is not sent. Otherwise, a ToInventory drag
	/// that allowed unequip sends an unequip request, and anything else ends as a failed drop at
	/// once.
	/// </summary>
	public void DragDrop( UIRune targetRune, System.Action<bool> response = null )
	{
		if( targetRune == null )
		{
			return;
		}

		bool isSuccess = false;

		if( _isEquipPossible )
		{
			Transform runeContainerTr = targetRune._runeContainer.transform;

			RaycastHit hit;
			if( runeContainerTr != null && Physics.Raycast( runeContainerTr.position , Vector3.forward , out hit ) && hit.collider.name.Contains( "_btnRuneSlot" ) )
			{
				string slotObjName = hit.collider.gameObject.name;

				string number = string.Empty;
				for( int j=0 ; j<slotObjName.Length ; ++j )
				{
					if( char.IsDigit( slotObjName[ j ] ) )
					{
						number += slotObjName[ j ];
					}
				}

				int slotIndex = Convert.ToInt32( number );

				// 슬롯 위치로 이동 (깊이 유지)
				float containerDepth = runeContainerTr.position.z;
				runeContainerTr.position = _slots[ slotIndex ]._btn.transform.position;
				Vector3 snapPos = runeContainerTr.position;
				snapPos.z = containerDepth;
				runeContainerTr.position = snapPos;

				isSuccess = true;

				// 같은 위치에 다시 놓은 경우
				for( int j=0 ; j<targetRune.GetHierachyRuneActiveCount() ; ++j )
				{
					if( targetRune.GetEquippedPos( j ) == slotIndex )
					{
						isSuccess = false;
					}
				}

				if( isSuccess )
				{
					// Converts back to a global position; for example, slot 2 on page 2 with 6
					// slots per page gives 2 + 6 = 8.
					int equipPos = slotIndex + ( ( _currentRunePage - 1 ) * RuneConstant.RuneCommonInfo._RuneMaxSlotCount );

					EquipRune( equipPos ,
						( bool isResult ) => {

							isSuccess = isResult;
							DroppedAction( isResult , response );
						}
					);
				}
			}
		}

		if( !isSuccess )
		{
			// isSuccess is set before the request so the failure branch below does not also run;
			// the real result goes to DroppedAction through the callback.
			if( SingletonBase<RuneManager>.Instance._runeMoveType == RuneConstant.RuneMovingType.ToInventory && _isUnEquipPossible == true )
			{
				isSuccess = true;

				UnEquipRune(
					( bool isResult ) => {

						isSuccess = isResult;
						DroppedAction( isSuccess , response );
					}
				);
			}
			else
			{
				DroppedAction( isSuccess , response );
			}
		}
		
	}



	/// <summary>
	/// Always ends the drag: it reports the result to the drop caller, drops the update callback
	/// and action rune, and hides outlines and enabled markers. It runs either directly or from a
	/// server callback.
	/// </summary>
	private void DroppedAction( bool isSuccess , System.Action<bool> response = null )
	{
		_hitSlotList.Clear();

		if( null != response )
		{
			response( isSuccess );
		}

		_response = null;

		SetActiveOutLine( false );
		SetActiveEnableSlot( false );

		_actionUIRune = null;
	}

	#endregion // IRuneDragOringAction Member


	#region Slot
	/// <summary>
	/// View handles and stored state for one slot; _state is what drag checks read.
	/// </summary>
	private struct Slot
	{
		public UIButton _btn;
		public PackedSprite _imgSlotState;
		public SpriteText _txtUnLockLevel;
		public PackedSprite _imgOutLine;
		public RuneSlotState _state;


		public void SetActiveOutLine( bool isActive )
		{
			if( _imgOutLine != null )
			{
				_imgOutLine.gameObject.SetActive( isActive );
			}
		}

		public void SetOutLineType( int animIndex )
		{
			if( _imgOutLine != null )
			{
				_imgOutLine.PlayAnim( animIndex );
			}
		}


		public void SetState( RuneSlotState slotState )
		{
			_state = slotState;
		}

		/// <summary>
		/// Only Enable counts; Equiped, locked and unbought slots all reject a drop.
		/// </summary>
		public bool IsEquipPossible()
		{
			return ( _state == RuneSlotState.Enable );
		}
	}
	#endregion //Slot

}
