/*
 * Elite orc archer. After the base state setup, it adds a slot-0 skill state when the data row
 * holds a valid slot-0 code.
 */
using Constants;

using OBTARIX;

using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

// 오크아처
public class OrcArcher_Elite : OrcArcher
{
	public OrcArcher_Elite() { }

	/// <summary>
	/// base.SetTypes is not called, so only these two flags are ORed in here.
	/// </summary>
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
			OrcArcherSkillAction0State orcArcherSkillAction0State = new OrcArcherSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, orcArcherSkillAction0State);
			orcArcherSkillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
