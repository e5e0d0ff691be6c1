/*
 * Shows a popup while automatic repeated stage play is running. `Create` builds the container and
 * calls `SetUp`, which fills the localized title, the cancel label and the play-count line from
 * `StageReplayManager`. Tapping cancel opens a confirmation popup, and its OK button stops auto
 * play.
 */
using System;
using UnityEngine;
using UICommon;

public class UICtnContinuallyPlaying : UIContainerBase
{
	//!< 이벤트에 영향받는 컴포넌트가 이요하는 내용
	UIButton	_btnCancle = null;		///< 버튼 영역
	UIText		_txtCancle = null;		///< 버튼 영역 텍스트

	UIText		_txtPopupTitle = null;	///<< 팝업 타이틀 텍스트
	UIText		_txtPlayCountInfo = null;///<< 팝업 내용에 플레이 정보 표시 텍스트

	public static new string GetDefaultName()
	{
		return "UICtnContinuallyPlaying";
	}

	public static UICtnContinuallyPlaying Create()
	{
		UICtnContinuallyPlaying container = UICtnContinuallyPlaying.Create<UICtnContinuallyPlaying>(GetDefaultName(), 351379);
		
		if(container != null)
		{
			container.SetUp();
		}
		
		return container;
	}

	protected override void SetActivatedInputBack()
	{		
		_IsActivatedInputBack = false;
	}
	
	protected override void SetChild()
	{
		_txtPopupTitle		=	UIContainerRoot.FindChildComponent<UIText>(transform, "_btnBg/_txtPopupTitle");
		_txtPlayCountInfo	=	UIContainerRoot.FindChildComponent<UIText>(transform, "_btnBg/_txtPlayCountInfo");
		// The stop handler is attached only if the cancel button was found under `_btnBg`.
		_btnCancle			=	UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBg/_btnCancle");
		_txtCancle			=	UIContainerRoot.FindChildComponent<UIText>(transform, "_btnBg/_btnCancle/_txtCancle");		

		if (_btnCancle != null) {
			_btnCancle.AddInputDelegate(OnClickStop);
		}
	}
	
	/// <summary>
	/// `Close` is called when auto play is not active, but the method then carries on and still
	/// fills the texts.
	/// </summary>
	public void SetUp()
	{
		// 자동 연속 플레이 목록에 없으면
		if  ( !StageReplayManager.Instance.IsAutoPlay )
		{
			// 없으면 닫기
			Close();
		}

		if(_txtPopupTitle != null)
		{
			_txtPopupTitle.Text = LocalizationUtil.GetMent( 920297201 );
		}
		if(_txtCancle != null)
		{
			_txtCancle.Text = LocalizationUtil.GetMent( 920297202 );
		}

		SetPlayInfoText();
	}

	protected void SetPlayInfoText()
	{
		if ( _txtPlayCountInfo == null )
		{
			return;
		}

		string strCountInfo = string.Empty;

		// Counted play shows, for example, "(3/10)" from the current and maximum counts. Uncounted
		// play shows a localized label in the brackets instead.
		if ( !StageReplayManager.Instance.NoCountingPlay  )
		{
			strCountInfo = "(" + StageReplayManager.Instance.CurrPlayCount.ToString() + "/" + StageReplayManager.Instance.MaxPlayCount.ToString() + ")";
		}
		else
		{
			strCountInfo = "(" + LocalizationUtil.GetMent( 920297008 ) + ")";
		}

		_txtPlayCountInfo.Text = strCountInfo;
	}

	#region EZInputDelegation

	protected void OnClickStop(ref POINTER_INFO ptr)
	{
		// Only taps react. Other controls are detargeted except the pointer that tapped, and then
		// the click action and sound play.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) 
		{			
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform, null );
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// OK runs `AutoPlayStop` with `UserStop`. The second callback is null, so Cancel only
			// closes the popup.
			UISystemPopUp.Show( new SystemPopupInfo( 920897003,
													new System.Action(()=> {SingletonGameObjectBase<StageReplayManager>.Instance.AutoPlayStop(eContinuallyPlayStopType.UserStop);} ),
													null ,
													UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel ) );
		}		
	}

	#endregion EZInputDelegation
}
