/*
 * Runs the elite spawn sequence in three steps. A one-shot idle pose waits until the monster may
 * fight or a direction trigger fires. The start animation then plays with one effect on the body
 * and one on each lower arm. When it ends, the monster loops idle until a top-threat target
 * exists. Movement debuffs are ignored and navmesh avoidance priority is 0 from Enter onward;
 * Leave restores both. Unlike the normal start state, targeting happens only after the animation.
 */
using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 정예 시작 State
/// </summary>
public class MagmaElementalEliteStartState : BaseMonsterState 
{
	public enum State
	{
		Ready,
		Play,
		Wait,
	}
	/// <summary>
	/// Enter and Leave both reset this to Ready, so re-entering the state replays the whole
	/// sequence.
	/// </summary>
	protected State _state;
	private SimpleEffect _startEffect;
	private SimpleEffect _startLink_L_Effect;
	private SimpleEffect _startLink_R_Effect;
	
	public MagmaElementalEliteStartState(MonsterRootBase owner) : base (owner)
	{
	}
	
	public override void Enter ()
	{	
		_state = State.Ready;
		_owner._AnimationController.Play("start_idle_001", WrapMode.Once, false);
		
		_owner.IgnoreMovingDebuff (true);
		_owner._NavAgentController.avoidancePriority = 0;
	}
	
	public override void Update ()
	{
		switch( _state )
		{
		case State.Ready:		UpdateReady();		break;
		case State.Play:		UpdatePlay();		break;
		case State.Wait:		UpdateWait();		break;
		}
	}
	
	protected void UpdateReady()
	{
		if( _owner._IsAbleCombat || _owner._DirectionTrigger )
		{
			// The arm effects are parented to bones found by name, so they follow the forearms
			// during the animation.
			_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform);
			Transform startLink_L_Trans = GameUtil.FindTransformByName(_owner.transform, "Bip001 L lowerarm");
			Transform startLink_R_Trans = GameUtil.FindTransformByName(_owner.transform, "Bip001 R lowerarm");
			_startLink_L_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_l"), "AssetBundleCacheAutoDelete", startLink_L_Trans);
			_startLink_R_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_r"), "AssetBundleCacheAutoDelete", startLink_R_Trans);
			_owner._AnimationController.Play( Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once, false);
			_state = State.Play;
		}
	}
	
	protected void UpdatePlay()
	{
		if( _owner._AnimationController._IsPlaying == false )
		{
			// Effects are removed as soon as the animation stops. Leave repeats the cleanup in
			// case the state is left mid-animation; the null checks make the second pass do
			// nothing.
			ClearEffect();

			_owner.IgnoreMovingDebuff (false);
			_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString (), WrapMode.Loop, false);
			_state = State.Wait;
		}
	}

	protected void UpdateWait()
	{
		if( _owner._IsAbleCombat && _owner._ThreatLevelList.GetTargetByRank(0) != null)
		{
			bool callChangeTarget = true;

			// On a non-master client in a party game, the monster only turns toward the target and
			// leaves combat start and target change to the master.
			if( SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster != true &&
				SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party )
			{
				callChangeTarget = false;
			}
			_owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
			if (callChangeTarget == true)
			{
				_owner.StartCombat (true);
				_owner.ChangeTarget( _owner._ThreatLevelList.GetTargetByRank(0) );
			}

			// Clients that are neither network master nor monster order master wait for orders
			// instead of choosing their next action.
			if( SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false &&
				SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false )
			{
				_owner.ChangeState( Constants.ObjectState.ActorReadyOrder );
				return;
			}
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
	}
	
	protected void ClearEffect()
	{
		if( _startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode(), 0f);
			_startEffect = null;
		}
		if( _startLink_L_Effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startLink_L_Effect.GetHashCode(), 0f);
			_startLink_L_Effect = null;
		}
		if( _startLink_R_Effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startLink_R_Effect.GetHashCode(), 0f);
			_startLink_R_Effect = null;
		}
	}
	
	public override void Leave ()
	{
		_state = State.Ready;
		ClearEffect();
		_owner.IgnoreMovingDebuff (false);
		// Undoes the avoidance priority of 0 set in Enter.
		_owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}
}
