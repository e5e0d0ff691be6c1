/*
 * Runs the jelly's second skill. StartSkillAnimation spawns effect "2" on the owner, and a
 * SpawnParticle animation event replaces it with effect "2_exp". Only one effect is held at a time
 * in _effect, and Leave deletes whichever one is current and then stops movement.
 */
using UnityEngine;
using Constants;

public class MagmaJellySkillAction2State : MonsterSkillStateBase
{
	protected SimpleEffect _effect;
	
	public MagmaJellySkillAction2State(MonsterRootBase owner): base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	/// <summary>
	/// Deleting by hash code and then nulling the field means a repeated call does nothing.
	/// </summary>
	protected void ClearEffect()
	{
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2"),"AssetBundleCacheAutoDelete", _owner.transform, null);
	}
	
	public override void Leave()
	{
		base.Leave();

		ClearEffect();
		_owner._MoveController.Stop();
	}

	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool ret = false;
		CommonEventType _commonEventType = evt._commonEventType;
		switch (_commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvt = evt as AnimationEvent;
				switch( aniEvt._AniEventType )
				{
				    case AnimationEventType.SpawnParticle:
						// The current effect is deleted before the new one is stored, so it is not
						// orphaned.
						ClearEffect();
						_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_exp"),"AssetBundleCacheAutoDelete", _owner.transform, null);
					break;
				}
				break;
		}
		if (ret == true)
			return true;
		
		// ret is never set in this method, so every message, SpawnParticle included, also goes to
		// the base state.
		return base.OnMessage(senderObj, evt);
	}
}
