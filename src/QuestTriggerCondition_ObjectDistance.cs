/*
 * Measures the distance between the first parameters held by two QuestTriggerParameters objects.
 * It starts _InTimeChecker when that distance lies within or beyond _distance, as _IsIn selects.
 * Both parameters must be MonoBehaviours, so what other conditions stored there decides which
 * objects are compared.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ObjectDistance : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _firstQuestTriggerPrameters;

	[SerializeField]
	protected QuestTriggerParameters _secondQuestTriggerPrameters;

	[SerializeField]
	protected float _distance;

	[SerializeField]
	protected bool _IsIn;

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
         if ( _firstQuestTriggerPrameters == null || _secondQuestTriggerPrameters == null )
         return; 	

		MonoBehaviour firstObj		= _firstQuestTriggerPrameters.GetFirstParameter() as MonoBehaviour;
		MonoBehaviour secondObj		= _secondQuestTriggerPrameters.GetFirstParameter() as MonoBehaviour;

		if( firstObj != null && secondObj != null )
		{
			// Example: with _distance 5 and the objects 5 units apart, the check passes when _IsIn
			// is true, because the inner test uses <=, and fails when it is false, because the
			// outer test is strict.
			float distance	= Vector3.Distance( firstObj.transform.position, secondObj.transform.position );
			if( _IsIn == true )
			{
				if( distance <= _distance )
				{
					_InTimeChecker.Start();
				}
			}
			else
			{
				if( distance > _distance )
				{
					_InTimeChecker.Start();
				}
			}
		}
	} // CheckCondition ()
} // QuestTriggerCondition_ObjectDistance 
