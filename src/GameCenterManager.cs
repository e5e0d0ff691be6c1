/*
 * Wraps Unity's Social API for achievements and a leaderboard, and Google Play Games for setup,
 * sign-in and sign-out. InitGameCenter activates Play Games as the Social platform, so the Social
 * calls here go through it afterwards.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterManager : SingletonGameObjectBase<GameCenterManager>
{
	private Action<bool>  _loginCallback;
	private string		  _leaderBoardID = "YOUR_LEADERBOARD_ID";

	public void ShowAchievement()
	{
		Social.ShowAchievementsUI();
	}

	public void ReportAchievement(string achieveCode)
	{
		// Reports 100 percent progress, which completes the achievement; the result is ignored.
		Social.ReportProgress(achieveCode, 100.0f,
			(bool isSuccess) => 
		{

		});
	}

	public void ShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	public void ReportLeaderBoard(int score)
	{
		Social.ReportScore(score, _leaderBoardID,
			(bool isSuccess) => 
			{

			});
	}

	#region GooglePlay
	public void InitGameCenter()
	{
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
							.RequestServerAuthCode(false).RequestEmail().RequestIdToken().Build());

		GooglePlayGames.PlayGamesPlatform.Activate();
	}

	public void GameCenterLogin(Action<bool> loginCallback)
	{
		// Only one pending login callback is kept; a second call before the first result replaces
		// it.
		_loginCallback = loginCallback;

		GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(GameCenterLoginCallBack, false);
	}

	void GameCenterLoginCallBack(bool isSuccess)
	{
		if(_loginCallback != null)
		{
			_loginCallback(isSuccess);
			// Cleared after use so a later authentication result does not call it again.
			_loginCallback = null;
		}
	}

	public void GameCenterLogOut()
	{
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
	}
	
	public bool IsLogin()
	{
		return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
	}
	#endregion
}
