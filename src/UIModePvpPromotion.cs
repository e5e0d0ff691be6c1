/*
 * Shows a grade-promotion popup for PvP or async PvP. Setup fills in the texts and a rank image
 * sized for the mode, then hides the buttons while a tutorial is active. The OK button or the back
 * key plays a sound and closes the popup; CloseProccess then destroys it and starts the
 * grade-change effect for the mode it was opened with.
 */
using UnityEngine;
using System.Collections;

public class UIModePvpPromotion : UIContainerBase {
	/// <summary>
	/// Hidden and shown together with _btn while WaitForCompulsionTutorial waits.
	/// </summary>
	protected UIButton				_btnBlock;
	
	protected BTButton				_btn;
	protected UIButton				_btnOk;
	protected SpriteText			_txtOk;

	protected SimpleSprite			_imgRank;
	protected SpriteText			_txtCongraturation;

	protected SpriteText			_txtExplain;


	// 비표시 패러미터

	private ModeInfoManager.ModeType _curModeType;
	
	public static string GetDefaultName() { //UI 프리팹의 이름을 가져옵니다.
		return "UIModePvpPromotion";
	}

	protected override void SetActivatedInputBack() {
		// The back key is handled here and goes through OnInputBack to the same path as the OK
		// button.
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack() {
		OnClickOk();
	}

	protected override void _Awake() {
		// The container opens as soon as it wakes.
		Open();
	}
	protected override void CloseProccess() {
		base.CloseProccess();

		// After destroying itself, the popup hands off by mode. AsyncPvp checks the reward and
		// plays the async grade effect. Pvp plays the effect only if a UICommonMode container is
		// open. Any other mode does nothing.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );
		switch( _curModeType ) {
			case ModeInfoManager.ModeType.AsyncPvp:
				SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckReward();
				UIAsyncPvp.CallGradeChangeEffect();
				break;
			case ModeInfoManager.ModeType.Pvp:
				if( true == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UICommonMode.GetDefaultName() ) ) {
					UICommonMode commonModeHud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UICommonMode.GetDefaultName() ) as UICommonMode;
					if( null != commonModeHud ) {
						commonModeHud.GradeChangeEffect();
					}
				}
				break;
		}
	}

	/// <summary>
	/// 생성.
	/// </summary>
	public static UIModePvpPromotion Create( ModeInfoManager.ModeType modeType, int gradeCode ) { //생성 메서드입니다.
		UIModePvpPromotion containerObject = Create<UIModePvpPromotion>(
			GetDefaultName(),
			567702,
			false,
			null
		);

		containerObject.Setup(
			modeType,
			gradeCode
		);

		return containerObject;
	}

	/// <summary>
	/// 생성 후 init.
	/// </summary>
	protected override void SetChild() {
		base.SetChild();

		_btnBlock				= UIContainerRoot.FindChildComponent<UIButton>( transform, "_btnBlock" );

		_btn					= UIContainerRoot.FindChildComponent<BTButton>( transform, "_btn" );
		_btnOk					= UIContainerRoot.AddInputDelegate<UIButton>( _btn.transform, "_btnOk", OnClickOk );
		_txtOk					= UIContainerRoot.FindChildComponent<SpriteText>( _btnOk.transform, "_txtOk" );

		_imgRank				= UIContainerRoot.FindChildComponent<SimpleSprite>( _btn.transform, "_imgRank" );
		_txtCongraturation		= UIContainerRoot.FindChildComponent<SpriteText>( _btn.transform, "_txtCongraturation" );

		_txtExplain				= UIContainerRoot.FindChildComponent<SpriteText>( _btn.transform, "_txtExplain" );
	}

	/// <summary>
	/// ui 초기화.
	/// </summary>
	public void Setup(
		ModeInfoManager.ModeType modeType,
		int gradeCode
	) { //생성후 초기화 메서드입니다.
		// Stored so CloseProccess knows which follow-up to run.
		_curModeType				= modeType;
		_txtCongraturation.Text		= LocalizationUtil.GetMent( Localize.MENT_920291057 );

		string name					= LocalizationUtil.FindName( gradeCode );
		string ment					= LocalizationUtil.GetMent( Localize.MENT_920291058 );
		// Substitutes the grade name into the explanation text; the result is read from _NewText.
		Constants.StringReplace stringReplace = new Constants.StringReplace( ment, name );
		_txtExplain.Text			= stringReplace._NewText;

		int imgIdx					= ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( gradeCode, "tier_img_key" );
		// A key of zero or below clears the image. A positive key is drawn at 141 by 127 for Pvp
		// and 150 by 150 for AsyncPvp, and left unchanged for any other mode.
		if( 0 < imgIdx ) {
			switch( modeType ) {
				case ModeInfoManager.ModeType.Pvp:
					ChangeSimpleSprite( _imgRank, imgIdx, 141, 127, false );
					break;
				case ModeInfoManager.ModeType.AsyncPvp:
					ChangeSimpleSprite( _imgRank, imgIdx, 150, 150, false );
					break;
			}
		}
		else {
			ClearSimpleSprite( _imgRank );
		}

		_txtOk.Text					= LocalizationUtil.GetMent( 920800001 );

		StartCoroutine( WaitForCompulsionTutorial() );
	}
	/// <summary>
	/// Hides both buttons, then checks once per frame until the tutorial is gone. If no tutorial is
	/// found, the coroutine runs to the end at once, so the buttons come back before Setup returns.
	/// </summary>
	private IEnumerator WaitForCompulsionTutorial() {
		_btn.gameObject.SetActive( false );
		_btnBlock.gameObject.SetActive( false );
		while( null != SingletonGameObjectBase<QuestManager>.Instance.FindTutorial( 500100032 ) ) {
			yield return 0;
		}
		_btn.gameObject.SetActive( true );
		_btnBlock.gameObject.SetActive( true );
	}


	// ========== Local ========== //
	protected void OnClickOk( ref POINTER_INFO ptr ) {
		// Only a release acts. DetargetAllExcept drops every pointer target except this one before
		// closing.
		if( POINTER_INFO.INPUT_EVENT.RELEASE == ptr.evt ) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickOk();
		}
	}
	private void OnClickOk() {
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic, 1f );
		Close();
	}
}
