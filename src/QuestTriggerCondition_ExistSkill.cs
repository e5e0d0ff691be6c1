/*
 * Reads the hero's level in one skill from CharacterSkillManager. It starts _InTimeChecker when
 * the skill is learned (level above zero) and _isExist is true, or when it isn't and _isExist is
 * false.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ExistSkill : QuestTriggerConditionBase
{
	[SerializeField]
	private int _skillCode;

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
		int skillLevel	= SingletonBase<CharacterSkillManager>.Instance.GetOrizinSkill( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _skillCode );
		if( _isExist == true )
		{
			if( skillLevel > 0 )
			{
				_InTimeChecker.Start();
			}
		}
		else
		{
			// A negative level counts as absent, just like zero.
			if( skillLevel <= 0 )
			{
				_InTimeChecker.Start();
			}
		}
	} // CheckCondition ()
} // QuestTriggerCondition_ExistSkill
