/*
 * Runs the hydra's awakening from stone. Enter hides the owner and clears the timer. Once more
 * than _spawnDelayTime seconds have passed, Update asks the HydraBase owner to start its stone
 * hydra. Two seconds after that it shows the owner, plays "start_001" and attaches the "start"
 * effect to the bone named by _ballParent. When both steps have happened and the animation has
 * stopped, it moves the owner to ActorNextActionThink. Leave destroys the stone hydra and deletes
 * the start effect.
 */
using UnityEngine;

public class HydraBaseAwakeFromStone : BaseMonsterState
{
	public float _spawnDelayTime;
	
	public bool _stoneStart;
	public bool _awakeStart;
	
	public float _delayTime;
	
	public SimpleEffect _startEffect = null;
	
	public string _ballParent;

	public HydraBaseAwakeFromStone( MonsterRootBase owner ) : base( owner )
	{
	}
	
	/// <summary>
	/// args[0] is the spawn delay in seconds and args[1] is the bone name used as the effect
	/// parent. An argument that is missing or of another type leaves the previous value in place.
	/// </summary>
	public override void SetActionValue(params object[] args)
    {
        if ( args.Length > 0 && args[ 0 ] is float )
        {
			_spawnDelayTime = (float)( args[ 0 ] );
		}

        if ( args.Length > 1 && args[ 1 ] is string )
        {
			_ballParent = (string)( args[ 1 ] );
		}
	}
	
	public override void Enter()
	{
		_owner.SetVisible( false );
		_delayTime = 0f;
		
		_stoneStart = false;
		_awakeStart = false;
	}
	
	public override void Update()
	{
		base.Update();

		_delayTime += Time.deltaTime;

		if ( _delayTime > _spawnDelayTime && !_stoneStart )
		{
			HydraBase hydra = _owner as HydraBase;
			if ( hydra != null )
			{
				hydra.StartStoneHydra();
			}

			_stoneStart = true;
		}

		// IceHydra and PoisonHydra both pass 3.0. With that value the stone hydra starts just
		// after 3 s and the owner awakens just after 5 s.
		if ( _delayTime > 2.0f + _spawnDelayTime && !_awakeStart )
		{
			_awakeStart = true;

			_owner.SetVisible( true );
			_owner._AnimationController.Play( "start_001" , 1f , 2.0f , WrapMode.Once , false );
			
			Transform param = GameUtil.FindTransformByName( _owner.transform , _ballParent );

			_startEffect = EffectManager.Instance.CreateEffect(
				_owner.GetEffectPathKey( "start" ),
				"AssetBundleCacheAutoDelete",
				param);
		}

		// Both flags must be set before the animation check runs. Otherwise the idle check would
		// pass before "start_001" had ever been played.
		if ( _stoneStart && _awakeStart )
		{
			if ( !_owner._AnimationController._IsPlaying )
			{
				_owner.ChangeState( Constants.ObjectState.ActorNextActionThink );
			}
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		HydraBase hydra = _owner as HydraBase;
		if ( hydra != null )
		{
			hydra.DestroyStoneHydra();
		}
		
		_awakeStart = false;
		_stoneStart = false;
		
		if ( _startEffect != null )
		{
			EffectManager.Instance.DeleteEffect( _startEffect.GetHashCode() );
			_startEffect = null;
		}
	}
}
