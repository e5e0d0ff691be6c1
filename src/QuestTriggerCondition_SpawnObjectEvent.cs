/*
 * Watches SpawnObject messages for an object whose _ObjectCode equals _TargetCode. On a match, it
 * stores that object in _questTriggerParameters and starts _InTimeChecker.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_SpawnObjectEvent : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _questTriggerParameters;

	[SerializeField]
	protected int _TargetCode;

	////////////////////////////////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// 상속받은 클래스와 부모 클래스 각각에서 override된 클래스를 호출해주려면 사용.
	/// </summary>
	public override void StartProcess()
	{

	} // StartProcess ()

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool OnMessage( object sender, BaseEvent evt )
	{
		bool receiveMessage		= false;

		switch( evt._commonEventType )
		{
		case CommonEventType.SpawnObject :
			{
				SpawnObjectEvent spawnObjectEvent = evt as SpawnObjectEvent;

				if( spawnObjectEvent._Obj._ObjectCode == _TargetCode )
				{
					// The message counts as received on a code match even without a parameters
					// object, but the timer starts only when one is assigned to take the spawned
					// object.
					receiveMessage = true;

					if( _questTriggerParameters != null )
					{
						_questTriggerParameters.SetParameter( spawnObjectEvent._Obj );
						_InTimeChecker.Start();
					}
				}
			}
			break;
		}

		return receiveMessage;
	} // OnMessage ()

	/// <summary>
	/// Changes the code matched by later messages.
	/// </summary>
	public void SetTargetObjectCode( int code )
	{
		_TargetCode = code;
	}
} // QuestTriggerCondition_SpawnObjectEvent
