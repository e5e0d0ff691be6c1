/// <summary>
/// One of a quest's completion conditions (the numbered quest_complete_* columns): what must be
/// done, on what, how many times, the player's progress and the guide text shown for it.
/// </summary>
public class CompleteCondition
{
	public int									_QuestCode				{ get; private set; }
	public int									_ValuePos				{ get; private set; }
	public QuestConstants.QuestCompleteType		_CompleteType			{ get; private set; }
	public int									_FirstCompleteCode		{ get; private set; }
	public int									_SecondCompleteCode		{ get; private set; }
	public int									_CompleteValue			{ get; private set; }
	public string								_GuideMent				{ get; private set; }
	public bool									_IsCompleteCondition	{ get; private set; }
	public int									_CurrentProgress;
	/// <summary>
	/// The object (the NPC to talk to) the quest found for this condition.
	/// </summary>
	public ObjectBase							_TargeObject;

	/// <summary>
	/// A count is shown only where the goal is more than doing it once.
	/// </summary>
	public bool _IsShowCount
	{
		get { return _CompleteValue > 1; }
	}

	/// <summary>
	/// valuePos is the one-based column number of the condition.
	/// </summary>
	public void Init(int questCode, int currentProgress, int valuePos)
	{
		QuestTableInfo tableInfo = new QuestTableInfo(questCode);
		_QuestCode			= questCode;
		_ValuePos			= valuePos;
		_CompleteType		= (QuestConstants.QuestCompleteType)tableInfo.GetQuestCompleteType(valuePos);
		_FirstCompleteCode	= tableInfo.GetFirstCompleteCode(valuePos);
		_SecondCompleteCode	= tableInfo.GetSecondCompleteCode(valuePos);
		_CompleteValue		= tableInfo.GetCompleteValue(valuePos);
		_CurrentProgress	= currentProgress;

		int termCode		= tableInfo.GetQuestTermCode(valuePos);
		_GuideMent			= termCode > 0 ? LocalizationUtil.GetMent(termCode) : string.Empty;
		_IsCompleteCondition = false;
	}

	/// <summary>
	/// Marks the condition done once the progress reaches the goal.
	/// </summary>
	public void CheckProgress()
	{
		if (_CurrentProgress >= _CompleteValue)
			SetCompleteCondition(true);
	}

	public void SetCompleteCondition(bool isComplete)
	{
		_IsCompleteCondition = isComplete;
	}
}
