/*
 * Fills a daily mission entry that shows an achievement's title, description and reward, a bar
 * counting completed daily achievements, and a button whose look follows the achievement state.
 * Awake binds the child widgets by name, so Setup and SetBtnState can run only after it. Setup
 * picks a button mode through SetBtnState, and OnClickBtn checks that stored mode, so a tap asks
 * the server for the daily reward only in the Reward mode.
 */
using System;
using System.Text;
using Holoville.HOTween;
using UnityEngine;

public class UIBtnDailyCompleteMission : UIContainerRoot
{
	// members
	protected UIButton _btnBg;	
	protected PackedSprite _imgRewardBg;
	protected SpriteText _txtReward;
	protected SpriteText _txtRewardValue;
	protected PackedSprite _imgReward;
	protected PackedSprite _imgBarBg;
	protected UIProgressBar _bar;
	protected PackedSprite _imgMax;
	protected SpriteText _txtBar;
	protected UIButton _btn;
	protected PackedSprite _imgBtn;
	protected SpriteText _txtBtn;
	protected SpriteText _txtTitle;
	protected SpriteText _txtDescription;

	protected UIDailyMission.DailyMissionState _curState;
	protected UIBtnDailyMissionLock _missionLock;
	/// <summary>
	/// _curAchieve and _curTableCode are overwritten on every Setup, and OnClickBtn sends
	/// _curAchieve with the reward request.
	/// </summary>
	public AchievementInfo _curAchieve;
	public int _curTableCode;

	public static string GetDefaultName()
	{
		return "UIBtnDailyCompleteMission";
	}

	public static UIBtnDailyCompleteMission Create( UnityEngine.Transform parent, Vector3 position)
	{
		return UIContainerRoot.CreateChild< UIBtnDailyCompleteMission >( parent, 567788, GetDefaultName(), position );
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btnBg = FindChildComponent< UIButton >( transform, "_btnBg" );
		// Each lookup searches under the transform found just before it, so the lookups follow the
		// widget nesting and must stay in this order.
		_imgRewardBg = FindChildComponent< PackedSprite >( _btnBg.transform, "_imgRewardBg" );
		_txtReward = FindChildComponent< SpriteText >( _imgRewardBg.transform, "_txtReward" );
		_txtRewardValue = FindChildComponent< SpriteText >( _imgRewardBg.transform, "_txtRewardValue" );
		_imgReward = FindChildComponent<PackedSprite>( _txtRewardValue.transform, "_imgReward");
		_imgBarBg = FindChildComponent<PackedSprite>( _btnBg.transform, "_imgBarBg");
		_bar = FindChildComponent<UIProgressBar>( _imgBarBg.transform, "_bar");
		_imgMax = FindChildComponent<PackedSprite>( _imgBarBg.transform, "_imgMax");
		_txtBar = FindChildComponent<SpriteText>( _imgBarBg.transform, "_txtBar");
		_btn = AddInputDelegate< UIButton >( _btnBg.transform, "_btn",	OnClickBtn);
		_imgBtn = FindChildComponent<PackedSprite>( _btn.transform, "_imgBtn");
		_txtBtn = FindChildComponent<SpriteText>( _btn.transform, "_txtBtn");
		_txtTitle = FindChildComponent<SpriteText>( _btnBg.transform, "_txtTitle");
		_txtDescription = FindChildComponent<SpriteText>( _btnBg.transform, "_txtDescription");
	}

