/*
 * Holds the state-machine states for the MagmaLava monster. The start and skill states also accept
 * an ObdeniaMagmaLava owner through a second cast. Both start states create the hole_stone effect
 * hidden, tint it, play the start clip, and reveal the effect when the StartAni event arrives or
 * when the state moves to idle. The plain start state loops a ready clip until its first Update;
 * the elite variant starts at once. The first skill state switches the owner's _CheckType to
 * DoubleCircle between the MovingStart and MovingEnd events and resets it on Leave. Most other
 * classes only forward to generic monster states.
 */
using System;
using UnityEngine;

/// <summary>
/// Turns off looking at attackers and installs the boss buff handler. It sends every next-action
/// decision to ActorNextActionThink.
/// </summary>
public class MagmaLavaGlobalState : MonsterGlobalState
{
	public MagmaLavaGlobalState(MonsterRootBase owner)
		:base(owner)
	{
		_owner._IsLookAttacker = false;
		_afterTakeBuff = AfterTakeBuffBoss;
	}

	protected override void ChangeNextActionState()
	{
		_owner._AbsoluteStatKey = Constants.ObjectState.ActorNextActionThink;
	}
}
public class MagmaLavaStartState : BaseMonsterState
{
	protected SimpleEffect _startEffect;

	protected float			_delay;
	/// <summary>
	/// Seconds left of the start clip, used as a fallback timer in case the clip never reports that
	/// it stopped.
	/// </summary>
	private float _aniLen;

	/// <summary>
	/// Ready is the first Update after Enter; Start covers the start clip until the state moves to
	/// idle.
	/// </summary>
	private enum State
	{
		Ready,
		Start,
	};
	private State _state;

	public MagmaLavaStartState(MonsterRootBase owner)
		:base(owner)
	{
	}
	
	public override void Enter()
	{
		_delay = 4f;
		// Each owner type has its own _hole_stone field, so the same setup is repeated for each
		// cast.
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null) 
		{
			magmaLava._hole_stone = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("hole_stone")
				, "AssetBundleCacheAutoDelete", _owner.transform);
			// Reparenting to the effect manager keeps the effect at the spawn spot rather than
			// following the owner. The position is pinned to the owner's position after the move.
			magmaLava._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
			magmaLava._hole_stone.transform.position = _owner.transform.position;
			magmaLava._hole_stone._RootObject.SetActive(false);
			SetColor(magmaLava._hole_stone);
		}
		else
		{
			ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
			if(obdeniaMagmaLava != null) 
			{
				obdeniaMagmaLava._hole_stone = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("hole_stone")
					, "AssetBundleCacheAutoDelete", _owner.transform);
				obdeniaMagmaLava._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
				obdeniaMagmaLava._hole_stone.transform.position = _owner.transform.position;
				obdeniaMagmaLava._hole_stone._RootObject.SetActive(false);
				SetColor(obdeniaMagmaLava._hole_stone);
			}
		}

		_state = State.Ready;
		_owner._AnimationController.Play("start_ready_001", 1.0f, WrapMode.Loop, true);
	}

	/// <summary>
	/// Covers every renderer, including inactive children, because the true argument asks for them.
	/// Reading Renderer.material gives each renderer its own material instance, so shared materials
	/// are not changed. It fills a missing _ToonShade texture with the toon cube map and forces
	/// _Color to opaque black.
	/// </summary>
	protected void SetColor(SimpleEffect effect)
	{
		if(effect == null)
			return;
		
		Renderer[] renderers = effect._RootObject.GetComponentsInChildren<Renderer>(true);
		for(int i = 0; i < renderers.Length; ++i)
		{
			if(renderers[i].material != null)
			{
				if(renderers[i].material.HasProperty("_ToonShade") &&
					renderers[i].material.GetTexture("_ToonShade") == null)
				{
					renderers[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
				}
				
				if(renderers[i].material.HasProperty("_Color"))
				{
					renderers[i].material.SetColor("_Color", new Color(0,0,0,1));
				}
			}
		}
	}
	
	public override void Update()
	{
		switch(_state)
		{
			case State.Ready:		UpdateReady();		break;
			case State.Start :		UpdateStart();		break;
		}
	}

	/// <summary>
	/// The ready loop lasts only until the first Update. The length that Play returns starts the
	/// fallback countdown, and the start effect is created at the same moment.
	/// </summary>
	private void UpdateReady()
	{
		_state = State.Start;
		_aniLen = _owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once, false);
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"),
			"AssetBundleCacheAutoDelete", _owner.transform);
		_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
		_startEffect.SetOwner(_owner);
	}

	/// <summary>
	/// The state goes to idle on whichever comes first, the clip stopping or the countdown running
	/// out. For example, if Play returned 2, about two seconds of deltaTime end the state even if
	/// _IsPlaying stays true.
	/// </summary>
	private void UpdateStart()
	{
		_aniLen -= Time.deltaTime;
		if(!_owner._AnimationController._IsPlaying)
		{
			OnBottom();
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
		else if(_aniLen <= 0f)
		{
			OnBottom();
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
	}

	/// <summary>
	/// Moves the ground effect to the owner's current position and shows it. It does nothing when
	/// the effect was never created.
	/// </summary>
	protected void OnBottom()
	{
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null && magmaLava._hole_stone != null)
		{
			magmaLava._hole_stone.transform.position = _owner.transform.position;
			magmaLava._hole_stone._RootObject.SetActive(true);
		}
		else
		{
			ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
			if(obdeniaMagmaLava != null && obdeniaMagmaLava._hole_stone != null)
			{
				obdeniaMagmaLava._hole_stone.transform.position = _owner.transform.position;
				obdeniaMagmaLava._hole_stone._RootObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The start effect is deleted by its hash code. The ground effect is then revealed, so it
	/// shows whatever state comes next.
	/// </summary>
	public override void Leave()
	{
		base.Leave();

		if (null != _startEffect)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}

		OnBottom();
	}

	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		// SpawnEffect events are consumed here so the base state never handles them. StartAni is
		// handled and then also passed to the base state.
		bool isConsum			= false;
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent :
			AnimationEvent			aniEvent	= evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.SpawnEffect :
				{
					isConsum = true;
				}
				break;
			case AnimationEventType.StartAni :
				{
					if (null != _owner._Shadow)
					{
						_owner._Shadow.SetActive(true);
					}
					MagmaLava magmaLava = _owner as MagmaLava;
					if(magmaLava != null) 
					{
						magmaLava._hole_stone.transform.position = _owner.transform.position;
						magmaLava._hole_stone._RootObject.SetActive(true);
					}
					else
					{
						ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
						if(obdeniaMagmaLava != null) 
						{
							obdeniaMagmaLava._hole_stone.transform.position = _owner.transform.position;
							obdeniaMagmaLava._hole_stone._RootObject.SetActive(true);
						}
					}
				}
			break;
			}
		break;
		}
		if (isConsum) return true;
		return base.OnMessage(senderObj, evt);
	}
}

