/*
 * Reads a daily mission's data from the table and builds the text that tells the player its goal.
 * Init stores a sequence number and a table code in protected int holders. Every other property
 * reads one column from the shared OBTARIX.DataTable singleton, keyed by that code, so values are
 * looked up again on each read rather than cached. _MissionTargetMent picks a localized template
 * by the completion type and fills it through Constants.StringReplace. The file also holds
 * TrainingAssignment, a reader over training mission rows that hands out one shared static
 * instance, and TrainingAssignmentData, a plain record of one training mission's progress.
 */
using UnityEngine;
using System;

public class DailyAssignment : QuestBase
{
	/// <summary>
	/// Sequence number of this mission, kept in the same protected holder type as the inherited
	/// _code and exposed read-only through _Seq.
	/// </summary>
	protected Constants.ProtectedIntVal _seq = new Constants.ProtectedIntVal();

	public int _Seq { get { return _seq._Value; } }

	#region DB
	/// <summary>
	/// Must run before any property is read, because every getter below looks up the table with
	/// _Code.
	/// </summary>
	public void Init(int seq, int code)
	{
		_seq._Value = seq;
		_code._Value = code;
	}

	/// <summary>
	/// 일일임무 카테고리( 0 : 스토리 , 1 : 경쟁 , 2 : 수련 , 3 : 게이트 , 4 : 돌발 , 5 : 퀘스트 )
	/// </summary>
	/// <value>The mission catagory.</value>
	public int _MissionCatagory { get { return GetMissionCatagory(_Code); } }
	/// <summary>
	/// 미션 최소 요구 레벨
	/// </summary>
	/// <value>The need level.</value>
	public int _MinNeedLevel { get { return GetMinNeedLevel(_Code); } }
	/// <summary>
	/// 미션 최대 요구 레벨
	/// </summary>
	/// <value>The need level.</value>
	public int _MaxNeedLevel { get { return GetMaxNeedLevel(_Code); } }
	/// <summary>
	/// 완료 조건 타입(1:스테이지 클리어, 2:스테이지 파티플레이, 3:장비 분해, 4:장비 조합 , 5:장비 진화, 6:장비 강화 , 7:룬 조합 , 8:PvP 플레이 , 9:무한의 탑 플레이 , 10:보스 릴레이 플레이 , 11:낚시 하기, 12:아이템 획득)
	/// </summary>
	/// <value>The complete type.</value>
	public int _CompleteType { get { return GetCompleteType(_Code); } }
	/// <summary>
	/// 완료 조건 아이디
	/// </summary>
	/// <value>The complete identifier.</value>
	public int _CompleteId { get { return GetCompleteId(_Code); } }
	/// <summary>
	/// 완료 조건 수치
	/// </summary>
	/// <value>The complete value.</value>
	public int _CompleteValue { get { return GetCompleteValue(_Code); } }
	/// <summary>
	/// 보상 : 업적달성도
	/// </summary>
	/// <value>The reward value.</value>
	public int _RewardAccomplishment { get { return GetRewardAccomplishment(_Code); } }
	/// <summary>
	/// 보상 : 플레이어 경험치 
	/// </summary>
	/// <value>The reward xp.</value>
	public int _RewardXp { get { return GetRewardXp(_Code); } }
	/// <summary>
	/// 보상 : 아이템코드
	/// </summary>
	/// <value>The reward item identifier.</value>
	public int _RewardItemCode { get { return GetRewardItemCode(_Code); } }
	/// <summary>
	/// 보상 : 아이템 수량
	/// </summary>
	/// <value>The reward item count.</value>
	public int _RewardItemCount { get { return GetRewardItemCount(_Code); } }
	/// <summary>
	/// 다음잠금해제 일일임무
	/// </summary>
	/// <value>The next mission.</value>
	public int _NextMission { get { return GetNextMission(_Code); } }
	/// <summary>
	/// 카드 아이콘
	/// </summary>
	/// <value>The npc icon.</value>
	public int _NpcIconPathKey { get { return GetNpcIconPathKey(_Code); } }

