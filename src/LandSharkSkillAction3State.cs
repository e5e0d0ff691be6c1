/*
 * Runs the land shark's third skill. On entry it looks up the "Bip001 Head" transform once, and it
 * creates effect "3" at the owner when the base skill animation starts. On the Attack animation
 * event it sends buffs from the owner's position and facing. The effect is deleted on Leave.
 */
using System.Collections.Generic;
using UnityEngine;
using Network;
using ProtocolBuffer;

public class LandSharkSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _effect;
	protected Transform _headTrans;

	//Constructor
	public LandSharkSkillAction3State(MonsterRootBase owner) : base(owner) { }
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}
	
	//Enter
	public override void Enter()
	{
		base.Enter();
		
		// Cached after the first lookup, so later entries skip the hierarchy search.
		if(_headTrans == null)
			_headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");		
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	//Leave
	public override void Leave()
	{
		base.Leave();
		
		if(_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
	
	//This is Events
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;
		
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.Attack:
				{
					List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);
					_owner.SetSendBuffEvents(buffEvents);
					// Unlike skill 2, distribution here is given the owner's position and forward
					// direction.
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, (Vector3?)_owner.transform.position, (Vector3?)_owner.transform.forward);
					ret = true;
				}
				break;
			}
			break;
		}
		
		if(ret)
			return true;
		
		return base.OnMessage(senderObj, evt);
	}
}
