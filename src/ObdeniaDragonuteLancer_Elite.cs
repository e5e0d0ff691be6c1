/*
 * Elite lancer that marks itself Elite and Monster, which makes effect lookups use the boss table.
 * It extends the base state machine with a skill4 state, a skill0 combo state and a boss direction
 * state.
 */
using UnityEngine;

public class ObdeniaDragonuteLancer_Elite : ObdeniaDragonuteLancer
{
    #region INIT
    /// <summary>
    /// 타입 설정
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    #region InitStateMachine
    /// <summary>
    /// 상태 초기화
    /// </summary>
    public override void InitStateMachine()
    {
        // The base setup runs first, so the initial ReadyOrder transition has already happened
        // when these states are added.
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code))
        {
            DragonuteLancerSkillAction4State skillAction4 = new DragonuteLancerSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4);
            skillAction4.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill4_code),
                GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code), this));
        }
        if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
        {
            ObdeniaMonsterSkillAction5Base skillAction5 = new ObdeniaMonsterSkillAction5Base(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction5);
            // The skill0 state receives only the skill info, with no buff list.
            skillAction5.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
        }

        // 보스 연출
        ObdeniaMonsterBossDirectionState bossdirection = new ObdeniaMonsterBossDirectionState(this);
        // Added unconditionally, unlike the skill states above.
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossdirection);
    }
    #endregion

    #endregion

}
