using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_InTime : QuestTriggerConditionBase
{
	/// <summary>
	/// 상속받은 클래스와 부모 클래스 각각에서 override된 클래스를 호출해주려면 사용.
	/// </summary>
	public override void StartProcess()
	{
		// No condition is tested; the timer runs as soon as the process starts.
		_InTimeChecker.Start();
	} // StartProcess ()
} // QuestTriggerCondition_InTime 
