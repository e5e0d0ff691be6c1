/// <summary>
/// 드라곤트 로드 몬스터, 스킬사용
/// </summary>
public class DragonuteLordSkillActionState : MonsterSkillStateBase
{
	#region INIT
	public DragonuteLordSkillActionState(MonsterRootBase owner) : base(owner)
	{ }
	public override string GetSkillAnimationName()
	{
		// Skill slot 1 maps to the owner's _atk01 animation name.
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}

	protected SimpleEffect _effect = null;
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// Effect "1" is resolved through the owner, so an Elite owner gets the boss table entry.
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("1"),
			"AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Leave()
	{
		base.Leave();

		_owner._MoveController.Stop();

		// The effect is deleted by its hash code and the field cleared, so a repeated Leave does
		// nothing further here.
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
	#endregion
}
