using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_QuestState : QuestTriggerConditionBase
{
	[SerializeField]
	[HideInInspector]
	protected Quest _parentQuest;

	[SerializeField]
	protected QuestConstants.QuestState _questState;

	[SerializeField]
	protected int _questCode;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 상속받은 클래스와 부모 클래스 각각에서 override된 클래스를 호출해주려면 사용.
	/// </summary>
	public override void StartProcess()
	{

	} // StartProcess ()

	////////////////////////////////////////////////////////////////////////////////////////////////////

	protected override void CheckCondition()
	{
		if( _questCode == 0 )
		{
			// A code of zero reads the assigned _parentQuest; an unassigned one never matches.
			// Otherwise the quest is looked up by code and a missing quest never matches.
			if( _parentQuest != null && _parentQuest._CurrentQuestState == _questState )
			{
				_InTimeChecker.Start();
			}
		}
		else
		{
			RenewalQuest quest	= SingletonGameObjectBase<QuestManager>.Instance.FindQuest( _questCode );
			if( quest != null && quest._CurrentQuestState == _questState )
			{
				_InTimeChecker.Start();
			}
		}
	} // CheckCondition ()

	public QuestConstants.QuestState GetQuestState()
	{
		return _questState;
	} // GetQuestState ()

	public int GetQuestCode()
	{
		return _questCode;
	} // GetQuestCode ()
} // QuestTriggerCondition_QuestState
