/*
 * Handles the user archer's knock-back counterattack. On the "knockbackatkeffect" spawn event, it
 * creates an effect attached to the owner, which Leave deletes. On the Attack animation event, it
 * asks ArcherBase.SetKnockBackPos for matching lists of landing positions and speeds, based on how
 * far the owner has moved since _startPos. It then throws one bomb projectile from the right hand
 * to each landing position. Each bomb gets its own start, move and finish state machine, built in
 * MakeBomb.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//********************************************************************************
// 틀-잡는공격 피격
//********************************************************************************
public class UserArcherKnockBackAttackState : UserPlayerKnockBackAttackState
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
	public UserArcherKnockBackAttackState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor
	
	public override void Enter()
	{
		base.Enter();

		// Cached once. The Attack handler looks it up again if it is still null.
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
						// Distance is clamped to the range [0.02, 0.049999997]. For example, 0.01
						// becomes 0.02, 0.03 stays 0.03, and 0.08 becomes 0.049999997. Entries at
						// the same index in the two lists belong together.
						archer.SetKnockBackPos(Mathf.Clamp(Vector3.Distance(_startPos, _owner.transform.position), 0.02f, 0.049999997f), arrivePosList, speedList);
						for(int i = 0; i < arrivePosList.Count; ++i)
						{
							// A two-point path from the current hand position to one landing
							// point.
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

	protected void MakeBomb(Vector3[] paths, float speed)
	{		
		// Damage info for each bomb carries the owner's _KnockBackAttackBuffs.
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
		// The move state gets the path, explosion effect key, owner scale, attack speed, this
		// bomb's speed and direction effect key.
		moveState.SetActionValue(paths, effectPathName, _owner._Scale, _owner._AtkSpeed, speed, effectDirectionPathName);
		projectileStateMachine.AddState(Constants.ObjectState.CommonMove, moveState);
		
		//끝
		projectileStateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());		

		//Local 이므로 자동삭제
		SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete",_rightHandTrans.position, defaultProjectileInfo, projectileStateMachine);
	}

	#region Actor State Method
	//********************************************************************************
	// 상태 이탈
	//********************************************************************************
	public override void Leave()
	{
		base.Leave();

		// Removes the spawn effect by hash code and clears the field so a later Leave does
		// nothing.
		if(_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}

	#endregion //Actor State Method
}
