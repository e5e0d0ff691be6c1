using System.Collections.Generic;

/// <summary>
/// Counts what the player does for the achievements and daily missions (one value per check
/// type: added up, or kept at its best for levels and scores) and keeps each achievement's
/// state; the rewards waiting to be taken come from the server and from goals reached here.
/// </summary>
public class AchievementManager : SingletonGameObjectBase<AchievementManager>
{
	private Dictionary<AchieveCheckType, int> _checkValues = new Dictionary<AchieveCheckType, int>();
	private Dictionary<AchieveCategoryType, List<AchievementInfo>> _achieveLists;

	public int _AchieveRewardCount			{ get; private set; }
	public int _DailyMissionRewardCount		{ get; private set; }

	public override void Release()
	{
		_checkValues.Clear();
		_achieveLists = null;
	}

	private Dictionary<AchieveCategoryType, List<AchievementInfo>> AchieveLists
	{
		get
		{
			if (_achieveLists == null)
			{
				_achieveLists = new Dictionary<AchieveCategoryType, List<AchievementInfo>>();
				OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
				for (AchieveCategoryType category = AchieveCategoryType.Daily; category < AchieveCategoryType.Count; category++)
				{
					List<AchievementInfo> list = new List<AchievementInfo>();
					if (table.HasRow(AchievementTableInfo.TableCode.ToString()))
					{
						foreach (int code in table.GetCodes(AchievementTableInfo.TableCode, (int)category))
						{
							AchievementInfo info = new AchievementInfo(code);
							info.SetValue(GetCheckValue((AchieveCheckType)info._AchievementTableInfo._AchieveCheckType));
							list.Add(info);
						}
					}
					_achieveLists.Add(category, list);
				}
			}
			return _achieveLists;
		}
	}

	private int GetCheckValue(AchieveCheckType checkType)
	{
		int value;
		return _checkValues.TryGetValue(checkType, out value) ? value : 0;
	}

	public List<AchievementInfo> GetAchieveList(AchieveCategoryType category)
	{
		List<AchievementInfo> list;
		return AchieveLists.TryGetValue(category, out list) ? new List<AchievementInfo>(list) : new List<AchievementInfo>();
	}

	public List<AchievementInfo> GetAchieveList(AchieveCategoryType category, AchieveState state)
	{
		return GetAchieveList(category).FindAll(x => x._State == state);
	}

	/// <summary>
	/// With isSet the value is a level or score reached (the best one is kept); otherwise it is
	/// added to the count.
	/// </summary>
	public void UpdateAchieveInfo(AchieveCheckType checkType, int value, bool isSet = false)
	{
		int current = GetCheckValue(checkType);
		int updated = isSet ? System.Math.Max(current, value) : current + value;
		_checkValues[checkType] = updated;

		foreach (KeyValuePair<AchieveCategoryType, List<AchievementInfo>> pair in AchieveLists)
		{
			foreach (AchievementInfo info in pair.Value)
			{
				if ((AchieveCheckType)info._AchievementTableInfo._AchieveCheckType != checkType || !info.SetValue(updated))
					continue;

				if (pair.Key == AchieveCategoryType.Daily)
					_DailyMissionRewardCount++;
				else
					_AchieveRewardCount++;
			}
		}
	}

	/// <summary>
	/// Items made or bought, counted by grade (the eItemGrade index) and in all.
	/// </summary>
	public void UpdateAchieveInfoAcquirementItem(Dictionary<int, int> gradeCounts)
	{
		int total = 0;
		foreach (KeyValuePair<int, int> pair in gradeCounts)
		{
			total += pair.Value;
			switch ((UIConstants.eItemGrade)pair.Key)
			{
				case UIConstants.eItemGrade.GREEN:	UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Item_Green, pair.Value);		break;
				case UIConstants.eItemGrade.BLUE:	UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Item_Blue, pair.Value);		break;
				case UIConstants.eItemGrade.PURPLE:	UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Item_Purple, pair.Value);	break;
				case UIConstants.eItemGrade.YELLOW:	UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Item_Gold, pair.Value);		break;
				case UIConstants.eItemGrade.RED:	UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Item_Red, pair.Value);		break;
			}
		}
		UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Item, total);
	}

	/// <summary>
	/// The number of skills the hero has learned.
	/// </summary>
	public void UpdateAchieveInfoSkillCount()
	{
		List<CharacterSkill> skills = SingletonBase<CharacterSkillManager>.Instance.GetSkillList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		UpdateAchieveInfo(AchieveCheckType.Achieve_HaveSkillCount, skills != null ? skills.Count : 0, true);
	}

	public void UpdateAchieveInfoKillMonster(int stageCode, int killCount)
	{
		UpdateAchieveInfo(AchieveCheckType.Achieve_KillMonster, killCount);
	}

	public void UpdateAchieveInfoStageClear(int stageCode, bool isPartyPlay)
	{
		UpdateAchieveInfo(AchieveCheckType.Achieve_StageClear, 1);
		if (isPartyPlay)
			UpdateAchieveInfo(AchieveCheckType.Achieve_PlayeStageParty, 1);
	}

	/// <summary>
	/// A daily mission has a reward when its row names a count.
	/// </summary>
	public bool IsDailyAchieveReward(int tableCode)
	{
		return new AchievementTableInfo(tableCode).GetRewardCount() > 0;
	}

	/// <summary>
	/// The server's progress and state of achievements ({table_code, value, state} each).
	/// </summary>
	public void SetAchieveStates(System.Collections.ArrayList states)
	{
		if (states == null)
			return;
		foreach (object entry in states)
		{
			Dictionary<string, object> state = entry as Dictionary<string, object>;
			if (state == null)
				continue;
			int tableCode = System.Convert.ToInt32(state["table_code"]);
			foreach (KeyValuePair<AchieveCategoryType, List<AchievementInfo>> pair in AchieveLists)
			{
				AchievementInfo info = pair.Value.Find(x => x._tableCode == tableCode);
				if (info == null)
					continue;
				info._RequireValue = System.Convert.ToInt32(state["value"]);
				info._State = (AchieveState)System.Convert.ToInt32(state["state"]);
			}
		}
	}

	public void SetAchieveRewardCount(int count)
	{
		_AchieveRewardCount = count;
	}

	public void SetDailyMissionRewardCount(int count)
	{
		_DailyMissionRewardCount = count;
	}

	public bool IsAlert(Constants.AlertType alertType)
	{
		switch (alertType)
		{
			case Constants.AlertType.ClearArchievement:	return _AchieveRewardCount > 0;
			case Constants.AlertType.ClearDailyMission:	return _DailyMissionRewardCount > 0;
		}
		return false;
	}
}
