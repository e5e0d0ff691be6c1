/*
 * Roar skill: on entry it stops the owner, plays roar_001 once and attaches the "roar_link" effect
 * to the head bone, falling back to the owner's root transform when the bone is missing. Leave
 * stops the nav agent and deletes the effect, and move events are swallowed while the roar lasts.
 */
using UnityEngine;

public class SpiderOrcSkillAction0State : MonsterSkillAction5Base
{
	private SimpleEffect _roarEff;
	public SpiderOrcSkillAction0State(MonsterRootBase owner) : base(owner)
    {
        _isCustom = true;
    }
	public override void Enter()
	{
		if (_owner._TargetObject != null)
		{
		}

		Transform head = GameUtil.FindTransformByName(_owner.transform, "Bip01 Head");
		if (head == null)
			head = _owner.transform;

		_roarEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("roar_link"), "AssetBundleCacheAutoDelete", head, null);

		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.roar_001.FastToString(), WrapMode.Once);
	}
	public override void Leave()
	{
		base.Leave ();
		_owner._NavAgentController.Stop();
		if (_roarEff != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_roarEff.GetHashCode(), 0f);
			_roarEff = null;
		}
	}
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool retValue = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.MoveEvent:
			// Move events are marked handled, so they never reach the base handler while this
			// state is active.
			retValue = true;
			break;
		}
		
		if( retValue )
			return true;
		return base.OnMessage (senderObj, evt);
	}
}
