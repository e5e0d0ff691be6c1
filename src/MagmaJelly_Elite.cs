/*
 * Elite variant of MagmaJelly. It marks itself as Elite and Monster, and after the base state
 * machine is built it adds a skill 0 state that uses the skill information only, when the data
 * table lists a valid skill 0 code.
 */
using UnityEngine;
using Cs;
using Proud;
using BrameTix;
using OBTARIX;

public class MagmaJelly_Elite : MagmaJelly
{
    public MagmaJelly_Elite()
    {
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
    }

	/// <summary>
	/// StateMachine을 설정
	/// </summary>
	public override void InitStateMachine()
	{
		base.InitStateMachine();

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
		{	// skill5 state
			MagmaJellySkillAction0State skillAction5State;
			skillAction5State = new MagmaJellySkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction5State);
			skillAction5State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
		}
	}
}
