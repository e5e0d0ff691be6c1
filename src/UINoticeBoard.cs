/*
 * Shows a popup with a title, a comment, and Ok and close buttons that both just close it. Setup
 * fills the texts, stores an optional callback and opens the popup. CloseProccess runs that
 * callback and then destroys the container, so the callback fires on Ok, on close and on the back
 * key alike.
 */
using UnityEngine;
using System;

/*
 * class : 재확인창.
 * */
public class UINoticeBoard : UIContainerBase 
{
	// 전용 변수.
	protected UIButton _btnBg = null;
	
	protected BTButton _imgPopupBg = null;
	protected SpriteText _txtTitle = null;
	
	protected UIButton _btnClose = null;
	protected UIButton _btnOk = null;
	
	protected BTButton _imgFrame = null;
	
	protected SpriteText _txtComment = null;
	
	/// <summary>
	/// Called from CloseProccess on each close; when it is null, nothing runs.
	/// </summary>
	System.Action _efterEvent = null;
	
	#region container function.

	// container 반환.
	public static string GetDefaultName()
	{
		string defaultName = "UINoticeBoard";
		return defaultName;
	}
	
	public static UINoticeBoard Create(string title, string comment, System.Action efterEvent)
	{
		// Setup runs right after creation and opens the popup, so callers receive an open
		// instance.
		UINoticeBoard uiCommonNoticeBoard = UIContainerBase.Create<UINoticeBoard>(GetDefaultName(), 567909);
		uiCommonNoticeBoard.Setup(title, comment, efterEvent);
		return uiCommonNoticeBoard;
	}
	
	// 구성원 셋팅.
	protected override void SetChild()
	{
		base.SetChild();
		this._btnBg = UIContainerRoot.FindChildComponent<UIButton>(this.transform, "_btnBg");
		this._imgPopupBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgPopupBg");
		this._txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(this._imgPopupBg.transform, "_txtTitle");
		
		this._btnClose = UIContainerRoot.AddInputDelegate<UIButton>(this._imgPopupBg.transform, "_btnClose", OnClickClose);
		this._btnOk = UIContainerRoot.AddInputDelegate<UIButton>(this._imgPopupBg.transform, "_btnOk", OnClickOk);
		
		this._imgFrame = UIContainerRoot.FindChildComponent<BTButton>(this._imgPopupBg.transform, "_imgFrame");
		this._txtComment = UIContainerRoot.FindChildComponent<SpriteText>(this._imgPopupBg.transform, "_txtComment");
		
	}
	#endregion
	
	#region child function.
	
	// 초기화.
	public void Setup(string title, string comment, System.Action efterEvent)
	{
		this._txtTitle.Text = title;
		this._txtComment.Text = comment;
		
		this._efterEvent = efterEvent;
		this._btnOk.Text = StringConstants.StringConst.Ok; 
		
		// Title, comment and Ok label are drawn one render queue above the background button's
		// material so that they render over it.
		int renderQueue = this._btnBg.renderer.material.renderQueue + 1;
		
		this._txtTitle.renderer.material.renderQueue = renderQueue;
		this._txtComment.renderer.material.renderQueue = renderQueue;
		this._btnOk.spriteText.renderer.material.renderQueue = renderQueue;
		
		this.Open();
	}
	
	// 열려있음 처리 내부처리시.
	protected override void OpenProccess()
	{	
	}
	
	// 닫을때 처리.
	protected override void CloseProccess()
	{
		// The callback runs before the container is destroyed.
		if(this._efterEvent != null)
			this._efterEvent();
		
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name);
	}

    #region input clear back key
    // 기본 back key 스택 사용여부 필터.
    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = true;
    }

    /// <summary>
    /// The back key closes like the buttons, so it also triggers the callback.
    /// </summary>
    public override void OnInputBack()
    {
        this.Close();
    }
    #endregion


	// 닫기 클릭처리.
	protected void OnClickClose( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		this.Close();
	}
	
	
	// 수락 클릭처리.
	protected void OnClickOk( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		this.Close();
	}	
	#endregion
}
