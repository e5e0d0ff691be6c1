/*
 * Plays the colossus start animation while the model is hidden at zero scale. The scale is
 * restored on the first Update, and the boss moves to idle once the animation stops. A start_001
 * spawn-effect event creates the matching effect and reparents it to the EffectManager's object.
 */
using UnityEngine;
using Global;
using Constants;

public class ColossusBaseStartState : MonsterStartState
{
	/// <summary>
	/// Reset in Enter, so the scale is restored once each time the state is entered.
	/// </summary>
	protected bool _isInit = false;

	public ColossusBaseStartState(MonsterRootBase owner) : base( owner )
	{
	}
	
	public override void Enter()
	{
		_isInit = false;
		// Zero scale hides the model until the first Update restores it.
		_owner.transform.localScale = Vector3.zero;
		_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once, true);
	}
	
	public override void Update()
	{
		if(_isInit == false)
		{
			_isInit = true;
			// For example, a _Scale of 2 gives a localScale of (2, 2, 2).
			_owner.transform.localScale = Vector3.one * _owner._Scale;
		}

		if( _owner._AnimationController._IsPlaying == false )
		{
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
			return;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool _ret = false;
		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent _aniEvt = evt as AnimationEvent;
			switch( _aniEvt._AniEventType )
			{
			case AnimationEventType.SpawnEffect:
				switch(_aniEvt._KeyName)
				{
				case "start_001":
					SimpleEffect eff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(_aniEvt._KeyName), "AssetBundleCacheAutoDelete", _owner.transform);
					eff.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
					_ret = true;
					break;
				}
				break;
			}
		} break;
		}
		
		// Events that are not handled here fall through to the base state.
		return _ret ? true : base.OnMessage(senderObj, evt);
	}
}
