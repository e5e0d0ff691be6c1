/*
 * Runs the land shark's first skill through the base skill flow, creating effect "1" at the owner
 * when the animation starts and deleting it on Leave.
 */
using UnityEngine;
using Network;
using ProtocolBuffer;
using ExitGames.Client.Photon.LoadBalancing;

public class LandSharkSkillActionState : MonsterSkillStateBase
{
	protected SimpleEffect _effect;

	//Constructor
	public LandSharkSkillActionState(MonsterRootBase owner) : base(owner) { }
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}
	
	//Enter
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();		
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	//Leave
	public override void Leave()
	{
		base.Leave();
		
		// The effect reference is tested as a truth value rather than compared with null before
		// deletion.
		if(_effect)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
}
