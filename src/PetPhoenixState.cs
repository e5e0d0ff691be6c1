/*
 * Runs the phoenix pet's flight and the preview pet model. On Enter the active state loops
 * "skill1" and creates a body effect, a field effect and a filter effect attached to the camera.
 * Each Update moves the model forward. Once the model has travelled _startLength, the field effect
 * is shown and moves on its own. Attacks then fire both on a timer and after every _attackLength
 * of field travel. Each attack sends a cloned copy of _BuffEvents from the tail bone, and when the
 * field effect has gone _MoveLength the pet switches to PetEnd, which removes the object. The
 * preview classes load pet assets, place the mesh from a PetPreviewModelInfo component or a
 * data-table scale, and keep its animation playing.
 */
using UnityEngine;

public class PetPhoenixActiveState : PetActiveState
{
    /// <summary>
    /// Units hit by the latest attack distribution; a non-empty result shakes the camera.
    /// </summary>
    protected System.Collections.Generic.List<ObjectBase> _attackObjs;
    protected SimpleEffect _bodyEffect;		// 몸체를 따라다니는 이펙트
    protected SimpleEffect _fieldEffect;	// 지면을 따라다니는 이펙트
    protected float _curMoveLength;			// 이동한 거리를 계산
    protected float _curLength;				// 세부적으로 이동한 거리를 계산 (판정주기를 위해 사용)
    /// <summary>
    /// Owner position before this frame's step, so the real distance moved can be added to
    /// _curMoveLength.
    /// </summary>
    protected Vector3 _prevPos;
    protected Vector3 _prevTracePos;		// 쫓아다니는 이펙트의 이전 위치
    /// <summary>
    /// Owner cast to PetPhoenix; supplies _MoveVelocity and _MoveLength for both the model and the
    /// field effect.
    /// </summary>
    protected PetPhoenix _phoenix;
    protected Vector3? _startPos;           // 트레일 처리를 하기위해서 필드에 시작 위치를 저장

    /// <summary>
    /// One-shot flag: on the first UpdateModelMove the field effect is snapped to the owner's
    /// position and rotation and hidden.
    /// </summary>
    protected bool _isSet;
    /// <summary>
    /// Set once the model has moved _startLength; it gates UpdateTrace and Attack in Update.
    /// </summary>
    protected bool _isTraceStart;

    // 맵의 벽면에 충돌하면 삭제되기때문에, 정확한 삭제시점이 없다. 강제적으로 삭제해주기 위한 처리
    protected float _curTraceLength;

    // 효과 필터
    protected SimpleEffect _filter;

    // 판정주기 검색 체크용
    protected float _attackLength = 0.024999999f;
    /// <summary>
    /// Distance the model must cover before the field effect appears and attacks begin.
    /// </summary>
    protected float _startLength = 0.02f;

    // 한번에 처리시 데미지 누적 해결하기 위해 딜레이를 줌
    protected float _attackDelay = 0.5f;
    /// <summary>
    /// Countdown reset to _attackDelay in Enter and every time the timed attack fires.
    /// </summary>
    protected float _attackDelayCheck;

    /// <summary>
    /// Tail bone looked up by name once; its x and z are the origin of every attack.
    /// </summary>
    protected Transform _tailTransform;

    /// <summary>
    /// Revive and spawn-effect flags are cleared, so Enter skips those branches unless something
    /// sets them later.
    /// </summary>
    public PetPhoenixActiveState(PetBase owner)
        : base(owner)
    {
        _phoenix = owner as PetPhoenix;

        _isRevive = false;
        _isSpawnEffect = false;
    }

