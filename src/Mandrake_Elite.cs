using AssetBundles;

/**
 * [20150127]이슈#8188 - 마구간 성장시스템에 Elite이라는 이름으로 클래스 추가
 * 멘드레이크
 */
public class Mandrake_Elite : Mandrake
{
	public Mandrake_Elite() {}
	
	#region function - base
	
	// Ojbect타입 설정
	protected override void SetTypes()
	{
		// Marked Elite instead of Normal, unlike the base mandrake.
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	// 상태머신 초기화[ 각각 독립적인 상태를 정의 하는 부분이므로 자유롭게 변경 해주세요!]
	public override void InitStateMachine()
	{
		// Registers all base states first, so ChangeState to idle has already run when skill 0 is
		// added.
		base.InitStateMachine();

		// 2016.02.02 멘드레이크 엘리트 : 스킬0, 1, 2를 가진 대신 3을 가지지 않음
		// 2016.10.11 스킬로 변경 - 큰마구간 몬스터스킬을 1-3으로. / 0은 스킬이 없는 경우와 있는 경우 기호로 사용 (있는경우 해당하는 스킬추가)
		// 스킬3없음.스킬2가 세번째 기술(레이저)
		// 스킬없는 기술은 TID가 0이기 때문에 스킬 매니저에서 Tid 0으로 오는 스킬추가가 없음.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
		{
			MandrakeSkillAction0State attackState = new MandrakeSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, attackState);
			// Unlike skills 1 and 2, only the skill info is passed, with no buff list.
			attackState.SetActionValue(new object[] { GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code) });
		}
	}

	#endregion

}
