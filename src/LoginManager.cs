using System;
using UnityEngine;
using LoginConstants;
using Facebook.Unity;
using GooglePlayGames;

/// <summary>
/// Signs the player in (guest, or a social account) and logs in to the game server. The chosen
/// login type is kept in PlayerPrefs, so a later start signs in again by itself (IsLoggedIn).
/// Google and GameCenter sign in through GameCenterManager, Facebook through the Facebook SDK.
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
		switch (loginType)
		{
			case LoginType.Guest:
				RequestServerLogin(loginType, SingletonGameObjectBase<ClientInfo>.Instance.GetUUID(), string.Empty, afterEvent);
				break;
			case LoginType.Facebook:
				FB.LogInWithReadPermissions(new[] { "public_profile" }, result =>
				{
					if (result.AccessToken == null)
						afterEvent(false);
					else
						RequestServerLogin(loginType, result.AccessToken.UserId, result.AccessToken.TokenString, afterEvent);
				});
				break;
			default:
				SingletonGameObjectBase<GameCenterManager>.Instance.GameCenterLogin(isSuccess =>
				{
					if (!isSuccess)
						afterEvent(false);
					else
						RequestServerLogin(loginType, PlayGamesPlatform.Instance.GetUserId(), PlayGamesPlatform.Instance.GetIdToken(), afterEvent);
				});
				break;
		}
	}

	/// <summary> Tells the game server the account of a sign-in that went through. </summary>
	private void RequestServerLogin(LoginType loginType, string userKey, string authToken, Action<bool> afterEvent)
	{
		_LoginType = loginType;
		_PlatformType = (int)loginType;
		_UserKey = userKey;
		_AuthToken = authToken;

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
		SystemPopupInfo info = new SystemPopupInfo((int)SystemMentTextCode.NetworkError_WithdrawUser,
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
