using System;
using UnityEngine;
using LoginConstants;

/// <summary>
/// Signs the player in (guest, or a social account) and logs in to the game server. The chosen
/// login type is kept in PlayerPrefs, so a later start signs in again by itself (IsLoggedIn).
/// There is no social sign-in service on this machine: only guest sign-in succeeds.
/// </summary>
public class LoginManager : SingletonGameObjectBase<LoginManager>
{
	/// <summary> What the game-center sign-in hands over, sent with a game-center login. </summary>
	public class GameCenterInfo
	{
		public string _PublicUrl = string.Empty;
		public string _Signature = string.Empty;
		public string _PlayerID = string.Empty;
		public string _BundleID = string.Empty;
		public string _TimeStamp = string.Empty;
		public string _Salt = string.Empty;
	}

	public LoginType _LoginType = LoginType.None;
	public int _PlatformType;
	public SocialLoginPurpose _LoginPurpose;
	public string _UserKey = string.Empty;
	public string _AuthToken = string.Empty;
	public GameCenterInfo _GameCenterInfo = new GameCenterInfo();

	/// <summary> Set to LoginKeyInfo._GameCenterLogin once the game-center step has been passed. </summary>
	public string _GameCenterLogin
	{
		get { return PlayerPrefs.GetString(LoginKeyInfo._GameCenterLogin); }
		set { PlayerPrefs.SetString(LoginKeyInfo._GameCenterLogin, value); }
	}

	public bool _IsGameCenterPass()
	{
		return _GameCenterLogin == LoginKeyInfo._GameCenterLogin;
	}

	public bool IsLoggedIn()
	{
		return PlayerPrefs.HasKey(LoginKeyInfo._PlatformType);
	}

	/// <summary> Signs in again with the login type of the last sign-in. </summary>
	public void RequestSocialLogin(Action<bool> afterEvent)
	{
		RequestSocialLogin((LoginType)PlayerPrefs.GetInt(LoginKeyInfo._PlatformType), afterEvent);
	}

	/// <summary>
	/// Signs in with loginType, then tells the game server (login inform, or account linkage when
	/// _LoginPurpose is Linkage). afterEvent gets whether both went through.
	/// </summary>
	public void RequestSocialLogin(LoginType loginType, Action<bool> afterEvent)
	{
		if (loginType != LoginType.Guest)
		{
			Debug.LogWarning("LoginManager: no " + loginType + " sign-in on this machine");
			afterEvent(false);
			return;
		}

		_LoginType = loginType;
		_PlatformType = (int)loginType;
		_UserKey = SingletonGameObjectBase<ClientInfo>.Instance.GetUUID();
		_AuthToken = string.Empty;

		Action<bool> onReply = isSuccess =>
		{
			if (isSuccess)
			{
				PlayerPrefs.SetInt(LoginKeyInfo._PlatformType, _PlatformType);
				PlayerPrefs.Save();
			}
			afterEvent(isSuccess);
		};

		if (_LoginPurpose == SocialLoginPurpose.Linkage)
		{
			ProtocolManager.Instance.userProtocol.RequestAccountLinkage(_PlatformType, onReply);
		}
		else
		{
			ProtocolManager.Instance.userProtocol.RequestLoginInform(_UserKey, _PlatformType, onReply);
		}
	}

	/// <summary> Logs in to the game server chosen in the server list, with the account of the sign-in. </summary>
	public void RequestGameLogin(Action<bool> afterEvent)
	{
		ProtocolManager.Instance.userProtocol.RequestLogin(SingletonBase<GameInfo>.Instance._userInfo._AccountID, afterEvent);
	}

	public void RequestLogout()
	{
		ClearAccountInfo();
		SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
	}

	/// <summary> Forgets the sign-in, so the next start asks for one. </summary>
	public void ClearAccountInfo()
	{
		PlayerPrefs.DeleteKey(LoginKeyInfo._PlatformType);
		PlayerPrefs.DeleteKey(LoginKeyInfo._GameCenterLogin);
		PlayerPrefs.Save();

		_LoginType = LoginType.None;
		_PlatformType = 0;
		_UserKey = string.Empty;
		_AuthToken = string.Empty;
		_GameCenterInfo = new GameCenterInfo();
	}

	/// <summary>
	/// The account is waiting to be deleted: the player may cancel the deletion, which starts the
	/// game over from the intro.
	/// </summary>
	public void ShowDropoutPopup()
	{
		SystemPopupInfo info = new SystemPopupInfo(string.Empty, "This account is waiting to be deleted. Cancel the deletion?",
			() => ProtocolManager.Instance.userProtocol.RequestCancelUserDropout(isSuccess =>
			{
				if (isSuccess)
				{
					SingletonBase<GameInfo>.Instance._userInfo.SetDropoutUser(false);
					SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
				}
			}),
			() => { }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel);
		UISystemPopUp.Show(info, false);
	}
}
