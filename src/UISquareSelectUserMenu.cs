/*
 * Popup menu for another player in the village, with Info, Whisper and PVP buttons plus a
 * full-screen background button. Create uses a fixed container name. Setup fills in the player's
 * name and class thumbnail, then places the menu beside the given point, clamped inside the UI
 * camera's screen, and opens it. The menu closes on back input, a background tap, a back-step UI
 * appearing, or after Info or Whisper. Closing clears the selected other player unless Info was
 * tapped, then destroys the container.
 */
using UnityEngine;


public class UISquareSelectUserMenu : UIContainerBase
{
	/// <summary>
	/// The order must match the parallel arrays in SetChild; End is the button count.
	/// </summary>
	private enum MenuButtonType
	{
		Info = 0,
		Whisper,
		PVP,
		End
	}
	/// <summary>
	/// Margin kept between the menu and the screen edge when it is clamped.
	/// </summary>
	private const float _ClearSpace = 3;

	private Transform _container = null;
	private PackedSprite _imgBg = null;
	private PackedSprite _imgPictureBg = null;
	private SimpleSprite _imgPicture = null;
	private SpriteText _txtName = null;

	private MenuButton[] _btnMenu = null;
	private UIButton _btnBg = null;

	private CharacterInfo _info;
	private int _userSeq = 0;
	/// <summary>
	/// Set by OnClickInfo before Close so that CloseProccess keeps the other-player selection, then
	/// reset there.
	/// </summary>
	private bool _isClickedInfo = false;

	private struct MenuButton
	{
		public UIButton _btn;
		public SpriteText _txt;

	}
	

	public UISquareSelectUserMenu() : base()
	{

	}

	public static new string GetDefaultName()
	{
		string defaultName = "UISquareSelectUserMenu";
		return defaultName;
	}

	public static UISquareSelectUserMenu Create( Vector3 position, int userSeq, CharacterInfo info )
	{
		UISquareSelectUserMenu container = UIContainerBase.Create<UISquareSelectUserMenu>( GetDefaultName(), (uint)UI.eSquareSelectUserMenu, false , null );
		container.Setup( position, userSeq, info );
		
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

	public CharacterInfo _Info
	{
		get{ return _info; }
	}

	protected override void SetChild()
	{
		base.SetChild();

		_container = UIContainerRoot.FindChildComponent<Transform>( this.transform, "_container" );
		_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgBg" );
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>( _imgBg.transform, "_txtName" );
		_imgPictureBg = UIContainerRoot.FindChildComponent<PackedSprite>( _imgBg.transform, "_imgPictureBg" );
		_imgPicture = UIContainerRoot.FindChildComponent<SimpleSprite>( _imgPictureBg.transform, "_imgPicture" );

		// These four arrays are parallel and indexed by MenuButtonType, so a new button needs an
		// entry in each array and an enum value before End.
		string[] buttonName = new string[]{ "_btnInfo", "_btnWhisper", "_btnPVP"  };
		string[] buttonTxt = new string[] { "_txtInfo", "_txtWhisper", "_txtPVP"  };
		EZInputDelegate[] confirmDelegate = new EZInputDelegate[]{ OnClickInfo, OnClickWhisper, OnClickPVP };
		int[] mentKeys = new int[]{ 920269001, 920269002, 920269003 };

		_btnMenu = new MenuButton[(int)MenuButtonType.End];
		for( int i = 0; i < (int)MenuButtonType.End; ++i )
		{
			_btnMenu[i]._btn = UIContainerRoot.FindChildComponent<UIButton>( _imgBg.transform, buttonName[i] );
			_btnMenu[i]._txt = UIContainerRoot.FindChildComponent<SpriteText>( _btnMenu[i]._btn.transform, buttonTxt[i] );
			_btnMenu[i]._btn.AddInputDelegate( confirmDelegate[i] );
			_btnMenu[i]._txt.Text = LocalizationUtil.GetMent( mentKeys[i] );
		}

		// A tap anywhere on the background closes the menu.
		_btnBg = UIContainerRoot.AddInputDelegate<UIButton>( transform, "_btnBg", OnClickBg );
	}

	public void Setup( Vector3 position, int userSeq, CharacterInfo info )
	{
		// Setup does nothing if the game object has no name.
		if( string.IsNullOrEmpty( this.name ) )
			return;
		
		_userSeq = userSeq;
		_info = info;
		_txtName.Text = _info._Name;		

		// The class thumbnail key comes from the data table by class code and is shown at 70×70.
		ChangeSimpleSprite( _imgPicture, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _info._CharacterClassCode, "thumbnail_key" ), 70, 70, false );


		SetPosition( position );

		Open();

		UIContainerRoot.TransformEffect( transform );
	}

