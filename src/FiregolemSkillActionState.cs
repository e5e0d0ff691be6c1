/// <summary>
/// Fire golem skill 1 state that adds the attack_01 effect on the body when the skill animation
/// starts and removes it on Leave.
/// </summary>
public class FiregolemSkillActionState : MonsterSkillStateBase
{
	public FiregolemSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		return this._owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		this._attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("attack_01"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
	}
	
	public override void Leave()
	{
		base.Leave();
		// Stops the nav agent, then deletes the attack effect and nulls the field so a later Leave
		// skips the deletion.
		this._owner._NavAgentController.Stop(false);
		if (this._attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._attackEffect.GetHashCode(), 0f);
			this._attackEffect = null;
		}
	}
	
	protected SimpleEffect _attackEffect;
}
