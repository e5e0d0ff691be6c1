/*
 * Undine active state. On entry it attaches a start effect at the summoner and plays the skill
 * animation once. Its attack animation events send the skill buffs, and leaving the state deletes
 * the effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetUndineActiveState : PetActiveState {
	public PetUndineActiveState(PetBase owner):base(owner){}
	
	protected SimpleEffect _startEffect;
	
	#region base method
	override public void Enter()
	{
		base.Enter();
		
		AttachEffects();
		
		_owner._AnimationController.Play("skill1", WrapMode.Once, false);
	}
	
	private void AttachEffects()
	{
		if(_owner._Summoner != null)
		{
			_startEffect = 
				SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"),
					"AssetBundleCacheNoDelete",
					_owner._Summoner.transform);
			
			// The effect is created at the summoner's transform, then reparented under the effect
			// manager instead of the summoner.
			if(_startEffect != null)
			{	_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);	}
		}
	}
	
	private void DeleteEffects()
	{
		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}
	
	override public void Leave()
	{
		base.Leave();	
		
		DeleteEffects();
	}
	
	#endregion
	
	#region event
	override public bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isEnd = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.Attack:
				// Without a living summoner, attack events are consumed and nothing is sent.
				if(_owner._Summoner == null || _owner._Summoner._IsDie)
				{	return true;	}
				
				// Key 0 only claims the event and key 1 sends the buffs. Any other key falls
				// through to the base state.
				if(aniEvent._KeyIndex == 0)
				{	
					isEnd = true;
				}
				else if(aniEvent._KeyIndex == 1)
				{
					List<BuffEvent> buffs = GameUtil.GetBuffs((int)_owner.GetPetActiveSkillCode (Constants.enumPetActiveSkillType.Active_1), _owner);
					
					//해당 서포터한테 돌아감.
					if(buffs != null)
					{
						// First-skill buffs aimed at a single target are pointed at the summoner.
						for(int i=0; i<buffs.Count; i++)
						{
							if(buffs[i]._TargetType == BuffTargrtType.Target)
							{	buffs[i]._Target = _owner._Summoner;	}
						}
					}
					
					_owner.SetSendBuffEvents(buffs);
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
					
					//버프
					List<BuffEvent> buffs2 = GameUtil.GetBuffs((int)_owner.GetPetActiveSkillCode (Constants.enumPetActiveSkillType.Active_2), _owner, _owner._Summoner);
					// The second skill's buffs are built with the summoner passed in directly.
					_owner.SetSendBuffEvents(buffs2);
					
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs2);
					
					isEnd = true;
				}
				break;
			}				
		}
			break;
		}
		
		if(isEnd == true)
		{	return isEnd;	}
		
		return base.OnMessage(senderObj, evt);
	}
	#endregion
}
