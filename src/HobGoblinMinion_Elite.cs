/*
 * Elite variant of HobGoblinMinion that marks itself Elite and Monster and adds a skill-0 state
 * when the data table holds a valid skill-0 code.
 */
using UnityEngine;

//elite 타입이다 몬스터에서 엘리트 몬스터로 변경중
public class HobGoblinMinion_Elite : HobGoblinMinion
{
    public HobGoblinMinion_Elite()
    {
    }

    /// <summary>
    /// The base SetTypes is not called, so only these two bits are added.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType = _ExistType | Constants.ActorExistType.Elite;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            HobGoblinMinionSkillAction0State state = new HobGoblinMinionSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
            // Skill 0 receives only its skill info, with no buff list.
            state.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
    }
}
