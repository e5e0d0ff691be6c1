/*
 * Drives one pooled mod list row with two buttons, each leading the player to a content's
 * building. InsertItem stores two ModInfo entries, either of which may be null to hide its button,
 * and enables the child. SetChildObject binds the buttons under _slot01 and _slot02. Initialize
 * then has each button draw its localized label and either its normal images or disabled images
 * with a level notice. Tapping an open button starts automatic movement and closes the mod list;
 * tapping a locked one shows the level-lock popup instead.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIModListSlotBase : UILItemChildContainerBase
{
	private UIModListSlot _uiRoot = null;

	private ButtonSlot[] _btnSlots = null;

	/// <summary>
	/// Fixed description of one button: its content type, the normal, over and disable image keys,
	/// the label code and the building the player is moved to.
	/// </summary>
	public class ModInfo
	{
		public ContentsExcuteManager.ContentsType _contentType;
		public int _normalImgKey;
		public int _overImgKey;
		public int _disableImgKey;
		public int _modTextCode;
		public int _modLevelLimitTextCode;
		public AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING _buildingMoveType;

		public ModInfo(ContentsExcuteManager.ContentsType contentsType, int normalImgKey, int overImgKey, int disableImgKey, int modTextCode, int modLevelLimitTextCode, AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING buildingMoveType)
		{
			_contentType = contentsType;
			_normalImgKey = normalImgKey;
			_overImgKey = overImgKey;
			_disableImgKey = disableImgKey;
			_modTextCode = modTextCode;
			_modLevelLimitTextCode = modLevelLimitTextCode;
			_buildingMoveType = buildingMoveType;
		}
	}

	/// <summary>
	/// Binds and draws one button of the row. SetChild must run before Setup or any click, and
	/// _modInfo must be set before Setup draws anything.
	/// </summary>
	private class ButtonSlot
	{
		private UIModListSlotBase _slotBase = null;

		private UIButton _btnMod = null;
		private SimpleSprite _imgNormal = null;
		private SimpleSprite _imgOver = null;
		private SpriteText _txtMod = null;
		private PackedSprite _imgLock = null;
		private SpriteText _txtLevel = null;

		public ModInfo _modInfo = null;

		public ButtonSlot()
		{
		}

		public void SetChild( UIModListSlotBase slotBase, Transform btnRoot )
		{
			_slotBase = slotBase;

			//슬롯 버튼
			_btnMod = UIContainerRoot.FindChildComponent<UIButton>( btnRoot, "_btnMod" );
			_btnMod.SetInputDelegate( OnClickMod );
			_btnMod.OnControlStateChanged = OnButtonStateChanged;
			_imgNormal = UIContainerRoot.FindChildComponent<SimpleSprite>(btnRoot, "_btnMod/_imgNormal" );
			_imgOver = UIContainerRoot.FindChildComponent<SimpleSprite>(btnRoot, "_btnMod/_imgOver" );
			_txtMod = UIContainerRoot.FindChildComponent<SpriteText>( btnRoot, "_txtMod" );

			//잠김 처리
			_imgLock = UIContainerRoot.FindChildComponent<PackedSprite>( btnRoot, "_imgLock" );
			_txtLevel = UIContainerRoot.FindChildComponent<SpriteText>( btnRoot, "_txtLevel" );
		}

		private void OnClickMod( ref POINTER_INFO ptr )
		{
			if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
				UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
				UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

				//Lock 체크 하지만 버튼은 항상 활성화 상태
				if (SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(_modInfo._contentType)) 
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.ShowLevelLockPopup(_modInfo._contentType);
					return;
				}				

				//이동 후 창닫기
				SingletonBase<AutomaticMovingManager>.Instance.MoveInfo((int)_modInfo._buildingMoveType);
				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIModList.GetDefaultName() );
			}
		}

		private void OnButtonStateChanged(UIButton.CONTROL_STATE prevCtrlState, UIButton.CONTROL_STATE curCtrlState)
		{
			// Pressed and hover show the over image, and normal shows the normal image. Any other
			// state leaves both images as they were.
			switch(curCtrlState)
			{
			case UIButton.CONTROL_STATE.NORMAL :	//일반

				_imgNormal.gameObject.SetActive(true);
				_imgOver.gameObject.SetActive(false);

				break;
			case UIButton.CONTROL_STATE.ON :		//눌림
			case UIButton.CONTROL_STATE.OVER :		//마우스 올림

				_imgNormal.gameObject.SetActive(false);
				_imgOver.gameObject.SetActive(true);

				break;
			}

		}

		/// <summary>
		/// 슬롯을 데이터를 설정합니다.
		/// </summary>
		public void Setup()
		{
			if (_modInfo == null)
			{
				_btnMod.gameObject.SetActive(false);
			}
			else
			{	
				_btnMod.gameObject.SetActive(true);
				_txtMod.Text = LocalizationUtil.GetMent( _modInfo._modTextCode );

				// A button counts as open only when its content is available and not level-locked.
				// Otherwise both images use the disable key, and the lock icon and unlock level
				// appear.
				bool contentsAvailable = SingletonGameObjectBase<ContentsExcuteManager>.Instance.GetContentsAvailable(_modInfo._contentType)
					&& !SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(_modInfo._contentType);

				if (contentsAvailable == true)
				{
					// Each image loads with a callback that refreshes the row's clip rect, so the
					// newly loaded sprite is clipped to the scroll view.
					_slotBase._uiRoot.ChangeSimpleSprite(_imgNormal, _modInfo._normalImgKey, 500, 153, false
					                                     , (obj) => {
						_slotBase._uiLitemRoot.RefreshClipedRect();
					});
					
					_slotBase._uiRoot.ChangeSimpleSprite(_imgOver, _modInfo._overImgKey, 500, 153, false
					                                     , (obj) => {
						_slotBase._uiLitemRoot.RefreshClipedRect();
					});

					_imgLock.gameObject.SetActive(false);
					_txtLevel.gameObject.SetActive(false);
				}
				else
				{
					_slotBase._uiRoot.ChangeSimpleSprite(_imgNormal, _modInfo._disableImgKey, 500, 153, false
					                                     , (obj) => {
						_slotBase._uiLitemRoot.RefreshClipedRect();
					});
					
					_slotBase._uiRoot.ChangeSimpleSprite(_imgOver, _modInfo._disableImgKey, 500, 153, false
					                                     , (obj) => {
						_slotBase._uiLitemRoot.RefreshClipedRect();
					});

					_imgLock.gameObject.SetActive(true);
					_txtLevel.gameObject.SetActive(true);

					int openLv = SingletonGameObjectBase<ContentsExcuteManager>.Instance.GetContentUnlockLevel(_modInfo._contentType);
					// The unlock level is appended straight after the localized prefix with no
					// separator, for example level 30 adds "30".
					_txtLevel.Text = string.Format("{0}{1}",LocalizationUtil.GetMent(920248002),openLv);
				}
			}
		}
	}

	public UIModListSlotBase( string name, UILItemRoot itemRoot, Vector3 position ) : base( name, itemRoot, position )
	{
	}
	
	protected override void DetachChildObject()
	{
		if( _uiRoot == null )
		{
			_uiRoot = _child.GetComponent<UIModListSlot>();
		}
		
		if( _uiRoot != null )
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab( typeof( UIModListSlot ).ToString(), _uiRoot );
			_uiRoot.TryUnloadPathKey();
		}
	}
	
	protected override int GetChildObjectPathKey()
	{
		return UIModListSlot.GetPrefabPathKey();
	}
	
	protected override GameObject GetChildResource()
	{
		UIModListSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource( typeof( UIModListSlot ).ToString() ) as UIModListSlot;
		
		if( resource == null )
		{
			return null;
		}
		
		return resource.gameObject;
	}

	protected override void SetChildObject() 
	{
		if( _child == null ) 
		{
			return;
		}

		_uiRoot = _child.GetComponent<UIModListSlot>();

		// InsertItem may have created the array already. Both places create it on demand, so
		// either call order works.
		if ( _btnSlots == null ) 
		{
			_btnSlots = new ButtonSlot[2];
			for( int i=0; i<2; ++i)
			{
				_btnSlots[i] = new ButtonSlot();
			}
		}
		
		for( int i=0; i<2; ++i)
		{
			// "{0:00}" pads to two digits, so the buttons are looked up as _slot01 and _slot02.
			Transform child = UIContainerRoot.FindChildComponent<Transform>( _child.transform, string.Format("_slot{0:00}", i+1) );
			_btnSlots[i].SetChild( this, child );
		}
	}
	
	protected override void Initialize()
	{
		if( _btnSlots == null )
			return;
		
		for( int i=0; i<2; ++i)
		{
			_btnSlots[i].Setup();
		}
	}
	
	public void InsertItem( ModInfo modInfo01, ModInfo modInfo02 )
	{
		if( _btnSlots == null ) 
		{
			_btnSlots = new ButtonSlot[2];
			for( int i=0; i<2; ++i)
			{
				_btnSlots[i] = new ButtonSlot();
			}
		}

		// Null entries are allowed, and Setup hides the matching button.
		_btnSlots[0]._modInfo = modInfo01;
		_btnSlots[1]._modInfo = modInfo02;

		_isInit = true;

		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
}
