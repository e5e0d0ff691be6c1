/*
 * Turns server attendance data into two reward records, one for monthly attendance and one shared
 * by the three continuous weeks, and shows their popups in order. ParseInfos resets both records.
 * It then reads the reward list to attach deferred reward actions, and the attend list to fill day
 * counts and expiry. InformAttendanceCheck starts a coroutine that waits each frame until no
 * blocking UI or tutorial is present. InformAttendance then asks the server for attendance display
 * data and, on success, DisplayAttendance queues the monthly popup before the continuous one. The
 * popup flag stays true from the first popup until the appended last action runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static Constants.Networks.Protocols;

public class AttendanceManager : SingletonGameObjectBase<AttendanceManager>
{
	/// <summary>
	/// Per-kind attendance state: whether a reward should be shown, the day count, the expiry used
	/// for continuous attendance, and a deferred action that applies the earned rewards when
	/// invoked.
	/// </summary>
	public class AttendanceInfo
	{
		public bool isNeedToShowRewardEarn;
		public int attendanceDay;
		public DateTime expireDate;
		/// <summary>
		/// Built up in ParseInfos from the item, pets and property nodes; it stays null when none
		/// of them was present.
		/// </summary>
		public Action rewardAction;

		public AttendanceInfo()
		{
		}
	}

	public AttendanceInfo _monthAttendanceInfo;
	public AttendanceInfo _continuousAttendanceInfo;

	bool _isShowingAttendandePopup = false;

	public bool IsShowAttendancePopup()
	{
		return _isShowingAttendandePopup;
	}

	public void SetIsShowAttendancePopup(bool value)
	{
		_isShowingAttendandePopup = value;
	}

	/// <summary>
	/// 정보를 리셋한다.
	/// </summary>
	void ResetInfos()
	{
		// Fresh instances on each parse, so values from a previous response never carry into the
		// next one.
		_monthAttendanceInfo = new AttendanceInfo();
		_continuousAttendanceInfo = new AttendanceInfo();
	}
	
	/// <summary>
	/// 출석 정보를 파싱한다.
	/// </summary>
	public void ParseInfos(Dictionary<string, object> dataDic)
	{
		ResetInfos();

		// reward node 파싱
		if (dataDic.ContainsKey("reward"))
		{
			ArrayList objList = dataDic["reward"] as ArrayList;
			if (objList != null)
			{
				for (int i = 0; i < objList.Count; i++)
				{
					Dictionary<string, object> attendanceDataDic = objList[i] as Dictionary<string, object>;

					if (attendanceDataDic != null)
					{
						// 출석 타입을 검사해 각 정보를 파싱한다.
						AttendanceInfo attendanceInfo;
						// The reward entry's "display" value selects the record; all three
						// continuous week types share _continuousAttendanceInfo, so their rewards
						// land on one record.
						AttendanceType type = (AttendanceType)Convert.ToInt32(attendanceDataDic["display"]);
						switch (type)
						{
							case AttendanceType.Month:
								attendanceInfo = _monthAttendanceInfo;
								break;
							case AttendanceType.ContinuousFirstWeek:
							case AttendanceType.ContinuousSecondWeek:
							case AttendanceType.ContinuousThirdWeek:
								attendanceInfo = _continuousAttendanceInfo;
								break;
							default:
								// An unknown type logs and returns from ParseInfos at once, so
								// later reward entries and the whole attend node are skipped for
								// this response.
								Debug.LogError("not found switch key : " + type);
								return;
						}

						// Set for any entry of a known type, even one with no item or property
						// node.
						attendanceInfo.isNeedToShowRewardEarn = true;

						// 아이템 획득들 파싱
						if (attendanceDataDic.ContainsKey("item"))
						{
							Dictionary<string, object> updateRewardItemDic = attendanceDataDic["item"] as Dictionary<string, object>;

							if (updateRewardItemDic != null)
							{
								// 아이템 파싱
								if (updateRewardItemDic.ContainsKey("item"))
								{
									Dictionary<string, object> updateItemDic = updateRewardItemDic["item"] as Dictionary<string, object>;

									if (updateItemDic != null && updateItemDic.Count > 0)
									{
										// The "pets" and "property" nodes add their actions to
										// this one, so every reward in the entry is applied.
										attendanceInfo.rewardAction = delegate()
										{
											// The lambda captures updateItemDic, so the item
											// update happens only when rewardAction is invoked,
											// not while parsing.
											ItemManager.Instance.ParseUpdateItemData(updateItemDic);
										};
									}
								}

								// 펫 파싱
								if (updateRewardItemDic.ContainsKey("pets"))
								{
									attendanceInfo.rewardAction += delegate()
									{
										// Passes the whole item node, not only its pets child, to
										// the pet parser.
										PetManager.Instance.SetPetInfoParse(updateRewardItemDic);
									};
								}
							}
						}

						// 재화 획득들 파싱
						if (attendanceDataDic.ContainsKey("property"))
						{
							Dictionary<string, object> updatePropertyDic = attendanceDataDic["property"] as Dictionary<string, object>;
							
							if (updatePropertyDic != null && updatePropertyDic.Count > 0)
							{
								attendanceInfo.rewardAction += delegate()
								{
									ItemManager.Instance.ParseGoldData(updatePropertyDic);
								};
							}
						}
					}
					else
					{
						// A non-dictionary entry ends parsing immediately, skipping the attend
						// node as well.
						return;
					}
				}
			}
		}

		// attend node 파싱
		if (dataDic.ContainsKey("attend"))
		{
			ArrayList objList = dataDic["attend"] as ArrayList;

			if (objList != null)
			{
				for (int i = 0; i < objList.Count; i++)
				{
					Dictionary<string, object> attendanceDataDic = objList[i] as Dictionary<string, object>;
					AttendanceType type = (AttendanceType)Convert.ToInt32(attendanceDataDic["attend_type"]);
					switch (type)
					{
						case AttendanceType.Month:
							// Month takes the count as-is, so a second month entry replaces the
							// first.
							_monthAttendanceInfo.attendanceDay = Convert.ToInt32(attendanceDataDic["attend_count"]);
							break;
						case AttendanceType.ContinuousFirstWeek:
						case AttendanceType.ContinuousSecondWeek:
						case AttendanceType.ContinuousThirdWeek:
							// Continuous counts are summed over the week entries, e.g. counts 3
							// and 2 give 5, while the expiry keeps the last entry's date.
							_continuousAttendanceInfo.attendanceDay += Convert.ToInt32(attendanceDataDic["attend_count"]);
							_continuousAttendanceInfo.expireDate = Convert.ToDateTime(attendanceDataDic["expired_date"]);
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// 출석 정보 UI를 생성한다.
	/// </summary>
	public void CreateUIAttendance(AttendanceType type, List<Action> completeActionList = null)
	{
		// Continuous is accepted here alongside the week types, which is how DisplayAttendance
		// asks for the continuous popup; any other type creates nothing.
		switch (type)
		{
			case AttendanceType.Month:
				UIAttendance.Create(_monthAttendanceInfo, completeActionList);
				break;
			case AttendanceType.Continuous:
			case AttendanceType.ContinuousFirstWeek:
			case AttendanceType.ContinuousSecondWeek:
			case AttendanceType.ContinuousThirdWeek:
				UIAttendanceContinue.Create(_continuousAttendanceInfo, completeActionList);
				break;
		}
	}

	/// <summary>
	/// 출석 정보를 확인 요청한다.
	/// </summary>
	public void InformAttendance()
	{
		ArrayList dataTypes = new ArrayList();
		dataTypes.Add("attend");

		// Only the attend data type is requested; a failed request shows nothing and leaves the
		// popup flag unchanged.
		ProtocolManager.Instance.characterProtocol.RequestDisplayData(dataTypes, delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				DisplayAttendance();
			}
		});
	}

	/// <summary>
	/// 출석 정보를 띄운다.
	/// </summary>
	public void DisplayAttendance()
	{
		// The list is both the queue and the argument handed to each popup, so every popup gets
		// the same list that later receives the remaining entries.
		List<Action> delegateList = new List<Action>();

		// 월간 출석 우선
		if (_monthAttendanceInfo.isNeedToShowRewardEarn && _monthAttendanceInfo.attendanceDay > 0)
		{
			delegateList.Add(delegate()
			                 {
				CreateUIAttendance(AttendanceType.Month, delegateList);
			});
		}

		// 연속 출석 다음
		if (_continuousAttendanceInfo.isNeedToShowRewardEarn && _continuousAttendanceInfo.attendanceDay > 0)
		{
			delegateList.Add(delegate()
			                 {
				CreateUIAttendance(AttendanceType.Continuous, delegateList);
			});
		}

		// Example: with both rewards pending the list is [month, continuous]; the month popup is
		// created, index 0 is removed and the flag reset is appended, giving [continuous, reset].
		// With only continuous pending the result is [reset]. With neither, nothing is shown and
		// the flag is not touched.
		if (delegateList.Count > 0)
		{
			// 첫번째로 액션을 발동 시킨다 기존거는 지운다.
			delegateList[0]();
			// The first popup is created before its entry is removed, so during creation the list
			// still begins with that entry.
			delegateList.RemoveAt(0);
			// Set only after the first popup has been created.
			SetIsShowAttendancePopup(true);
			// 연속출석 다음 액션은 마치고 보여주기 끝난다고 하는 액션을 붙여준다.
			delegateList.Add(delegate()
			                 {
				SetIsShowAttendancePopup(false);
			});
		}
	}

	/// <summary>
	/// 출석 체크
	/// </summary>
	public void InformAttendanceCheck()
	{
		// StopCoroutine with a name only stops coroutines started with that same name, so both
		// calls use the string form; any earlier waiting check is cancelled and at most one runs.
		StopCoroutine("AttendanceCheck");
		StartCoroutine("AttendanceCheck");
	}

	/// <summary>
	/// 출석 체크
	/// </summary>
	IEnumerator AttendanceCheck()
	{
		// Polled once per frame with no timeout, so the request waits as long as a blocking UI
		// stays open.
		while (!IsUseAbleDisplayAttandance())
		{
			yield return null;
		}

		InformAttendance();
	}

	/// <summary>
	/// 출석부를 표시할수 있는 상태인지
	/// </summary>
	public bool IsUseAbleDisplayAttandance()
	{
		// 레벨업 하고있는지
		if (UIControlManager.Instance.IsExistUIContainer(UILevelUnlockPopup.GetDefaultName()))
		{
			return false;
		}

		// 강제튜토리얼 진행중인지
		if (QuestManager.Instance.IsExistCompulsionTutorial())
		{
			return false;
		}

		// 스킬창, 캐쉬샵 띄운 상태
		if (UIControlManager.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()) || 
		    UIControlManager.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
		{
			return false;
		}

		// 강제진행전 튜토리얼 있는지
		if (QuestManager.Instance.IsExistProgressCompulsionTutorial())
		{
			return false;
		}

		// 캐릭터창 or 캐쉬샵 있는지
		if (UIControlManager.Instance.IsExistUIContainer(UICharacterState.GetDefaultName()) || 
		    UIControlManager.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
		{
			return false;
		}
		
		// Reached only when no level-unlock popup, skill window, cash shop, character window or
		// compulsory tutorial, running or pending, is present.
		return true;
	}

	/// <summary>
	/// 보상 타입으로 아이콘 얻어오기
	/// </summary>
	public int GetRewardIconPathKey(Constants.RewardType type, int tableCode)
	{
		// Two lookups: first choose a table row, then read the asset key from that row. Fixed rows
		// serve the currencies; Item and Pet read their row from tableCode's class-specific
		// column, and Pet reads "icon" instead of "item_img_key".
		int resultKey = 0;
		int rowKey = 0;

		string colAssetKey = "item_img_key";
		switch (type)
		{
			case Constants.RewardType.Gem:
				rowKey = 100210002;
				break;
			case Constants.RewardType.Gold:
				rowKey = 100210001;
				break;
			case Constants.RewardType.HeroCoin:
				rowKey = 100210003;
				break;
			case Constants.RewardType.FairyPowder:
				rowKey = 100210020;
				break;
			case Constants.RewardType.LuxuryFairyPowder:
				rowKey = 100210021;
				break;
			case Constants.RewardType.PVPCoin:
				rowKey = 100210022;
				break;
			case Constants.RewardType.AsyncPVPCoin:
				rowKey = 100210023;
				break;
			case Constants.RewardType.GuildCoin:
				rowKey = 100210024;
				break;
			case Constants.RewardType.FriendPoint:
				rowKey = 100210025;
				break;
			case Constants.RewardType.Item:
				// Example: for a Knight, tableCode's get_code_knight value becomes the row whose
				// item_img_key is returned.
				rowKey = (int)OBTARIX.DataTable.Instance.GetData(tableCode, GetAttendanceColumnByClassCode());
				break;
			case Constants.RewardType.Pet:
				colAssetKey = "icon";
				rowKey = (int)OBTARIX.DataTable.Instance.GetData(tableCode, GetAttendanceColumnByClassCode());
				break;
		}

		// A reward type not listed above leaves rowKey 0, which logs an error and returns 0.
		if (rowKey > 0)
		{
			resultKey = (int)OBTARIX.DataTable.Instance.GetData(rowKey, colAssetKey);
		}
		else
		{
			Debug.LogError("not found table code : " + rowKey);
		}

		return resultKey;
	}

	/// <summary>
	/// 현재 플레이어 클래스 코드로 출석부 열 이름 반환
	/// </summary>
	public string GetAttendanceColumnByClassCode()
	{
		// Reads the current hero's class code; a class outside the five listed yields an empty
		// column name.
		int classCode = CharacterManager.Instance._Hero._Info._CharacterClassCode;

		switch ((Constants.HeroClassCode)classCode)
		{
			case Constants.HeroClassCode.Knight:
				return "get_code_knight";
			case Constants.HeroClassCode.Archer:
				return "get_code_archer";
			case Constants.HeroClassCode.Wizard:
				return "get_code_wizard";
			case Constants.HeroClassCode.Hammerlin:
				return "get_code_hammerlin";
			case Constants.HeroClassCode.Assassin:
				return "get_code_assassin";
			default:
				return string.Empty;
		}
	}
}
