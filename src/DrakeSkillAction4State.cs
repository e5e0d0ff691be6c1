/*
 * Runs the Drake's fireball skill. When the target delay ends it stores the target's position. On
 * each Attack animation event it launches a projectile from the head toward that position. Each
 * projectile gets its own state machine with three states: ready, ShootFireState and finish.
 * ShootFireState tweens the projectile along a two-point path at a speed taken from the data
 * table. When the tween completes, the model is hidden, buffs are distributed, an explosion effect
 * appears, and the projectile moves to its end state.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Proj;
using OBTARIX;


/// <summary>
/// DrakeSkillAction4State
/// 불구슬
/// </summary>
public class DrakeSkillAction4State : MonsterSkillStateBase
{
	#region 변수
	private Transform _headTrans;

	/// <summary>
	/// Null means no position was captured; the Attack event then aims at the target's current
	/// position.
	/// </summary>
	private Vector3? _atkPos = null;
	#endregion 변수

	#region 오버라이딩 함수
	public DrakeSkillAction4State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Enter()
	{
		base.Enter();
		
		// Cleared on each entry so that a position captured during an earlier cast is not reused.
		_atkPos = null;
		if(_headTrans == null)
		{
			_headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
		}
	}
	
	public override void TargetDelayAfterAction()
	{
		if(_owner._TargetObject != null)
			_atkPos = _owner._TargetObject.transform.position;
		base.TargetDelayAfterAction();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isContinue = false;
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvent = evt as AnimationEvent;
				
				switch(aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
					{
						if(_owner._TargetObject != null)
						{
							ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);

							StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();

							ProjectileReadyState ready = new ProjectileReadyState();
							ready.SetActionValue(0.0f);

							// The path has two points: the head position at the moment the event
							// fires, and the captured or current target position.
							Vector3[] path = new Vector3[]{_headTrans.position, (_atkPos == null ? _owner._TargetObject.transform.position : _atkPos.Value) };
							int skillCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill4_code");
							// Example: a proj_spd of 150 becomes 1.5. Because the tween is
							// speed-based, HOTween reads this value as units per second, not as a
							// duration.
							float moveSpeed = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "proj_spd") * 0.01f;
							ShootFireState move = new ShootFireState();
							move.SetActionValue(path, _owner.GetEffectPathKey("atk04_boom"),_owner._Scale, moveSpeed);

							stateMachine.AddState(Constants.ObjectState.CommonStart, ready);
							stateMachine.AddState(Constants.ObjectState.CommonMove,	move);
							stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());

                            SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("atk04_ball"), "AssetBundleCacheAutoDelete", _headTrans.position, info,
								stateMachine);
						}

						// Marked as handled even when there is no target, so the event is consumed
						// without firing.
						isContinue = true;
					}	break;
				}
				
			}	break;
		}

		if(isContinue)
		{
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
	#endregion 오버라이딩 함수

	public class ShootFireState : BaseProjectileState
	{
		#region 변수
		protected Vector3[] _path;
		
		protected int _explosionEffectPathKey;
		
		protected float _scale;
		
		protected float _moveSpeed;
		#endregion 변수
		
		public ShootFireState() : base()
		{

		}
		
		public ShootFireState(Projectile owner) : base(owner)
		{

		}
		
		/// <summary>
		/// The arguments are read by position: path, effect key, scale, speed. An argument of the
		/// wrong type leaves its field unchanged.
		/// </summary>
		public override void SetActionValue(params object[] args)
		{
			if(args[0] is Vector3[])
			{
				_path = (Vector3[])args[0];
			}
			if(args[1] is int)
			{
                _explosionEffectPathKey = (int)args[1];
			}
			if(args[2] is float)
			{
				_scale = (float)args[2];
			}
			if(args[3] is float)
			{
                _moveSpeed = (float)args[3];
			}
		}
		
		public override void Enter()
		{
			base.Enter();
			
			HOTween.To(_owner.transform, _moveSpeed, new TweenParms().Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(_path)).SpeedBased().OnComplete(
				delegate() {
					
					// The model is hidden before the explosion, so the fireball disappears where
					// the effect appears.
					_owner._ModelObject.SetActive(false);
					Explosion();
					_owner.ChangeState(Constants.ObjectState.CommonEnd);
            }));
        }

		protected void Explosion() {

            List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);
            // Buffs come from the projectile's own list, which was supplied through the projectile
            // info when the projectile was created.
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
			
			// 에펙을 생성해서 폭발효과를 연출후 사라진다.
            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_explosionEffectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, _owner.transform.rotation);
			// The explosion is scaled by the owner's _Scale value, which was passed in through
			// SetActionValue.
			effect._RootObject.transform.localScale = Vector3.one * _scale;
			
			effect.SelfDestroy(0.7f);
		}
	}
}
