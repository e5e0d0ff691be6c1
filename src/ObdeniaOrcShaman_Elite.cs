/*
 * Elite networked shaman. It sets the Elite and Monster flags without calling base.SetTypes, and
 * after the base state setup it adds a slot-0 skill state when the data row has a valid slot-0
 * code.
 */
using Constants;

using OBTARIX;

using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class ObdeniaOrcShaman_Elite : ObdeniaOrcShaman
{
	public ObdeniaOrcShaman_Elite() { }
	
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}
	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// 스킬액션 0
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaOrcShamanSkillAction0State obdeniaOrcShamanSkillAction0State = new ObdeniaOrcShamanSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, obdeniaOrcShamanSkillAction0State);
			// Unlike slots 1 to 4, slot 0 receives only the skill info, with no buff list.
			obdeniaOrcShamanSkillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
