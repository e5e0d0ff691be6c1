/*
 * Run-attack state for a puppet wizard. A SpawnEffect event named "runattack" creates an effect at
 * the "shot_dummy" socket and consumes the event. Every other event goes to the base state. Leave
 * runs the base first and then deletes the created effect.
 */
using UnityEngine;

/**
 * <pre>
 *		    [^   PuppetWizardRunAttackState 클래스   ^] - RunAttack
 *		설   명 :	Run중에 Attack키를 누르면 실행 할 수 있는 State
 * </pre>
 */
public class P2PPuppetWizardRunAttackState : P2PPuppetPlayerRunAttackState
{
	protected SimpleEffect _attackEffect				= null;
	/// <summary>
	/// Looked up once on Enter and reused after that. It stays null if the bone is not found.
	/// </summary>
	protected Transform _attackSocketTrans				= null;

    public P2PPuppetWizardRunAttackState(P2PPuppetStateHandler handler) : base(handler)
    {
        
    }

    public override void Enter()
	{
		base.Enter();

		if (_attackSocketTrans == null)
		{
			_attackSocketTrans = GameUtil.FindTransformByName(_handler._Owner.transform, "shot_dummy");
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt == null)
		{
			return false;
		}
		
		bool returnVal = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType)
				{
					case AnimationEventType.SpawnEffect:
					{ 
						// The key name is compared in lower case, so "RunAttack" also matches.
						// Other names leave returnVal false.
						switch(animationEvent._KeyName.ToLower())
						{
							case "runattack":
								// Effect생성
								_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey(animationEvent._KeyName.ToLower()),
								                                                                             "AssetBundleCacheAutoDelete",
								                                                                             _attackSocketTrans);
								returnVal = true;
								break;
						}
						break;
					}
				}
				break;
			}
		}
		
		// Any event this state did not handle goes to the base state. A null event has already
		// returned false.
		if(returnVal == false)
		{
			return(base.OnMessage(senderObj, evt));
		}
		
		return(returnVal);
	}
	public override void Leave()
	{
		// base.Leave runs before the effect is deleted, the opposite order from the attack state.
		base.Leave();
		
		if (_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}
}
