/*
 * Pause button for a stage. A tap plays a click effect and sound and opens UIRevivePopup in its
 * Pause state. _isShowPopup blocks further taps until the popup's callback runs. A false result
 * from the popup returns to the village; a true result only re-enables input.
 */
using UnityEngine;

public class UIBtnPause : UIContainerBase 
{
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Variables
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	private UIButton _btnPause;
	
	protected bool _isShowPopup;
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	Default Function
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public UIBtnPause()
	{
	}

	public static string GetDefaultName()
	{
		return "UIBtnPause";
	}

	public static UIBtnPause Create()
	{
		UIBtnPause script = Create<UIBtnPause>(GetDefaultName(), 351024, false);
		script.Setup();
		return script;
	}
	
	public void Setup()
	{
		_isShowPopup = false;
	}
		
	/// <summary>
	/// Turns off back input for this container.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	
	protected override void SetChild()
	{
		// The button child is found under the same name that GetDefaultName returns.
		_btnPause = AddInputDelegate<UIButton>(transform, GetDefaultName(), OnClickPause);
	}
	
	void OnClickPause(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickPause();
		}
	}

	public void OnClickPause()
	{
		//	판업이 띄워진 상태이면 입력을 받지 않는다.
		if( _isShowPopup == true )
			return;

		// Set before the popup is created and cleared only in its callback, so repeated taps while
		// the popup is open do nothing.
		_isShowPopup = true;

		//	버튼 눌렀을때 이펙트.
		PlayClickAction( _btnPause.transform, null);

		//  일시정지 사운드
		PlayUISound( UIConstants.UISound.button_basic);

		UIRevivePopup.Create( UIRevivePopup.PopupState.Pause, 
			( isResult, getReviveGem) => {
			
			//  처리후 입력 가능한 상태로 변경해줌.
			_isShowPopup = false;

			//	여기서의 해당 팝업은 취소 하던가 나가기 둘중 하나일수밖엔 없으므로 둘중에 하나일경우 마을로 돌아가는 처리를 해준다.
			if( isResult == false)
				SingletonGameObjectBase<StageManager>.Instance.ReturnVillage();
		});
	}
}
