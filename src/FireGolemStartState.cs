/*
 * Runs a normal fire golem's spawn sequence in two steps driven by Update. Enter plays the start
 * idle animation once, makes the golem ignore movement debuffs and gives its nav agent top
 * avoidance priority. Ready may face and engage the top threat and, once combat or a direction
 * trigger allows, starts the start animation with body and arm effects. Play waits for that
 * animation to end, removes the effects and switches to the ready-order or next-action state, with
 * no idle wait step in between.
 */
using UnityEngine;

public class FireGolemStartState : BaseMonsterState
{
	public FireGolemStartState(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		this._state = FireGolemStartState.State.Ready;
		this._owner._AnimationController.Play("start_idle_001", WrapMode.Once, false);
		this._owner.IgnoreMovingDebuff(true);
		this._owner._NavAgentController.avoidancePriority = 0;
	}
	
	public override void Update()
	{
		switch (this._state)
		{
		case FireGolemStartState.State.Ready:
			this.UpdateReady();
			break;
		case FireGolemStartState.State.Play:
			this.UpdatePlay();
			break;
		}
	}
	
	protected void UpdateReady()
	{
		// Targeting runs first and apart from the start check below, so in one frame the golem can
		// face and engage its top threat and also begin the start animation.
		if (this._owner._IsAbleCombat && this._owner._ThreatLevelList.GetTargetByRank(0) != null)
		{
			bool callChangeTarget = true;
			// Outside party play, or on the network master, combat is started and the rank-0
			// target chosen; other party clients only turn toward it.
			if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			{
				callChangeTarget = false;
			}
			this._owner.transform.LookAt(new Vector3(this._owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, this._owner.transform.position.y, this._owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
			if (callChangeTarget)
			{
				this._owner.StartCombat(true);
				this._owner.ChangeTarget(this._owner._ThreatLevelList.GetTargetByRank(0));
			}
		}
		// Either flag starts the sequence; the effects are created just once because the step then
		// moves to Play.
		if (this._owner._IsAbleCombat || this._owner._DirectionTrigger)
		{
			this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
			Transform leftLowerArm = GameUtil.FindTransformByName(this._owner.transform, "Bip001 L lowerarm");
			Transform rightLowerArm = GameUtil.FindTransformByName(this._owner.transform, "Bip001 R lowerarm");
			this._startLink_L_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("start_link_l"), "AssetBundleCacheAutoDelete", leftLowerArm, null);
			this._startLink_R_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("start_link_r"), "AssetBundleCacheAutoDelete", rightLowerArm, null);
			this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
			this._state = FireGolemStartState.State.Play;
		}
	}
	
	protected void UpdatePlay()
	{
		if (!this._owner._AnimationController._IsPlaying)
		{
			this.ClearEffect();
			// Only a client that is neither monster order master nor network master waits for
			// orders; any other goes straight to picking its next action.
			if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			{
				this._owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true, new object[0]);
				return;
			}
			this._owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true, new object[0]);
		}
	}
	
	protected void ClearEffect()
	{
		if (this._startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startEffect.GetHashCode(), 0f);
			this._startEffect = null;
		}
		if (this._startLink_L_Effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startLink_L_Effect.GetHashCode(), 0f);
			this._startLink_L_Effect = null;
		}
		if (this._startLink_R_Effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startLink_R_Effect.GetHashCode(), 0f);
			this._startLink_R_Effect = null;
		}
	}
	
	public override void Leave()
	{
		this._state = FireGolemStartState.State.Ready;
		this.ClearEffect();
		// UpdatePlay does not lift the debuff immunity itself, so this call is where it ends.
		this._owner.IgnoreMovingDebuff(false);
		this._owner._NavAgentController.avoidancePriority = this._owner.GetNavMeshAgentAvoidancePriority();
	}
	
	protected FireGolemStartState.State _state;
	
	private SimpleEffect _startEffect;
	
	private SimpleEffect _startLink_L_Effect;
	
	private SimpleEffect _startLink_R_Effect;
	
	public enum State
	{
		Ready,
		Play
	}
}