	public void Setup(AchievementInfo achieveInfo, int maxAchieveCount)
	{
		_btnBg.gameObject.SetActive(true);
		_curAchieve = achieveInfo;
		_curTableCode = _curAchieve._tableCode;
		// Stays empty unless the achievement has a daily reward, and the state suffix is added
		// later, so a row without a reward plays an icon animation named only "_normal" or
		// "_disable".
		string spriteName = "";
		if (null != _missionLock)
		{
			_missionLock.gameObject.SetActive(false);
		}
		_txtTitle.Text = _curAchieve._AchievementTableInfo._Name;
		_txtDescription.Text = _curAchieve._AchievementTableInfo._Description;
		StringBuilder builder = new StringBuilder();
		_txtReward.Text = LocalizationUtil.GetMent(920227203);
		// With a reward, the value text is the reward count followed by a localized suffix, so a
		// count of 50 shows "50" and then that suffix. Without a reward, only the suffix is shown.
		if (AchievementManager.Instance.IsDailyAchieveReward(_curTableCode))
		{
			AchievementTableInfo m_AchievementTableInfo = _curAchieve._AchievementTableInfo;
			builder.Append(m_AchievementTableInfo.GetRewardCount());
			spriteName = m_AchievementTableInfo.GetRewardType();
		}
		builder.Append(LocalizationUtil.GetMent(920227204));
		_txtRewardValue.Text = builder.ToString();
		builder.Length = 0;

		// Counts every daily achievement already in the Complete state, so the bar shows that
		// count against maxAchieveCount rather than this achievement's own progress.
		int getCount = AchievementManager.Instance.GetAchieveList( AchieveCategoryType.Daily, AchieveState.Complete ).Count;

		switch ( achieveInfo._State )
		{
			case AchieveState.Ready:
			case AchieveState.Progress:
				_btnBg.controlIsEnabled = true;

				SetBtnState( UIDailyMission.DailyMissionState.Progress );

				_bar.gameObject.SetActive(true);
				// This is float division: 3 completed of 4 gives 0.75, shown as "75%", and 2 of 3
				// gives 66.66..., which the "0.#" format rounds to "66.7". A zero maxAchieveCount
				// makes the quotient Infinity or NaN.
				_bar.Value = Convert.ToSingle( getCount ) / Convert.ToSingle( maxAchieveCount );

				_imgMax.gameObject.SetActive( false );
				_imgBarBg.PlayAnim("0");
				_imgRewardBg.PlayAnim("0");
				spriteName += "_normal";

				builder.Append( (_bar.Value * 100f).ToString("0.#") );
				builder.Append( "%" );
				_txtBar.Text = builder.ToString();
				builder.Length = 0;

			break;

			case AchieveState.GetReady:
				_btnBg.controlIsEnabled = true;

				SetBtnState( UIDailyMission.DailyMissionState.Reward );

				_bar.gameObject.SetActive(false);
				_imgMax.gameObject.SetActive( true );
				
				_imgBarBg.PlayAnim("0");
				_imgRewardBg.PlayAnim("0");
				spriteName += "_normal";

				_txtBar.Text = LocalizationUtil.GetMent(920227202);
			break;

			case AchieveState.Complete:
				_btnBg.controlIsEnabled = false;

				SetBtnState( UIDailyMission.DailyMissionState.Got );

				_bar.gameObject.SetActive(false);
				_imgMax.gameObject.SetActive( false );
				_imgBarBg.PlayAnim("1");
				_imgRewardBg.PlayAnim("1");
				spriteName += "_disable";

				_txtBar.Text = LocalizationUtil.GetMent(920227202);
			break;
		}

		// A state that matches no case leaves the bar, the button and the backgrounds as they
		// were, and only the reward icon animation is replayed.
		_imgReward.PlayAnim(spriteName);
		builder.Length = 0;
	}

	public void SetBtnState( UIDailyMission.DailyMissionState missionState)
	{
		_curState = missionState;
		switch (_curState)
		{
		case UIDailyMission.DailyMissionState.Progress :
			_imgBtn.transform.localPosition = new Vector3(0f, 0f, -10f);
			_txtBtn.Text = LocalizationUtil.GetMent(920227207);	
			break;

		case UIDailyMission.DailyMissionState.Reward:
			_imgBtn.transform.localPosition = new Vector3(0f, 0f, -10f);
			_txtBtn.Text = LocalizationUtil.GetMent(920227205);
			break;

		case UIDailyMission.DailyMissionState.Got:
			// Only the Got mode raises the button image by 15 on y and clears the label.
			_imgBtn.transform.localPosition = new Vector3(0f, 15f, -10f);
			_txtBtn.Text = string.Empty;
			break;
		}

		// The animation name is the mode's numeric value as text, so the button image frames must
		// be named after those values.
		_imgBtn.PlayAnim(((int)_curState).ToString());
	}
	protected void OnClickBtn(ref POINTER_INFO ptr)
	{
		if (POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
		{
			// Taps in the Progress or Got mode do nothing.
			if (_curState != UIDailyMission.DailyMissionState.Reward)
			{
				return;
			}
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			// A successful reply only plays the completion sound, and the row is not set up again
			// here.
			ProtocolManager.Instance.achievementProtocol.RequestDailyReward(_curAchieve,
				delegate(bool success)
				{
					if(success)
					{
						PlayUISound(UIConstants.UISound.effect_questcomplete);
					}
				});
		}
	}
}
