/*
 * Trigger volume that fires once when a matching body enters its collider, then removes itself.
 * With _targetObject set, only the object whose unique code matches the target's root can fire it.
 * Otherwise the rules depend on party play, on _isOnlyUserPlayer (set by OnUserPlayerCheck) and on
 * whether the object is named BossDirectionTrigger. Firing disables the collider and sets
 * _IsTriggerOn, which the sub mission timer polls. It also swaps the point effect for a disappear
 * effect and destroys the object after one second.
 */
using UnityEngine;
using Constants;
using FieldOfView;

/// <summary>
/// Collider를 가지고 있는 Trigger
/// </summary>
[ExecuteInEditMode]
public class ObjectTrigger : MonoBehaviour
{
    public bool _IsShowEffect = false;
    /// <summary>
    /// When true, only the hero fires the trigger; in party play this holds only while the hero
    /// exists and is alive.
    /// </summary>
    protected bool _isOnlyUserPlayer = false;

    private SimpleEffect _ShowEffect = null;

    ////////////////////////////////////////////////////////////////////////////
    // Using property
    ////////////////////////////////////////////////////////////////////////////
    public bool _IsTriggerOn { get; protected set; }

    ////////////////////////////////////////////////////////////////////////////
    // Using field variable
    ////////////////////////////////////////////////////////////////////////////
    [HideInInspector]
    public SpawnObject _targetObject = null;

    protected Vector3 startDir;
    protected Player _userPlayer;
    ////////////////////////////////////////////////////////////////////////////
    // Control
    ////////////////////////////////////////////////////////////////////////////
    protected virtual void OnTriggerEnter(Collider col)
    {
        if (_targetObject != null)
        {
            // A target whose spawned root is gone can never match, so nothing happens.
            if (_targetObject._ObjectRoot == null)
                return;

            // A collider without an attached Rigidbody is looked up on its own GameObject.
            ObjectBase objectBase = GameUtil.GetBodyObject(col).GetComponent<ObjectBase>();
            if (objectBase == null)
                return;

            // The target branch returns here whether or not the codes match, so the player rules
            // below never apply to it.
            if (objectBase._UniqueCode == _targetObject._ObjectRoot._UniqueCode)
            {
                TriggerOn();
            }
            return;
        }
        
        Player playerComp = GameUtil.GetBodyObject(col).GetComponent<Player>();
        
        if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay ) 
        {
            if (playerComp != null)
            {
                // Outside party play, only hero, AI hero and AI puppet players are considered.
                if (playerComp.IsHero() || playerComp.IsAIHero() || playerComp.IsAIPuppet())
                {
                    if (_isOnlyUserPlayer)
                    {
                        if (playerComp.IsHero())
                        {
                            TriggerOn();
                        }
                    }
                    else
                    {
                        TriggerOn();
                    }

					// Boss Direction 인 경우 Hero를 트리거 위치로 이동시킨다.
					if( gameObject.name == "BossDirectionTrigger" && !playerComp.IsHero() )
					{
						NavMeshHit navMeshHit;
						Player hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot ;
						// When a non-hero enters the boss trigger, the hero moves to the nearest
						// NavMesh point within 1 unit of the trigger; if no point is found, the
						// hero stays put.
						if( NavMesh.SamplePosition( transform.position, out navMeshHit, 1f, NavMesh.AllAreas ) )
						{
							// The nav controller is off while the position is set and is turned
							// back on afterward.
							hero._NavAgentController.enabled = false ;
							hero.transform.position = navMeshHit.position ;
							hero._NavAgentController.enabled = true ;
						}
					}
                }
            }
        }
        else
        {
            if (playerComp != null)
            {
                // In party play the boss trigger accepts any player and has no hero-only check.
                if (gameObject.name == "BossDirectionTrigger")
                {
                    if (playerComp.IsPlayer())
                    {
                        TriggerOn();

						// Boss Direction 인 경우 Hero를 트리거 위치로 이동시킨다.
						if( !playerComp.IsHero() )
						{
							NavMeshHit navMeshHit;
							Player hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot ;
							if( hero != null && NavMesh.SamplePosition( transform.position, out navMeshHit, 1f, NavMesh.AllAreas ) )
							{
								hero._NavAgentController.enabled = false ;
								hero.transform.position = navMeshHit.position ;
								hero._NavAgentController.enabled = true ;
							}
						}
                    }
                }
                else
                {
                    var isAble = true;
                    if (_isOnlyUserPlayer)
                    {
                        // A non-hero is refused only while the hero exists and is alive, so after
                        // the hero dies anyone can fire it.
                        if (!playerComp.IsHero()
                            && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null
                            && !SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._IsDie)
                        {
                            isAble = false;
                        }
                    }

                    if (isAble)
                    {
                        TriggerOn();
                    }
                }
            }
            else
            {
                // 플레이어 태크를 가진 모든 객체한테 적용
                if (col.gameObject.CompareTag("Player"))
                {
                    // In party play, colliders without a Player component still fire it if they
                    // are tagged Player.
                    TriggerOn();
                }
            }
        }
    }

	public void Awake()
	{
		// ExecuteInEditMode makes Awake run in the editor too, so the effect is created only in
		// play mode.
		if( Application.isPlaying )
		{
			if( _IsShowEffect )
			{
				ShowPointEffect() ;
			}
		}
	}

    public void OnUserPlayerCheck()
    {
        _isOnlyUserPlayer = true;
    }

    protected virtual void TriggerOn()
    {
        // Disabling the collider stops further OnTriggerEnter calls during the one second before
        // the object is destroyed.
        collider.enabled = false;
        _IsTriggerOn = true;

        DestroyEffect();

        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject, 1f);
    }

    ////////////////////////////////////////////////////////////////////////////
    // Effect
    ////////////////////////////////////////////////////////////////////////////
    private void ShowPointEffect()
    {
        if (_ShowEffect != null)
        {
            // Clearing any existing effect first keeps at most one point effect.
            DestroyEffect();
        }

        _ShowEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550161, "AssetBundleCacheAutoDelete",
            this.transform.position);
    }

    private void DisAppearEffect()
    {
        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            550162, "AssetBundleCacheAutoDelete", this.transform.position);

        if (effect != null)
        {
            var effectLength = effect.GetClipLength();
            // The effect removes itself half a second after its clip ends.
            effect.SelfDestroy(effectLength + 0.5f);
        }
    }

    // Effect가 있으면 이펙트 Destroy
    private void DestroyEffect()
    {
        // Without a point effect, nothing is destroyed and no disappear effect plays.
        if (_ShowEffect == null)
            return;
        
        _ShowEffect.SelfDestroy(0f);
        _ShowEffect = null;

        DisAppearEffect();
    }

    private void Update()
    {
    }
}
