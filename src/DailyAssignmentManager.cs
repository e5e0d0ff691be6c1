/*
 * Tracks a daily accumulated accomplishment score against up to three numbered reward levels. The
 * score lives in a ProtectedIntVal. Level thresholds come from LocalizationUtil.GetValue, while
 * the caps come from the DataTable. The next level to claim is the last rewarded level plus one,
 * capped at the maximum, and the progress message is chosen from the rewarded level and whether
 * that next threshold is met.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DailyAssignmentManager : SingletonGameObjectBase<DailyAssignmentManager>
{
	/// <summary>
	/// 일일 업적[현재 누적점수] 
	/// </summary>
	private Dictionary<int, DailyAssignment> _dailyAssignments = new Dictionary<int, DailyAssignment>();	

	Constants.ProtectedIntVal _accumulateAccomplishment = new Constants.ProtectedIntVal();
	public int _AccumulateAccomplishment { get { return _accumulateAccomplishment._Value; } }

	/// <summary>
	/// 일일 업적[누적점수 내역]
	/// </summary>
	public int _RewardAccomplishmentLevel { get; protected set; }


	/// <summary>
	/// The cap is read from the data table on every access, not cached.
	/// </summary>
	public int _MaxAccomplishmentLevel
	{
		get 
		{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800800008, "value");
		}
	}

	public int _MaxAccumulateAccomplishment
	{
		get 
		{
			// Reads code 800800003 from the DataTable; GetNeedAccomplishment passes the same code
			// to LocalizationUtil.GetValue for level 3.
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800800003, "value");
		}
	}	

	/// <summary>
	/// UI [획득] 버튼의 순서를 위한 [획득버튼 갯수],[현재 업적보상 단계] 처리
	/// </summary>
	public int _CurrentAccomplishmentLevel
	{
		get
		{						
			// With max 3, reward level 1 gives 2, and reward level 3 stays at 3 instead of
			// reaching 4.
			return Mathf.Min(_RewardAccomplishmentLevel + 1, _MaxAccomplishmentLevel);
		}
	}

	public int _NeedAccumulateAccomplishment { get { return GetNeedAccomplishment(_CurrentAccomplishmentLevel); } }	
	bool IsRewardCondition_CurrentAccomplishmentLevel { get { return IsRewardCondition_Accomplishment(_CurrentAccomplishmentLevel); } }

	public string GetProgressMent_Accomplishment()
	{
		string ment = string.Empty;

		// Reward levels 0 to 2 choose between a reachable message and a not-yet message. Level 3
		// always uses one fixed message, and any other level returns an empty string.
		switch (_RewardAccomplishmentLevel)
		{
			case 0:
				if (IsRewardCondition_CurrentAccomplishmentLevel)
					ment = LocalizationUtil.GetMent(920280004);
				else
					ment = LocalizationUtil.GetMent(920280007);
				break;

			case 1:
				if (IsRewardCondition_CurrentAccomplishmentLevel)
					ment = LocalizationUtil.GetMent(920280005);
				else
					ment = LocalizationUtil.GetMent(920280008);
				break;
			case 2:
				if(IsRewardCondition_CurrentAccomplishmentLevel)
					ment = LocalizationUtil.GetMent(920280006);
				else
					ment = LocalizationUtil.GetMent(920280009);
				break;
			case 3:
					ment = LocalizationUtil.GetMent(920280010);
				break;
		}

		return ment;
	}

	/// <summary>
	/// 누적 업적에 대해 조건을 만족하는지 여부 체크
	/// </summary>
	public bool IsRewardCondition_Accomplishment(int accomplishmentlevel)
	{
		// For levels outside 1 to 3 the needed value is -1, so any score of -1 or more counts as
		// met.
		if(_AccumulateAccomplishment >= GetNeedAccomplishment(accomplishmentlevel))
				return true;
		
		return false;
	}
    
	public int GetNeedAccomplishment(int accomplishmentLevel)
	{
		int valueCode = -1;
		// Only levels 1, 2 and 3 have threshold codes; every other level returns -1 before any
		// lookup.
		switch (accomplishmentLevel)
		{
			case 1:
				valueCode = 800800001;
				break;
			case 2:
				valueCode = 800800002;
				break;
			case 3:
				valueCode = 800800003;
				break;
			default:					
				return -1;
		}
		int needachieve = (int)LocalizationUtil.GetValue(valueCode);
		return needachieve;
	}
	

	public DailyAssignment CreateAndAddAssignment(ArrayList assignmentArray)
	{
		DailyAssignment tmp = null;
		return tmp;
	}

	public List<int> GetNewAssignmentCodeList()
	{
		List<int> assignmentCodes = new List<int>();
		return assignmentCodes;
	}

	public bool IsExistAssignmentCode(int code)
	{
		return false;
	}

	public void AddAssignment(DailyAssignment assignment)
	{
		
	}

	private void Update()
	{		
		for (int i = 0; i < _dailyAssignments.Count; ++i)
		{
			_dailyAssignments[i].HandleUpdate();
		}
	}

	public void OnMessage(object sender, BaseEvent evt)
	{
		for (int i = 0; i < _dailyAssignments.Count; ++i)
		{
			_dailyAssignments[i].OnMessage(sender, evt);
		}
	}

	public DailyAssignment FindAssingment(int assignmentCode)
	{
		for (int i = 0; i < _dailyAssignments.Count; ++i)
		{
			if (_dailyAssignments[i]._Code == assignmentCode)
				return _dailyAssignments[i];
		}

		return null;
	}
}
