/*
 * Starts _InTimeChecker when the presence of a quest, looked up by code in QuestManager.FindQuest,
 * matches _isExist.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_IsExistQuest : QuestTriggerConditionBase
{
	[SerializeField]
	private int _questCode;

	/// <summary>
	/// When true, an already completed quest also counts as present, so with _isExist true either a
	/// found or a completed quest passes.
	/// </summary>
	[SerializeField]
	private bool _isContainCompletedQuest;

	[SerializeField]
	private bool _isExist	= true;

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
		bool isExist				= false;
		RenewalQuest renewalQuest	= SingletonGameObjectBase<QuestManager>.Instance.FindQuest( _questCode );

		if( renewalQuest != null )
		{
			isExist = true;
		}

		if( renewalQuest == null )
		{
			isExist = false;
		}

		if( _isContainCompletedQuest == true )
		{
			bool isContainCompletedQuest	= SingletonGameObjectBase<QuestManager>.Instance.IsCompletedQuest( _questCode );
			// OR-ing keeps a found quest present even when it isn't completed.
			isExist |= isContainCompletedQuest;
		}

		if( isExist == _isExist )
		{
			_InTimeChecker.Start();
		}
	} // CheckCondition ()
} // QuestTriggerCondition_IsExistQuest
