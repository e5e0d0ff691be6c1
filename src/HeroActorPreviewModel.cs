/*
 * Drives a hero model shown in a preview UI. Init stores the hero's identity, then Spawn builds
 * the root, gives the parts controller the layer name and asks it for the mesh.
 * InitMeshObjectComponent then attaches the class-specific animation controller, plays idle,
 * applies the layer and fires the spawn callback. Select plays a class effect and the start_001
 * clip, and Update watches for that clip to end before returning to idle. The SetEquipItemList
 * overloads replace two maps: equipment part to item code, and item code to forge level. The
 * getters return copies of these maps.
 */
using Constants;
using System.Collections.Generic;
using UnityEngine;

public class HeroActorPreviewModel : ObjectBase
{
    /// <summary>
    /// Fired at most once from InitMeshObjectComponent, and only once creation is complete; it is
    /// cleared after it runs.
    /// </summary>
    private System.Action _spawnCompleteEvent;
    /// <summary>
    /// Starts false and is reset by Select. While it is false and start_001 is not playing, Update
    /// calls Idle each frame, and only Idle sets it back to true.
    /// </summary>
    private bool _isSelectComplete = false;
    private System.Action _selectCompleteEvent;
    protected SimpleEffect _selectEffect;
    /// <summary>
    /// One item code per equipment part.
    /// </summary>
    protected Dictionary<Constants.EquipmentParts, int> _equipItemList = new Dictionary<Constants.EquipmentParts, int>();
    /// <summary>
    /// Item code mapped to forge (enchant) level; items at level 0 may be absent.
    /// </summary>
    protected Dictionary<int, int> _forgeLevelList = new Dictionary<int, int>();
    public float _scale = 1.0f;
    /// <summary>
    /// Kept so InitMeshObjectComponent can apply the layer to the loaded mesh and so
    /// SetActorLayer(string) can skip unchanged names.
    /// </summary>
    private string _layerName = string.Empty;

    public int _HeroSeq
    {
        get;
        protected set;
    }

    public int _HeroVip
    {
        get;
        protected set;
    }

    public bool _IsDynamicShadow
    {
        get;
        protected set;
    }

    public int _EquipSetCode
    {
        get;
        protected set;
    }

    protected override void Awake()
    {
        // Both are built here so they exist before Spawn and Update use them.
        _StateMachine = new StateMachine<Constants.ObjectState, object>();
        _PartsController = new HeroActorPreviewModelPartsController(this, (System.Action)CompletePartsControllerProcess, (System.Action)RemovePartsControllerComponent);
    }

    public void SetAudioController()
    {
        // Created lazily; HeroPreviewGlobalState calls this on the first sound event.
        if (_ObjectAudioController == null)
        {
            _ObjectAudioController = new ObjectAudioController(this);
        }
    }

    /// <summary>
    /// Only stores identity, so equipment and mesh are untouched; the equip set code is reset to 0.
    /// </summary>
    public void Init(int heroSeq, int heroCode, int heroVip = 0, bool isShadow = false)
    {
        _HeroSeq = heroSeq;
        _HeroVip = heroVip;
        _IsDynamicShadow = isShadow;
        _ObjectCode = heroCode;
        _EquipSetCode = 0;
    }

    // ------------------------ 초기화 ------------------------ 
    public void Spawn(string layerName = "UICONCOM", System.Action spawnCompleteEvent = null)
    {

        // A second Spawn does nothing, so the first callback and layer name remain in force.
        if (_IsSpawned)
            return;
        _IsSpawned = true;
        _spawnCompleteEvent = spawnCompleteEvent;
        _layerName = layerName;
        InitObjectRootComponent();
        // The parts controller receives the layer name before it is asked to build the mesh.
        _PartsController.SetLayerName(layerName);
        _PartsController.SetMeshObject();

        InitInterectionController();

        // The global state forwards animation sound events to this model's audio controller.
        _StateMachine.SetGlobalState(new HeroPreviewGlobalState(this));
    }