    /// <summary>
    /// Only the last List&lt;BuffEvent&gt; among the args is kept. Only the first matching entry is
    /// removed, because of the break. The list is edited in place and stored as it is, not copied.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i] is System.Collections.Generic.List<BuffEvent>)
            {
                System.Collections.Generic.List<BuffEvent> buffEvents = (System.Collections.Generic.List<BuffEvent>)args[i];

                // 기본 소환시 Buff(330130005)는 들어온다. 여기서 제거
                for (int j = 0; j < buffEvents.Count; ++j)
                {
                    if (buffEvents[j]._BuffCode == 330130005)
                    {
                        buffEvents.RemoveAt(j);
                        break;
                    }
                }

                _BuffEvents = buffEvents;
            }
        }
    }

    public override void Enter()
    {
        // Cached, so repeated Enter calls do not search the hierarchy again.
        if (_tailTransform == null)
        {
            _tailTransform = GameUtil.FindTransformByName(_owner.transform, "Bip001 Tail");
        }

        if (_isSpawnEffect)
        {
            int spawnEffectKey = _owner.GetEffectPathKey("spawn");
            _spawnEffect = EffectManager.Instance.CreateEffect(spawnEffectKey, Constants.AssetCacheType.AssetBundleCacheNoDelete, _owner.transform);
            _spawnEffect.SetOwner(_owner);
            _spawnEffect.SetParent(EffectManager.Instance.gameObject.transform);
        }

        if (_isRevive)
        {
            if (_owner._Shadow != null)
                _owner._Shadow.SetActive(false);

            // The shadow stays hidden until the AppearObject completion callback turns it back on.
            AppearObject appear = _owner.gameObject.AddComponent<AppearObject>();
            appear.Init(0.25f, 0.75f, 0.50f, 0.01f);
            appear.SetCompleteAction(delegate
            {
                // Guards against the owner having been destroyed before the appear effect
                // finishes.
                if (this != null && _owner != null)
                {
                    if (_owner._Shadow != null)
                        _owner._Shadow.SetActive(true);
                }
            });
        }
        // Starts the timer full, so the first timed attack comes 0.5 s after the trace starts, not
        // at once.
        _attackDelayCheck = _attackDelay;

        _owner._AnimationController.Play("skill1", WrapMode.Loop, true);

        // Created at the owner, then re-parented under the EffectManager object, so their
        // positions are set by UpdateModelMove and UpdateTrace rather than inherited from the
        // owner.
        _bodyEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk01"), Constants.AssetCacheType.AssetBundleCacheNoDelete, _owner.transform);
        _bodyEffect.SetParent(EffectManager.Instance.gameObject.transform);

        _fieldEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("field"), Constants.AssetCacheType.AssetBundleCacheNoDelete, _owner.transform);
        _fieldEffect.SetParent(EffectManager.Instance.gameObject.transform);

        AttatchEffectFilter();
    }

    /// <summary>
    /// The filter is parented to the main camera transform, pushed 0.012 forward and scaled up 1.5
    /// times. Unlike the other effects, it uses the auto-delete cache type.
    /// </summary>
    private void AttatchEffectFilter()
    {
        _filter = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("filter"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, CameraManager.Instance._mainCamera.camera.transform);
        _filter.transform.localPosition = new Vector3(0.0f, 0.0f, 0.012f);
        _filter.transform.localScale *= 1.5f;
    }

    /// <summary>
    /// The model moves first, so _isTraceStart can become true and trigger the trace and attacks in
    /// the same frame.
    /// </summary>
    public override void Update()
    {
        UpdateModelMove();

        if (_isTraceStart)
        {
            UpdateTrace();
            Attack();
        }
    }

    /// <summary>
    /// Time-based attack that runs alongside the distance-based one in UpdateTrace. For example,
    /// with deltaTime 0.2 the timer goes 0.5, 0.3, 0.1, -0.1 and fires on the third frame, then
    /// resets to 0.5 and drops the overshoot.
    /// </summary>
    protected void Attack()
    {
        _attackDelayCheck -= Time.deltaTime;

        if (_attackDelayCheck <= 0.0f)
        {
            _attackDelayCheck = _attackDelay;
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, (int)EffectPlayType.Default));
        }
    }

    protected void UpdateModelMove()
    {
        if (_startPos == null)
            _startPos = _owner.transform.position;

        if (_isSet == false)
        {
            _isSet = true;
            if (_fieldEffect != null)
            {
                _fieldEffect.transform.position = _owner.transform.position;
                _fieldEffect.transform.rotation = _owner.transform.rotation;
                _fieldEffect.gameObject.SetActive(false);
            }
        }

        _prevPos = _owner.transform.position;
        // Speed is (_MoveVelocity + 5) * 0.01 units per second along the owner's forward; for
        // example, _MoveVelocity 10 gives 0.15 units/s.
        _owner.transform.position += _owner.transform.forward * (_phoenix._MoveVelocity + 5.0f) * 0.01f * Time.deltaTime;

        if (_bodyEffect != null)
        {
            _bodyEffect.transform.position = _owner.transform.position;
        }

        // Distance is measured from the actual change in position, so it stays correct even if
        // something else also moved the owner this frame.
        _curMoveLength += Vector3.Distance(_owner.transform.position, _prevPos);

        if (_curMoveLength >= _startLength && _isTraceStart == false)
        {
            _isTraceStart = true;
            if (_fieldEffect != null)
            {
                _fieldEffect.gameObject.SetActive(true);
                // When it is first shown, the field effect is lowered 0.005 along its own down
                // axis.
                _fieldEffect.transform.position += -_fieldEffect.transform.up * 0.005f;
            }
        }

        // This only hides the mesh, and the model keeps moving; the state ends on the field
        // effect's distance in UpdateTrace.
        if (_curMoveLength >= _phoenix._MoveLength)
        {
            _owner._PartsController._MeshObject.SetActive(false);
        }
    }

    /// <summary>
    /// The field effect moves at _MoveVelocity * 0.015 units/s along the forward it took from the
    /// owner on the first update. This needs _fieldEffect to be non-null, which Enter ensures.
    /// </summary>
    protected void UpdateTrace()
    {
        _prevTracePos = _fieldEffect.transform.position;
        _fieldEffect.transform.position += _fieldEffect.transform.forward * _phoenix._MoveVelocity * 0.015f * Time.deltaTime;

        float delta = Vector3.Distance(_fieldEffect.transform.position, _prevTracePos);
        _curTraceLength += delta;
        // _curLength is the distance since the last distance-based attack. At 0.15 units/s, a hit
        // comes roughly every 0.025 / 0.15 ≈ 0.167 s, rounded up to whole frames.
        _curLength += delta;

        // The else means the frame that ends the state sends no distance-based attack.
        if (_curTraceLength >= _phoenix._MoveLength)
        {
            _owner.ChangeState(Constants.ObjectState.PetEnd, true);
        }
        else
        {
            if (_curLength >= _attackLength)
            {
                _curLength = 0.0f;
                _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, (int)EffectPlayType.Default));
            }
        }
    }

    /// <summary>
    /// Deletes the three effects by _Uid and clears the fields, so a later Leave or Enter starts
    /// clean.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        if (_fieldEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_fieldEffect._Uid);
            _fieldEffect = null;
        }

        if (_bodyEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_bodyEffect._Uid);
            _bodyEffect = null;
        }

        if (_filter != null)
        {
            EffectManager.Instance.DeleteEffect(_filter._Uid);
            _filter = null;
        }
    }

    /// <summary>
    /// Only Attack animation events are handled here; every other event goes to the base state.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMessage = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // 펫의 부활시 효과이기때문에, 아군에 영향을 준다.
                                if (_owner._Summoner == null || _owner._Summoner._IsDie)
                                    return true;

                                // The buffs are cloned per attack, so the changes below never
                                // touch the stored _BuffEvents.
                                System.Collections.Generic.List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
                                _owner.SetSendBuffEvents(buffs);

                                for (int i = 0, count = buffs.Count; i < count; ++i)
                                {
                                    if (Buff.IsDamageBuff(buffs[i]._BuffCode))
                                    {
                                        // In the clone, damage buffs get zero total and tick time.
                                        buffs[i]._BuffTotalTime = 0.0f;
                                        buffs[i]._BuffTickTime = 0.0f;
                                    }

                                    // CollisionCheck Size를 줄여서, 연속공격 이펙트에서 넓게 판정되는 범위를 제한
                                    buffs[i]._BuffReach = 0.02f;
                                }

                                // The origin uses the tail's x and z at the owner's height, and
                                // the direction is the field effect's forward. Enter must have run
                                // so that _tailTransform and _fieldEffect exist.
                                _attackObjs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, new Vector3(_tailTransform.position.x, _owner.transform.position.y, _tailTransform.position.z), _fieldEffect.transform.forward);

                                if (_attackObjs.Count > 0)
                                    ShakeCamera(true);

                                // Marks the event as handled, so it returns true without calling
                                // base.
                                isMessage = true;
                            }

                            break;
                    }
                }

                break;
        }

        if (isMessage)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}

