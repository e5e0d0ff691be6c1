/*
 * Decides whether a pet counts as present and starts _InTimeChecker when that matches _isExist.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_IsExistPet : QuestTriggerConditionBase
{
	[SerializeField]
	private int _petCode;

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
		PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet( _petCode );
		bool isExist	= false;
		// A pet counts only when PetManager finds it, its _petSeq is non-zero, it isn't summoned
		// and IsReinforceEnable returns true. Failing any one of these makes it absent, so
		// _isExist false also passes for a pet that isn't found.
		if( petInfo != null && petInfo._petSeq != 0 && petInfo.IsPetSummon == false && petInfo.IsReinforceEnable() == true )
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
} // QuestTriggerCondition_IsExistPet
