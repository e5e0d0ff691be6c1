/*
 * Auto-battle version of the archer's knock-back counterattack, with the same flow as the
 * user-controlled state. A "knockbackatkeffect" spawn event creates an effect attached to the
 * owner. The Attack event turns the owner's travel since _startPos into lists of landing points
 * and speeds through ArcherBase.SetKnockBackPos, and throws a bomb from the right hand to each
 * point. Leave deletes the effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoBattleArcherKnockBackAttackState : AutoBattlePlayerKnockBackAttackState
{
	#region Member Variables
	protected SimpleEffect _attackEffect = null;

	//원거리인 경우 오른손위치(8방향)
	protected Transform _rightHandTrans = null;
	#endregion //Member Variables

	#region Constructor & Destructor	
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public AutoBattleArcherKnockBackAttackState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor


	public override void Enter()
	{
		base.Enter();

		// Cached across entries. It is looked up again at the Attack event if still missing.
		if(_rightHandTrans == null)
		{
			_rightHandTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if(evt == null) return false;

		bool isEventHandled = false;		

		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{				
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch(aniEvent._AniEventType)
				{
				case AnimationEventType.SpawnEffect:
					{				
						switch(aniEvent._KeyName.ToLower())
						{
						case "knockbackatkeffect":
							{								
								//이펙트 생성
								_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
								
								isEventHandled = true;
							}
							break;
						}
					}
					break;
				case AnimationEventType.Attack:
					{
						if(_rightHandTrans == null)
						{
							_rightHandTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
						}

						//폭탄 Makr
						List<Vector3> arrivePosList = new List<Vector3>();
						List<float> speedList = new List<float>();
						ArcherBase archer = _owner as ArcherBase;
						// The distance is clamped before use. For example, travel of 0.1 becomes
						// 0.049999997 and travel of 0.0 becomes 0.02. arrivePosList[i] pairs with
						// speedList[i].
						archer.SetKnockBackPos(Mathf.Clamp(Vector3.Distance(_startPos, _owner.transform.position), 0.02f, 0.049999997f), arrivePosList, speedList);
						for(int i = 0; i < arrivePosList.Count; ++i)
						{
							Vector3[] pathArray = new Vector3[2];
							pathArray[0] = _rightHandTrans.position;
							pathArray[1] = arrivePosList[i];
							MakeBomb(pathArray, speedList[i]);
						}
					}
					break;
				}
			}
			break;
		}

		if(!isEventHandled)
		{
			return base.OnMessage(senderObj, evt);
		}

		return isEventHandled;
	}

	/// <summary>
	/// Builds one bomb projectile. The ready state gets 0.0f, the move state follows the two-point
	/// path with the given speed and effect keys, and the finish state ends it. Creation starts at
	/// the right hand's current position.
	/// </summary>
	protected void MakeBomb(Vector3[] paths, float speed)
	{		
		Proj.ProjectileInfo defaultProjectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _owner._KnockBackAttackBuffs);

		//상태 머신 구성
		StateMachine<Constants.ObjectState, object> projectileStateMachine = new StateMachine<Constants.ObjectState, object>();
		
		//생성
		ProjectileReadyState readyState = new ProjectileReadyState();
		readyState.SetActionValue(0.0f);
		projectileStateMachine.AddState(Constants.ObjectState.CommonStart, readyState);
		
		//이동중
		ArcherKnockBackAttackProjectileMoveState moveState = new ArcherKnockBackAttackProjectileMoveState();
		int effectPathName = _owner.GetEffectPathKey("bomb_effect_lv2");
		int effectDirectionPathName = _owner.GetEffectPathKey("knockbackatkeffectpoison");
		moveState.SetActionValue(paths, effectPathName, _owner._Scale, _owner._AtkSpeed, speed, effectDirectionPathName);
		projectileStateMachine.AddState(Constants.ObjectState.CommonMove, moveState);
		
		//끝
		projectileStateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());		

		//Local 이므로 자동삭제
		SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete",_rightHandTrans.position, defaultProjectileInfo, projectileStateMachine);
	}


	public override void Leave()
	{
		base.Leave();

		// Deletes the spawn effect by hash code and clears the field so it is not deleted again.
		if(_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}

}