/// <summary>
/// End state that removes the phoenix as soon as it is entered.
/// </summary>
public class PetPhoenixEndState : PetEndState
{
    public PetPhoenixEndState(PetBase owner)
        : base(owner)
    {
    }

    /// <summary>
    /// base.Enter is not called, so the object is destroyed through ObjectManager right away.
    /// </summary>
    public override void Enter()
    {
        //end 애니메이션 실행하지않음.
        SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_owner._UniqueCode);
    }
}


/// <summary>
/// Pet model used for display only. Init must be called before Spawn or SetLayerName, because it
/// creates _PartsController.
/// </summary>
public class PetPreviewModel : ObjectBase
{
    public int _PetSeq;

    private SimpleEffect _idleEffect;
    /// <summary>
    /// Starts true; Update clears it the first time the mesh exists, so the toon tint is applied
    /// only once.
    /// </summary>
    protected bool _isSet = true;

    /// <summary>
    /// Removes the mesh through the parts controller when one exists, then deletes the idle effect.
    /// </summary>
    public override void Destroy()
    {
        if (_PartsController != null && _PartsController._MeshObject != null)
        {
            _PartsController.DestroyMeshObject();
        }

        if (_idleEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_idleEffect.GetHashCode());
            _idleEffect = null;
        }
    }

    /// <summary>
    /// Sets the object code, creates a new state machine, and creates a preview parts controller
    /// with the completion and removal callbacks. It also renames the GameObject to the class name.
    /// </summary>
    public void Init(int petSeq, int petCode)
    {
        _ObjectCode = petCode;
        _StateMachine = new StateMachine<Constants.ObjectState, object>();
        _PartsController = new PetPreviewPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
        gameObject.name = GetType().ToString();
    }

    /// <summary>
    /// _IsSpawned makes repeat calls no-ops. The mesh and idle effect are created only in the
    /// LoadPetAssets callback, after the assets are ready.
    /// </summary>
    public override void Spawn()
    {
        if (_IsSpawned)
            return;

        _IsSpawned = true;

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPetAssets(delegate
        {
            _PartsController.SetMeshObject();

            int idleEffectKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "idle_effect");

            // The idle effect is created only when the data table gives a positive key for this
            // pet code.
            if (idleEffectKey > 0)
                _idleEffect = EffectManager.Instance.CreateEffect(idleEffectKey, Constants.AssetCacheType.AssetBundleCacheNoDelete, transform);
        });
    }

    public void SetLayerName(string layerName)
    {
        _PartsController.SetLayerName(layerName);
        // Sets both the stored layer name and the numeric layer that Unity resolves from it.
        _PartsController.SetLayer(LayerMask.NameToLayer(layerName));
    }

    /// <summary>
    /// Does nothing until a mesh exists. It reuses or adds an AnimationControllerBase, then sets
    /// looping and renderer-based culling.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
            return;

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        if (_AnimationController != null)
        {
            _AnimationController._AniComponent.wrapMode = WrapMode.Loop;
            _AnimationController._AniComponent.cullingType = AnimationCullingType.BasedOnRenderers;
        }

        if (SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap != null)
        {
            // Passing true includes inactive children. Reading .material gives each renderer its
            // own material instance, so shared assets are not changed.
            Renderer[] renderers = _PartsController._MeshObject.GetComponentsInChildren<Renderer>(true);

            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    if (renderers[i].material.HasProperty("_ToonShade"))
                    {
                        renderers[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the animation controller before the parts controller removes its parts.
    /// </summary>
    protected override void RemovePartsControllerComponent()
    {
        if (_AnimationController != null)
        {
            _AnimationController.Reset();
        }
    }

    /// <summary>
    /// Runs once after the mesh appears: renderers whose shader name contains "Toon" get _Color
    /// (0,0,0,0.5). Only active renderers are found here, since no true is passed.
    /// </summary>
    void Update()
    {
        if (_isSet && _PartsController != null && _PartsController._MeshObject != null)
        {
            _isSet = false;
            Renderer[] renderers = _PartsController._MeshObject.GetComponentsInChildren<Renderer>();

            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    if (renderers[i].material.shader.name.Contains("Toon"))
                        renderers[i].material.SetColor("_Color", new Color(0.0f, 0.0f, 0.0f, 0.5f));
                }
            }
        }

        if (_AnimationController == null)
            return;

        // Replays the animation whenever it has stopped, so the preview keeps moving.
        if (_AnimationController._IsPlaying)
            return;

        if (_AnimationController.animation == null)
            return;

        _AnimationController.animation.Play();
    }
}

