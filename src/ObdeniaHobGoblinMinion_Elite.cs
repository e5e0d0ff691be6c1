/*
 * Elite variant of the minion that marks itself Elite and Monster instead of Normal. After the
 * base state setup, it adds a boss-direction state and, when the data table holds a valid skill-0
 * code, a skill-0 state.
 */
using UnityEngine;

//elite 타입이다 몬스터에서 엘리트 몬스터로 변경중
public class ObdeniaHobGoblinMinion_Elite : ObdeniaHobGoblinMinion
{
    public ObdeniaHobGoblinMinion_Elite()
    {
    }

    protected override void SetTypes()
    {
        // The base SetTypes is not called, so the Normal bit it adds is not added here.
        _ExistType = _ExistType | Constants.ActorExistType.Elite;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

	public override void InitStateMachine()
	{
		// The base call has already switched to ActorReadyOrder, so the states below are added
		// after that first switch.
		base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            HobGoblinMinionSkillAction0State state = new HobGoblinMinionSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
            // Skill 0 receives only its skill info, with no buff list.
            state.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }


		ObdeniaMonsterBossDirectionState obdeniaMonsterBossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, obdeniaMonsterBossDirectionState);
	}
}
