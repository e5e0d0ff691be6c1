/*
 * Plays the golem's spawn intro in two phases. In Ready it plays the waiting clip once and turns
 * toward the top threat target when it can fight. It starts the intro once the actor can fight or
 * its direction trigger is set. In Play it holds the intro clip and its three effects until the
 * clip stops, then hands over to NextActionThink or ReadyOrder. Enter disables moving debuffs and
 * zeroes nav avoidance priority; Leave restores both and removes any effects still alive.
 */
using UnityEngine;

public class StonegolemStartState : BaseMonsterState
{
	public enum State
	{
		Ready,
		Play,
	}
	
	protected State	_state;
	
	private SimpleEffect _startEffect = null;
	private SimpleEffect _startLink_L_Effect = null;
	private SimpleEffect _startLink_R_Effect = null;
	
	public StonegolemStartState( MonsterRootBase owner ) : base(owner)
	{
	}
	
	public override void Enter()
	{
		_state = State.Ready;
		_owner._AnimationController.Play("start_idle_001", WrapMode.Once, false );
		_owner.IgnoreMovingDebuff(true);
        // In Unity, 0 is the most important avoidance priority, so other agents yield to the golem
        // during the intro.
        _owner._NavAgentController.avoidancePriority = 0;
	}
	
	public override void Update()
	{
		switch( _state )
		{
		case State.Ready:
			UpdateReady();
			break;
		case State.Play:
			UpdatePlay();
			break;
		}
	}
	
	protected void UpdateReady()
	{
		// The golem turns toward the target on the horizontal plane, keeping its own y. In party
		// play, only the net master goes on to call StartCombat and ChangeTarget, so other clients
		// just turn.
		if(_owner._IsAbleCombat && _owner._ThreatLevelList.GetTargetByRank(0) != null)
		{
            bool is_LookAtOn = true;
            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party &&
                SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
                is_LookAtOn = false;

            _owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));

            if(is_LookAtOn == true)
            {
                _owner.StartCombat();
                _owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
            }
		}
		// Checked separately from the block above, so a set _DirectionTrigger starts the intro
		// even without a target. Switching to Play in the same step stops these effects from being
		// created again next frame.
		if( _owner._IsAbleCombat || _owner._DirectionTrigger)
		{
			_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform , null );
			Transform l_lowerarm = GameUtil.FindTransformByName( _owner.transform, "Bip001 L lowerarm" );
			Transform r_lowerarm = GameUtil.FindTransformByName( _owner.transform, "Bip001 R lowerarm" );
			_startLink_L_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey("start_link_l"), "AssetBundleCacheAutoDelete", l_lowerarm, null );
			_startLink_R_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey("start_link_r"), "AssetBundleCacheAutoDelete", r_lowerarm, null );
			
            _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
			_state = State.Play;
		}
	}
	
	protected void UpdatePlay ()
	{
		if( !_owner._AnimationController._IsPlaying )
		{
            ClearEffect();

            // A client that is neither the monster order master nor the party net master goes to
            // ReadyOrder. Only a master proceeds to NextActionThink.
            if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
			{
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
				return;
			}

			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
		}
	}
	
	/// <summary>
	/// Deletes each live effect by hash code with no delay and nulls its field, so a second call,
	/// as from Leave after UpdatePlay, deletes nothing more.
	/// </summary>
	protected void ClearEffect()
	{
		if(_startEffect != null) 
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _startEffect.GetHashCode(), 0f );
			_startEffect = null;
		}
		if(_startLink_L_Effect != null) 
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _startLink_L_Effect.GetHashCode(), 0f );
			_startLink_L_Effect = null;
		}
		if(_startLink_R_Effect != null) 
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _startLink_R_Effect.GetHashCode(), 0f );
			_startLink_R_Effect = null;
		}
	}
	
	/// <summary>
	/// Resetting to Ready lets the next Enter start clean. ClearEffect covers leaving mid-Play, and
	/// the avoidance priority returns to the actor's normal value.
	/// </summary>
	public override void Leave()
	{
		_state = State.Ready;
		ClearEffect();
		_owner.IgnoreMovingDebuff(false);
        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}
}
