using UnityEngine;
using Cs;
using Proud;
using BrameTix;
using OBTARIX;

/// <summary>
/// Elite variant of ObdeniaMagmaJelly. It sets Elite and Monster flags instead of Normal. After the
/// base state machine is built, it adds an ObdeniaMonsterSkillAction5Base state for skill 0 when
/// the table has a valid code, and it always adds a boss direction state.
/// </summary>
public class ObdeniaMagmaJelly_Elite : ObdeniaMagmaJelly
{
    public ObdeniaMagmaJelly_Elite()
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
        
		// Skill 0 here uses the generic Obdenia skill state, not MagmaJellySkillAction0State, and
		// receives the skill information only, without a buff list.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
		{	// skill5 state
            ObdeniaMonsterSkillAction5Base skillAction5State;
			skillAction5State = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction5State);
			skillAction5State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
		}

        // Registered for every elite, whatever the skill codes in the table.
        ObdeniaMonsterBossDirectionState bossDirectionState;
        bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
	}
}
