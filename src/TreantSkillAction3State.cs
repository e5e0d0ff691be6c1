/*
 * Runs the treant's third skill, a rock thrown from between the treant's hands.
 * TargetDelayAfterAction stores the target position. On an Attack animation event, the distance to
 * that position, capped by _maxLength, shapes a three-point path. The projectile's move state,
 * TreantRockThrowState, tweens the rock along that path. On arrival it hides the model,
 * distributes the buffs, shows a scaled explosion and ends.
 */
using UnityEngine;
using Proj;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class TreantSkillAction3State : MonsterSkillStateBase
{
	#region action

	public class TreantRockThrowState : BaseProjectileState
	{
		protected Vector3[] _path;
		protected int _explosionEffectPathKey;
		protected float _scale;
		protected float _throwSpeed;
		protected float _atkSpeed = 1f;

		public TreantRockThrowState() {}

		public TreantRockThrowState(Projectile owner) : base(owner) {}

		/// <summary>
		/// The arguments are path, explosion key, scale, attack speed and throw speed, and all five
		/// indexes must exist. An attack speed of zero or less keeps 1.
		/// </summary>
		public override void SetActionValue (params object[] args)
		{
			if(args[0] is Vector3[])
				_path = ( Vector3[] )args[0];

			if( args[1] is int )
				_explosionEffectPathKey = ( int )args[1];

			if( args[2] is float )
				_scale = ( float )args[2];

			if( args[3] is float )
				if( ( float )args[3]>0 )
					_atkSpeed = ( float )args[3];

			if( args[4] is float )
				_throwSpeed = ( float )args[4];
		}

		public override void Enter()
		{
			base.Enter ();

			// SpeedBased makes HOTween treat _throwSpeed as a speed rather than a duration, so
			// flight time grows with path length. The path is linear and not closed.
			HOTween.To (_owner.transform, _throwSpeed, 
			            new TweenParms ().Prop ("position", new PlugVector3Path( _path, false, PathType.Linear)).SpeedBased().OnComplete ( () => 
			             {	
				// The model is hidden before the explosion, then CommonEnd finishes the
				// projectile.
				_owner._ModelObject.SetActive(false);

				Explosion();
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
			}));
		}

		protected void Explosion()
		{
			#region

			// The projectile's buffs are distributed once, through CloneBuffList, on impact.
			var buffs = GameUtil.CloneBuffList (_owner._Buffs);
			SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( buffs );

			var eff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_explosionEffectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, _owner.transform.rotation);
			// The explosion is sized by the owner's scale and played at the owner's attack speed,
			// both passed in through SetActionValue.
			eff._RootObject.transform.localScale = Vector3.one * _scale;

			eff.SetAnimationSpeed( _atkSpeed );

			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(452703);
			#endregion
		}
	}

	#endregion

	#region actionValue

	protected Transform _leftHand;
	protected Transform _rightHand;
	protected bool _isTrace;
	/// <summary>
	/// Cap on how far ahead the rock lands; SetActionValue can replace it.
	/// </summary>
	protected float _maxLength = 0.08f;
	protected SimpleEffect _atkEffect;

	#endregion

	#region constructor
	public TreantSkillAction3State(MonsterRootBase owner) : base(owner) { }

	#endregion
	#region override
	/// <summary>
	/// A positive float is scaled by 0.01, so 150 gives a cap of 1.5. Other values keep the current
	/// cap.
	/// </summary>
	public override void SetActionValue (params object[] args)
	{
		base.SetActionValue (args);

		if( args[0] is float )
			if((float)args[0]>0.0f)
				_maxLength = (float)args[0]*0.01f;
	}

	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (3);
	}

	private Vector3 _targetPos = Vector3.zero;
	/// <summary>
	/// Hand bones are looked up by name once and cached. _targetPos resets on each entry, so a
	/// throw with no captured target uses the zero vector.
	/// </summary>
	public override void Enter ()
	{
		if (_leftHand == null)
			_leftHand = GameUtil.FindTransformByName (_owner.transform, "Bip001 L Hand");
		if (_rightHand == null)
			_rightHand = GameUtil.FindTransformByName (_owner.transform, "Bip001 R Hand");

		_targetPos = Vector3.zero;
		base.Enter ();
	}

	public override void TargetDelayAfterAction()
	{
		if (_owner._TargetObject != null) 
		{
			_targetPos = _owner._TargetObject.transform.position;
		}

		base.TargetDelayAfterAction ();
	}

	public override void Update ()
	{
		base.Update ();
	}

	/// <summary>
	/// Clears tracing and deletes the attack effect created by the SpawnEffect event.
	/// </summary>
	public override void Leave ()
	{
		base.Leave ();

		_isTrace = false;

		if (_atkEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_atkEffect.GetHashCode ());
			_atkEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isCheck = false;
		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = evt as AnimationEvent;
			switch( animationEvent._AniEventType )
			{
			case AnimationEventType.MovingStart:
				_isTrace = true;
				break;
			case AnimationEventType.MovingEnd:
				_isTrace = false;
				break;
			// Only key "3" spawns an effect, and the same lower-cased key selects its path.
			case AnimationEventType.SpawnEffect:
				switch( animationEvent._KeyName.ToLower() )
				{
				case "3":
					_atkEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey (animationEvent._KeyName.ToLower ()), "AssetBundleCacheAutoDelete", _owner.transform);
					break;
				}
				break;
			case AnimationEventType.Attack:
				// ls is the midpoint of the hands. dis is the target's distance minus the flat
				// distance to ls, capped at _maxLength. For example, a target 5 away with hands 1
				// ahead and a cap of 1.5 gives 4, capped to 1.5.
				var ls = (_leftHand.position + _rightHand.position)*0.5f;
				var dis = Vector3.Distance( _owner.transform.position, _targetPos) - Vector3.Distance( _owner.transform.position, new Vector3(ls.x, _owner.transform.position.y ,ls.z) );
				if(dis>_maxLength)dis = _maxLength;

				// The path runs from the hands, to 40% of dis ahead at hand height, to dis ahead
				// at the owner's ground height.
				Vector3[] wayPoints = new Vector3[3];
				wayPoints[0] = ls;
				wayPoints[1] = ls + _owner.transform.forward*dis*0.4f;
				wayPoints[2] = new Vector3(ls.x, _owner.transform.position.y ,ls.z)  + _owner.transform.forward*dis;

				var projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);

				var projModel = new StateMachine<Constants.ObjectState, object> ();
				var readyState = new ProjectileReadyState();
				readyState.SetActionValue (0f);
				projModel.AddState (Constants.ObjectState.CommonStart, readyState);

				var eventArea = new TreantRockThrowState ();
				// Passes the path, the 3_hit key, the owner's scale and attack speed, and a fixed
				// throw speed.
				eventArea.SetActionValue (wayPoints, _owner.GetEffectPathKey("3_hit"), _owner._Scale, _owner._AtkSpeed, 9.9999994E-2f);
				projModel.AddState (Constants.ObjectState.CommonMove, eventArea);

				projModel.AddState (Constants.ObjectState.CommonEnd, new ProjectileFinishState());

				SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile (_owner.GetEffectPathKey ("3_rock"), "AssetBundleCacheAutoDelete", ls, projInfo, projModel);

				isCheck = true;
				break;
			}
			break;
		}
		// A handled Attack returns true; all other events go to the base class.
		if(isCheck)return true;

		return base.OnMessage(senderObj, evt);
	}
	#endregion
}