/// <summary>
/// Same as MagmaLavaStartState, but without the ready phase: Enter plays the start clip and creates
/// the start effect directly.
/// </summary>
public class MagmaLavaEliteStartState : BaseMonsterState
{
	protected SimpleEffect _startEffect;

	protected float			_delay;
	private float _aniLen;
	public MagmaLavaEliteStartState(MonsterRootBase owner)
		:base(owner)
	{
	}
	
	public override void Enter()
	{
		_delay = 4f;
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null) 
		{
			magmaLava._hole_stone = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("hole_stone")
				, "AssetBundleCacheAutoDelete", _owner.transform);
			magmaLava._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
			magmaLava._hole_stone.transform.position = _owner.transform.position;
			magmaLava._hole_stone._RootObject.SetActive(false);
			SetColor(magmaLava._hole_stone);
		}
		else
		{
			ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
			if(obdeniaMagmaLava != null) 
			{
				obdeniaMagmaLava._hole_stone = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("hole_stone")
					, "AssetBundleCacheAutoDelete", _owner.transform);
				obdeniaMagmaLava._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
				obdeniaMagmaLava._hole_stone.transform.position = _owner.transform.position;
				obdeniaMagmaLava._hole_stone._RootObject.SetActive(false);
				SetColor(obdeniaMagmaLava._hole_stone);
			}
		}

		// Play's return value starts the fallback countdown that Update checks.
		_aniLen = _owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once, false);
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"),
			"AssetBundleCacheAutoDelete", _owner.transform);
		_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
		_startEffect.SetOwner(_owner);
	}

	/// <summary>
	/// Same tinting as in the plain start state: it fills a missing _ToonShade texture and forces
	/// _Color to opaque black.
	/// </summary>
	protected void SetColor(SimpleEffect effect)
	{
		if(effect == null)
			return;
		
		Renderer[] renderers = effect._RootObject.GetComponentsInChildren<Renderer>(true);
		for(int i = 0; i < renderers.Length; ++i)
		{
			if(renderers[i].material != null)
			{
				if(renderers[i].material.HasProperty("_ToonShade") &&
					renderers[i].material.GetTexture("_ToonShade") == null)
				{
					renderers[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
				}
				
				if(renderers[i].material.HasProperty("_Color"))
				{
					renderers[i].material.SetColor("_Color", new Color(0,0,0,1));
				}
			}
		}
	}

	public override void Update()
	{
		// Goes to idle when the clip stops or the countdown runs out, whichever comes first.
		_aniLen -= Time.deltaTime;
		if(!_owner._AnimationController._IsPlaying)
		{
			OnBottom();
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
		else if(_aniLen <= 0f)
		{
			OnBottom();
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
	}

	protected void OnBottom()
	{
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null && magmaLava._hole_stone != null )
		{
			magmaLava._hole_stone.transform.position = _owner.transform.position;
			magmaLava._hole_stone._RootObject.SetActive(true);
		}
		else
		{
			ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
			if(obdeniaMagmaLava != null && obdeniaMagmaLava._hole_stone != null)
			{
				obdeniaMagmaLava._hole_stone.transform.position = _owner.transform.position;
				obdeniaMagmaLava._hole_stone._RootObject.SetActive(true);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		if (null != _startEffect)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}

		OnBottom();
	}

	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		// SpawnEffect is consumed. StartAni shows the shadow and the ground effect, then reaches
		// the base state too.
		bool isConsum			= false;
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent :
			AnimationEvent				aniEvent	= evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.SpawnEffect :
				{
					isConsum = true;
				}
			break;
			case AnimationEventType.StartAni :
				if (null != _owner._Shadow)
				{
					_owner._Shadow.SetActive(true);
				}
				MagmaLava magmaLava = _owner as MagmaLava;
				if(magmaLava != null) 
				{
					magmaLava._hole_stone.transform.position = _owner.transform.position;
					magmaLava._hole_stone._RootObject.SetActive(true);
				}
				else
				{
					ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
					if(obdeniaMagmaLava != null) 
					{
						obdeniaMagmaLava._hole_stone.transform.position = _owner.transform.position;
						obdeniaMagmaLava._hole_stone._RootObject.SetActive(true);
					}
				}
				break;
			}
			break;
		}
		if (isConsum) return true;
		return base.OnMessage(senderObj, evt);
	}
}
/// <summary>
/// This class and the next few add nothing to their generic bases. They give InitStateMachine
/// MagmaLava-named types to register.
/// </summary>
public class MagmaLavaIdleState : MonsterIdleState
{
	public MagmaLavaIdleState(MonsterRootBase owner)
		:base(owner)
	{
	}
}

