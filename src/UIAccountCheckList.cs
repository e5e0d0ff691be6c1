/*
 * Shows a popup of social-login choices and passes the outcome back to the caller. Create builds
 * the container, and SetUp then stores the login purpose on the shared LoginManager, keeps the two
 * callbacks, sets the title and lays out the buttons before opening. Each provider button hides
 * the panel and asks LoginManager for that login type, with OnCompleteAction as the reply. The
 * close button goes through OnCloseAction instead. Both paths close the popup first and then fire
 * their callback once.
 */
using UnityEngine;
using GameDataEnum;

public class UIAccountCheckList : UIContainerBase
{
	#region Control
	protected BTButton _btnInfoOutBg;
	protected SpriteText _txtTitle;
	protected UIButton _btnFaceBook;
	protected UIButton _btnGoogle;
	protected UIButton _btnGameCenter;
	protected UIButton _btnGuest;
	protected UIButton _btnClose;
	protected BTButton _bgBlock;

	#endregion
	/// <summary>
	/// Receives the login result. It is cleared after its first call, so a repeated reply does not
	/// reach the caller twice.
	/// </summary>
	private System.Action<bool> _CompleteAction;
	/// <summary>
	/// Optional and may be null. It fires only from the close button, not after a login attempt.
	/// </summary>
	private System.Action _CloseAction;
	public static string GetDefaultName()
	{
		string name = "UIAccountCheckList";
		return name;
	}
	protected override void SetActivatedInputBack()
	{
        // Back-input handling is off for this popup, so the close button is the shown way out
        // without logging in.
        _IsActivatedInputBack = false;
	}
	public static UIAccountCheckList Create(LoginConstants.SocialLoginPurpose socialLoginPurpose,System.Action<bool> completeAction, System.Action closeAction = null)
	{
		UIAccountCheckList ui = UIContainerBase.Create<UIAccountCheckList>(GetDefaultName(), 1000201);
		ui.SetUp(socialLoginPurpose, completeAction,closeAction);

		return ui;
	}
	protected override void SetChild()
	{
		_btnInfoOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnInfoOutBg");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfoOutBg.transform, "_txtTitle");
		_btnFaceBook = UIContainerRoot.SetInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnFaceBook", OnClickFaceBook);
		_btnGoogle = UIContainerRoot.SetInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnGoogle", OnClickGoogle);
		_btnGameCenter = UIContainerRoot.SetInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnGameCenter", OnClickGameCenter);
		_btnGuest = UIContainerRoot.SetInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnGuest", OnClickGuest);
        _btnClose = UIContainerRoot.SetInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnClose", OnClickClose);
        _bgBlock = UIContainerRoot.FindChildComponent<BTButton>(transform, "_bgBlock");
	}
	protected override void CloseProccess()
	{
		base.CloseProccess();
		// After the base close steps, asks UIControlManager to destroy this container by its name.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	private void SetUp(LoginConstants.SocialLoginPurpose socialLoginPurpose, System.Action<bool> completeAction, System.Action closeAction = null)
	{
		// Must run before SetUILayout, which reads _LoginPurpose back from LoginManager to choose
		// the block background. The value also stays on the shared manager while the login request
		// runs.
		SingletonGameObjectBase<LoginManager>.Instance._LoginPurpose = socialLoginPurpose;
		_CompleteAction = completeAction;
		_CloseAction = closeAction;

		_txtTitle.Text = LocalizationUtil.GetMent(920103202);

		// Layout is done before Open so the popup appears with the right buttons already placed.
		SetUILayout();
		Open();
	}

	private void SetUILayout()
	{
		// The account counts as already checked only when the player is logged in and the platform
		// type is 99. In that case the guest button is hidden and the remaining rows move closer
		// together.
		bool isCheckedAccount = false;
		//로그인상태 소셜계정으로 로그인 되어 있는 경우.
		if (SingletonGameObjectBase<LoginManager>.Instance.IsLoggedIn() &&
			SingletonGameObjectBase<LoginManager>.Instance._PlatformType == 99)
		{
			isCheckedAccount = true;
		}

		// The full-screen _bgBlock is shown for every purpose except SignIn.
		if (SingletonGameObjectBase<LoginManager>.Instance._LoginPurpose == LoginConstants.SocialLoginPurpose.SignIn)
		{
			_bgBlock.gameObject.SetActive(false);
		}
		else
		{
			_bgBlock.gameObject.SetActive(true);
		}

		if (isCheckedAccount)
		{
			_btnGuest.gameObject.SetActive(false);
			// Game Center is hidden in both branches, so its handler is wired but this layout
			// never shows its button.
			_btnGameCenter.gameObject.SetActive(false);
			_btnGoogle.gameObject.SetActive(true);	

			//위치 조정.
			_btnGoogle.transform.localPosition = new Vector3(0, 43, -20);
			_btnFaceBook.transform.localPosition = new Vector3(0, -77, -20);	
		}
		else
		{
			_btnGuest.gameObject.SetActive(true);
			_btnGameCenter.gameObject.SetActive(false);
			_btnGoogle.gameObject.SetActive(true);
			
			//위치조정.(양이 줄면 간격을 크게.)
			_btnGoogle.transform.localPosition = new Vector3(0, 79, -20);
			_btnFaceBook.transform.localPosition = new Vector3(0, -21, -20);
		}
	}

	protected void OnClickFaceBook(ref POINTER_INFO ptr)
	{
		// Acts on PRESS only. The other provider handlers follow the same steps with a different
		// login type.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// The provider buttons are children of this panel, so hiding it stops further taps
			// while the request is pending.
			_btnInfoOutBg.gameObject.SetActive(false);
			// OnCompleteAction closes the popup and forwards the success flag to the caller.
			SingletonGameObjectBase<LoginManager>.Instance.RequestSocialLogin(LoginConstants.LoginType.Facebook,OnCompleteAction);
		}
	}
	protected void OnClickGoogle(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			_btnInfoOutBg.gameObject.SetActive(false);
			SingletonGameObjectBase<LoginManager>.Instance.RequestSocialLogin(LoginConstants.LoginType.Google,OnCompleteAction);
		}
	}
	protected void OnClickGameCenter(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			_btnInfoOutBg.gameObject.SetActive(false);
			SingletonGameObjectBase<LoginManager>.Instance.RequestSocialLogin(LoginConstants.LoginType.GameCenter,OnCompleteAction);
		}
	}
	protected void OnClickGuest(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			_btnInfoOutBg.gameObject.SetActive(false);
			SingletonGameObjectBase<LoginManager>.Instance.RequestSocialLogin(LoginConstants.LoginType.Guest,OnCompleteAction);
		}
	}

    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Skips any login request and just closes, firing the optional close callback.
            OnCloseAction();
        }
    }

    private void OnCompleteAction(bool isSuccess)
    {
		// Close runs before the callback, so the caller's handler runs with the popup already
		// closing.
		Close();
		if (_CompleteAction != null)
		{
			_CompleteAction(isSuccess);
			_CompleteAction = null;
		}
    }
    private void OnCloseAction()
    {
		Close();
		if (_CloseAction != null)
		{
			_CloseAction();
			_CloseAction = null;
		}		
    }
}
