/*
 * Lamia's active skill runs as a chain of HOTween callbacks: first a start effect, then a loop
 * effect with a repeating sound, and finally an end sound, removal of the effect and destruction
 * of the pet. While it runs, Update sends the owner a Buff animation event every proj_tic seconds.
 * OnMessage answers each event by distributing cloned buffs from a point behind the pet.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetLamiaActiveState : PetActiveState
{
    protected SimpleEffect _startEffect;

    protected float _time = 0;

    Vector3 _attackStartPos;

    protected UnityEngine.Transform _object;

    protected bool _loop = false;

	#region constructor
	public PetLamiaActiveState( PetBase owner ) : base( owner ) {}
	#endregion
	
	#region ObjectState
	public override void Enter() 
	{
        base.Enter();
        // Steps the pet back 0.025 along its facing; the attack origin sits 0.1 further back,
        // 0.125 behind where the pet first stood.
        _owner.transform.position -= _owner.transform.forward * 0.025f;
        _attackStartPos = _owner.transform.position - _owner.transform.forward * 0.1f;
        AttachEffects();
		_owner._AnimationController.Play( "skill1", WrapMode.Once );		
	}

    public override void Update() 
	{        
        _time += Time.deltaTime;

        // The timer resets to 0 after each tick, whether or not a buff was sent.
        if (_time >= (float)OBTARIX.DataTable.Instance.GetData(480190001, "proj_tic"))
        {
            if (_startEffect != null)
            {
                _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Buff, 330130004));
            }
            _time = 0;
        }

        // While looping, the sound is started again on every frame.
        if(_loop == true)
            OBTARIX.SoundManager.Instance.Play( 453713, 1.0f, false, OBTARIX.Audio.MagnifyType.None );
	}

    #region Effect Methods
    void AttachEffects()
    {
        _object = _owner.transform;

        // Without a summoner, no effect or tween is made, so the chain that ends the skill never
        // starts.
        if (_owner._Summoner != null)
        {
            _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(565108, "AssetBundleCacheNoDelete", _owner.transform);

			// Each tween targets the Y the transform already has, so it moves nothing and acts as
			// a timer for its OnComplete callback; this first one waits 1 s.
			Holoville.HOTween.HOTween.To(_startEffect.transform, 1.0f,
				new Holoville.HOTween.TweenParms().
				Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(_startEffect.transform.localPosition.y)).
				OnComplete
				(
					()=>
					{
						// _startEffect now holds the loop effect, and that is the effect
						// DeleteEffects later removes.
						_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( 565109, "AssetBundleCacheNoDelete", _owner.transform );

                        _loop = true;

                        OBTARIX.SoundManager.Instance.Play(453713, 1.0f, false, OBTARIX.Audio.MagnifyType.None);

						// After 1.3 s, the owner object is hidden and Leave runs.
						Holoville.HOTween.HOTween.To(_startEffect.transform, 1.3f,
							new Holoville.HOTween.TweenParms().
							Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(_startEffect.transform.localPosition.y)).
							OnComplete
							(
								()=>
                                {
                                    if (_object != null)
                                    {
                                        _object.gameObject.SetActive(false);
                                    }

                                    Leave(); 
                                }
							)
						);

						Holoville.HOTween.HOTween.To(_startEffect.transform, (float)OBTARIX.DataTable.Instance.GetData(480190001, "proj_lifevalue"),
							new Holoville.HOTween.TweenParms().
							Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(_startEffect.transform.localPosition.y)).
							OnComplete
							(
								()=>
								{
                                    _loop = false;                          
								}
							)
						);

						// After proj_lifevalue seconds, the end sound plays, the loop effect is
						// deleted, Leave runs and the pet's GameObject is destroyed.
						Holoville.HOTween.HOTween.To( _startEffect.transform, (float)OBTARIX.DataTable.Instance.GetData(480190001, "proj_lifevalue"),
							new Holoville.HOTween.TweenParms().
							Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(_startEffect.transform.localPosition.y)).
							OnComplete
							(
								()=>
								{      
                                    OBTARIX.SoundManager.Instance.Play(453714, 1.0f, false, OBTARIX.Audio.MagnifyType.None);
                                    DeleteEffects();						
									Leave();
									GameObject.Destroy(_owner.gameObject);
								}
							)
						);
					}
				)
			);
        }
    }

    void DeleteEffects()
    {
        SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
    }
    #endregion

    public override void Leave()
	{
		base.Leave();		
	}	
	
	#endregion

	#region MessageHandle
	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		bool isHandle = false;		
		if( evt._commonEventType == CommonEventType.AnimationEvent)
		{
			AnimationEvent aniEvt = evt as AnimationEvent;
			
			switch(aniEvt._AniEventType)
			{
			case AnimationEventType.Buff:
				{	
                    // The event is still reported as handled, so the base state never sees it when
                    // the summoner is missing or dead.
                    if (_owner._Summoner == null || _owner._Summoner._IsDie == true)
                        return true;

                    List<BuffEvent> tempBuffEvents = GameUtil.CloneBuffList(_BuffEvents);

                    _owner.SetSendBuffEvents(tempBuffEvents);

                    // Buffs spread from the attack origin set in Enter, not from the pet's current
                    // position.
                    List<ObjectBase> spawnObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(tempBuffEvents,
                        _attackStartPos);
					
					isHandle = true;
				}
				break;				
			}
		}
		
		if(isHandle) return true;
		
		return base.OnMessage(senderObj , evt );
	}
	#endregion
} // PetLamiaActiveState
