/*
 * Record toggle with start and stop buttons driven by RecordManager. Create parents the container
 * and registers it with RecordManager, so plugin callbacks can update the buttons. _Awake binds
 * both buttons and shows the one that matches the current recording state. Start asks for
 * confirmation before recording with the microphone, while stop acts at once.
 */
using UnityEngine;

public class UIRecord : UIContainerBase
{
	private UIButton _btnStartRec;
	private UIButton _btnStopRec;

	public static string GetDefaultName()	{ return "UIRecord"; }
		
	public static UIRecord Create( Transform parent )
	{
		UIRecord ui = Create<UIRecord>( GetDefaultName(), 568338, false, null );
		ui.transform.parent = parent;
		ui.transform.localPosition = new Vector3( 0.0f, 0.0f, -10.0f );

		SingletonGameObjectBase< RecordManager >.Instance.SetUI( ui );

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	protected override void _Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		_btnStartRec = UIContainerRoot.SetInputDelegate<UIButton>( transform, "_btnRecStart", OnClickRecStart );
		_btnStopRec = UIContainerRoot.SetInputDelegate< UIButton >( transform, "_btnRecStop", OnClickRecStop );

		bool isRec = SingletonGameObjectBase< RecordManager >.Instance.IsRecording();
		ChangeBtnState( isRec );
	}

	/// <summary>
	/// Exactly one button is visible: start while not recording, stop while recording.
	/// </summary>
	public void ChangeBtnState( bool isRec )
	{
		if ( _btnStartRec == null || _btnStopRec == null )
		{
			Debug.LogError( "null ref _btnStartRec and _btnStopRec" );
			return;
		}
		_btnStartRec.gameObject.SetActive( !isRec );
		_btnStopRec.gameObject.SetActive( isRec );
	}

	private void OnClickRecStart( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		
		// Releases every other UI target except the one under this pointer.
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);


		UIContainerRoot.PlayUISound(UIConstants.UISound.select_item);

		SystemPopupInfo info = null;
		
		info
		= new SystemPopupInfo
		(
		 /*_TitelTID*/ 920838001,
		() =>
		{							
			// 녹화시작버튼 클릭시
			SingletonGameObjectBase< RecordManager >.Instance.StartRec( true );
			// The buttons flip at once, and RecordManager's start callbacks set them again on
			// success or failure.
			ChangeBtnState( true );
		},
		null,
		UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel
		);
		
		UISystemPopUp.Show(info, false);
	}

	private void OnClickRecStop( ref POINTER_INFO ptr )
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);


		UIContainerRoot.PlayUISound(UIConstants.UISound.select_item);

		SingletonGameObjectBase< RecordManager >.Instance.StopRec();
		// The stop callbacks later restore the stop button if stopping fails.
		ChangeBtnState( false );
	}
}
