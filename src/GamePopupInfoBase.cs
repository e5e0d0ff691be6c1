/// <summary>
/// Data carriers for upper-center popups. Each concrete class stores its display values and sets
/// _PathKey in a protected Init that its constructor calls, so a new instance is ready to show. The
/// level and quest popups also build their display text, from localized strings or from two
/// counters.
/// </summary>
public class GamePopupInfoBase
{
    public int _PathKey;
}

// 화면 중앙 상단에 뜨는 팝업
// Notice(중앙 진동 팝업)와 다르다.
public class UpperCenterPopupInfo : GamePopupInfoBase
{

}

public class RootPopupInfo : UpperCenterPopupInfo
{
    public string _ItemName;
    public int _Grade;
    public int _Amount;
    public int _ItemCode;

    public RootPopupInfo(string itemName, int itemCode, int grade, int amount)
	{
        Init(itemName, itemCode, grade, amount);
    }

    protected void Init(string itemName, int itemCode, int grade, int amount)
	{
        // Each subclass writes its own fixed _PathKey in Init. The base class leaves it at 0.
        _PathKey = 351127;
        _ItemName = itemName;
        _Grade = grade;
        _Amount = amount;
        _ItemCode = itemCode;
    }
}

public class EnterStagePopupInfo : UpperCenterPopupInfo
{
    public string _StageName;

    public EnterStagePopupInfo(int stageCode)
    {
        // 아직 코드가 넘어오지 않은 경우
        if (stageCode <= 0)
        {
            // A code of 0 or less returns before Init, leaving _PathKey at 0 and _StageName null.
            return;
        }

        Init(LocalizationUtil.FindName(stageCode));
    }

    public EnterStagePopupInfo(string stageName)
	{
        Init(stageName);
	}

    protected void Init(string stageName)
    {
        _PathKey = 351104;
        _StageName = stageName;
    }
}

public class LevelupPopupInfo : UpperCenterPopupInfo
{
    // 최대 999를 가질 수 있어 string으로 가진다.
    public string _Level;
    public LevelType _LevelType;

    public LevelupPopupInfo(LevelType levelType, int level)
    {
        Init(levelType, level);
    }

    protected void Init(LevelType levelType, int level)
    {
        _PathKey = 351092;
        _LevelType = levelType;

        switch (levelType)
		{
            case LevelType.Paragon:
                // Paragon levels are filled into a localized template. Other types put a space and
                // a localized word after the number, for example 12 followed by that word.
                _Level = new Constants.StringReplace(LocalizationUtil.GetMent(920208102), level.ToString())._NewText;
                break;
            default:
                _Level = level.ToString() + " " + LocalizationUtil.GetMent(920205008);
                break;
        }
	}
}

public class QuestProgressPopupInfo : UpperCenterPopupInfo
{
    public string _ProgressMent;
    public int _CurrentProgress;
    public int _CompleteCount;

    public string _ProgressCount
    {
		get
		{
            // Example: 3 of 5 reads "3/5".
            return _CurrentProgress.ToString() + "/" + _CompleteCount.ToString();
		}
	}

    public bool _IsComplete
    {
		get
		{
			// Counts at or above the target are complete, so 6 of 5 also counts as complete.
			return (_CurrentProgress >= _CompleteCount ? true : false);
        }
    }

    public QuestProgressPopupInfo(string progressMent, int currentProgress, int completeCount)
	{
        Init(progressMent, currentProgress, completeCount);
    }

    protected void Init(string progressMent, int currentProgerss, int completeCount)
	{
        _PathKey = 351161;
        _ProgressMent = progressMent;
        _CurrentProgress = currentProgerss;
        _CompleteCount = completeCount;
    }
}
