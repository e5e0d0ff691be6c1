/*
 * Hellhound first skill: plays the owner's skill-1 animation and handles one animation event
 * itself. A "tooth" SpawnParticle event spawns that effect at the head bone, moves it under the
 * particle manager and gives it a TraceObject tied to the head; leaving stops the nav agent.
 */
using UnityEngine;
using System.Collections.Generic;


public class HellhoundSkillActionState: MonsterSkillStateBase
{
	protected Transform _headTrans;
	public HellhoundSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/**
	  * @brief	애니메이션 이름
	  */
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();

		// The head bone is found by name once and cached across entries; OnMessage repeats the
		// lookup in case it is still null when the event arrives.
		if(_headTrans == null)
			_headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
	}

	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop(false);
	}

	private static Dictionary<string, int> bcs;
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;

		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvt = (AnimationEvent)evt;
				switch(aniEvt._AniEventType)
				{
				case AnimationEventType.SpawnParticle:
					{
						switch(aniEvt._KeyName)
						{
						case "tooth":
							{
								if(_headTrans == null)
									_headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");

								// The key is lowercased before lookup, so "tooth" stays "tooth"
								// and is mapped through the owner's effect table.
								int effectPathKey = _owner.GetEffectPathKey(aniEvt._KeyName.ToLower());
								ParticleManager pm = SingletonGameObjectBase<ParticleManager>.Instance;

								SimpleParticle effect =
									pm.CreateParticle(effectPathKey, "AssetBundleCacheAutoDelete", _headTrans);

								// Placed at the head's origin and flipped 180 degrees about X
								// while still parented to the head.
								effect.transform.localPosition = Vector3.zero;
								effect._ThisObj.transform.localRotation = Quaternion.Euler(Vector3.right * 180f);

								// Reparenting keeps the effect's world pose but stops it
								// inheriting the head's motion; the TraceObject below is given the
								// head instead.
								effect.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;

								TraceObject traceObj = effect._RootObject.GetComponent<TraceObject>();
								if(null == traceObj)
									traceObj = effect._RootObject.AddComponent<TraceObject>();
								if(null != traceObj){
									// The offset is measured after placement and reparenting, so
									// it is the world-space gap between effect and head at spawn
									// time.
									traceObj.SetOffset(_headTrans, effect.transform.position - _headTrans.position);
								}
								ret = true;
							}
							break;
						}
					}
					break;				
				}
			}
			break;
		}

		// Only a handled tooth event stops here; every other event, including other particle keys,
		// goes to the base handler.
		if(ret)
			return true;
		return base.OnMessage(senderObj, evt);
	} 
}