	/// <summary>
	/// Each completion type from 1 to 12 has its own builder, and the template id is 920280100 plus
	/// the type, so type 9 uses 920280109. Any other type, 0 included, gives an empty string.
	/// </summary>
	public string _MissionTargetMent
	{
		get
		{
			// Reading _CompleteType does a table lookup, so the switch costs one lookup before the
			// builder does its own lookups.
			switch(_CompleteType)
			{
				case 1:
					return GetMent_ClearStage();
				case 2:
					return GetMent_ClearStageByPartyPlay();
				case 3:
					return GetMent_DecomposeItem();
				case 4:
					return GetMent_ComposeItem();
				case 5:
					return GetMent_EvolutionItem();
				case 6:
					return GetMent_StrengthenItem();
				case 7:
					return GetMent_ComposeRune();
                case 8:
                    return GetMent_PlayPvp();
                case 9:
                    return GetMent_PlayInfinityMode();
                case 10:
                    return GetMent_PlayBossRelay();
                case 11:
                    return GetMent_Fishing();
                case 12:
                    return GetMent_GetItem();
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Stage goals (types 1 and 2) fill two slots: the name found for _CompleteId, then the
	/// required count.
	/// </summary>
	private string GetMent_ClearStage()
	{
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280101), LocalizationUtil.FindName(_CompleteId), _CompleteValue.ToString());

		return (stringReplace == null ? String.Empty : stringReplace._NewText);
	}
	private string GetMent_ClearStageByPartyPlay()
	{
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280102), LocalizationUtil.FindName(_CompleteId), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
	/// <summary>
	/// Types 3 through 11 fill only the count; _CompleteId does not appear in their text.
	/// </summary>
	private string GetMent_DecomposeItem()
	{
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280103), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
	private string GetMent_ComposeItem()
	{
		Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280104), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
	private string GetMent_EvolutionItem()
	{
		Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280105), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
	private string GetMent_StrengthenItem()
	{
		Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280106), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
	private string GetMent_ComposeRune()
	{
		Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280107), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
    private string GetMent_PlayPvp()
    {
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280108), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
    private string GetMent_PlayInfinityMode()
    {
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280109), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
    private string GetMent_PlayBossRelay()
    {
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280110), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
    private string GetMent_Fishing()
    {
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280111), _CompleteValue.ToString());

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
    private string GetMent_GetItem()
    {
        // Item goals (type 12) fill the slots with the item's name, looked up in ItemTableInfo by
        // _CompleteId, and then the count, passed together as one array.
        string[] names = new string[2] { ItemTableInfo.GetItemInfo(_CompleteId).ItemName, _CompleteValue.ToString() };
        Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920280112), names);

        return (stringReplace == null ? String.Empty : stringReplace._NewText);
    }
	#endregion

	/// <summary>
	/// The static readers take the code as an argument, so callers can read any mission row without
	/// creating a DailyAssignment; the instance properties just pass _Code.
	/// </summary>
	public static int GetMissionCatagory(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "mission_catagory");
	}

	public static int GetMinNeedLevel(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "min_need_level");
	}

	public static int GetMaxNeedLevel(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "max_need_level");
	}

	public static int GetCompleteType(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "complete_type");
	}

	public static int GetCompleteId(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "complete_id");
	}

	public static int GetCompleteValue(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "complete_value");
	}

	public static int GetRewardAccomplishment(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_cp");
	}

	public static int GetRewardXp(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_xp");
	}

	public static int GetRewardItemCode(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_item");
	}

	public static int GetRewardItemCount(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_item_count");
	}

	public static int GetNextMission(int code)
	{
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "next_mission");
	}

	/// <summary>
	/// Two lookups in a row: the mission's npc_icon column gives a second table code, and that
	/// row's icon_img_key column is the value returned.
	/// </summary>
	public static int GetNpcIconPathKey(int code)
	{
		int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "npc_icon");
		int npciconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(npcCode, "icon_img_key");

		return npciconKey;
	}

	/// <summary>
	/// Only seq and code are stored; step and flag1Progress are accepted but not kept.
	/// </summary>
	public void Init(int seq, int code, int step, int flag1Progress)
	{
		_seq._Value = seq;
		_code._Value = code;
	}

	public void Reward()
	{
		
	}

	public void QuickMove()
	{
		
	}
}
/// <summary>
/// Progress record for one training mission; state is none (-1) until something assigns it.
/// </summary>
public class TrainingAssignmentData
{
	public int code;
	public int completeCnt;
	public int sort;
	public bool badge;
	public TrainingAssignment.MissionState state = TrainingAssignment.MissionState.none;
}
public class TrainingAssignment
{
	/// <summary>
	/// gold is 0 and each following entry counts up by one, so item is 4 and max is 5.
	/// </summary>
	public enum CompensationType
	{
		gold = 0,
		herocoin,
		gem,
		stamina,
		item,

		max,
	}
	/// <summary>
	/// none is -1, and the rest count up from failed at 0: ing 1, complete 2, reward 3.
	/// </summary>
	public enum MissionState
	{
		none = -1,
		failed = 0,
		ing,
		complete,
		reward,
	}

	public TrainingAssignment(int code) { this._code = code; }
	public int _code = 0;
	/// <summary>
	/// GetData overwrites this one shared instance's _code and returns it, so every result of
	/// GetData is the same object. A later call changes what an earlier result reads, so read the
	/// properties you need before calling GetData again.
	/// </summary>
	public static TrainingAssignment _data = new TrainingAssignment(0);
	public static TrainingAssignment GetData(int code)
	{
		_data._code = code;
		return _data;
	}
	/// <summary>
	/// Each property reads one column of the row keyed by _code at the moment it is read.
	/// </summary>
	public int Name_code { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "name_code"); } }
	public int Training_type { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "training_type"); } }
	public int Daily_value { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "daily_value"); } }
	public int Training_number { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "training_number"); } }
	public int Complete_type { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "complete_type"); } }
	public int Complete_value { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "complete_value"); } }
	public int Get_type { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "get_type"); } }
	public int Get_count { get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "get_count"); } }
	/// <summary>
	/// Reward column names ordered knight, archer, wizard, hammerlin, assassin, at indexes 0 to 4.
	/// </summary>
	string[] _reward = new string[] { "get_code_knight", "get_code_archer", "get_code_wizard", "get_code_hammerlin", "get_code_assassin" };
	/// <summary>
	/// Uses the HeroClass value directly as the index into _reward.
	/// </summary>
	public int GetReward(Constants.HeroClass heroClass) { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, _reward[(int)heroClass]); }
	/// <summary>
	/// Subtracts 300000000 and then 1 from the class code, so 300000002 gives index 1 and reads
	/// get_code_archer. Only codes 300000001 to 300000005 fall inside the array; any other code
	/// throws IndexOutOfRangeException.
	/// </summary>
	public int GetReward(Constants.HeroClassCode heroClassCode) { int index = ((int)heroClassCode - 300000000); return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, _reward[index - 1]); }
}