	void Update()
	{
		// Polled every frame, so any back-step UI that appears closes the menu.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI() )
		{
			Close();
		}
	}

	public void SetPosition( Vector3 position )
	{
		// Scales sprite sizes to UI units: an orthographic size of 400 gives a ratio of 1 and 200
		// gives 0.5. With a width of 300 and a ratio of 1, x moves right by 150, putting the
		// menu's top-left at the point; z keeps the current depth.
		float uiDistance = ( SingletonBase<CameraManager>.Instance._uiCamera._camera.orthographicSize / 400f );

		position.x += ( _imgBg.width * 0.5f ) * uiDistance;
		position.y -= ( _imgBg.height * 0.5f ) * uiDistance;
		position.z = transform.position.z;
		
		transform.position = CheckCollisionViewport( position, uiDistance );
	}

	public void SetEnablePVP( bool enable )
	{
		_btnMenu[(int)MenuButtonType.PVP]._btn.controlIsEnabled = enable;
	}

	private Vector3 CheckCollisionViewport( Vector3 position, float ratio )
	{
		// Example: pixelWidth 1280 gives a half width of 640. A half sprite width of 150 at x =
		// 600 reaches 750, past 640, so x becomes 640 − 150 − 3 = 487.
		float screenHalfWidth = SingletonBase<CameraManager>.Instance._uiCamera._camera.pixelWidth * 0.5f;
		float screenHalfHeight = SingletonBase<CameraManager>.Instance._uiCamera._camera.pixelHeight * 0.5f;

		float halfSpriteWidth = ( _imgBg.width * 0.5f ) * ratio;
		float halfSpriteHeight = ( _imgBg.height * 0.5f ) * ratio;

		float posLeft = position.x - halfSpriteWidth;
		float posRight = position.x + halfSpriteWidth;
		float posBottom = position.y - halfSpriteHeight;
		float posTop = position.y + halfSpriteHeight;

		float resultPosX = position.x;
		float resultPostY = position.y;
		// The left edge is checked first, so when the menu is wider than the screen only the left
		// correction applies; the same holds for the bottom below.
		if( posLeft < -screenHalfWidth )
			resultPosX = -screenHalfWidth + halfSpriteWidth + _ClearSpace;
		else if( screenHalfWidth < posRight )
			resultPosX = screenHalfWidth - halfSpriteWidth - _ClearSpace;

		if( posBottom < -screenHalfHeight )
			resultPostY = -screenHalfHeight + halfSpriteHeight + _ClearSpace;
		else if( screenHalfHeight < posTop )
			resultPostY = screenHalfHeight - halfSpriteHeight - _ClearSpace;

		return new Vector3( resultPosX, resultPostY, position.z );
	}

	protected override void CloseProccess()
	{
		if( !_isClickedInfo )
		{
			// Only when Info was not tapped is the selected other player cleared to null.
			SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer( null );
		}

		_isClickedInfo = false;

		// Destroyed by the same fixed name Create used.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( GetDefaultName() );
	}

	public void OnClickInfo( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase< UIControlManager >.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform, null );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			// The flag is set before Close because CloseProccess reads it to decide whether to
			// keep the selection.
			ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList( _info._Sequence );
			_isClickedInfo = true;
			Close();
		}
	}

	public void OnClickWhisper( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase< UIControlManager >.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform, null );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			// The chat is enlarged first; if the large chat container then exists, it switches to
			// the secret tab addressed to the shown name.
			SingletonGameObjectBase<ChatManager>.Instance.ChangeSize( Chat.ChatSize.Large, true );

			if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIChatLarge.GetDefaultName() ) )
			{
				UIChatLarge uiChat = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIChatLarge.GetDefaultName() ) as UIChatLarge;

				uiChat.SetAttribute( Chat.ChatTab.Secret, _txtName.Text );
			}

			Close();
		}
	}

	public void OnClickPVP( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase< UIControlManager >.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform, null );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			// PVP leaves the menu open; SetEnablePVP can turn this button off.
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.FriendlyPvp );
		}
	}

	public void OnClickBg( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			Close();
		}
	}

}