    public void Idle()
    {
        // Does nothing until an animation controller with a clip prefix exists; until then
        // _isSelectComplete stays false.
        if (_AnimationController != null && !string.IsNullOrEmpty(_AnimationController._ClipNamePrefix))
        {
            // Uses idle_002 while the character-state UI container is open, and idle_001
            // otherwise.
            if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICharacterState.GetDefaultName()))
                _AnimationController.Play(Constants.HeroStateCommonAniName.idle_002.ToString(), WrapMode.Loop);
            else
                _AnimationController.Play(Constants.HeroStateCommonAniName.idle_001.ToString(), WrapMode.Loop);

            _isSelectComplete = true;
        }
    }

    public void Select(System.Action selectCompleteEvent = null)
    {
        if (_AnimationController != null)
        {
            // Clearing the flag makes Update wait for start_001 to end, then call Idle and fire
            // the callback.
            _isSelectComplete = false;
            _selectCompleteEvent = selectCompleteEvent;
            // A class code with no case keeps 0, so no effect is shown, but start_001 still plays.
            int effectCode = 0;
            switch ((Constants.HeroClassCode)_ObjectCode)
            {
                case Constants.HeroClassCode.Knight:
                    effectCode = 565516;
                    break;

                case Constants.HeroClassCode.Archer:
                    effectCode = 565221;
                    break;

                case Constants.HeroClassCode.Wizard:
                    effectCode = 565926;
                    break;

                case Constants.HeroClassCode.Hammerlin:
                    effectCode = 550090;
                    break;

                case Constants.HeroClassCode.Assassin:
                    effectCode = 570160;
                    break;
            }

            if (0<effectCode)
            {
                // The effect is created once, parented to this transform, and reused on later
                // selects.
                if (_selectEffect == null)
                {
                    _selectEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectCode, "AssetBundleCacheAutoDelete", transform);
                }

                _selectEffect._RootObject.SetActive(true);

                // Play returns a duration, and SelfHide uses it to hide the effect after that
                // time.
                var time = _selectEffect.Play();
                _selectEffect.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectEffect.SelfHide(time);
            }

            _AnimationController.Play(Constants.HeroStateCommonAniName.start_001.ToString(), WrapMode.Once);
        }

    }

    public void Deselect()
    {
        if (_selectEffect != null)
        {
            // Only cancels a pending self-hide; the animation and the flags are left as they are.
            _selectEffect.CancelSelfHide();
        }
    }

    /// <summary>
    /// Reuses an animation controller or event player already on the mesh, and adds the
    /// class-specific one only when none is found.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject != null)
        {
            _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
            ActorAniEventPlayerBase aniEventPlayer = _PartsController._MeshObject.GetComponent<ActorAniEventPlayerBase>();

            // Each case initializes the controller with a clip-name prefix and the folder its
            // animations load from; Hammerlin and Assassin paths start with an extra folder.
            switch ((Constants.HeroClassCode)_ObjectCode)
            {
                case Constants.HeroClassCode.Knight:
                    if (_AnimationController == null)
                    {
                        _AnimationController = _PartsController._MeshObject.AddComponent<KnightAnimationController>();
                    }
                    _AnimationController.Initialize(this, "pc_knight_", string.Concat("Characters/", "Player/Knight/Animation/"));
                    if (aniEventPlayer == null)
                    {
                        _PartsController._MeshObject.AddComponent<KnightAniEventPlayer>();
                    }
                    break;

                case Constants.HeroClassCode.Archer:
                    if (_AnimationController == null)
                    {
                        _AnimationController = _PartsController._MeshObject.AddComponent<ArcherAnimationController>();
                    }
                    _AnimationController.Initialize(this, "pc_archer_", string.Concat("Characters/", "Player/Archer/Animation/"));
                    if (aniEventPlayer == null)
                    {
                        _PartsController._MeshObject.AddComponent<ArcherAniEventPlayer>();
                    }
                    break;

                case Constants.HeroClassCode.Wizard:
                    if (_AnimationController == null)
                    {
                        _AnimationController = _PartsController._MeshObject.AddComponent<WizardAnimationController>();
                    }
                    _AnimationController.Initialize(this, "pc_wizard_", string.Concat("Characters/", "Player/Wizard/Animation/"));
                    if (aniEventPlayer == null)
                    {
                        _PartsController._MeshObject.AddComponent<WizardAniEventPlayer>();
                    }
                    break;

                case Constants.HeroClassCode.Hammerlin:
                    if (_AnimationController == null)
                    {
                        _AnimationController = _PartsController._MeshObject.AddComponent<HammerlinAnimationController>();
                    }
                    _AnimationController.Initialize(this, "pc_hammerlin_", string.Concat("SP/", "Characters/", "Player/Hammerlin/Animation/"));
                    if (aniEventPlayer == null)
                    {
                        _PartsController._MeshObject.AddComponent<KnightAniEventPlayer>();
                    }
                    break;
                case Constants.HeroClassCode.Assassin:
                    if(_AnimationController == null)
                    {
                        _AnimationController = _PartsController._MeshObject.AddComponent<AssassinAnimationController>();
                    }
                    _AnimationController.Initialize(this, "pc_assassin_", string.Concat("SP1/", "Characters/", "Player/Assassin/animation/"));
                    if (aniEventPlayer == null)
                    {
                        _PartsController._MeshObject.AddComponent<KnightAniEventPlayer>();
                    }
                    break;
            }

            // Clips load before idle_002 plays; the stored layer then goes to all children,
            // including the new mesh.
            _AnimationController.LoadAnimations();
            _AnimationController.Play(EnumHelper.FastToString<ActorCommonAniName>(ActorCommonAniName.idle_002));
            SetActorLayer(LayerMask.NameToLayer(_layerName));

            // Both a pending callback and completed creation are required; clearing the callback
            // stops it from firing on a later mesh load.
            if (_spawnCompleteEvent != null && _IsCompleteCreate)
            {
                _spawnCompleteEvent();
                _spawnCompleteEvent = null;
            }
        }
    }

    public void SetActorLayer(string layerName)
    {
        // An unchanged name does nothing. Otherwise the current children are relayered, and the
        // parts controller keeps the name for parts it builds later.
        if (_layerName != layerName)
        {
            _layerName = layerName;
            SetActorLayer(LayerMask.NameToLayer(_layerName));

            if (_PartsController != null)
            {
                _PartsController.SetLayerName(_layerName);
            }
        }
    }

    public void SetEquipItemList(Dictionary<EquipmentParts, EquipmentItem> equipItemList)
    {
        // Like every overload, this starts by clearing both maps and the set code, so it replaces
        // the data rather than merging.
        _EquipSetCode = 0;
        _equipItemList.Clear();
        _forgeLevelList.Clear();

        foreach (var itemInfo in equipItemList)
        {
            // The part comes from the item's own _EquipedParts, not from the dictionary key. If
            // two items name the same part, the one enumerated later overwrites the earlier one.
            if (!_equipItemList.ContainsKey(itemInfo.Value._EquipedParts))
            {
                _equipItemList.Add(itemInfo.Value._EquipedParts, itemInfo.Value._ItemCode);
            }
            else
            {
                _equipItemList[itemInfo.Value._EquipedParts] = itemInfo.Value._ItemCode;
            }

            // Items with enchant level 0 get no forge entry.
            if (itemInfo.Value._EnchantLevel > 0)
            {
                if (!_forgeLevelList.ContainsKey(itemInfo.Value._ItemCode))
                {
                    _forgeLevelList.Add(itemInfo.Value._ItemCode, itemInfo.Value._EnchantLevel);
                }
                else
                {
                    _forgeLevelList[itemInfo.Value._ItemCode] = itemInfo.Value._EnchantLevel;
                }
            }
        }
    }

    /// <summary>
    /// Keys are item codes, and each part is looked up in the item table. The first item enumerated
    /// for a part wins. The whole forge map is then copied, so an item skipped here keeps its forge
    /// entry.
    /// </summary>
    public void SetEquipItemList(Dictionary<int, int> forgeLevelList)
    {
        _EquipSetCode = 0;
        _equipItemList.Clear();
        _forgeLevelList.Clear();

        if (forgeLevelList != null && forgeLevelList.Count > 0)
        {
            var equipMentItems = forgeLevelList.Keys.GetEnumerator();
            while (equipMentItems.MoveNext())
            {
                ItemTableInfo itemTableInfo = new ItemTableInfo(equipMentItems.Current);
                Constants.EquipmentParts equipParts = itemTableInfo.EquipParts;

                if (_equipItemList.ContainsKey(equipParts))
                {
                    continue;
                }
                _equipItemList.Add(equipParts, equipMentItems.Current);
            }

            GenericHelper.DicAddAll(_forgeLevelList, forgeLevelList);
        }
    }

    public void SetEquipItemList(System.Collections.Generic.List<int> equipItemList, Dictionary<int, int> forgeLevelList)
    {
        _EquipSetCode = 0;
        _equipItemList.Clear();
        _forgeLevelList.Clear();

        ItemTableInfo itemTableInfo;
        for (int i = 0; i < equipItemList.Count; i++)
        {
            // Zero marks an empty slot.
            if (equipItemList[i] == 0)
                continue;

            itemTableInfo = new ItemTableInfo(equipItemList[i]);
            Constants.EquipmentParts equipParts = itemTableInfo.EquipParts;

            // The first item found for a part is kept; for list [A, B] with both on the same part,
            // only A is stored.
            if (_equipItemList.ContainsKey(equipParts))
            {
                continue;
            }
            _equipItemList.Add(equipParts, equipItemList[i]);
        }

        if (forgeLevelList != null && forgeLevelList.Count > 0)
        {
            GenericHelper.DicAddAll(_forgeLevelList, forgeLevelList);
        }
    }

    /// <summary>
    /// Reads up to ten item codes from the data-table row for equipSetCode and skips non-positive
    /// values. Each kept item gets forge level 0.
    /// </summary>
    public void SetEquipItemList(int equipSetCode)
    {
        Dictionary<int, int> forgeLevelList = new Dictionary<int, int>();
        string[] equipItemKeys = {
            "item1_code", "item2_code", "item3_code", "item4_code", "item5_code",
          "item6_code", "item7_code", "item8_code", "item9_code", "item10_code"};
        List<int> equipItemList = new List<int>();
        for (int i = 0; i < equipItemKeys.Length; i++)
        {
            int item_seq = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipSetCode, equipItemKeys[i]);
            if (item_seq <= 0)
            {
                continue;
            }
            equipItemList.Add(item_seq);
            forgeLevelList.Add(item_seq, 0);
        }

        SetEquipItemList(equipItemList, forgeLevelList);
        // This must come after the call, because that overload resets _EquipSetCode to 0.
        _EquipSetCode = equipSetCode;
    }

    public Dictionary<EquipmentParts, int> GetEquipItemList()
    {
        // Copies are returned, so callers cannot change the internal maps.
        Dictionary<EquipmentParts, int> equipItemList = new Dictionary<Constants.EquipmentParts, int>();
        GenericHelper.DicAddAll(equipItemList, _equipItemList);

        return equipItemList;
    }

    public Dictionary<int, int> GetForgeLevelList()
    {
        Dictionary<int, int> forgeLevelList = new Dictionary<int, int>();
        GenericHelper.DicAddAll(forgeLevelList, _forgeLevelList);

        return forgeLevelList;
    }

    public void SetActorLayer(int layer)
    {
        // Applies the layer to this transform and its children.
        GameUtil.SetTransformChildrenLayer(transform, layer);
    }

    public override void Destroy()
    {
        if (_selectEffect != null)
        {
            // The effect is removed from the manager by its hash code and the reference cleared,
            // so a later Select would create a new one.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_selectEffect.GetHashCode());
            _selectEffect = null;
        }

        _PartsController.DestroyMeshObject();
    }

    protected override void RemovePartsControllerComponent()
    {
        if (_PartsController._MeshObject != null)
        {
            // Puts the mesh back on the Default layer and resets the animation controller.
            _PartsController.SetLayer(LayerMask.NameToLayer("Default"));

            if (_AnimationController != null)
            {
                _AnimationController.Reset();
            }
        }
    }
    protected void Update()
    {
        // The parts controller is updated every frame.
        _PartsController.HandleUpdate();

        // Detects the end of Select: start_001 is no longer playing while the flag is still false.
        if (_AnimationController != null && !_isSelectComplete && !_AnimationController.IsPlaying(Constants.HeroStateCommonAniName.start_001.ToString()))
        {
            Idle();

            if (_selectCompleteEvent != null)
            {
                _selectCompleteEvent();
                _selectCompleteEvent = null;
            }
        }
    }

    protected void LateUpdate()
    {
    }

    /// <summary>
    /// True only when this preview's sequence matches the hero sequence held by CharacterManager.
    /// </summary>
    public override bool IsHero()
    {
        return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == _HeroSeq;
    }
}
