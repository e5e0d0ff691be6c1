/*
 * Drives one daily mission row. It reads the mission's level requirement, text code, completion
 * value and reward from data tables, then shows a lock overlay, the reward, a progress bar, an NPC
 * image and an action button. Awake binds the child widgets by name before Setup can run. Setup
 * picks a button mode through SetBtnState, and OnClickBtn branches on that stored mode. In one
 * mode it sends the player to the mission's content through IsQuickMove and QuickMove, and in the
 * other it requests the reward after checks that depend on the reward type.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;


public class UIBtnDailyMission : UIContainerRoot
{
	// members
	protected BTButton _btnBg;
	protected BTButton _btnMentBg;
	protected SpriteText _txtDescription;
	protected SpriteText _txtTitle;
	protected PackedSprite _imgNpc;
	protected UIButton _btn;
	protected PackedSprite _imgBtn;
	protected SpriteText _txtBtn;
	protected PackedSprite _imgBarBg;
	protected UIProgressBar _bar;
	protected PackedSprite _imgMax;
	protected SpriteText _txtBar;
	protected PackedSprite _imgRewardBg;
	protected SpriteText _txtReward;
	protected SpriteText _txtRewardValue;
	protected PackedSprite _imgReward;

	protected UIDailyMission.DailyMissionState _curState;
	/// <summary>
	/// Unlike the other widgets, the lock is looked up under the root transform, and Setup checks
	/// it for null before each use.
	/// </summary>
	protected UIBtnDailyMissionLock _missionLock;

	public AchievementInfo _curAchieve;
	public int _curTableCode;

	public static string GetDefaultName()
	{
		return "UIBtnDailyMission";
	}

	public static UIBtnDailyMission Create( UnityEngine.Transform parent, Vector3 position)
	{
		return UIContainerRoot.CreateChild< UIBtnDailyMission >( parent, 567787, GetDefaultName(), position );
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btnBg = FindChildComponent< BTButton >( transform, "_btnBg" );
		_btnMentBg = FindChildComponent< BTButton >( _btnBg.transform, "_btnMentBg" );
		_txtDescription = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtDescription");
		_txtTitle = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtTitle");
		_imgNpc = FindChildComponent<PackedSprite>(_btnMentBg.transform, "_imgNpc");

		_btn = AddInputDelegate< UIButton >( _btnBg.transform, "_btn",	OnClickBtn);
		_imgBtn = FindChildComponent< PackedSprite >( _btn.transform, "_imgBtn");
		_txtBtn = FindChildComponent< SpriteText >( _btn.transform, "_txtBtn");
		_imgBarBg = FindChildComponent<PackedSprite>( _btnBg.transform, "_imgBarBg");
		_bar = FindChildComponent<UIProgressBar>( _imgBarBg.transform, "_bar");
		_imgMax = FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgMax");
		_txtBar = FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtBar");
		_imgRewardBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRewardBg");
		_txtReward = FindChildComponent<SpriteText>(_imgRewardBg.transform, "_txtReward");
		_txtRewardValue = FindChildComponent< SpriteText >( _imgRewardBg.transform, "_txtRewardValue" );
		_imgReward = FindChildComponent<PackedSprite>( _txtRewardValue.transform, "_imgReward");
		_missionLock = FindChildComponent< UIBtnDailyMissionLock >( transform, "_missionLock" );
	}

	public void Setup(AchievementInfo achieveInfo)
	{
		_btnBg.gameObject.SetActive(true);
		_curAchieve = achieveInfo;
		_curTableCode = _curAchieve._tableCode;

		StringBuilder builder = new StringBuilder();

		// curLv holds the table's required level for this mission, while needLv holds the hero's
		// level from the first level entry. The lock shows when the hero's level is lower, so a
		// hero at level 9 against a requirement of 10 sees the lock.
		int curLv = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _curTableCode, "need_level" );		
		int needLv = CharacterManager.Instance._Hero._Info._Levels[0]._Value;
		if ( needLv < curLv )
		{
			if ( null != _missionLock )
			{
				_missionLock.gameObject.SetActive( true );
				_missionLock.Setup( curLv, false );
			}
		}
		else
		{
			if ( null != _missionLock )
			{
				_missionLock.gameObject.SetActive( false );
			}
		}

		int textCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _curTableCode, "text_code" );
		// One text code gives both the title, through GetName, and the description, through
		// GetMent.
		_txtTitle.Text = LocalizationUtil.GetName(textCode);
		_txtDescription.Text = LocalizationUtil.GetMent(textCode);

		StringBuilder spriteBuilder = new StringBuilder();		
		_txtReward.Text = LocalizationUtil.GetMent(920227203);
		if (AchievementManager.Instance.IsDailyAchieveReward(_curTableCode))
		{
			AchievementTableInfo m_AchievementTableInfo = new AchievementTableInfo(_curTableCode);
			builder.Append(m_AchievementTableInfo.GetRewardCount());
			spriteBuilder.Append(m_AchievementTableInfo.GetRewardType());
		}
		else
		{
			// Without a daily reward the method stops here, so the reward value, bar, button mode,
			// reward icon and NPC image keep what they showed before, while the reward label above
			// is already set.
			return;
		}

		_txtRewardValue.Text = builder.ToString();
		builder.Length = 0;

		switch (achieveInfo._State)
		{
		case AchieveState.Ready:
		case AchieveState.Progress:
			_btnBg.controlIsEnabled = true;
			_btnMentBg.controlIsEnabled = true;

			SetBtnState(UIDailyMission.DailyMissionState.Move);

			_bar.gameObject.SetActive(true);
			int complete_value = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _curTableCode, "complete_value" );
			// Progress is the achievement's _RequireValue over the table's complete_value, so 3 of
			// 5 gives 0.6 and the label "60%". A complete_value of zero gives Infinity or NaN.
			_bar.Value = Convert.ToSingle(_curAchieve._RequireValue) / Convert.ToSingle(complete_value);

			_imgMax.gameObject.SetActive(false);
			_imgBarBg.PlayAnim("0");
			_imgRewardBg.PlayAnim("0");
			spriteBuilder.Append("_normal");

			builder.Append((_bar.Value * 100f).ToString("0.#"));
			builder.Append("%");
			_txtBar.Text = builder.ToString();
			builder.Length = 0;

			break;

		case AchieveState.GetReady:
			_btnBg.controlIsEnabled = true;
			_btnMentBg.controlIsEnabled = true;

			SetBtnState(UIDailyMission.DailyMissionState.Reward);

			_bar.gameObject.SetActive(false);
			_imgMax.gameObject.SetActive(true);
			_imgBarBg.PlayAnim("0");
			_imgRewardBg.PlayAnim("0");
			spriteBuilder.Append("_normal");

			_txtBar.Text = LocalizationUtil.GetMent(920227202);
			break;

		// Complete disables the controls of both buttons and switches both backgrounds to
		// animation "1".
		case AchieveState.Complete:
			_btnBg.controlIsEnabled = false;
			_btnMentBg.controlIsEnabled = false;

			SetBtnState(UIDailyMission.DailyMissionState.Got);

			_bar.gameObject.SetActive(false);
			_imgMax.gameObject.SetActive(false);
			_imgBarBg.PlayAnim("1");
			_imgRewardBg.PlayAnim("1");
			spriteBuilder.Append("_disable");

			_txtBar.Text = LocalizationUtil.GetMent(920227202);
			break;
		}

		// The icon animation is the reward type plus the state suffix, so a "gold" reward still in
		// progress plays "gold_normal".
		_imgReward.PlayAnim(spriteBuilder.ToString());
		spriteBuilder.Length = 0;

		SetNpcImgState();
	}

	/// <summary>
	/// Builds the NPC animation name from an image index for the mission type, followed by "_1"
	/// when the achievement is Complete or "_0" otherwise. A completed stage clear mission plays
	/// "1_1", and any type not listed uses index 0.
	/// </summary>
	public void SetNpcImgState()
	{
		StringBuilder builder = new StringBuilder();
		AchievementTableInfo info = new AchievementTableInfo(_curTableCode);

		AchieveCheckType achieveType = (AchieveCheckType)info._AchieveCheckType;
		switch (achieveType)
		{
		case AchieveCheckType.Achieve_Fishing_Complete :
		case AchieveCheckType.Achieve_GameConnect:
			builder.Append(0);
			break;

		case AchieveCheckType.Achieve_StageClear:
			builder.Append(1);
			break;
		case AchieveCheckType.Achieve_InfiniteBattle_play:
			builder.Append(5);
			break;
		case AchieveCheckType.Achieve_SyncPvp_Play:
			builder.Append(2);
			break;
		case AchieveCheckType.Achieve_BossRelayPlay:
		case AchieveCheckType.Achieve_BossRaidPlay:
			builder.Append(4);
			break;
		case AchieveCheckType.Achieve_FreeBoxOpen :
			builder.Append(3);
			break;
		default:
			builder.Append(0);
			break;
		}

		if (_curAchieve._State == AchieveState.Complete)
		{
			builder.Append("_1");
		}
		else
		{
			builder.Append("_0");
		}

		_imgNpc.PlayAnim(builder.ToString());
		builder.Length = 0;
	}

	public void SetBtnState( UIDailyMission.DailyMissionState missionState)
	{
		_curState = missionState;
		switch (_curState)
		{
		case UIDailyMission.DailyMissionState.Move :
			_imgBtn.transform.localPosition = new Vector3(0f, 0f, -10f);
			_txtBtn.Text = LocalizationUtil.GetMent(920227206);			
			break;

		case UIDailyMission.DailyMissionState.Reward:
			_imgBtn.transform.localPosition = new Vector3(0f, 0f, -10f);
			_txtBtn.Text = LocalizationUtil.GetMent(920227205);
			break;

		case UIDailyMission.DailyMissionState.Got:
			_imgBtn.transform.localPosition = new Vector3(0f, 0f, -10f);
			_txtBtn.Text = string.Empty;
			// Only Got recenters the whole button on x and y while keeping its z. No other mode
			// moves it back, so a row reused after Got keeps that position.
			_btn.transform.localPosition = new Vector3(0, 0, _btn.transform.localPosition.z);
			break;
		}

		// The button image animation is named after the numeric value of the mode.
		_imgBtn.PlayAnim(((int)_curState).ToString());
	}

	protected void OnClickBtn(ref POINTER_INFO ptr)
	{
		if (POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
		{
			// Runs for every tap before the mode is checked. In the Got mode no case matches, so
			// this call is all that happens.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			switch (_curState)
			{
				case UIDailyMission.DailyMissionState.Move :
					PlayClickAction(ptr.targetObj.transform);
					PlayUISound(UIConstants.UISound.button_basic);

					AchievementTableInfo m_tableInfo = new AchievementTableInfo( _curTableCode );
					AchieveCheckType checkType = (AchieveCheckType)m_tableInfo._AchieveCheckType;

					// A positive building value closes the daily mission window and starts the
					// automatic move there, and otherwise QuickMove opens the matching content. A
					// type mapped in IsQuickMove takes the first path only if its enum value is
					// above zero.
					int quickMovementBuildingValue = IsQuickMove(checkType);
					if (quickMovementBuildingValue > 0)
					{
						SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(
							UIDailyMission.GetDefaultName()
						);

						AutomaticMovingManager.Instance.MoveInfo(quickMovementBuildingValue);
					}
					else
					{
						QuickMove(checkType);
					}

					break;

				case UIDailyMission.DailyMissionState.Reward:
					PlayClickAction(ptr.targetObj.transform);
					PlayUISound(UIConstants.UISound.button_basic);
					
					if (AchievementManager.Instance.IsDailyAchieveReward(_curTableCode))
					{
						// Wraps the server request so each reward type can run it directly or from
						// a popup callback. On success it plays the completion sound and asks for
						// the "daily_mission" display data.
						Action afterAction = () =>
						{
							ProtocolManager.Instance.achievementProtocol.RequestDailyReward(_curAchieve,
                                delegate(bool success)
                                {
	                                if(success)
	                                {
										PlayUISound(UIConstants.UISound.effect_questcomplete);
										ArrayList typeList = new ArrayList();
										typeList.Add("daily_mission");
										ProtocolManager.Instance.characterProtocol.RequestDisplayData(typeList);
	                                }
                                });
						};

						AchievementTableInfo rewardTableInfo = new AchievementTableInfo( _curTableCode );
						int count = rewardTableInfo.GetRewardCount();
						string itemType = rewardTableInfo.GetRewardType();

						switch (itemType)
						{
							case "gem":
							case "gold":
							case "herocoin":
								afterAction();
								break;
							case "stamina":
							{
								int curCnt = CharacterManager.Instance._Hero._Info._Stamina._TicketCount;

								// The current ticket count plus the reward is compared with 999.
								// For example, 995 held plus a reward of 10 gives 1005, so a popup
								// is shown and the request runs from its callback instead of
								// directly.
								if (curCnt + count > 999)
								{
									UISystemPopUp.Show(new SystemPopupInfo(
										920854305
										, () =>
										{
											afterAction();
										}),
										false
									);

								}
								else
								{
									afterAction();
								}
							}
								break;
							case "token":
							case "joker":
							{
								int itemCode = rewardTableInfo._RewardItem;

								// The request is sent only when CheckExpendInvenAndFullAmount
								// returns false, and when it returns true nothing is sent from
								// here.
								if (!ItemManager.Instance.CheckExpendInvenAndFullAmount(itemCode, count))
								{
									afterAction();
								}
							}
								break;

							// A reward type not listed sends no request.
							default:
								break;
						}
					}
					break;
			}
		}
	}

	public int IsQuickMove(AchieveCheckType type)
	{
		// Starts at the enum's zero value, which is what unlisted types return and what OnClickBtn
		// treats as having no automatic move.
		AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING ret = 0;

		switch (type)
		{
			case AchieveCheckType.Achieve_InfiniteBattle_play :
				ret = AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.TENT;
				break;
			case AchieveCheckType.Achieve_BossRelayPlay :
			case AchieveCheckType.Achieve_BossRaidPlay :
				ret = AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.DUNGEON;
				break;
			case AchieveCheckType.Achieve_Fishing_Complete :
				ret = AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.FISHING;
				break;
			case AchieveCheckType.Achieve_SyncPvp_Play:
				ret = AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.COLOSSEUM;
				break;

			default:
				break;
		}

		return (int)ret;
	}

	/// <summary>
	/// Being static, it needs no row state. Each listed mission type opens one content screen, and
	/// unlisted types do nothing.
	/// </summary>
	public static void QuickMove(AchieveCheckType type)
	{
		switch (type)
		{
			case AchieveCheckType.Achieve_StageClear :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow, null, null);
				
				break;
			case AchieveCheckType.Achieve_FreeBoxOpen :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop, null, null);
				
				break;
			case AchieveCheckType.Achieve_InfiniteBattle_play :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Infinity, null, null);
				
				break;
			case AchieveCheckType.Achieve_BossRelayPlay :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRelay, null, null);
				break;
			case AchieveCheckType.Achieve_SyncPvp_Play :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PVP, null, null);
				break;
			case AchieveCheckType.Achieve_BossRaidPlay :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRaid, null, null);
				break;
			case AchieveCheckType.Achieve_Fishing_Complete :
				// This branch acts only in the MyVillage scene type. There it closes the daily
				// mission window and quick-moves to the building found by its fixed code, if that
				// building exists. In any other scene it shows a system popup with an OK button.
				switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
				{
				case SceneType.MyVillage:
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(
						UIDailyMission.GetDefaultName()
					);

					BuildingBase tFishingBg = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding(200100014);
					if(null != tFishingBg)
					{
						SingletonGameObjectBase<ObjectManager>.Instance.QuikMoveBuilding(tFishingBg._UniqueCode);
					}
					break;
				default:
					UISystemPopUp.Show(new SystemPopupInfo(920877005, null, UISystemPopUp.ButtonTextCode.OK), false);
					break;
				}
				break;
			case AchieveCheckType.Achieve_QuickMatchStage :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow, null, null);
				break;
			case AchieveCheckType.Achieve_UseStamina :
				ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ExpendShop, null, null);
				break;
		}
	}
}
