/*
 * Runs an elite fire golem's spawn sequence as a three-step state machine driven by Update. Enter
 * sets the step to Ready, plays the start idle animation once, makes the golem ignore movement
 * debuffs and gives its nav agent top avoidance priority. Ready waits for a combat or direction
 * trigger, then starts the start animation with three effects. Play waits for that animation to
 * end, removes the effects and loops the idle animation. Wait holds until a top-threat target
 * exists, then faces it and hands over to the ready-order or next-action state, while Leave resets
 * the step, clears effects and restores debuffs and avoidance priority.
 */
using UnityEngine;

public class FireGolemEliteStartState : BaseMonsterState
{
	public FireGolemEliteStartState(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		this._state = FireGolemEliteStartState.State.Ready;
		this._owner._AnimationController.Play("start_idle_001", WrapMode.Once, false);
		this._owner.IgnoreMovingDebuff(true);
		// In Unity's NavMeshAgent a lower avoidance priority number is more important, so 0 makes
		// other agents steer around the golem during its intro; Leave puts back the owner's normal
		// value.
		this._owner._NavAgentController.avoidancePriority = 0;
	}
	
	public override void Update()
	{
		switch (this._state)
		{
		case FireGolemEliteStartState.State.Ready:
			this.UpdateReady();
			break;
		case FireGolemEliteStartState.State.Play:
			this.UpdatePlay();
			break;
		case FireGolemEliteStartState.State.Wait:
			this.UpdateWait();
			break;
		}
	}
	
	protected void UpdateReady()
	{
		// Either flag is enough to begin; until one is set the state stays in Ready and does
		// nothing else each frame.
		if (this._owner._IsAbleCombat || this._owner._DirectionTrigger)
		{
			this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
			// The link effects are attached to lower-arm bones found by name, so they follow the
			// arms during the start animation.
			Transform leftLowerArm = GameUtil.FindTransformByName(this._owner.transform, "Bip001 L lowerarm");
			Transform rightLowerArm = GameUtil.FindTransformByName(this._owner.transform, "Bip001 R lowerarm");
			this._startLink_L_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("start_link_l"), "AssetBundleCacheAutoDelete", leftLowerArm, null);
			this._startLink_R_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("start_link_r"), "AssetBundleCacheAutoDelete", rightLowerArm, null);
			this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
			this._state = FireGolemEliteStartState.State.Play;
		}
	}
	
	protected void UpdatePlay()
	{
		// Moves on only once the start animation, played in Once mode, has stopped playing.
		if (!this._owner._AnimationController._IsPlaying)
		{
			this.ClearEffect();
			this._owner.IgnoreMovingDebuff(false);
			this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.idle_001), WrapMode.Loop, false);
			this._state = FireGolemEliteStartState.State.Wait;
		}
	}
	
	protected void UpdateWait()
	{
		// Both conditions are needed: combat must be possible and the threat list must hold a
		// rank-0 target, otherwise the golem keeps idling here.
		if (this._owner._IsAbleCombat && this._owner._ThreatLevelList.GetTargetByRank(0) != null)
		{
			bool callChangeTarget = true;
			// In party play only the network master starts combat and sets the target; other
			// clients still turn to face it.
			if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			{
				callChangeTarget = false;
			}
			// Y is taken from the golem itself so it turns only around the vertical axis: at
			// (0,2,0) facing a target at (3,5,4) it looks at (3,2,4), with no tilt.
			this._owner.transform.LookAt(new Vector3(this._owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, this._owner.transform.position.y, this._owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
			if (callChangeTarget)
			{
				this._owner.StartCombat(true);
				this._owner.ChangeTarget(this._owner._ThreatLevelList.GetTargetByRank(0));
			}
			// A client that is neither monster order master nor network master waits in the
			// ready-order state; any other goes straight to choosing its next action.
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
		// Each field is nulled after deletion, so calling ClearEffect again from Leave after Play
		// already cleared them does nothing more.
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
		// Resetting to Ready lets the same instance run the intro again on a later Enter.
		this._state = FireGolemEliteStartState.State.Ready;
		this.ClearEffect();
		this._owner.IgnoreMovingDebuff(false);
		this._owner._NavAgentController.avoidancePriority = this._owner.GetNavMeshAgentAvoidancePriority();
	}
	
	protected FireGolemEliteStartState.State _state;
	
	private SimpleEffect _startEffect;
	
	private SimpleEffect _startLink_L_Effect;
	
	private SimpleEffect _startLink_R_Effect;
	
	public enum State
	{
		Ready,
		Play,
		Wait
	}
}
