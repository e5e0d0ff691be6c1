/*
 * Runs the normal spawn sequence. A one-shot idle pose plays first. Once the monster may fight or
 * a direction trigger fires, the start animation plays with effects on the body and both lower
 * arms, and the next state follows when the animation ends. The Ready step also turns toward the
 * top-threat target and, except on non-master party clients, starts combat and sets the target
 * before the animation. Movement debuffs are ignored and avoidance priority is 0 until Leave.
 */
using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 시작 State
/// </summary>
public class MagmaElementalStartState : BaseMonsterState 
{
	public enum State
	{
		Ready,
		Play,
	}
	protected State _state;
	private SimpleEffect _startEffect;
	private SimpleEffect _startLink_L_Effect;
	private SimpleEffect _startLink_R_Effect;
	public MagmaElementalStartState(MonsterRootBase owner) : base (owner)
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
		}
	}

	protected void UpdateReady()
	{
		// This target handling runs each Ready frame while a top-threat target exists, independent
		// of the animation check below.
		if( _owner._IsAbleCombat && _owner._ThreatLevelList.GetTargetByRank(0) != null)
		{
			bool callChangeTarget = true;
			if( SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster != true &&
				SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party )
			{
				callChangeTarget = false;
			}

			_owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
			if( callChangeTarget == true )
			{
				_owner.StartCombat(true);
				_owner.ChangeTarget( _owner._ThreatLevelList.GetTargetByRank(0) );
			}
		}

		// Both checks run in the same frame, so when combat is possible the monster faces its
		// target and starts the animation together.
		if( _owner._IsAbleCombat || _owner._DirectionTrigger )
		{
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
			ClearEffect();

			// Clients that are neither network master nor monster order master wait for orders
			// instead of thinking.
			if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false &&
				SingletonBase<GameInfo> .Instance.IsMonsterOrderMaster() == false)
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
		// Unlike the elite version, UpdatePlay doesn't restore movement debuffs, so they stay
		// ignored until this Leave.
		_owner.IgnoreMovingDebuff (false);
		_owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}
}
