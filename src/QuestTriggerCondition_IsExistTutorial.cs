/*
 * Asks QuestManager.FindTutorial for the quest code and starts _InTimeChecker when whether one was
 * found matches _isExist. With _isExist false, the condition passes while no such tutorial is
 * found.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_IsExistTutorial : QuestTriggerConditionBase
{
	[SerializeField]
	private int _questCode;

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
		// There is no completed-quest option here; only the FindTutorial result decides.
		Quest quest					= SingletonGameObjectBase<QuestManager>.Instance.FindTutorial( _questCode );

		
		if( quest != null )
		{
			isExist = true;
		}
		else
		{
			isExist = false;
		}

		if( isExist == _isExist )
		{
			_InTimeChecker.Start();
		}
	} // CheckCondition ()
} // QuestTriggerCondition_IsExistTutorial