/// <summary>
/// Per-prefab placement data read by PetPreviewPartsController when the pet info UI container
/// exists.
/// </summary>
public class PetPreviewModelInfo : MonoBehaviour
{
	public Vector3 _localPosiiotn;
	public Vector3 _localScale;
	public Vector3 _Rotation;
}

/// <summary>
/// Parts controller that builds the preview pet mesh and reports completion through the base
/// callbacks.
/// </summary>
public class PetPreviewPartsController : ObjectPartsControllerBase
{
    protected PetPreviewModel _pet;

    public PetPreviewPartsController(PetPreviewModel pet, System.Action CreatePartsAfterEvent, System.Action DestroyPartsPrecedEvent)
        : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
        _pet = pet;
    }

    /// <summary>
    /// When the pet info UI container exists and the prefab has a PetPreviewModelInfo, its
    /// position, scale and rotation are used. In every other case the mesh gets a uniform
    /// "scale_village" scale from the data table.
    /// </summary>
    protected override void CreateMeshObject()
    {
        _MeshObject = EquipItemCode(_pet.transform, _pet._ObjectCode, Constants.AssetCacheType.AssetBundleCacheNoDelete);

        if (_MeshObject != null)
        {
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPetInfo.GetDefaultName()))
            {
                PetPreviewModelInfo info = _MeshObject.GetComponent<PetPreviewModelInfo>();
                if (info)
                {
                    _MeshObject.transform.localPosition = info._localPosiiotn;
                    _MeshObject.transform.localScale = info._localScale;
                    float rx = info._Rotation.x;
                    float ry = info._Rotation.y;
                    float rz = info._Rotation.z;
                    // Transform.Rotate adds these Euler angles to the current rotation instead of
                    // replacing it.
                    _MeshObject.transform.Rotate(rx, ry, rz);
                }
                else
                {
                    _MeshObject.transform.localScale = Vector3.one * (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_pet._ObjectCode, "scale_village");
                }
            }
            else
            {
                _MeshObject.transform.localScale = Vector3.one * (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_pet._ObjectCode, "scale_village");
            }
        }

        // The hero's SubObject slot is assigned even when _MeshObject is null, and creation is
        // then reported as complete.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[(int)Constants.HeroPartsModelType.SubObject] = _MeshObject;
        CompleteCreateMesh(true);
    }
}
