/// <summary>
/// Elite Obdenia fungus: the Elite flag replaces Normal, which switches skill 2 to "atk02_boss",
/// and it adds a skill 0 state when its code is valid, plus a boss direction state.
/// </summary>
public class ObdeniaFungus_Elite : ObdeniaFungus {
	public ObdeniaFungus_Elite() : base() {
	}

	protected override void SetTypes() {
		this._ExistType |= Constants.ActorExistType.Elite;
		this._ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine() {
		// These states are added after the base has already entered its first state.
		base.InitStateMachine();
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill0_code")) {
			ObdeniaMonsterSkillAction5Base state = new ObdeniaMonsterSkillAction5Base(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
			state.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill0_code")
			});
		}
		ObdeniaMonsterBossDirectionState state2 = new ObdeniaMonsterBossDirectionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorBossDirection, state2);
	}
}
