/*
 * Archer run-attack state that adds one effect to the base run attack. A "runattack" spawn event
 * creates an effect attached to the owner. Every other event goes to UserPlayerRunAttackState, and
 * Leave deletes the effect.
 */
using System;
using UnityEngine;


//********************************************************************************
// 틀-궁수용 인게임 사용자 플레이어 런-어택 상태 클래스
//********************************************************************************
public class UserArcherRunAttackState : UserPlayerRunAttackState
{
	#region Member Variables
	protected SimpleEffect _attackEffect;	
	#endregion //Member Variables

	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherRunAttackState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor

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
						// Matched case-insensitively, and the same lowercased name is used as the
						// effect path key.
						switch(aniEvent._KeyName.ToLower())
						{
						case "runattack":
							{								
								//Runattackeffect 이펙트 생성
								_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
								
								isEventHandled = true;
							}
							break;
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


	public override void Leave()
	{
		base.Leave();

		// Deletes by hash code and clears the field, so leaving twice does not delete twice.
		if(_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}

}