public class MagmaLavaPatrolState : MonsterPatrolState
{
	public MagmaLavaPatrolState(MonsterRootBase owner)
		:base(owner)
	{
	}
}

public class MagmaLavaPrepareCombatState : MonsterPrepareCombatState
{
	public MagmaLavaPrepareCombatState(MonsterRootBase owner)
		:base(owner)
	{
	}
}

public class MagmaLavaMoveToPositionState : MonsterMoveToPositionState
{
	public MagmaLavaMoveToPositionState(MonsterRootBase owner)
		:base(owner)
	{
	}
}

public class MagmaLavaChaseState : MonsterChaseState
{
	public MagmaLavaChaseState(MonsterRootBase owner)
		:base(owner)
	{
	}
}

public class MagmaLavaNextActionThinkState : MonsterNextActionThinkState
{
	public MagmaLavaNextActionThinkState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

/// <summary>
/// Skill slot 1. During the attack's moving window it widens hit tests to include the head circle.
/// </summary>
public class MagmaLavaSkillActionState : MonsterSkillStateBase
{
	protected SimpleEffect		_effect;
	
	public MagmaLavaSkillActionState(MonsterRootBase owner)
		:base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		// The effect's animation speed follows the owner's attack speed, so it stays in step with
		// the clip.
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		_effect.SetAnimationSpeed(_owner._AtkSpeed);
	}

	/// <summary>
	/// Resetting to Default here covers a skill that ends before MovingEnd. Without it, the owner
	/// would keep the DoubleCircle hit test after the attack.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null)
		{
			magmaLava._CheckType = MagmaLava.CheckType.Default;
		}
		ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
		if(obdeniaMagmaLava != null)
		{
			obdeniaMagmaLava._CheckType = ObdeniaMagmaLava.CheckType.Default;
		}
		if(_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}

	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		// Neither moving event is consumed, so the base skill state always receives the event as
		// well.
		bool isConsum			= false;
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent :
			AnimationEvent				aniEvent	= evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			// Both casts are tried because the owner may be either monster type; at most one
			// matches.
			case AnimationEventType.MovingStart :
				MagmaLava magmaLava = _owner as MagmaLava;
				if(magmaLava != null)
				{
					magmaLava._CheckType = MagmaLava.CheckType.DoubleCircle;
				}
				ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
				if(obdeniaMagmaLava != null)
				{
					obdeniaMagmaLava._CheckType = ObdeniaMagmaLava.CheckType.DoubleCircle;
				}
				break;
			case AnimationEventType.MovingEnd :
				MagmaLava magmaLava2 = _owner as MagmaLava;
				if(magmaLava2 != null)
				{
					magmaLava2._CheckType = MagmaLava.CheckType.Default;
				}
				ObdeniaMagmaLava obdeniaMagmaLava2 = _owner as ObdeniaMagmaLava;
				if(obdeniaMagmaLava2 != null)
				{
					obdeniaMagmaLava2._CheckType = ObdeniaMagmaLava.CheckType.Default;
				}
				break;
			}
		break;
		}
		if (isConsum) return true;
		return base.OnMessage(senderObj, evt);
	}
}
