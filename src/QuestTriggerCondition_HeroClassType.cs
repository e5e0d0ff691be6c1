/*
 * Starts _InTimeChecker when a hero exists and its _CharacterClassCode equals the integer value of
 * _heroClassType; with no hero, nothing happens.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_HeroClassType : QuestTriggerConditionBase
{
	[SerializeField]
	private HeroClassCode	_heroClassType;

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
		if( SingletonGameObjectBase<CharacterManager>.Instance._Hero != null )
		{
			// The enum is cast to int, so _heroClassType's values must line up with the class
			// codes stored on the hero.
			if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == (int)_heroClassType )
			{
				_InTimeChecker.Start();
			}
		} 
	} // CheckCondition ()
} // QuestTriggerCondition_HeroClassType
