/*
 * Provides the shared pet states. The global state plays sound events, and the start state moves
 * straight to active. The active state manages spawn, keep and return effects, buff delivery,
 * camera shake and fading out. The end state tears the pet down. Each state holds the pet as
 * _owner and changes state through it, and OnMessage returns true only for events it handled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using hstype;

public class PetStateBase : State<object>
{
	protected PetBase _owner;
	public PetStateBase(PetBase owner){ _owner = owner ; }
}

public class PetGlobalState : PetStateBase {
	
	public PetGlobalState(PetBase owner) : base(owner) {}
	
	/// <summary>
	/// Returns false for everything except PlaySound animation events, which go to the pet's audio
	/// controller.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt) 
	{ 
		bool isProcess = false;
		AnimationEvent aniEvt;
		switch(evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			aniEvt = (evt as AnimationEvent);
			
			switch(aniEvt._AniEventType) {
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(aniEvt);
				isProcess = true;
				break;
			}
			break;
	    }
		return isProcess;
	}
}

public class PetStartState : PetStateBase {
	
	public PetStartState(PetBase owner) : base(owner) {}
	
	public override void Enter()
	{
		_owner.ChangeState(Constants.ObjectState.PetActive);
	}
}

public class PetActiveState : PetStateBase {

	protected SimpleEffect _spawnEffect;
	protected Constants.PetSkillInfo _skillInfo;
	protected SimpleEffect _returnEffect;
	protected SimpleEffect _keepEffect;
	protected ActorDestroy _actorDestroy;
	protected bool _keepEffectBaseOnSummoner;	
	protected Constants.ShakeCameraMode _shakeCameraMode;
	protected float[] _oustInfo;
	protected List<BuffEvent> _BuffEvents = new List<BuffEvent>();
	
	protected bool _isSpawnEffect = true;
	protected bool _isRevive = true;
	
	public PetActiveState(PetBase owner) : base (owner) {}
	
	/// <summary>
	/// Keeps the last List&lt;BuffEvent&gt; among the arguments by reference. Other argument types
	/// are ignored, and a null array leaves the current list unchanged.
	/// </summary>
	public override void SetActionValue(params object[] args)
	{
		if(args == null) return;
		for(int i = 0; i < args.Length;i++)
		{
			if(args[i] is List<BuffEvent>)
			{
				_BuffEvents = (List<BuffEvent>)args[i];
			}
		}
	}
	
	public override void Enter()
	{
		base.Enter();
		
		if(_isSpawnEffect)
		{
			int effectPathKey = _owner.GetEffectPathKey("spawn");
			_spawnEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectPathKey, "AssetBundleCacheNoDelete", _owner.transform);
			_spawnEffect.SetOwner(_owner);
			_spawnEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
		}
		
		// When reviving, the shadow is hidden while an AppearObject fades the pet in. Only on
		// completion is the shadow restored and the keep effect spawned; otherwise the keep effect
		// appears at once.
		if(_isRevive)
		{
			if(_owner._Shadow != null)
			{
				_owner._Shadow.SetActive(false);
			}
			
			AppearObject appear = _owner.gameObject.AddComponent<AppearObject>();
			appear.Init(0.25f, 0.75f, 0.5f, 0.01f);
			appear.SetCompleteAction(() => {
				
				// The callback runs later, so it checks that the owner is still set before
				// touching it.
				if(this == null || _owner == null) return;
				
				if(_owner._Shadow != null)
				{
					_owner._Shadow.SetActive(true);
				}
				
				SpawnKeepEffect();
			});
		}
		else
		{
			SpawnKeepEffect();
		}
	}
	
	private void SpawnKeepEffect()
	{
		Transform parent = _owner.transform;
		// Using the summoner as the creation parent requires _Summoner to be set. The effect is
		// then moved under EffectManager right after creation.
		if(_keepEffectBaseOnSummoner)
		{
			parent = _owner._Summoner.transform;
		}
		
		_keepEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("keep"), "AssetBundleCacheNoDelete", parent);
		_keepEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
	}
	
	public override void Update()
	{
		base.Update();
		
		// The state ends only once StartDisappear has created an ActorDestroy and that component
		// reports completion.
		if(_actorDestroy != null && _actorDestroy._IsComplete)
		{
			_owner.ChangeState(Constants.ObjectState.PetEnd);
		}
	}
	
	public override void Leave() 
	{
		 base.Leave();
		if(_keepEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_keepEffect.GetHashCode());
			_keepEffect = null;
		}
		
		if(_isSpawnEffect)
		{
			DeleteSpawnEffect();
		}
		
		if(_returnEffect != null)
		{
			_returnEffect.SelfDestroy();
			_returnEffect = null;
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt) 
	{ 
		bool isProcess = false;
		AnimationEvent aniEvt;

		switch(evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			aniEvt = (evt as AnimationEvent);
			switch(aniEvt._AniEventType) {
			case AnimationEventType.Attack:
				// Each Attack sends a fresh clone, so changes made per hit leave _BuffEvents
				// intact. The camera shakes only when at least one victim was hit, and that shake
				// clears the mode.
				List<BuffEvent> tempBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
				_owner.SetSendBuffEvents(tempBuffEvents);
				
				List<ObjectBase> victims = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(tempBuffEvents);
				if(victims.Count > 0)
				{
					ShakeCamera(true);
				}
				
				isProcess = true;
				break;
			
			case AnimationEventType.Other:
				switch(aniEvt._KeyName.ToLower())
				{
				case "end":
					StartDisappear();
					isProcess = true;
					break;
				}
				break;
				
			case AnimationEventType.SetShakeValue:
				// Key index 0 gives weak, -1 very weak, -2 VeryWeak2, and any other index strong.
				// The mode waits for the next ShakeCamera call.
				if(aniEvt._KeyIndex == 0)
				{
					_shakeCameraMode = Constants.ShakeCameraMode.Weak;
				}
				else if(aniEvt._KeyIndex == -1)
				{
					_shakeCameraMode = Constants.ShakeCameraMode.VeryWeak;
				}
				else if(aniEvt._KeyIndex == -2)
				{
					_shakeCameraMode = Constants.ShakeCameraMode.VeryWeak2;
				}
				else
				{
					_shakeCameraMode =Constants.ShakeCameraMode.Strong;
				}
				
				isProcess = true;
				break;
			case AnimationEventType.OustTest:
				// Reads up to three comma-separated floats from the key name into _oustInfo, which
				// defaults to 0.01, 0.1 and 0.05; extra values are dropped. For example,
				// "0.02,0.3" sets the first two and keeps 0.05. Each such event then appends
				// another buff to _BuffEvents, taking its value and time from the first two
				// entries only when the second is positive.
				if(_oustInfo == null)
				{
					_oustInfo = new float[]{0.01f,0.1f,0.05f};
				}
				string info =  aniEvt._KeyName;
				string[] infoList = info.Split(new char[]{','});
				for(int i = 0 ; i < infoList.Length; i++)
				{
					if(i < _oustInfo.Length)
					{
						_oustInfo[i] = Convert.ToSingle(infoList[i]);
					}
				}
				
				if(_oustInfo != null)
				{
					List<BuffEvent> tempBuff = GameUtil.GetBuff(322105008, 2, _owner);
					if(_oustInfo[1] > 0)
					{
						tempBuff[0]._BuffValue = _oustInfo[0];
						tempBuff[0]._BuffTotalTime = _oustInfo[1];
					}	
					_BuffEvents.Add(tempBuff[0]);
				}
				
				isProcess = true;
				break;
			}
			break;
	    }
		return isProcess;
	}
	
	protected void DeleteSpawnEffect()
	{
		if(_spawnEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_spawnEffect.GetHashCode());
			_spawnEffect = null;
		}
	}
	
	protected void StartDisappear()
	{
		SingletonBase<ShadowManager>.Instance.RemoveShadow(_owner.gameObject);
		
		// The fade time is whatever remains of the current clip. For example, a 2 s clip at 0.5 s
		// gives ActorDestroy 1.5 s to work on the renderers.
		float time = _owner._AnimationController._CurClip.length - _owner._AnimationController._CurClip.time;
		_actorDestroy = _owner.gameObject.AddComponent<ActorDestroy>();
		_actorDestroy.SetDestroy(false);
		
		List<Renderer> rendererList = new List<Renderer>();
		foreach(Renderer renderer in _owner._DefaultRenderers)
		{
			rendererList.Insert(rendererList.Count, renderer);
		}
		_actorDestroy.ActorInit(_owner, time, rendererList);
		
		int effectPathKey = _owner.GetEffectPathKey("return");
		_returnEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectPathKey, "AssetBundleCacheNoDelete", _owner.transform);
		_returnEffect.SetOwner(_owner);
		SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(_returnEffect._Uid);
	}
	
	/// <summary>
	/// AI heroes never shake the camera. With bUseShakeOnce, the mode drops to None after playing,
	/// so another shake needs a new SetShakeValue event.
	/// </summary>
	public void ShakeCamera(bool bUseShakeOnce = false) {
		if(_owner != null && _owner.IsAIHero())
			return;
		
		if(Constants.ShakeCameraMode.None == _shakeCameraMode)
			return;
		SingletonBase<CameraManager>.Instance._mainCamera.PlayShakeCamera(_shakeCameraMode);
		if(bUseShakeOnce)
			_shakeCameraMode = Constants.ShakeCameraMode.None;
	}
}

public class PetEndState : PetStateBase {
	
	public PetEndState(PetBase owner) : base(owner) {}
	
	public override void Enter()
	{
		// Removes the pet entirely: first its shadow and mesh, then its ObjectManager entry by
		// unique code, and finally the GameObject itself.
		SingletonBase<ShadowManager>.Instance.RemoveShadow(_owner.gameObject);
		
		_owner._PartsController.DestroyMeshObject();
		SingletonGameObjectBase<ObjectManager>.Instance.RemoveObject(_owner._UniqueCode);
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
	}	
}
