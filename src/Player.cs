/*
 * Runs a hero-class actor: the local hero, AI-controlled heroes and network or PVP puppets share
 * this logic. Setup pulls per-class stats from the data table by object code and level, then
 * builds equipment, passives, skills and default attacks in a fixed order. Each frame, Update
 * advances passives, combo and stiffness timers, MP regeneration, the fever countdown, the
 * auto-skill probability, the death check and any delayed potion use. Incoming and outgoing damage
 * go through the base Actor pipeline, with invoke passives fired before and after it. Fever mode
 * swaps renderer materials through Switch, using the materials cached by InitMeshObjectComponent,
 * so the mesh must be initialised before StartFever or EndFever change colours.
 */
using System.Collections;
using System.Collections.Generic;
using OBTARIX;
using HS.Backend.LogTable;
using UnityEngine;
using LitJson;
using AnimationOrTween;
using Constants;

public class Player : Actor
{
    /// <summary>
    /// Class passives named by their numeric table codes; casting a member to int gives the code
    /// itself.
    /// </summary>
    public enum ClassPassive
    {
        Knight_Shield = 321401001,
        Archer_FreezeArrow = 322401001,
        Wizard_ManaShield = 323401001,
        Hammerlin_CentrifugalForce = 324401001,
    }
    /// <summary>
    /// Opaque white, used as the _Color of every fever material that Switch builds, so only the
    /// texture shows.
    /// </summary>
    private static readonly UnityEngine.Color _mainColor = new UnityEngine.Color(1f, 1f, 1f, 1f);
    #region class initialize data
    /// <summary>
    /// Base row key for normal-level stats; the row for a level is this plus the level, so level 10
    /// reads row 310110010.
    /// </summary>
    private const int NormalLevelTableCode = 310110000;
    /// <summary>
    /// Base row key for paragon stats, offset by _ParagonLevel the same way, so paragon 3 reads row
    /// 310210003.
    /// </summary>
    private const int ParagonLevelTableCode = 310210000;
    /// <summary>
    /// Serves two roles: SetClassPassive uses it as the fury-explosion passive code, and FuryStart
    /// uses it as a buff group code.
    /// </summary>
    private const int FeverExplotionTableCode = 320999202;
    #endregion

    public static float _TestValue = 1;

    [Header("Server Charactrer Sequence")]
    public int _charSeq;

    [Header("Based Attack")]
    public int _AttackStartCode;
    /// <summary>
    /// SetClassPassive adds one MP-gain invoke passive for each code in this array, so its length
    /// decides how many such passives exist.
    /// </summary>
    public int[] _AttackDamageCodes;

    /// <summary>
    /// Index count-1 holds the buff events for combo step count; GetAttackDamage hands out clones.
    /// IsDefaultAttack reads element 0 of each inner list, so an inner list must not be empty.
    /// </summary>
    public List<List<BuffEvent>> _DefaultAttacks { get; protected set; }
    // 클래스별 지정 이펙트
    public List<BuffEvent> _RunAttackBuffs { get; protected set; }
    /// <summary>
    /// Created empty in Awake; the shown code only creates these lists and does not fill them.
    /// </summary>
    public List<BuffEvent> _KnockBackAttackBuffs { get; protected set; }

    /// <summary>
    /// Counts down in Update while positive; above zero the next combo is open, and
    /// ResetNextComboTime closes it with -1.
    /// </summary>
    public float _NextComboTime { get; protected set; }
    public float _beforeComboAllowTime = 0.1f;
    public float _afterComboAllowTime = 0.3f;
    /// <summary>
    /// AddAttackCount wraps _CurAttackCount back to _MinAttackCount once it passes this maximum.
    /// </summary>
    public int _MaxAttackCount = 1;
    public int _MinAttackCount = 1;
    public int _CurAttackCount = 1;
    public int _AttackEvtCount = 1;

    /// <summary>
    /// Charges that IsAbsoluteAttack consumes one at a time; Awake and Arrange set it to zero.
    /// </summary>
    public int _AbsoluteAttackCount { get; protected set; }

    [Header("Common Skill Attack")]
    public float _CommonSkillDelayTime;
    /// <summary>
    /// Seconds between MP regeneration ticks in Update.
    /// </summary>
    protected static readonly float _mpRecoveryTick = 1.0f;


    // 끼리끼리 챙기는 리스트
    public Player _UserRoot { get; protected set; }

    public Vector3 _Offset
    {
        get;
        set;
    }

    /// <summary>
    /// Renderer instance ID mapped to that renderer's material as captured at mesh init; Switch
    /// builds fever materials from it and restores from it.
    /// </summary>
    protected Dictionary<int, Material> _oriMats = new Dictionary<int, Material>();

    // 파티 UI
    public UICtnPartyStateBar _uiCtnPartyStateBar;

    /// <summary>
    /// Set by Update once an auto-skill roll succeeds, and stays set until ResetAutoUseSkillRate
    /// clears it.
    /// </summary>
    public bool _isAbleSkillAction { get; protected set; }

    /// <summary>
    /// Counts down in Update; SetAllowComboTime sets it.
    /// </summary>
    public float _AllowComboTime { get; protected set; }

    public int _ParagonLevel { get; protected set; }

    public bool isAttackInputUpdate;
    public bool _IsWaitNpc;

    public int _RollSkillCode { get; protected set; }

    public bool _Isfever { get; protected set; }

    /// <summary>
    /// PVP puppets forward buffs to the remote peer in NetWorkPlayTakeBuff only while this is true.
    /// </summary>
    public bool _IsUdpSend { get; protected set; }

    /// <summary>
    /// Holds every passive of this player. Passives added by SetPetAura, SetCashBless and
    /// SetStageBless carry the group IDs -100010, -100011 and -100012, so RemovePassiveById can
    /// replace a group as a whole.
    /// </summary>
    public List<Passive> _MyPassives { get; protected set; }

    /// <summary>
    /// Toggled by OnOffCorrectAngle.
    /// </summary>
    public bool _IsCorrectAngle { get; protected set; }

    /// <summary>
    /// Search angle CorrectPlayerAngle uses when the hero gives no movement input;
    /// _AngleCorrectControl replaces it while a direction is held.
    /// </summary>
    public float _AngleCorrect { get; protected set; }

    /// <summary>
    /// Search radius for CorrectPlayerAngle, already scaled by 0.01 from its configured value in
    /// InitClassParameter.
    /// </summary>
    public float _AngleCorrectMaxLength { get; protected set; }

    public float _AngleCorrectControl { get; protected set; }

    /// <summary>
    /// Stiffness countdown; in manual play Update resumes the input check only after this reaches
    /// zero or below.
    /// </summary>
    public float _SpasticityTime;
    /// <summary>
    /// Time accumulated toward the next MP tick; Update resets it to 0 when the tick fires and when
    /// MP is full.
    /// </summary>
    protected float _mpRecoveryElapsedTime;

    public ColorFader _FeverColorFader { get; protected set; }

    public UIPlayerStateBar _uiPlayerStateBar;

    public UIDebuff _uiDebuff;

    /// <summary>
    /// Stores the hash code of the last zone-block trigger passed to
    /// SetLastZoneBlockTriggerHashCode, not a reference to it.
    /// </summary>
    public int _LastZoneBlockTriggerHashCode { get; protected set; }

    /// <summary>
    /// Last three recorded positions, oldest at index 0 and newest at the end; Setup seeds them and
    /// LateUpdate shifts them.
    /// </summary>
    protected Vector3[] _prevPositions = new Vector3[3];

    /// <summary>
    /// Created lazily by ZoneClear with auto-delete turned off, so the same effect object is reused
    /// on later zone clears.
    /// </summary>
    protected SimpleEffect _zoneClearEffect;
    protected bool _isMeshObjectOff;

    /// <summary>
    /// Abnormal-status chances after normal hits, built by PreSetPassive; GetAbnormalPassive rolls
    /// them in list order.
    /// </summary>
    protected List<Passive.AbnormalProbInfo> _probInfoList;
    /// <summary>
    /// Same as _probInfoList but for critical hits; each chance is the normal-attack value plus the
    /// critical-attack value.
    /// </summary>
    protected List<Passive.AbnormalProbInfo> _criProbInfoList;

    /// <summary>
    /// Buffs applied by StartFever, keyed by _UniqueCode, so EndFever can mark them finished.
    /// </summary>
    protected Dictionary<int, List<Buff>> _feverBuffs;

    /// <summary>
    /// Delayed potion uses queued by ShowWarningHp and ShowWarningMp; Update invokes each one once
    /// when its timer runs out.
    /// </summary>
    private System.Action _ActionAutoUseHpPosion;
    private System.Action _ActionAutoUseMpPosion;
    private float _reserveTimeAutoUseHpPosion;
    private float _reserveTimeAutoUseMpPosion;

    /// <summary>
    /// Percent from 0 to 100 that UsableSkillAction rolls against. It grows by _addUseSkillRate
    /// about once per second and by damage taken in AddHp, and ResetAutoUseSkillRate sets it to 0.
    /// </summary>
    private float _autoUseSkillRate;
    private float _updateTimeUseSkillRate;
    private float _calcTimeUsableSkill;
    private float _addUseSkillRate = 1f;
    private float _addUseSkillRateDamaged = 1f;
    /// <summary>
    /// Seconds between auto-skill rolls while no roll has succeeded; ResetAutoUseSkillRate replaces
    /// it with the class value.
    /// </summary>
    private float _CheckTimeUsableSkill = 2f;

    /// <summary>
    /// Reserved skill state; Arrange clears it for the hero.
    /// </summary>
    public ReserveSkillPack _ReserveSkillPack = new ReserveSkillPack();

    #region SoundPath Change Code

    public bool _isNextAttack;
    /// <summary>
    /// Hit-type name passed to GetBeatenEffectPathKey; "normal_001" maps to a key there, and
    /// SetDefaultBeatenEffect can change it.
    /// </summary>
    string _defaultBeatenEffect = "normal_001";
    string _feverHitEffect = "fever_hit";

    /// <summary>
    /// Seconds of fever left; StartFever sets it to _FeverModeHoldingtime and Update counts it
    /// down.
    /// </summary>
    protected float _feverHoldingTime;
    /// <summary>
    /// Stopped by both EndFever and StopSoundByEndField; only EndFever also clears the reference.
    /// </summary>
    public OBTARIX.Audio _feverSound;
    protected SimpleEffect _feverEffect;
    protected SimpleEffect _feverScreenEffect;
    protected SimpleEffect _feverEyesEffect;

    #endregion


    #region Class Initialize Data

    public string ClassName
    {
        get
        {
            // The object code doubles as the class code, so SetObjectCode must run before any
            // Class* property is read.
            HeroClassCode code = (HeroClassCode)_ObjectCode;

            switch (code)
            {
                case HeroClassCode.Knight:    return "knight";
                case HeroClassCode.Archer:    return "archer";
                case HeroClassCode.Wizard:    return "wizard";
                case HeroClassCode.Hammerlin: return "hammerlin";
                case HeroClassCode.Assassin:  return "assassin";

                default:
                {
                    // An unknown code logs an error and gives an empty name, which the table
                    // lookups below then use as their column prefix.
                    Debug.LogError("unknown class type");
                    return string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Reads the normal-level row with a class-prefixed column; a level-10 knight reads row
    /// 310110010, column "knight_hp". The other normal and paragon HP, MP, ATK and DEF properties
    /// below follow this pattern.
    /// </summary>
    public int ClassLevelHp
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(NormalLevelTableCode + _Level, ClassName + "_hp"); }
    }

    public int ClassParagonLevelHp
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ParagonLevelTableCode + _ParagonLevel, ClassName + "_hp"); }
    }

    public int ClassLevelMp
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(NormalLevelTableCode + _Level, ClassName + "_mp"); }
    }

    public int ClassParagonLevelMp
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ParagonLevelTableCode + _ParagonLevel, ClassName + "_mp"); }
    }

    public int ClassParagonAtk
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ParagonLevelTableCode + _ParagonLevel, ClassName + "_atk"); }
    }

    public int ClassParagonDef
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ParagonLevelTableCode + _ParagonLevel, ClassName + "_def"); }
    }

    public int ClassCritical // 계산시 /10000
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "critical"); }
    }

    /// <summary>
    /// This and the following float properties read a column from the class's own row (_ObjectCode)
    /// and do not depend on level.
    /// </summary>
    public float ClassAtkSpeed
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "atk_spd"); }
    }

    public float ClassMoveSpeed
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "move_spd"); }
    }

    public float ClassFeverTime
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "fever_time"); }
    }

    public float ClassFeverCharge
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "fever_charge"); }
    }

    public int ClassLevelDef
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(NormalLevelTableCode + _Level, ClassName + "_def"); }
    }

    public float ClassCriticalAtk
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "critical_atk"); }
    }

    public float ClassSkillAtk
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "skill_atk"); }
    }

    public float ClassSkillCriticalAtk
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "skill_critical_atk"); }
    }

    public float ClassMPRecovery
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "mp_recovery"); }
    }

    /// <summary>
    /// The stored value is scaled by 0.01, so a table value of 150 gives a distance of 1.5.
    /// </summary>
    public float ClassOustDistance
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "oust_dis") * 0.01f; }
    }

    public float ClassOustTime
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "oust_time"); }
    }

    public float ClassKnockbackRes
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "knockback_res"); }
    }

    public float ClassVision
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "vision"); }
    }

    public float ClassResCriProbability // 계산시 /10000
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "res_critical_probability"); }
    }

    public float ClassResCriAtk
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "res_critical_atk"); }
    }

    public float ClassResSkillAtk
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "res_skill_atk"); }
    }

    public float ClassResSKillCriAtk
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "res_skill_critical_atk"); }
    }

    public float ClassSkillDamageReduction
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "skill_damage_reduction"); }
    }

    public float ClassPetSkillDamageReduction
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "pet_skill_damage_reduction"); }
    }

    public float ClassTrapDamageReduction
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_damage_reduction"); }
    }
    #endregion

    /// <summary>
    /// Static lookup that depends only on the key: the listed sound path keys return the Magnify
    /// flag and every other key returns None.
    /// </summary>
    public static OBTARIX.Audio.MagnifyType SetMagnifyType(int pathkey)
    {
        OBTARIX.Audio.MagnifyType type = OBTARIX.Audio.MagnifyType.None;

        switch (pathkey)
        {
            case 454015: case 454016: case 454017: case 454018:
            case 454021: case 454022: case 454023: case 454024: case 454025:
            case 454029: case 454030: case 454031: case 454032: case 454033: case 454034: case 454035:
            case 454037: case 454038: case 454039:
            case 453814:
            case 453816: case 453817: case 453818:
            case 453820: case 453821: case 453822: case 453823: case 453824:
            case 453826:
            case 453831: case 453832: case 453833: case 453834: case 453835: case 453836:
            case 453915: case 453917: case 453918: case 453919:
            case 453920: case 453921: case 453922: case 453923:
            case 453929: case 453930: case 453931: case 453932: case 453933: case 453934: case 453935:
                {
                    type |= OBTARIX.Audio.MagnifyType.Magnify;
                }
                break;

            default: break;
        }

        return type;
    }

    /// <summary>
    /// Calls base.Awake first, then creates the controllers and empty collections that Setup and
    /// Update rely on later.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        _DefaultAttacks = new List<List<BuffEvent>>();
        _RunAttackBuffs = new List<BuffEvent>();
        _KnockBackAttackBuffs = new List<BuffEvent>();

        // The parts controller is given two callbacks, one for when part loading completes and one
        // for removing components.
        _PartsController = new HeroActorPartsController(this
                                                      , CompletePartsControllerProcess
                                                      , RemovePartsControllerComponent);

        _ObjectMentController = new ObjectMentController(this);
        _ObjectAudioController = new ObjectAudioController(this);
        _DirectionController = new ObjectDirectionController(this);

        _IsUdpSend = false;

        _MyPassives = new List<Passive>();

        _AllowComboTime = 0f;

        // Only the locally controlled hero gets the "Player" tag; puppets and AI heroes keep their
        // own tag.
        if (IsHero())
            tag = "Player";

        _EquipmentController = new HeroEquipmentController(this);

        _IsCorrectAngle = true;

        // A single slot; BeatenEffect reuses slot 0 once it is filled instead of creating a new
        // effect.
        _beatenEffects = new GameObject[1];

        _AbsoluteAttackCount = 0;

        _Isfever = false;
    }

    /// <summary>
    /// A player belongs to the Player and DefenseObject groups and is hostile to monsters; in PVP
    /// play or async PVP scenes the hostile group becomes Puppet instead.
    /// </summary>
    protected override void SetForceGroup()
    {
        _ForceGroup = ForceGroupType.Player;
        AddForceGroup(ForceGroupType.DefenseObject);
        _HostileForceGroup = ForceGroupType.Monster;

        // PVP인 경우 몬스터 적대->퍼펫
        if ((SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP) ||
            (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp)) {
            _HostileForceGroup = ForceGroupType.Puppet;
        }
    }

    protected override void SetTypes()
    {
        _SizeType = ActorSizeType.Medium;
    }

    /// <summary>
    /// Refills the material cache from the current mesh, builds field-only effects for the local
    /// hero, attaches the animation controller and drops any potion use queued before this call.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Clearing first keeps instance IDs from an earlier mesh out of the cache.
        if (_oriMats.Count > 0)
        {
            _oriMats.Clear();
        }

        if (_PartsController._MeshObject != null)
        {
            Renderer[] renderers = _PartsController._MeshObject.GetComponentsInChildren<Renderer>();
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    Renderer ren = renderers[i];

                    // Reading Renderer.material gives this renderer its own material instance in
                    // Unity, and that instance is what Switch later restores. Renderers named
                    // "Shadow" are left out, so fever never recolours them.
                    if (ren.material != null && ren.name != "Shadow")
                    {
                        if (!_oriMats.ContainsKey(ren.GetInstanceID()))
                        {
                            _oriMats.Add(ren.GetInstanceID(), ren.material);
                        }
                    }
                }
            }
        }

        // 현재 필드 씬인지 체크
        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene())
        {
            // Runs only when this object is the hero's actor root in a field scene.
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == this)
            {
                string key = "movement_clear";
                // The key is reserved with a null value before CreateSelfEffect fills it; the
                // callback hides the effect root as soon as it is created.
                if (!_SelfEffects.ContainsKey(key))
                    _SelfEffects.Add(key, null);

                CreateSelfEffect(key, 550137, delegate ()
                {
                    _SelfEffects[key]._RootObject.SetActive(false);
                });

                // ZoneClear creates and plays the effect, and it is hidden right away, so later
                // zone clears find the object already built.
                ZoneClear();
                _zoneClearEffect._RootObject.SetActive(false);
            }
        }

        InitClassAnimationController();

        // Clearing these means a potion use queued before the mesh was rebuilt does not fire
        // afterwards.
        _ActionAutoUseHpPosion = null;
        _ActionAutoUseMpPosion = null;
        _reserveTimeAutoUseHpPosion = 0f;
        _reserveTimeAutoUseMpPosion = 0f;
    }

    /// <summary>
    /// Reuses an AnimationControllerBase already on the mesh or adds a class-specific one. An
    /// unknown class gets a bare base controller, then the second switch returns before Initialize
    /// and before the shadow is created.
    /// </summary>
    private void InitClassAnimationController()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            switch ((HeroClassCode)_ObjectCode)
            {
                case HeroClassCode.Knight:
                    _AnimationController = _PartsController._MeshObject.AddComponent<KnightAnimationController>();
                    break;
                case HeroClassCode.Archer:
                    _AnimationController = _PartsController._MeshObject.AddComponent<ArcherAnimationController>();
                    break;
                case HeroClassCode.Wizard:
                    _AnimationController = _PartsController._MeshObject.AddComponent<WizardAnimationController>();
                    break;
                case HeroClassCode.Hammerlin:
                    _AnimationController = _PartsController._MeshObject.AddComponent<HammerlinAnimationController>();
                    break;
                case HeroClassCode.Assassin:
                    _AnimationController = _PartsController._MeshObject.AddComponent<AssassinAnimationController>();
                    break;
                default:
                    _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
                    break;
            }
        }

        string modelType = string.Empty;
        string assetPath = string.Empty;
        string hairUpperPath = string.Empty;
        switch ((HeroClassCode)_ObjectCode)
        {
            case HeroClassCode.Knight: {
                    modelType = "pc_knight_";
                    assetPath = "Player/Knight/Animation/";
                    hairUpperPath = "";
                    _damageSoundPathKey = 453910;
                    break;
                }
            case HeroClassCode.Archer: {
                    modelType = "pc_archer_";
                    assetPath = "Player/Archer/Animation/";
                    hairUpperPath = "";
                    _damageSoundPathKey = 453808;
                    break;
                }
            case HeroClassCode.Wizard: {
                    modelType = "pc_wizard_";
                    assetPath = "Player/Wizard/Animation/";
                    hairUpperPath = "";
                    _damageSoundPathKey = 454008;
                    break;
                }
            case HeroClassCode.Hammerlin: {
                    modelType = "pc_hammerlin_";
                    assetPath = "Player/Hammerlin/Animation/";
                    hairUpperPath = "SP6/";
                    _damageSoundPathKey = 457536;
                    break;
                }
            case HeroClassCode.Assassin: {
                    modelType = "pc_assassin_";
                    assetPath = "Player/Assassin/Animation/";
                    hairUpperPath = "SP1/";
                    _damageSoundPathKey = 457536;
                    break;

                }
            default: {
                    return;
                }
        }

        // Statue players pass this flag into LoadAnimations.
        bool isStatue = this is StatuePlayer;

        // The asset path is hair prefix + "Characters/" + class path, so a Hammerlin loads from
        // "SP6/Characters/Player/Hammerlin/Animation/" and a Knight from
        // "Characters/Player/Knight/Animation/".
        _AnimationController.Initialize(this, modelType, hairUpperPath + "Characters/" + assetPath);
        _AnimationController.LoadAnimations(isStatue);

        // The shadow is attached to the root game object after the animations are loaded.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.3f, 0.01f, Constants.ShadowType.Default);
    }

    /// <summary>
    /// Setup calls this right after PreSetPassive. It adds one MP-gain passive per attack damage
    /// code (ID -10) and a fury-explosion passive that is the P2P variant for puppets and otherwise
    /// fires before buffs are given.
    /// </summary>
    protected virtual void SetClassPassive()
    {
        // 클래스 공통 패시브
        for (int i = 0; i < _AttackDamageCodes.Length; ++i)
        {
            _MyPassives.Add(new AutoInvoke.PlayerAddMp(this, _AttackDamageCodes[i], -10, AutoInvoke.ProcessType.GiveBuff_After));
        }

        //소환수 처리를 위한 id 변경
        if (IsPuppet())
        {
            _MyPassives.Add(new P2PAutoInvoke.P2PFuryExplosion(this, FeverExplotionTableCode, -10));
        }
        else
        {
            _MyPassives.Add(new AutoInvoke.FuryExplosion(this, FeverExplotionTableCode, -10, AutoInvoke.ProcessType.GiveBuff_Before));
        }
    }

    /// <summary>
    /// Tuned for instant response: acceleration 10000, turning 360 and no auto-braking or
    /// auto-repath. Obstacle avoidance is off in the player's own village and low quality
    /// elsewhere.
    /// </summary>
    protected override void InitNavMeshAgent()
    {
        _NavAgentController.baseOffset = 0.00001f;
        _NavAgentController.speed = _RunSpeed;
        _NavAgentController.acceleration = 10000;
        _NavAgentController.angularSpeed = 360;
        _NavAgentController.walkableMask = 1 << NavMesh.GetNavMeshLayerFromName(Tag.Default.ToString());
        _NavAgentController.autoBraking = false;
        _NavAgentController.avoidancePriority = GetNavMeshAgentAvoidancePriority();

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
        {
            _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }
        else
        {
            _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        }

        _NavAgentController.autoRepath = false;
        _NavAgentController.autoBraking = false;
        _NavAgentController.autoTraverseOffMeshLink = false;

        _NavAgentController.walkableMask = 7;
        _NavAgentController.walkableMask = GameUtil.SetMarkedShift(_NavAgentController.walkableMask, 3, true);

        // Records the priority as configured here so it can be compared with or restored later.
        _OriAvoidancePriority = _NavAgentController.avoidancePriority;
    }

    /// <summary>
    /// Rebuilds the skill dictionary from the list. Puppets outside async PVP return before the
    /// clear and keep their current skills. A null result from SkillMaker is skipped, and a
    /// repeated code replaces the earlier skill.
    /// </summary>
    public void SetSkills(List<CharacterSkill> skillList)
    {
        if (IsPuppet() && (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.AsyncPvp)) return;

        _MySkills.Clear();

        for (int i = 0, max = skillList.Count; i < max; ++i)
        {
            Skill skill = SkillMaker.MakeSkillByScript(skillList[i]._Code);
            if (skill != null)
            {
                if (_MySkills.ContainsKey(skillList[i]._Code))
                {
                    _MySkills[skillList[i]._Code] = skill;
                }
                else
                {
                    _MySkills.Add(skillList[i]._Code, skill);
                }

                // Init runs after the skill is stored, and it runs again for a replacing
                // duplicate.
                skill.Init(gameObject, skillList[i]._Code);
            }
        }
    }

    /// <summary>
    /// Stamps the player's current attack range and critical stats onto a damage event;
    /// GetAttackDamage and SetSendBuffEvent both rely on it.
    /// </summary>
    protected void SetDamageEvent(DamageEvent d)
    {
        d._NormalAtkMin = _MinNormalAtk;
        d._NormalAtkMax = _MaxNormalAtk;
        d._CriProbability = _CriProbability;
        d._CriAtkAddRatio = _CriAtkAddRatio;
    }

    #region overrides
    /// <summary>
    /// count is 1-based. With three default attacks, count 3 reads index 2, while 0 or 4 returns an
    /// empty list, as does a null step. The list is cloned so stamping stats does not change the
    /// stored templates.
    /// </summary>
    public override List<BuffEvent> GetAttackDamage(int count)
    {
        if (count > _DefaultAttacks.Count)
        {
            return new List<BuffEvent>();
        }

        if ((count - 1) < 0)
        {
            return new List<BuffEvent>();
        }

        if (_DefaultAttacks[(count - 1)] == null)
        {
            return new List<BuffEvent>();
        }

        List<BuffEvent> ret = GameUtil.CloneBuffList(_DefaultAttacks[(count - 1)]);

        for (int i = 0, max = ret.Count; i < max; ++i)
        {
            DamageEvent d = ret[i] as DamageEvent;
            if (d != null)
            {
                SetDamageEvent(d);
            }
        }

        return ret;
    }

    /// <summary>
    /// Matches by _MakeBaseCode against the first event of each combo step, so any event made from
    /// the same base as a step counts.
    /// </summary>
    public bool IsDefaultAttack(BuffEvent evt)
    {
        for (int i = 0, max = _DefaultAttacks.Count; i < max; ++i)
        {
            if (evt._MakeBaseCode == _DefaultAttacks[i][0]._MakeBaseCode)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Outgoing damage events get the current attack stats; other event types pass through
    /// untouched.
    /// </summary>
    public override void SetSendBuffEvent(BuffEvent evt)
    {
        DamageEvent d = evt as DamageEvent;
        if (d != null)
        {
            SetDamageEvent(d);
        }
    }

    /// <summary>
    /// Empty here; subclasses fill _DefaultAttacks. Setup calls it after SetSkills, as its comment
    /// notes.
    /// </summary>
    public virtual void SetDefaultAttack()
    {
    }

    /// <summary>
    /// For damage events, the hit effect is placed on the player's edge facing the hit source.
    /// Other events use the player's feet, and a white flash follows unless the player is stoned or
    /// frozen.
    /// </summary>
    public override void BeatenEffect(BuffEvent buffEvent, bool isCritical)
    {
        // 타격 시 출력되는 이펙트
        switch (buffEvent._BuffEventType)
        {
            case BuffEventType.Damage:
            case BuffEventType.ProjectileDamage:
                {
                    DamageEvent dmgEvt = buffEvent as DamageEvent;
                    if (dmgEvt == null)
                    {
                        return;
                    }

                    bool effectPosition = false;
                    Vector3 beatenEffectPos = transform.position;
                    if (dmgEvt._Owner != null)
                    {
                        // The direction is flattened to the XZ plane: a source 3 along x and 4
                        // along z away gives (0.6, 0, 0.8) after Normalize, scaled to 0.7 of
                        // _Radius.
                        beatenEffectPos = new Vector3(dmgEvt._Owner.transform.position.x, 0f, dmgEvt._Owner.transform.position.z) - new Vector3(transform.position.x, 0f, transform.position.z);
                        effectPosition = true;
                    }
                    
                    // _TargetPos is checked after the owner, so when both exist the target
                    // position decides the direction.
                    if (dmgEvt._TargetPos != null)
                    {
                        beatenEffectPos = new Vector3(dmgEvt._TargetPos.Value.x, 0f, dmgEvt._TargetPos.Value.z) - new Vector3(transform.position.x, 0f, transform.position.z);
                        effectPosition = true;
                    }

                    if (effectPosition)
                    {
                        beatenEffectPos.Normalize();

                        beatenEffectPos *= _Radius * 0.7f ;

                        beatenEffectPos += transform.position;
                        beatenEffectPos.y += 0.01f;
                    }

                    // While AsyncCreateManager is caching this type, the effect is still created
                    // or reset but is moved to y = -100.
                    if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
                    {
                        beatenEffectPos = new Vector3(0f, -100f, 0f);
                    }

                    // Slot 0 is reset in place once filled; it is added only on the first hit.
                    if(_beatenEffects[0] != null)
                    {
                        SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[0], beatenEffectPos);
                    }
                    else
                    {
                        SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(this, 0, GetBeatenEffectPathKey(_defaultBeatenEffect, dmgEvt)
                                                                                       , "AssetBundleCacheAutoDelete", beatenEffectPos);
                    }
                }
                break;

            default:
                {
                    if(SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
                    {
                        if (_beatenEffects[0] != null)
                        {
                            SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[0]);
                        }
                        else
                        {
                            SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(this, 0, GetBeatenEffectPathKey(_defaultBeatenEffect)
                                                                                           , "AssetBundleCacheAutoDelete", transform.position + Vector3.up * 0.01f);
                        }
                    }
                }
                break;
        }

        // The colour flash is skipped during caching, and while either the Stone or Frozen flag is
        // set in _CurrentAbnormal.
        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
        {
            // 특정 opt 상태이면 컬러 패이드 연출을 막는다.
            if ((!GameUtil.IsMarked((int)_CurrentAbnormal, (int)Constants.AbnormalType.Stone)) && (!GameUtil.IsMarked((int)_CurrentAbnormal, (int)Constants.AbnormalType.Frozen)))
            {
                _ColorFader.Fade(
                    0.2f,
                    new Color(1f, 1f, 1f),
                    1,
                    ColorFader.FadeColor.R | ColorFader.FadeColor.G | ColorFader.FadeColor.B,
                    ColorFader.FadeState.FadeOut,
                    true);
            }
        }
    }

    /// <summary>
    /// Freezes the current clip and starts ResumeAnimation by name, so renaming that coroutine
    /// breaks the call without a compile error.
    /// </summary>
    public override void SpasticityAnimation()
    {
        _AnimationController.SetCureentClipSpeed(0f);
        StartCoroutine("ResumeAnimation");
    }

    // 타격시 경직시간을 주는 애니매이션 연속 재생 중지 수정
    IEnumerator ResumeAnimation()
    {
        // Resumes after 0.05 s at twice the default speed rather than at normal speed.
        yield return new WaitForSeconds(0.05f);
        _AnimationController.SetCureentClipSpeed(AnimationController.AnimationDefaultSpeed * 2f);
    }

    /// <summary>
    /// Only stores the code; the class name, Class* stats and controllers all read it later.
    /// </summary>
    public override void SetObjectCode(int code)
    {
        _ObjectCode = code;
    }
    #endregion

    /// <summary>
    /// Compares squared distances to avoid a square root; a distance of exactly _ReturnDistance
    /// returns false. _UserRoot must be set.
    /// </summary>
    public bool ReturnToUser()
    {
        return (gameObject.transform.position - _UserRoot.transform.position).sqrMagnitude > _ReturnDistance * _ReturnDistance;
    }

    /// <summary>
    /// Skipped until creation finishes and while inactive. Timers count down with Time.deltaTime,
    /// so a long frame can push them well below zero.
    /// </summary>
    protected override void Update()
    {
        if (!_IsCompleteCreate || !_IsActive) {
            return;
        }

        base.Update();

        // Only active passives are ticked.
        for(int i = 0, max = _MyPassives.Count; i < max; ++i)
        {
            if(_MyPassives[i]._IsActive)
            {
                _MyPassives[i].ManualUpdate();
            }
        }

        if (_NextComboTime > 0)
        {
            _NextComboTime -= Time.deltaTime;
        }

        // Cooldown icons are refreshed for every skill, every frame.
        Dictionary<int, Skill>.Enumerator iter = _MySkills.GetEnumerator();

        while (iter.MoveNext())
        {
            iter.Current.Value.CoolTimeIconUpdate();
        }

        // 경직 처리
        if (_SpasticityTime > 0)
        {
            _SpasticityTime -= Time.deltaTime;
        }

        if (_AllowComboTime > 0f)
        {
            _AllowComboTime -= Time.deltaTime;
        }

        // Regeneration runs only for the hero. Each 1 s tick adds round(MPRecovery × MaxMP / 100):
        // 1.5 and 500 give 7.5, plus 0.5 is 8.0, truncated to 8. AddMp is called with isShowValue
        // false, so no floating number appears.
        if (_CurrentMp < _MaxMp)
        {
            if (IsHero())
            {
                _mpRecoveryElapsedTime += Time.deltaTime;

                if (_mpRecoveryElapsedTime >= _mpRecoveryTick)
                {
                    // Resetting to 0 instead of subtracting the tick drops any overshoot within a
                    // frame.
                    _mpRecoveryElapsedTime = 0;

                    int deltaMp = (int)((GetStatusValue(ObjectStatusType.Total_MPRecovery) * GetStatusValue(ObjectStatusType.Total_MaxMP) / 100)  + 0.5f);

                    AddMp(deltaMp, false);
                }
            }
        }
        else
        {
            // Clearing the timer while MP is full makes the next loss start a full 1 s wait.
            if (_mpRecoveryElapsedTime > 0f)
            {
                _mpRecoveryElapsedTime = 0f;
            }
        }

        // When the field stage is Complete, the fever countdown and queued potion uses below are
        // frozen.
        bool isUpdateFurySkill = true;

        // 현재 필드 씬인지 체크
        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene())
        {
            MapControllerBase controller = MapControllerBase.GetStageController();
            if (controller != null)
            {
                if (controller._StageState == StageState.Complete)
                {
                    isUpdateFurySkill = false;
                }
            }
        }

        // fever mode가 되면 fever holding time 체크함
        if (isUpdateFurySkill && (_Isfever && (_feverHoldingTime > 0)))
        {
            _feverHoldingTime -= Time.deltaTime;

            // fever mode가 끝나는지 체크
            if (_feverHoldingTime < 0)
            {
                EndFever();
            }

            // hero만 적용
            if (IsHero())
            {
                if (_feverHoldingTime < 0)
                    // 0으로 갱신
                    SingletonGameObjectBase<FieldPlayManager>.Instance.UpdateFever(0f);
                else
                    // fever mode hold 갱신
                    SingletonGameObjectBase<FieldPlayManager>.Instance.UpdateFever(_feverHoldingTime / _FeverModeHoldingtime * 100f);
            }
        }

        // 자동 스킬 사용
        if(IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.None)
        {
            if (_AnimationController != null)
            {
                if (_SpasticityTime <= 0)
                {
                    if (_AnimationController.GetAnimaionSpeed() >= AnimationController.AnimationDefaultSpeed)
                    {
                        if (SingletonGameObjectBase<InputController>.Instance._IsInputAllowCheckOn)
                        {
                            SingletonGameObjectBase<InputController>.Instance.ResumeInputCheck();
                        }
                    }
                }
            }
        }
        else
        {
            _updateTimeUseSkillRate += Time.deltaTime;

            // About once per second the rate rises by _addUseSkillRate and is capped at 100; with
            // an increment of 5, it goes from 0 to 100 in roughly 20 s.
            if (_updateTimeUseSkillRate > 1f && _autoUseSkillRate < 100.0f)
            {
                _autoUseSkillRate += _addUseSkillRate;

                if (_autoUseSkillRate > 100.0f)
                {
                    _autoUseSkillRate = 100.0f;
                }

                _updateTimeUseSkillRate = 0f;
            }

            // With auto skill use on, or for an AI puppet, a roll is made every
            // _CheckTimeUsableSkill seconds until one succeeds.
            if (SingletonBase<GameInfo>.Instance._autoUseSkill || IsAIPuppet())
            {
                if (!_isAbleSkillAction)
                {
                    _calcTimeUsableSkill += Time.deltaTime;

                    if (_calcTimeUsableSkill > _CheckTimeUsableSkill)
                    {
                        if (UsableSkillAction())
                        {
                            _isAbleSkillAction = true;
                        }

                        _calcTimeUsableSkill = 0f;
                    }
                }
            }
        }

        // Runs every active frame; CheckDie returns early unless _IsDie is set.
        CheckDie();

        // Each queued potion action counts down, runs once at zero or below, and is then cleared.
        if (isUpdateFurySkill)
        {
            if (_ActionAutoUseHpPosion != null)
            {
                _reserveTimeAutoUseHpPosion -= Time.deltaTime;

                if (_reserveTimeAutoUseHpPosion <= 0)
                {
                    _reserveTimeAutoUseHpPosion = 0;
                    _ActionAutoUseHpPosion();
                    _ActionAutoUseHpPosion = null;
                }
            }

            if (_ActionAutoUseMpPosion != null)
            {
                _reserveTimeAutoUseMpPosion -= Time.deltaTime;

                if (_reserveTimeAutoUseMpPosion <= 0)
                {
                    _reserveTimeAutoUseMpPosion = 0;
                    _ActionAutoUseMpPosion();
                    _ActionAutoUseMpPosion = null;
                }
            }
        }
    }

    /// <summary>
    /// Applies only in field, mode, PVP and boss-raid scenes. In party play, only the hero switches
    /// to ActorDie. Otherwise an auto-play hero goes to AutoPlayerDie and everyone else to
    /// ActorDie, and both branches skip players already in a death state.
    /// </summary>
    protected void CheckDie()
    {
        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() || 
            SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() || SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
        {
            // PartyPlay 중 
            if (!SingletonGameObjectBase<StageManager>.IsRelease() && SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
            {
                if (!IsHero()) return;
                if (!_IsDie) return;
                if (_CurrentStateKey == ObjectState.ActorDie) return;

                ChangeState(ObjectState.ActorDie);
            }
            else
            {
                if (!_IsDie) return;
                if (_CurrentStateKey == ObjectState.ActorDie) return;
                if (_CurrentStateKey == ObjectState.AutoPlayerDie) return;

                ObjectState d = ObjectState.ActorDie;

                if (IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
                {
                    d = ObjectState.AutoPlayerDie;
                }

                ChangeState(d);
            }
        }
    }

    /// <summary>
    /// In field, mode and PVP scenes, when the player moved at least 0.0015 since the newest
    /// recorded position, a ColliderSizeController is created from each stored position to the
    /// current one. The history then shifts left, so [a, b, c] becomes [b, c, now].
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();

        if(!_IsCompleteCreate)
        {
            return;
        }

        if(SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() || SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene())
        {
            if (Vector3.Distance(transform.position, _prevPositions[_prevPositions.Length - 1]) >= 0.0015f)
            {
                for (int i = _prevPositions.Length - 1; i >= 0; --i)
                {
                    ColliderSizeController.Create(gameObject, _prevPositions[i], transform.position, 3);
                }
            }

            for (int i = 0; i < _prevPositions.Length; ++i)
            {
                if (i == _prevPositions.Length - 1)
                {
                    _prevPositions[i] = transform.position;
                }
                else
                {
                    _prevPositions[i] = _prevPositions[i + 1];
                }
            }
        }
    }

    /// <summary>
    /// Unity's float Random.Range includes both ends; a rate of 30 succeeds about 30% of the time,
    /// and a rate of 0 succeeds only on an exact 0 roll.
    /// </summary>
    public bool UsableSkillAction()
    {
        bool ret = false;

        float val = Random.Range(0f, 100f);

        if (val <= _autoUseSkillRate)
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Zeroes the rate, its timer and the success flag, then loads class tuning. Knight, Archer,
    /// Wizard and Hammerlin read GameDefines; Assassin reads three table rows; any other class
    /// falls back to the Knight values.
    /// </summary>
    public void ResetAutoUseSkillRate()
    {
        _autoUseSkillRate = 0f;
        _updateTimeUseSkillRate = 0f;

        _isAbleSkillAction = false;
        _calcTimeUsableSkill = 0f; 

        if (this is KnightBase)
        {
            _CheckTimeUsableSkill = SingletonBase<GameDefines>.Instance.knightCheckTimeUsableSkill;
            _addUseSkillRate = SingletonBase<GameDefines>.Instance.knightAddUseSkillRate;
            _addUseSkillRateDamaged = SingletonBase<GameDefines>.Instance.knightAddUseSkillReateDamaged;
        }
        else if (this is ArcherBase)
        {
            _CheckTimeUsableSkill = SingletonBase<GameDefines>.Instance.archerCheckTimeUsableSkill;
            _addUseSkillRate = SingletonBase<GameDefines>.Instance.archerAddUseSkillRate;
            _addUseSkillRateDamaged = SingletonBase<GameDefines>.Instance.archerAddUseSkillReateDamaged;
        }
        else if (this is WizardBase)
        {
            _CheckTimeUsableSkill = SingletonBase<GameDefines>.Instance.wizardCheckTimeUsableSkill;
            _addUseSkillRate = SingletonBase<GameDefines>.Instance.wizardAddUseSkillRate;
            _addUseSkillRateDamaged = SingletonBase<GameDefines>.Instance.wizardAddUseSkillReateDamaged;
        }
        else if (this is HammerlinBase)
        {
            _CheckTimeUsableSkill = SingletonBase<GameDefines>.Instance.hammerlinCheckTimeUsableSkill;
            _addUseSkillRate = SingletonBase<GameDefines>.Instance.hammerlinAddUseSkillRate;
            _addUseSkillRateDamaged = SingletonBase<GameDefines>.Instance.hammerlinAddUseSkillReateDamaged;
        }
        else if (this is AssassinBase)
        {
            _CheckTimeUsableSkill = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800105301, "value");
            _addUseSkillRate = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800105302, "value");
            _addUseSkillRateDamaged = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800105303, "value");
        }
        else
        {
            _CheckTimeUsableSkill = SingletonBase<GameDefines>.Instance.knightCheckTimeUsableSkill;
            _addUseSkillRate = SingletonBase<GameDefines>.Instance.knightAddUseSkillRate;
            _addUseSkillRateDamaged = SingletonBase<GameDefines>.Instance.knightAddUseSkillReateDamaged;
        }
    }

    /// <summary>
    /// The order matters. The level array needs at least two entries (normal, then paragon). Status
    /// renewal runs before InitActorParameter. Pet aura and PreSetPassive precede SetClassPassive,
    /// and skills precede SetDefaultAttack. HP and MP are filled to their maximums last.
    /// </summary>
    public virtual void Setup(CharacterBase character)
    {
        _charSeq = character._Info._Sequence;
        SetObjectCode(character._Info._CharacterClassCode);
        _Level = character._Info._Levels[0]._Value;// 레벨 설정
        _ParagonLevel = character._Info._Levels[1]._Value;
        name = character._Info._Name;

        #region 새로운 방식
        _StatusRenewal = new PlayerStatusRenewal(character._Info._Sequence, this);
        _StatusRenewal.Setup();
        #endregion

        InitActorParameter();
        _IsSetParameter = true;

        // Only the hero gets blessings: the stage blessing only in Field scenes, and the cash
        // blessing in every scene.
        if (IsHero())
        {
            //스테이지 축복 적용
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                SetStageBless();

            SetCashBless();
        }

        _EquipmentController.Clear();
        _EquipmentController.SetEquipedItems(SingletonBase<ItemManager>.Instance.GetCharacterDisplayEquips(character._Info._Sequence));

        SetPetAura(character._Info._Sequence);

        PreSetPassive();
        SetClassPassive();

        List<CharacterSkill> skillList = character._SkillController.GetApplySkillList();
        SetSkills(skillList);

        // 스킬 초기화 이후에 수행해야함
        SetDefaultAttack();
        SetHp((int)_MaxHp);
        SetMp((int)_MaxMp);
        RefreshHpBar();
        RefreshMpBar();

        // Seeding every entry with the current position stops the first LateUpdate from seeing a
        // jump from the origin.
        for (int i = 0; i < _prevPositions.Length; ++i)
        {
            _prevPositions[i] = transform.position;
        }
    }

    /// <summary>
    /// Replaces all pet-aura passives (ID -100010). Each pet's passive code is its passive1_code
    /// plus level - 1, so a level-3 pet uses base + 2. Codes that are not positive or have no table
    /// row are skipped.
    /// </summary>
    public void SetPetAura(int charSeq)
    {
        RemovePassiveById(-100010);

        List<PetInfo> petList = SingletonGameObjectBase<PetManager>.Instance.GetPetList(charSeq);
        for (int i = 0, cnt = petList.Count; i < cnt; ++i)
        {
            int passiveCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petList[i]._petCode, "passive1_code") + (petList[i]._petLevel - 1);
            if (passiveCode > 0)
            {
                if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(passiveCode))
                {
                    Passive newPassive = Passive.MakePassive(this, passiveCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "buff_value"), -100010);
                    if (newPassive != null)
                    {
                        _MyPassives.Add(newPassive);
                    }
                }
            }
        }
    }

    /// <summary>
    /// First fires the village or field condition passives for the current scene, then builds the
    /// abnormal-status chance lists. Pass 0 uses normal-attack values; pass 1 adds critical-attack
    /// values on top.
    /// </summary>
    public void PreSetPassive()
    {
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            //마을 진입 시점에 대한 패시브 체크
            case SceneType.MyVillage:
            case SceneType.OtherVillage:
                {
                    PassiveExecution(Passive.ConditionType.PlayVillage, this);
                }
                break;
            case SceneType.Field:
                {
                    PassiveExecution(Passive.ConditionType.PlayField, this);
                }
                break;
        }

        // 상태이상 발동 확률 적용
        List<Passive.AbnormalProbInfo> tmpAbnormalList = new List<Passive.AbnormalProbInfo>();

        for (int type = 0; type < 2; ++type)
        {
            // Walks the ActionType values from PoisonProb to BleedingProb inclusive, so every
            // value between them in the enum is checked as well.
            for (int i = (int)Passive.ActionType.PoisonProb; i <= (int)Passive.ActionType.BleedingProb; ++i)
            {
                float value = 0f;

                switch (type)
                {
                    case 0:
                        {
                            value = Passive.GetPassiveValue(this, (Passive.ActionType)i, Passive.ConditionType.AfterNormalAtk);
                        }
                        break;
                    case 1:
                        {
                            value = Passive.GetPassiveValue(this, (Passive.ActionType)i, Passive.ConditionType.AfterNormalAtk)
                                    + Passive.GetPassiveValue(this, (Passive.ActionType)i, Passive.ConditionType.AfterCriticalAtk);
                        }
                        break;
                }

                if (value > 0)
                {
                    Passive.AbnormalProbInfo info;
                    info = new Passive.AbnormalProbInfo();

                    info._AbnormalProb = value;
                    info._AbnormalProbType = (Passive.ActionType)i;
                    tmpAbnormalList.Add(info);
                }
            }

            // A list is replaced only when at least one chance is positive; otherwise the list
            // from an earlier call stays.
            if (tmpAbnormalList.Count > 0)
            {
                // The second sort runs last, so the final order follows SortAscendingType.
                tmpAbnormalList.Sort(new Passive.SortDescendingProb());
                tmpAbnormalList.Sort(new Passive.SortAscendingType()); // 상태이상처리( poison -> stun -> slow )
                switch (type)
                {
                    case 0:
                        {
                            _probInfoList = new List<Passive.AbnormalProbInfo>();
                            for (int i = 0, cnt = tmpAbnormalList.Count; i < cnt; ++i)
                            {
                                _probInfoList.Insert(_probInfoList.Count, tmpAbnormalList[i]);
                            }
                        }
                        break;
                    case 1:
                        {
                            _criProbInfoList = new List<Passive.AbnormalProbInfo>();
                            for (int i = 0, cnt = tmpAbnormalList.Count; i < cnt; ++i)
                            {
                                _criProbInfoList.Insert(_criProbInfoList.Count, tmpAbnormalList[i]);
                            }
                        }
                        break;
                }
            }
            // Cleared so pass 1 does not inherit pass 0's entries.
            tmpAbnormalList.Clear();
        }
    }

    // 에셋 준비
    public virtual void PrepareAssets()
    {
    }
    #region abstract
    /// <summary>
    /// AI heroes get 0.01 added to their move-speed buff value before the class parameters load.
    /// </summary>
    public override void InitActorParameter()
    {
        if (IsAIHero())
        {
            // 이동속도 +1% 증가 일때는 0.01f 더해줌
            AddStatusBuffValue(ObjectStatusType.Buff_MoveSpeed, 0.01f);
        }

        InitClassParameter();
    }

    // 클래스별 세팅 데이터
    private void InitClassParameter()
    {
        // Loads angle-correction values per class; the maximum length is scaled by 0.01. Archer
        // and Wizard detect attacks as far as that length, while the other classes use fixed
        // ranges. Hammerlin and Assassin also cache one table row each, and an unknown class keeps
        // its current values.
        switch ((HeroClassCode)_ObjectCode)
        {
            case HeroClassCode.Knight:
                {
                    _AngleCorrect = SingletonBase<GameDefines>.Instance.knightAngleCorrect;
                    _AngleCorrectMaxLength = SingletonBase<GameDefines>.Instance.knightAngleCorrectMaxLen * 0.01f;
                    _AngleCorrectControl = SingletonBase<GameDefines>.Instance.knightAngleCorrectControl;
                    _AttackDelayTime = 0;
                    _DetectAttackRange = 0.02f;
                    _Height = 0.0175f;
                }
                break;
            case HeroClassCode.Archer:
                {
                    _AngleCorrect = SingletonBase<GameDefines>.Instance.archerAngleCorrect;
                    _AngleCorrectMaxLength = SingletonBase<GameDefines>.Instance.archerAngleCorrectMaxLen * 0.01f;
                    _AngleCorrectControl = SingletonBase<GameDefines>.Instance.archerAngleCorrectControl;
                    _AttackDelayTime = 0;
                    _DetectAttackRange = _AngleCorrectMaxLength;
                    _Height = 0.0175f;
                }
                break;
            case HeroClassCode.Wizard:
                {
                    _AngleCorrect = SingletonBase<GameDefines>.Instance.wizardAngleCorrect;
                    _AngleCorrectMaxLength = SingletonBase<GameDefines>.Instance.wizardAngleCorrectMaxLen * 0.01f;
                    _AngleCorrectControl = SingletonBase<GameDefines>.Instance.wizardAngleCorrectControl;
                    _AttackDelayTime = 0;
                    _DetectAttackRange = _AngleCorrectMaxLength;
                    _Height = 0.0175f;
                }
                break;
            case HeroClassCode.Hammerlin:
                {
                    _AngleCorrect = SingletonBase<GameDefines>.Instance.hammerlinAngleCorrect;
                    _AngleCorrectMaxLength = SingletonBase<GameDefines>.Instance.hammerlinAngleCorrectMaxLen * 0.01f;
                    _AngleCorrectControl = SingletonBase<GameDefines>.Instance.hammerlinAngleCorrectControl;
                    _AttackDelayTime = 0;
                    _DetectAttackRange = 0.03f;
                    _Height = 0.0175f;
                    SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow(800104007);
                }
                break;
            case HeroClassCode.Assassin:
                {
                    _AngleCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800105201, "value");
                    _AngleCorrectMaxLength = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800105202, "value") * 0.01f;
                    _AngleCorrectControl = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800105203, "value");
                    _AttackDelayTime = 0;
                    _DetectAttackRange = 0.015f;
                    _Height = 0.0175f;
                    SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow(800105007);
                }
                break;
            default:
                break;
        }
    }
    #endregion
    /// <summary>
    /// Unless this type is being cached or the event comes from an invoke passive, the take-before
    /// passives run first. Every selected passive runs, and if any reports Defend the damage is
    /// dropped. The base call always receives effect = true.
    /// </summary>
    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && buffEvent._SourceType != BuffSourceType.Invoke)
        {
            // 공격을 막을때. (무저항 유지.)
            List<AutoInvoke.InvokePassive> list = SelectInvokePassive(AutoInvoke.ProcessType.TakeBuff_Before);
            if (list != null)
            {
                bool defend = false;
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i] != null)
                    {
                        ActiveInvokePassive(list[i], this, buffEvent);

                        if (list[i]._ResultType == AutoInvoke.ResultType.Defend)
                        {
                            defend = true;
                        }
                    }
                }

                if (defend)
                {
                    return;
                }
            }
        }

        base.TakeDamage(buffEvent, true);
    }

    /// <summary>
    /// Runs in stages: field hit counters, the base damage process, take-after passives, combat
    /// numbers, then hero camera and UI shake. Last comes the switch to a damaged state for hits
    /// that have a down value.
    /// </summary>
    public override void TakeDamageProcess(float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = default(Vector3?))
    {
        if (buffEvt == null)
        {
            return;
        }

        if (resultDamage > 0f && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
        {
            // The owner test uses Unity's object truth check, so a destroyed owner counts as
            // absent. Only hits with damage above 0 in Field scenes are counted.
            if (buffEvt._Owner && buffEvt._Owner._ObjectType == ObjectType.Trap)
            {
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TrapHitCount += 1;
            }
            if (buffEvt._Owner && buffEvt._Owner._ForceGroup == ForceGroupType.Monster)
            {
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._MonsterHitCount += 1;
            }
        }

        base.TakeDamageProcess(resultDamage, critical, buffEvt, effectPosition);


        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && buffEvt._SourceType != BuffSourceType.Invoke)
        {
            List<AutoInvoke.InvokePassive> list = SelectInvokePassive(AutoInvoke.ProcessType.TakeBuff_After);
            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i] != null)
                    {
                        ActiveInvokePassive(list[i], this);
                    }
                }
            }
        }

        ObjectBase owner = buffEvt._Owner;
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            // In boss raids only the hero shows combat numbers; elsewhere every player does.
            case SceneType.BossRaid: if (IsHero()) ShowCombatValue(resultDamage, critical, buffEvt, effectPosition); break;
            default: ShowCombatValue(resultDamage, critical, buffEvt, effectPosition); break;
        }

        if (IsHero())
        {
            // A new shake starts only when the camera is not already shaking.
            if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && !SingletonBase<CameraManager>.Instance._mainCamera._isShake)
            {
                SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.0005f, 0.04f);
                SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.05f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
            }

            if (critical)
            {
                _uiPlayerStateBar.Shake(0.3f, 4f, 0.02f, ShakeSupporter.ShakeType.Descend);
            }
        }

        // Everything below needs an attacker; ownerless damage stops here.
        if (owner == null)
        {
            return;
        }

        bool isDamageAimation = false;

        // Super armor blocks the motion; otherwise a damage event with a down value above 0 asks
        // for one.
        if (!_bSuperArmor)
        {
            switch (buffEvt._BuffEventType)
            {
                case BuffEventType.Damage:
                case BuffEventType.ProjectileDamage:
                    {
                        DamageEvent damageEvent = buffEvt as DamageEvent;
                        if (damageEvent != null)
                        {
                            float downValue = damageEvent._DownValue;

                            if (downValue > 0f)
                            {
                                isDamageAimation = true;
                            }
                        }
                    }
                    break;
            }
        }

        // The hero switches to a damaged state only from idle or movement states: the AutoPlayer
        // ones in auto play, ActorIdle or ActorRun otherwise.
        if (isDamageAimation && IsHero())
        {
            ObjectState currentState = _StateMachine._CurrentKey;

            if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
            {
                if (currentState == ObjectState.AutoPlayerIdle ||
                    currentState == ObjectState.AutoPlayerMoveToAttack ||
                    currentState == ObjectState.AutoPlayerMoveToTarget ||
                    currentState == ObjectState.AutoPlayerMoveToWayPoint)
                {
                    ChangeState(ObjectState.AutoPlayerDamaged);
                }
            }
            else
            {
                if (currentState == ObjectState.ActorIdle || currentState == ObjectState.ActorRun)
                {
                    ChangeState(ObjectState.ActorDamaged);
                }
            }
        }
    }

    // 체력 추가
    public override void AddHp(int deltaHp, bool dontSendToNetwork = false)
    {
        // An auto-play hero losing HP raises the auto-skill rate by the percent of max HP lost
        // times the damaged multiplier; losing 50 of 1000 HP with a multiplier of 2 adds 10. The
        // hero's low-HP warning is re-evaluated after every change.
        base.AddHp(deltaHp, dontSendToNetwork);

        if (deltaHp < 0 && IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
        {
            float rate = ((float)deltaHp * (-1) / _MaxHp) * 100;
            _autoUseSkillRate += rate * _addUseSkillRateDamaged;
        }

        if (IsHero())
        {
            if (CheckWarningHp())
            {
                ShowWarningHp();
            }
            else
            {
                HideWarningHp();
            }
        }
    }

    // 마나 추가
    public override void AddMp(int deltaMp, bool isShowValue = true)
    {
        // The hero reports every non-zero change to the network proxy before applying it locally.
        if (IsHero() && deltaMp != 0)
        {
            NetProxy.PlayerProxy.AddMp(this, deltaMp);
        }

        // Floating text appears only for gains above 1 with isShowValue set, so +1 and losses show
        // nothing.
        if (deltaMp > 1 && isShowValue)
        {
            _CombatValueShowOrderController.Create(
            UICtnCombatValueBase.UIType.MPRecovery,
            1.5f,
            this,
            new Vector3(0, _Height, 0),
            deltaMp, UICtnCombatValueBase.MoveType.Linear, 0);
        }

        float mp = _CurrentMp + deltaMp;
        // Clamped to [0, _MaxMp]: 95 plus 10 with a maximum of 100 gives 100, and 5 minus 10 gives
        // 0.
        mp = Mathf.Clamp(mp, 0, _MaxMp);

        _CurrentMp = mp;

        if (IsHero())
        {
            if (CheckWarningMp())
            {
                ShowWarningMp();
            }
            else
            {
                HideWarningMp();
            }
        }

        RefreshMpBar();
    }

    /// <summary>
    /// Restores full HP and MP, zeroes the fever bar and the fury gauge, and ends fever with
    /// remainCheck set only for the hero. The fury reset is sent for the hero's actor root, not for
    /// this object.
    /// </summary>
    public override void Reset()
    {
        SetHp((int)_MaxHp);
        SetMp((int)_MaxMp);
        RefreshHpBar();
        RefreshMpBar();

        if (_uiPlayerStateBar != null)
        {
            _uiPlayerStateBar.UpdateFever(0f);
        }

        // 페어리 게이지도 초기화
        NetProxy.PlayerProxy.Fury(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, 0f);

        if (IsHero())
        {
            HideWarningHp();
        }

        EndFever(IsHero());

        _AbsoluteStatKey = ObjectState.None;
    }

    #region Managed UI Function
    // 체력바 업데이트
    public override void RefreshHpBar()
    {
        // The hero's bar only hides the low-HP warning here; AddHp and ShowWarningHp are what show
        // it. In async PVP the Hero HUD slot is refreshed whichever player calls this.
        if (IsHero() && _uiPlayerStateBar != null)
        {
            _uiPlayerStateBar.RefreshHealth(_CurrentHp, _MaxHp);

            //낮은 체력 이미지 체크
            if (!CheckWarningHp())
            {
                HideWarningHp();
            }

        }

        // PVP중 일 경우
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp)
        {
            SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.Hero);
        }
    }

    // 마나바 업데이트
    public override void RefreshMpBar()
    {
        // Same pattern as RefreshHpBar, for MP.
        if (IsHero() && _uiPlayerStateBar != null)
        {
            _uiPlayerStateBar.RefreshMana(_CurrentMp, _MaxMp);

            // 낮은 마나 이미지 체크
            if (!CheckWarningMp())
            {
                HideWarningMp();
            }
        }

        // PVP중 일 경우
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp)
        {
            SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.Hero);
        }
    }
    #endregion

    // 레벨변화 ( 레벨업 클래스업 파라곤 레벨 업 )
    public override void Levelup(LevelType type)
    {
        // Hero only, and not while dead. The level-up buff group is stamped and distributed to
        // targets through ObjectManager.
        if (!IsHero()) return;
        if (_IsDie) return;

        NetProxy.PlayerProxy.LevelUp(this, type);

        List<BuffEvent> events = GameUtil.GetBuffs(320999001, this);

        SetSendBuffEvents(events);
        
        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(events);
    }

    // 일정 수치가 채워졌을 때 발동됨
    public override void FuryStart()
    {
        // 나의 분노 게이지는 내가 알려주어야 함.
        if (!IsHero()) return;
        if (_IsDie) return;

        // Two buff groups are stamped and distributed in turn, the first one and then the
        // fever-explosion group; only a living hero gets this far.
        List<BuffEvent> events = GameUtil.GetBuffs(320999302, this);
        SetSendBuffEvents(events);

        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(events);

        events = GameUtil.GetBuffs(FeverExplotionTableCode, this);
        SetSendBuffEvents(events);

        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(events);
    }

    // 컨트롤 할당
    public override void ChangePlayerControlType()
    {
        // If the current state must not be interrupted, the idle state matching the control scheme
        // is stored in _AbsoluteStatKey for later; otherwise the change happens at once.
        if (!IsHero()) return;

        if (!CheckChangeDirectionState())
        {
            if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController)
            {
                _AbsoluteStatKey = ObjectState.ActorIdle;
            }
            else if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
            {
                _AbsoluteStatKey = ObjectState.AutoPlayerIdle;
            }
        }
        else
        {
            if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController)
            {
                ChangeState(ObjectState.ActorIdle);
            }
            else if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
            {
                ChangeState(ObjectState.AutoPlayerIdle);
            }
        }
    }

    /// <summary>
    /// Returns false in cinematic, death, end-game, skill, fury-start, damage and crowd-control
    /// states, in both manual and auto-play forms; non-heroes always return true.
    /// </summary>
    public override bool CheckChangeDirectionState()
    {
        if (!IsHero()) return true;

        if (_CurrentStateKey == ObjectState.ActorDirection ||
            _CurrentStateKey == ObjectState.ActorResurrection ||
            _CurrentStateKey == ObjectState.ActorDie ||
            _CurrentStateKey == ObjectState.ActorEndGame ||
            _CurrentStateKey == ObjectState.ActorSkillAction ||
            _CurrentStateKey == ObjectState.ActorFuryStart ||
            _CurrentStateKey == ObjectState.ActorDamaged ||
            _CurrentStateKey == ObjectState.ActorKnockBack ||
            _CurrentStateKey == ObjectState.ActorStun ||
            _CurrentStateKey == ObjectState.ActorFrozen ||
            _CurrentStateKey == ObjectState.ActorStone ||
            _CurrentStateKey == ObjectState.ActorSleep ||
            _CurrentStateKey == ObjectState.ActorFear
        )
        {
            return false;
        }
        else if (_CurrentStateKey == ObjectState.AutoPlayerDirection ||
            _CurrentStateKey == ObjectState.AutoPlayerResurrection ||
            _CurrentStateKey == ObjectState.AutoPlayerDie ||
            _CurrentStateKey == ObjectState.AutoPlayerEndGame ||
            _CurrentStateKey == ObjectState.AutoPlayerSkillAction ||
            _CurrentStateKey == ObjectState.AutoPlayerKnockback ||
            _CurrentStateKey == ObjectState.AutoPlayerStun ||
            _CurrentStateKey == ObjectState.AutoPlayerFrozen ||
            _CurrentStateKey == ObjectState.AutoPlayerStone ||
            _CurrentStateKey == ObjectState.AutoPlayerSleep ||
            _CurrentStateKey == ObjectState.AutoPlayerFear
        )
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// In PvpField only death and end-game block overlap. Elsewhere, during skill actions the
    /// current skill decides, so _CurUsingSkill must be set in those states.
    /// </summary>
    public override bool CheckAbleOverlapState()
    {
        if (!IsHero()) return true;

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return CheckAbleOverlapStatePVP();
        }

        if (_CurrentStateKey == ObjectState.ActorDirection || _CurrentStateKey == ObjectState.ActorDie ||
            _CurrentStateKey == ObjectState.ActorEndGame)
        {
            return false;
        }
        else if (_CurrentStateKey == ObjectState.AutoPlayerDirection ||
                _CurrentStateKey == ObjectState.AutoPlayerDie ||
                _CurrentStateKey == ObjectState.AutoPlayerEndGame ||
                _CurrentStateKey == ObjectState.AutoPlayerKnockback ||
                _CurrentStateKey == ObjectState.ActorFuryStart)
        {
            return false;
        }
        else if (_CurrentStateKey == ObjectState.ActorSkillAction ||
            _CurrentStateKey == ObjectState.AutoPlayerSkillAction)
        {
            if (!_CurUsingSkill.IsOverLap())
                return false;
        }
        return true;
    }

    private bool CheckAbleOverlapStatePVP()
    {
        if (_CurrentStateKey == ObjectState.ActorDie || _CurrentStateKey == ObjectState.ActorEndGame)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Blocks the damage motion during skills, fury start, knockback, magnet, fear, frozen, stone
    /// and stun, in both manual and auto forms.
    /// </summary>
    public override bool CheckChangeDamageMotionState()
    {
        if (!IsHero()) return true;

        if (_CurrentStateKey == ObjectState.ActorSkillAction ||
            _CurrentStateKey == ObjectState.ActorFuryStart ||
            _CurrentStateKey == ObjectState.ActorKnockBack ||
            _CurrentStateKey == ObjectState.ActorMagnet ||
            _CurrentStateKey == ObjectState.ActorFear ||
            _CurrentStateKey == ObjectState.ActorFrozen ||
            _CurrentStateKey == ObjectState.ActorStone ||
            _CurrentStateKey == ObjectState.ActorStun)
        {
            return false;
        }
        else if (_CurrentStateKey == ObjectState.AutoPlayerSkillAction ||
            _CurrentStateKey == ObjectState.AutoPlayerKnockback ||
            _CurrentStateKey == ObjectState.AutoPlayerMagnet ||
            _CurrentStateKey == ObjectState.AutoPlayerFear ||
            _CurrentStateKey == ObjectState.AutoPlayerFrozen ||
            _CurrentStateKey == ObjectState.AutoPlayerStone ||
            _CurrentStateKey == ObjectState.AutoPlayerStun)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A Position value that is not a boxed Vector3 sends the target position to the origin. A
    /// Target value that is not an Actor clears _TargetObject to null.
    /// </summary>
    public override void TakeTouchMove(TouchMoveEvent touchMoveEvent)
    {
        if (!IsHero()) return;

        if (touchMoveEvent._TouchMoveType == TouchMoveType.Position)
        {
            if (touchMoveEvent._TouchMoveValue.GetType() == typeof(Vector3))
            {
                Vector3 targetPos = (Vector3)touchMoveEvent._TouchMoveValue;
                _TargetPosition = targetPos;
            }
            else
            {
                _TargetPosition = new Vector3(0f, 0f, 0f);
            }
        }
        else if (touchMoveEvent._TouchMoveType == TouchMoveType.Target)
        {
            Actor tObj = touchMoveEvent._TouchMoveValue as Actor;
            _TargetObject = tObj;
        }
    }

    // Hp Alarm
    protected bool CheckWarningHp()
    {
        // The hero warns at 35% HP or below in combat scenes unless the stage is complete; 350 of
        // 1000 is exactly 0.35 and warns.
        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() ||
            SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() || SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
        {
            if (!IsHero()) return false;

            float ratio = _CurrentHp / _MaxHp;

            //클리어 되었을 경우의도된 모션으로 죽지 않으므로 대상에서 제외
            bool bComplete = false;
            MapControllerBase controller = MapControllerBase.GetStageController();
            if (controller != null)
            {
                if (controller._StageState == StageState.Complete)
                {
                    bComplete = true;
                }
            }

            if (ratio <= 0.35f && bComplete == false)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The warning screen and its sound appear once, while the screen does not exist yet. In auto
    /// play with auto potions and a usable HP potion, a potion use is queued. Calling again
    /// restarts the delay and replaces the queued action.
    /// </summary>
    protected void ShowWarningHp()
    {
        if (!IsHero()) return;

        if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIWarningScreen.GetDefaultName()))
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_caution);
            UIWarningScreen.Create();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName()))
        {
            UIPotionSlot uiObj = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
            if (uiObj != null)
            {
                uiObj.ShowHpPotionAlarm();

                bool usablepotion = uiObj.UsableHpPotion();
                if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto && SingletonBase<GameInfo>.Instance._autoUsePotion && usablepotion)
                {
                    _reserveTimeAutoUseHpPosion = SingletonBase<GameDefines>.Instance.reserveTimeAutoUseHpMpPosion;
                    _ActionAutoUseHpPosion = () =>
                        {
                            // Death is checked when the timer fires, not when the use was queued.
                            if (!_IsDie)
                            {// 죽은 상태에서 포션 이용하는 것에 대한 예외 추가
                                uiObj.UseHpPosion();
                            }
                        };
                }
            }
        }
    }

    /// <summary>
    /// Removes the warning screen and the potion alarm; a potion use already queued is not
    /// cancelled and still runs from Update.
    /// </summary>
    public void HideWarningHp()
    {
        if (!IsHero()) return;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIWarningScreen.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIWarningScreen.GetDefaultName());
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName()))
        {
            UIPotionSlot uiObj = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
            if (uiObj != null)
            {
                uiObj.HideHpPotionAlarm();
            }
        }
    }

    // Mp Alarm
    protected bool CheckWarningMp()
    {
        // Uses a strict below-30% test, so 30 of 100 MP does not warn while 29 does.
        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() ||
            SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() || SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
        {
            if (!IsHero()) return false;

            float ratio = _CurrentMp / _MaxMp;

            //클리어 되었을 경우 해당 사항이 없으므로 대상에서 제외
            bool bComplete = false;

            MapControllerBase controller = MapControllerBase.GetStageController();
            if (controller != null)
            {
                if (controller._StageState == StageState.Complete)
                {
                    bComplete = true;
                }
            }

            if (ratio < 0.3f && bComplete == false)//mp 30&냐 
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Has no hero check of its own; AddMp calls it only for the hero. The queueing works the same
    /// way as in ShowWarningHp.
    /// </summary>
    protected void ShowWarningMp()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName()))
        {
            UIPotionSlot uiObj = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
            if (uiObj != null)
            {
                uiObj.ShowMpPotionAlarm();

                bool usablepotion = uiObj.UsableMpPotion();
                if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto && SingletonBase<GameInfo>.Instance._autoUsePotion && usablepotion)
                {
                    _reserveTimeAutoUseMpPosion = SingletonBase<GameDefines>.Instance.reserveTimeAutoUseHpMpPosion;
                    _ActionAutoUseMpPosion = () =>
                        {
                            if (!_IsDie)
                            {
                                uiObj.UseMpPosion();
                            }
                        };
                }
            }
        }
    }

    protected void HideWarningMp()
    {
        if (!IsHero()) return;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName()))
        {
            UIPotionSlot uiObj = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
            if (uiObj != null)
            {
                uiObj.HideMpPotionAlarm();
            }
        }
    }

    // --- fever related ---
    public void StartFever()
    {
        // 나의 분노 게이지는 내가 알려주어야 함.
        if (!IsHero() && !IsPuppet()) return;
        // Works only for the hero or a puppet and does nothing while fever is on. The hero also
        // notifies the network and bumps counters for infinity and boss-relay modes.
        if (_Isfever) return;

        if (IsHero())
        {
            NetProxy.PlayerProxy.Fever(this);

            switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
            {
                case SceneType.ModeInfinity: SingletonGameObjectBase<ModeInfinityManager>.Instance._FuryCount++; break;
                case SceneType.ModeBossRelay: SingletonGameObjectBase<ModeBossRelayManager>.Instance._ServerLog._UsedFury++; break;
            }
        }

        // Swaps to fever materials first, so the effects below attach to an already recoloured
        // mesh.
        Switch(true);

        // 팔려갔엉멍.. 이펙트 오프셋에 참조해야할 본. 허리
        Transform spine1 = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "Bip001 Spine");
        // feedback 팔려갔엉멍.. 이펙트 오프셋에 참조해야할 본. 나이브 추가(머리)
        Transform head = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "Bip001 Head");

        // fever mode 이펙트 생성
        _feverEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.Fever), "AssetBundleCacheAutoDelete", transform, null);
        _feverEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
        // The fever effect lives under the EffectManager root and follows the spine bone through a
        // TraceObject, keeping its spawn offset.
        TraceObject traceObject = _feverEffect._RootObject.GetComponent<TraceObject>();


        if (traceObject == null)
        {
            traceObject = _feverEffect._RootObject.AddComponent<TraceObject>();
        }

        if (traceObject != null)
        {
            traceObject.SetOffset(spine1, _feverEffect.transform.position - spine1.position);
        }

        if (IsHero())
        {
            _feverScreenEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.FeverScreen), "AssetBundleCacheAutoDelete", Camera.main.transform, null);
            _feverScreenEffect.SetParent(Camera.main.transform);

            // On the two listed 1440-high screen sizes, the screen effect is widened to 1.13 on x.
            if (((Screen.width == 2960) || (Screen.width == 2792)) && Screen.height == 1440)
            {
                // 레티나 3배 이펙트가 잘림으로 가로 확대
                Vector3 scale = _feverScreenEffect.transform.localScale;
                scale.x = 1.13f;
                _feverScreenEffect.transform.localScale = scale;
            }
        }

        // feedback feverMode눈 이펙트 생성
        _feverEyesEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("fever"), "AssetBundleCacheAutoDelete", head, null);
        // The eye effect is parented to the head bone and its local transform is reset, so it sits
        // exactly on the bone.
        _feverEyesEffect.transform.localPosition = Vector3.zero;
        _feverEyesEffect.transform.localRotation = Quaternion.identity;
        _feverEyesEffect.transform.localScale = Vector3.one;

        // fever buff target 적용
        if (_feverBuffs == null)
        {
            _feverBuffs = new Dictionary<int, List<Buff>>();
        }

        if (!_feverBuffs.ContainsKey(_UniqueCode))
        {
            _feverBuffs.Add(_UniqueCode, new List<Buff>());
        }

        List<BuffEvent> buffEvents = null;

        // 자기자신에게 적용
        buffEvents = GameUtil.GetBuffs(320999002, this, null);
        for (int i = 0, max = buffEvents.Count; i < max; ++i)
        {
            buffEvents[i]._BuffTotalTime = _FeverModeHoldingtime;
        }
        for (int i = 0, max = buffEvents.Count; i < max; ++i)
        {
            _feverBuffs[_UniqueCode].Add(TakeBuff(buffEvents[i]));
        }

        // 파티에게 적용
        buffEvents = GameUtil.GetBuffs(320999102, this, null);
        for (int i = 0, max = buffEvents.Count; i < max; ++i)
        {
            buffEvents[i]._BuffTotalTime = _FeverModeHoldingtime;
        }

        for (int i = 0, max = buffEvents.Count; i < max; ++i)
        {
            _feverBuffs[_UniqueCode].Add(TakeBuff(buffEvents[i]));
        }

        // The timer and flag are set only after the buffs, then subclasses update their attack
        // effects using the new flag.
        _feverHoldingTime = _FeverModeHoldingtime;
        _Isfever = true;

        CheckUserFeverAttackEffect();

        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_feverstart);

        // fever 이용수 update
        if (IsHero())
        {
            SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useFeverCount += 1;
        }
    }

    // 필드 끝났을때 해당 fever사운드를 정지시킴.
    public void StopSoundByEndField()
    {
        // Stops the sound but keeps the reference; EndFever stops it again and clears it.
        if (_feverSound != null)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_feverSound);
        }
    }

    // feedback 활성화에 따른 피버 스크린 효과 컨트롤
    public void SetScreenFeverEffectActive(bool bActive)
    {
        // Shows or hides the hero's fever screen overlay without ending fever.
        if (_feverScreenEffect != null)
        {
            _feverScreenEffect.gameObject.SetActive(bActive);
        }
    }

    // exceptPlayer는 field종료시에 넘겨줌.
    public void EndFever(bool remainCheck = false)
    {
        // Safe to call when fever is not on, because each part checks for null. Fever buffs are
        // marked finished rather than removed here. The dictionary entry is dropped, and the
        // dictionary is nulled once empty.
        if (!IsHero() && !IsPuppet()) return;

        #region fever mode 패시브
        // fever mode 버프 제거
        if (_feverBuffs != null)
        {
            if (_feverBuffs.ContainsKey(_UniqueCode))
            {
                for (int i = 0, max = _feverBuffs[_UniqueCode].Count; i < max; ++i)
                {
                    if (_feverBuffs[_UniqueCode][i] != null)
                    {
                        _feverBuffs[_UniqueCode][i]._IsFinished = true;
                    }
                }
            }

            _feverBuffs.Remove(_UniqueCode);
            if (_feverBuffs.Count == 0)
            {
                _feverBuffs = null;
            }
        }
        #endregion fever mode 패시브

        #region 이펙트 및 사운드 정지
        // 색 원상태 복구
        Switch(false);

        // 이펙트 정지
        if (_feverEffect != null)
        {
            // Effects are deleted by hash code with a delay of 0, and each reference is cleared so
            // a second call does nothing.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_feverEffect.GetHashCode(), 0);
            _feverEffect = null;
        }

        if (_feverScreenEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_feverScreenEffect.GetHashCode(), 0);
            _feverScreenEffect = null;
        }

        if (_feverEyesEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_feverEyesEffect.GetHashCode(), 0);
            _feverEyesEffect = null;
        }

        // fever cool down 사운드 정지
        if (_feverSound != null)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_feverSound);
            _feverSound = null;
        }
        #endregion 이펙트 및 사운드 정지

        // hero만 피버 모드 불가능으로 변환
        if (IsHero())
        {
            // Only the hero resets the shared fever state, passing remainCheck through.
            SingletonGameObjectBase<FieldPlayManager>.Instance.ResetFever(remainCheck);
        }

        // The flag is cleared before subclasses recheck, so they see fever as off.
        _Isfever = false;
        CheckUserFeverAttackEffect();
    }

    /// <summary>
    /// Only Hammerlin and Knight subclasses react to a fever change; other classes do nothing here.
    /// </summary>
    protected void CheckUserFeverAttackEffect()
    {
        if (this is HammerlinBase)
        {
            HammerlinBase hammerlinBase = this as HammerlinBase;

            if (hammerlinBase != null)
            {
                hammerlinBase.CheckFeverAttackEffect();
            }

        }
        else if (this is KnightBase)
        {
            KnightBase knightBase = this as KnightBase;

            if (knightBase != null)
            {
                knightBase.CheckFeverAttackEffect();
            }
        }
    }
    // --- fever related ---
    protected override void _Spawn()
    {
        // AI heroes get a kinematic rigidbody (added only if missing) with huge drag and frozen X
        // and Z rotation. Heroes and puppets get a frictionless, bounceless physic material only
        // when their capsule is newly added. Every branch sets the same capsule size.
        base._Spawn();

        if (IsAIHero())
        {
            Rigidbody rigid = gameObject.GetComponent<Rigidbody>();
            if (rigid == null)
            {
                rigid = gameObject.AddComponent<Rigidbody>();
                rigid.isKinematic = true;
                rigid.useGravity = false;
                rigid.drag = 9999999f;
                rigid.angularDrag = float.PositiveInfinity;
                rigid.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            }

            CapsuleCollider collision = gameObject.GetComponent<CapsuleCollider>();
            if (collision == null)
            {
                collision = gameObject.AddComponent<CapsuleCollider>();
            }
            collision.isTrigger = false;

            collision.radius = 0.005f;
            collision.height = 0.015f;
            // Direction 1 is the Y axis for Unity's CapsuleCollider, so the capsule stands
            // upright.
            collision.direction = 1;
            collision.center = new Vector3(0, 0.0076f, 0);
        }

        if (IsHero() || IsPuppet())
        {
            CapsuleCollider collision = gameObject.GetComponent<CapsuleCollider>();
            if (collision == null)
            {
                collision = gameObject.AddComponent<CapsuleCollider>();

                PhysicMaterial physic = new PhysicMaterial("Player");
                physic.dynamicFriction = 0;
                physic.staticFriction = 0;
                physic.bounciness = 0f;
                physic.frictionCombine = PhysicMaterialCombine.Minimum;
                physic.bounceCombine = PhysicMaterialCombine.Minimum;
                physic.frictionDirection2 = new Vector3(0f, 0f, 0f);
                physic.dynamicFriction2 = 0;
                physic.staticFriction2 = 0;
                collision.material = physic;
            }
            collision.isTrigger = false;

            collision.radius = 0.005f;
            collision.height = 0.015f;
            collision.direction = 1;
            collision.center = new Vector3(0, 0.0076f, 0);


        }
    }

    /// <summary>
    /// Two hit-type names map to keys here; any other name falls through to the base class.
    /// </summary>
    public override int GetBeatenEffectPathKey(string hitTypeName, DamageEvent damageEvent = null)
    {
        switch (hitTypeName)
        {
            case "normal_001": return 550120;
            case "normal_pvp": return 550139; // P2P
        }

        return base.GetBeatenEffectPathKey(hitTypeName, damageEvent);
    }

    /// <summary>
    /// "hit_flare" shares its key with the "normal_001" beaten effect; other names go to the base
    /// class.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        switch (effectName)
        {
            case "dash": return 550127;
            case "moving_dust": return 550114;
            case "hit_flare": return 550120;
        }

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Only AI heroes may switch to following, and not while attacking, using a skill or starting
    /// fury.
    /// </summary>
    public virtual bool IsChangeFollowMove()
    {
        if (!IsAIHero()) return false;

        if (_CurrentStateKey == ObjectState.ActorAttack ||
            _CurrentStateKey == ObjectState.ActorSkillAction ||
            _CurrentStateKey == ObjectState.ActorFuryStart)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Party and PVP play route buffs through NetWorkPlayTakeBuff; other modes use the base
    /// handling.
    /// </summary>
    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party || SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
            return NetWorkPlayTakeBuff(buffEvent);

        return base.TakeBuff(buffEvent);
    }

    // 파티플레이의 핵폭탄같은것.
    protected virtual Buff NetWorkPlayTakeBuff(BuffEvent buffEvent)
    {
        // Returns null when the buff is refused or ousting, and for oust buffs. Damage buffs and
        // the three listed codes are cloned into _TempEvent before the buff is made.
        if (!CheckAbleTakeBuff(buffEvent))
        {
            return null;
        }

        BuffCodes code = (BuffCodes)buffEvent._BuffCode;

        if (Buff.IsOustBuff(buffEvent._BuffCode))
        {
            return null;
        }

        // 복구
        if (Buff.IsDamageBuff(buffEvent._BuffCode) || buffEvent._BuffCode == 330130001 || buffEvent._BuffCode == 330130005 || buffEvent._BuffCode == 330130009)
        {
            _TempEvent = buffEvent.Clone();
        }

        Buff b = BuffMaker.MakeBuff(buffEvent, this);

        if (b != null)
        {
            // A PVP puppet forwards a buff only when it targets others, is neither Hp_Up nor
            // damage, comes from a different owner, and UDP sending is on.
            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP && IsPuppet()
                && buffEvent._TargetType != BuffTargrtType.MySelf && code != BuffCodes.Hp_Up
                && !Buff.IsDamageBuff(buffEvent._BuffCode)
                && (buffEvent._Owner != null) && (buffEvent._Owner != this) && _IsUdpSend)
            {
                // P2P버프 송신
                SingletonGameObjectBase<PVPNetManager>.Instance.SendRemoteSetBuff(buffEvent);
            }

            TakeBuffProcess(b);
        }

        return b;
    }

    /// <summary>
    /// After the base processing, an unfinished skill-cooldown status buff makes every skill
    /// recompute its cooldown.
    /// </summary>
    public override void TakeBuffProcess(Buff newBuff)
    {
        base.TakeBuffProcess(newBuff);

        if (!newBuff._IsFinished)
        {
            BuffCodes buffCode = (BuffCodes)newBuff._BuffCode;
            switch (buffCode)
            {
                case BuffCodes.Status_Up:
                    {
                        ObjectStatusType statusCode = (ObjectStatusType)newBuff._StatusCode;
                        switch (statusCode)
                        {
                            case ObjectStatusType.Basic_SkillCoolTime:
                                {
                                    Dictionary<int, Skill>.Enumerator iter = _MySkills.GetEnumerator();

                                    while (iter.MoveNext())
                                    {
                                        iter.Current.Value.RefreshCoolTime();
                                    }
                                }
                                break;
                        }
                    }
                    break;

                default:
                    break;
            }
        }
    }

    //각 클래스 별 AutoPlay Manual 되면 자동으로 Idle로 이동
    public void OperationChangeAuto(ObjectState stateKey, params object[] args)
    {
        // While the player is in a cinematic, resurrection, end-game, skill, fury-start, damage or
        // crowd-control state, the requested state is stored in _AbsoluteStatKey instead of
        // applied. Otherwise the change happens at once with proxying on.
        if (_CurrentStateKey == ObjectState.ActorDirection ||
            _CurrentStateKey == ObjectState.ActorResurrection ||
            _CurrentStateKey == ObjectState.ActorEndGame ||
            _CurrentStateKey == ObjectState.ActorSkillAction ||
            _CurrentStateKey == ObjectState.ActorFuryStart ||
            _CurrentStateKey == ObjectState.ActorDamaged ||
            _CurrentStateKey == ObjectState.ActorKnockBack ||
            _CurrentStateKey == ObjectState.ActorStun ||
            _CurrentStateKey == ObjectState.ActorFrozen ||
            _CurrentStateKey == ObjectState.ActorStone ||
            _CurrentStateKey == ObjectState.ActorSleep ||
            _CurrentStateKey == ObjectState.ActorFear)
        {
            _AbsoluteStatKey = stateKey;
            return;
        }
        else if (_CurrentStateKey == ObjectState.AutoPlayerDirection ||
            _CurrentStateKey == ObjectState.AutoPlayerResurrection ||
            _CurrentStateKey == ObjectState.AutoPlayerEndGame ||
            _CurrentStateKey == ObjectState.AutoPlayerSkillAction ||
            _CurrentStateKey == ObjectState.AutoPlayerKnockback ||
            _CurrentStateKey == ObjectState.AutoPlayerStun ||
            _CurrentStateKey == ObjectState.AutoPlayerFrozen ||
            _CurrentStateKey == ObjectState.AutoPlayerStone ||
            _CurrentStateKey == ObjectState.AutoPlayerSleep ||
            _CurrentStateKey == ObjectState.AutoPlayerFear)
        {
            _AbsoluteStatKey = stateKey;
            return;
        }
        ChangeState(stateKey, true, args);
    }

    // 각 클래스별 현 Actor 상태에 따라 상태 진입에 제한을 둔다
    public override void ChangeState(ObjectState stateType, bool isProxyState = true, params object[] args)
    {
        // A dead player accepts only a resurrection (manual or auto) or ActorWinpose; any other
        // request is silently dropped.
        if (_CurrentStateKey == ObjectState.ActorDie || _CurrentStateKey == ObjectState.AutoPlayerDie)
        {
            if (stateType != ObjectState.ActorResurrection && stateType != ObjectState.AutoPlayerResurrection && stateType != ObjectState.ActorWinpose)
            {
                return;
            }
        }
        base.ChangeState(stateType, isProxyState, args);
    }

    /// <summary>
    /// During normal or skill invincibility, only oust or beneficial buffs pass. Frame
    /// invincibility rejects everything, even after that check.
    /// </summary>
    public override bool CheckTakeBuff(BuffEvent buffEvt)
    {
        bool result = true;

        if (_isInvincible || _isSkillInvincible)
        {
            result = CheckInvincibleTakeBuff(buffEvt._BuffCode);
        }

        if (_isFrameInvincible)
        {
            result = false;
        }

        return result;
    }

    public bool CheckInvincibleTakeBuff(int buffCode)
    {
        if (Buff.IsOustBuff(buffCode) || Buff.IsBeneficialBuff(buffCode))
        {
            return true;
        }

        return false;
    }

    //필드에서 사망에대한 처리
    public override void DieProcess()
    {
        // Counts a dungeon death toward achievements only for a locally controlled player (not a
        // puppet or AI hero) in a Field scene.
        base.DieProcess();
        if (!IsPuppet() && (!IsAIHero()) && (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field))
        {
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_PlayDungeonDie, 1);
        }
    }

    /// <summary>
    /// Passing the maximum wraps to the minimum: with min 1 and max 3 the count goes 1, 2, 3, then
    /// adding 1 gives 4 and it resets to 1.
    /// </summary>
    public void AddAttackCount(int addCount = 1)
    {
        _CurAttackCount += addCount;

        if (_CurAttackCount > _MaxAttackCount)
        {
            ResetAttackCount();
        }
    }

    /// <summary>
    /// Also closes the combo window and clears the next-attack flag, so a reset starts the combo
    /// over.
    /// </summary>
    public void ResetAttackCount()
    {
        ResetNextComboTime();
        _CurAttackCount = _MinAttackCount;
        _isNextAttack = false;
    }

    public void SetUdpSend(bool isUdpSend)
    {
        _IsUdpSend = isUdpSend;
    }

    public void ResetRuneSKills(int characterSeq)
    {
    }

    /// <summary>
    /// Replaces stage-blessing passives (ID -100012). Each blessing whose buff row has a
    /// status_code applies that status and bumps the stage buff counter; blessings without one are
    /// skipped and not counted.
    /// </summary>
    public void SetStageBless()
    {
        RemovePassiveById(-100012);

        List<BlessInfo> result = SingletonGameObjectBase<BlessManager>.Instance.GetStageBless();
        int statusCode = 0;
        for (int i = 0, cnt = result.Count; i < cnt; ++i)
        {
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(result[i]._BuffCode, "status_code"))
            {
                continue;
            }

            statusCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(result[i]._BuffCode, "status_code");
            SetBless(statusCode, result[i]._BuffValue._Value, -100012);
            SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._useBuffCount += 1;
        }
    }

    /// <summary>
    /// Replaces cash-blessing passives (ID -100011); unlike stage blessings, the buff code itself
    /// is used as the status type.
    /// </summary>
    public void SetCashBless()
    {
        RemovePassiveById(-100011);

        List<BlessInfo> result = SingletonGameObjectBase<BlessManager>.Instance.GetCashBlessList();

        for (int i = 0, cnt = result.Count; i < cnt; ++i)
        {
            SetBless(result[i]._BuffCode, result[i]._BuffValue._Value, -100011);
        }
    }

    /// <summary>
    /// Reports the blessing to the network proxy, then adds its value to the status whose type
    /// equals buffCode. The id is passed only to the proxy.
    /// </summary>
    public void SetBless(int buffCode, float buffValue, int id)
    {
        NetProxy.PlayerProxy.Bless(this, buffCode, buffValue, id);

        BuffValueType buffValueType = BuffValueType.Percent;
        AddStatusBuffValue((ObjectStatusType)buffCode, buffValue);
    }

    /// <summary>
    /// The window lasts 0.5 s by default and counts down in Update.
    /// </summary>
    public void SetAllowComboTime(float time = 0.5f)
    {
        _AllowComboTime = time;
    }

    public void SetLastZoneBlockTriggerHashCode(ZoneBlockTrigger trigger)
    {
        _LastZoneBlockTriggerHashCode = trigger.GetHashCode();
    }

    /// <summary>
    /// Base players have no puppet state handler; subclasses may return one.
    /// </summary>
    public virtual PuppetStateHandler GetStateHandler()
    {
        return null;
    }

    /// <summary>
    /// Linear search that returns the first passive with the code, or null.
    /// </summary>
    public Passive GetPassive(int code)
    {
        for (int i = 0; i < _MyPassives.Count; ++i)
        {
            if (_MyPassives[i]._Code == code)
            {
                return _MyPassives[i];
            }
        }

        return null;
    }

    public bool IsPassive()
    {
        if (_MyPassives.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Every active passive is checked, without stopping at the first match; the result is true if
    /// any of them executed.
    /// </summary>
    public bool PassiveExecution(Passive.ConditionType conditionType, ObjectBase target, params object[] args)
    {
        bool ret = false;

        for (int i = 0, max = _MyPassives.Count; i < max; ++i)
        {
            if ((_MyPassives[i]._IsActive) && (_MyPassives[i].ConditionExecution(conditionType, target, args)))
            {
                ret = true;
            }
        }

        return ret;
    }

    // overrides ----------------
    public override void DistributionBuffEvent(List<ObjectBase> objList, BuffEvent evt)
    {
        // Unless this type is being cached, give-before passives run before the base distribution
        // and give-after passives after it.
        List<ObjectBase> listexceptionalData = new List<ObjectBase>();
        for (int i = 0, cnt = objList.Count; i < cnt; i++)
        {
            if (objList[i] != null && objList[i]._IsDie)
                listexceptionalData.Add(objList[i]);
        }

        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
        {
            // 살아있는 대상일 때 passive가 발동됨( 나만 hp_up을 걸어서 힐해주는 경우 )
            TryInvokePassive(AutoInvoke.ProcessType.GiveBuff_Before, objList, evt);
        }

        base.DistributionBuffEvent(objList, evt);

        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
        {
            // 움직이는 대상에 누구한테도 피해가 입히지 않았지만, 죽이기는 했을 때 발동.
            TryInvokePassive(AutoInvoke.ProcessType.GiveBuff_After, objList, evt);
        }
    }

    public override void DistributionBuffEvent(ObjectBase obj, BuffEvent evt)
    {
        // Each target gets its own clone, so passive bonuses added for one target do not leak into
        // the others.
        BuffEvent distEvt = evt.Clone();

        #region set Data before attack.
        DamageEvent damageEvt = distEvt as DamageEvent;
        Actor actor = obj as Actor;
        if (damageEvt != null && actor != null)
        {
            // 타격대상이 플레이어
            if (actor.IsPlayer())
            {
                //  타격대상에 따른 조건 데이터 적용
                SetPassiveData(damageEvt, Passive.ConditionType.EnemyPlayer);
            }

            // 엘리트 몬스터일 경우
            if (GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Monster))
            {
                if (GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Boss) ||
                    GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ExistType.AIBoss))
                {
                    SetPassiveData(damageEvt, Passive.ConditionType.EnemyEliteMonster);
                }
            }

            // 몬스터 코드, 오브젝트 코드(일반, 소환 등) 설정
             SetPassiveHitForEnemy(damageEvt, obj);
        }
        #endregion set Data before attack.

        #region send event to object
        // The target receives the modified clone, with the clone's own owner as sender.
        obj.OnMessage(distEvt._Owner, distEvt);
        #endregion

    }
    public void SetDefaultBeatenEffect(string effectName)
    {
        _defaultBeatenEffect = effectName;
    }


    // passive data 설정
    protected void SetPassiveData(DamageEvent d, Passive.ConditionType conditionType)
    {
        // Attack gains scale with the weapon stat: weapon minimum 200 and a passive value of 10
        // add 200 × 0.1 = 20. Critical chance and critical damage are added as they are, and skill
        // attack is added as value × 0.01.
        d._NormalAtkMin = d._NormalAtkMin + GetStatusValue(ObjectStatusType.Weapon_AtkMin) * (Passive.GetPassiveValue(this, Passive.ActionType.NormalAtk, conditionType) * 0.01f);
        d._NormalAtkMax = d._NormalAtkMax + GetStatusValue(ObjectStatusType.Weapon_AtkMax) * (Passive.GetPassiveValue(this, Passive.ActionType.NormalAtk, conditionType) * 0.01f);
        d._CriProbability += Passive.GetPassiveValue(this, Passive.ActionType.CriProb, conditionType);
        d._CriAtkAddRatio += Passive.GetPassiveValue(this, Passive.ActionType.CriAtk, conditionType);
        d._SkillAtkAddRatio += Passive.GetPassiveValue(this, Passive.ActionType.SkillAtk, conditionType) * 0.01f;
    }

    /// <summary>
    /// Applies the damage action of every passive whose category or target-code condition holds for
    /// the target. A missing action, or one that is not an AddDamageAction, is logged and skipped.
    /// </summary>
    protected void SetPassiveHitForEnemy(DamageEvent d, ObjectBase obj)
    {
        for (int i = 0; i < _MyPassives.Count; ++i)
        {
            if (_MyPassives[i] == null || _MyPassives[i]._Condition == null)
            {
                continue;
            }

            if (_MyPassives[i]._Condition._Type != Passive.ConditionType.CategoryCode &&
                _MyPassives[i]._Condition._Type != Passive.ConditionType.TargetCode)
            {
                continue;
            }

            if (!_MyPassives[i]._Condition.IsValidCondition(obj))
            {
                continue;
            }

            if (_MyPassives[i]._Action == null)
            {
                Debug.LogError("Action is null");
                continue;
            }

            Passive.AddDamageAction damageAction = _MyPassives[i]._Action as Passive.AddDamageAction;

            if (damageAction == null)
            {
                Debug.LogError("damageAction is null");
                continue;
            }
            damageAction.Active(this, d);
        }
    }

    protected override float GetConstDamage()
    {
        return _TrueDamage;
    }

    /// <summary>
    /// Converts the reduction percent to a fraction; 15 gives 0.15.
    /// </summary>
    protected override float GetAddReduce()
    {
        return _DamageReduction * 0.01f;
    }

    /// <summary>
    /// When the attacker is an actor, defence grows by armour × the condition's NormalDef percent,
    /// with the elite condition taking precedence over the player one. The ignore-defence fraction
    /// is clamped to [0, 1]: defence 100 with 0.3 ignored gives 70, and 1.5 ignored gives 0.
    /// </summary>
    protected override float GetDefValue(DamageEvent damageEvent)
    {
        Actor actor = damageEvent.GetRealOwner() as Actor;

        if (actor != null)
        {
            Passive.ConditionType conditionType = Passive.ConditionType.None;

            // 타격대상이 플레이어
            if (actor.IsPlayer())
            {
                conditionType = Passive.ConditionType.EnemyPlayer;
            }

            // 엘리트 몬스터일 경우
            if (GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Monster))
            {
                if (GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Boss) ||
                    GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ExistType.AIBoss))
                {
                    conditionType = Passive.ConditionType.EnemyEliteMonster;
                }
            }

            float def = _NormalDef;

            if (conditionType != Passive.ConditionType.None)
            {
                def += GetStatusValue(ObjectStatusType.Armor_Def) * Passive.GetPassiveValue(this, Passive.ActionType.NormalDef, conditionType) * 0.01f;
            }

            def *= Mathf.Clamp((1.0f - damageEvent._IgnoreDefenseValue), 0f, 1f);
            // 방어력 무시
            return def;
        }

        return base.GetDefValue(damageEvent);
    }

    // Passive 제거
    public void RemovePassiveById(int id)
    {
        // Iterates backward so RemoveAt does not skip the entry after a removed one. Each match is
        // deactivated first, and buffs are re-arranged once at the end.
        for (int i = _MyPassives.Count - 1; i >= 0; --i)
        {
            if (_MyPassives[i]._ID == id)
            {
                _MyPassives[i].DeActive();
                _MyPassives[i] = null;
                _MyPassives.RemoveAt(i);
            }
        }

        ArrangeBuff();
    }

    /// <summary>
    /// Rolls the chances in list order and stops at the first success. Poison and bleeding tick
    /// every 0.2 s for 2 s at 2% of max HP, slow halves speed for 5 s, and stun lasts 2 s. A
    /// successful roll on any other type returns null.
    /// </summary>
    public BuffEvent GetAbnormalPassive(bool critical)
    {
        BuffEvent invokePassiveBuff = null;

        List<Passive.AbnormalProbInfo> probInfoList = null;
        if (critical == false)
            probInfoList = _probInfoList;
        else
            probInfoList = _criProbInfoList;

        // 상태이상 발동 패시브
        if (probInfoList != null && probInfoList.Count > 0)
        {
            for (int i = 0, cnt = probInfoList.Count; i < cnt; ++i)
            {
                // 100이고, 만분율
                if ((Random.Range(0f, 10000f) * 0.01f) < probInfoList[i]._AbnormalProb)
                {
                    switch (probInfoList[i]._AbnormalProbType)
                    {

                        case Passive.ActionType.PoisonProb:
                            invokePassiveBuff = new BuffEvent(new BuffEventInfo(0)
                            {
                                _Owner = this,
                                _BuffCode = (int)BuffCodes.Poison,
                                _BuffTickTime = 0.2f,
                                _BuffTotalTime = 2f,
                                _BuffValue = 2,
                                _BuffValueType = BuffValueType.MaxHpPercent
                            });
                            break;

                        case Passive.ActionType.BleedingProb:
                            invokePassiveBuff = new BuffEvent(new BuffEventInfo(0)
                            {
                                _Owner = this,
                                _BuffCode = (int)BuffCodes.Bleeding,
                                _BuffTickTime = 0.2f,
                                _BuffTotalTime = 2f,
                                _BuffValue = 2,
                                _BuffValueType = BuffValueType.MaxHpPercent
                            });
                            break;

                        case Passive.ActionType.SlowProb:
                            invokePassiveBuff = new BuffEvent(new BuffEventInfo(0)
                            {
                                _Owner = this,
                                _BuffCode = (int)BuffCodes.Slow,
                                _BuffTotalTime = 5f,//감소시간초
                                _BuffValue = 50f,//%
                                _BuffValueType = BuffValueType.Percent
                            });
                            break;

                        case Passive.ActionType.StunProb:

                            invokePassiveBuff = new BuffEvent(new BuffEventInfo(0)
                            {
                                _Owner = this,
                                _BuffCode = (int)BuffCodes.Stun,
                                _BuffTotalTime = 2f,//감소시간초
                                _BuffValue = 50f,//%
                            });
                            break;
                    }
                    break;
                }
            }
        }

        return invokePassiveBuff;
    }

    /// <summary>
    /// Works only for damage buffs that did not come from an invoke passive. Targets are filtered
    /// to living actors that count as enemies: other players in PvpField, monsters elsewhere. Every
    /// selected passive then receives that list, even if it is empty.
    /// </summary>
    public void TryInvokePassive(AutoInvoke.ProcessType processType, List<ObjectBase> objList, BuffEvent evt)
    {
        // Damage인 경우에선 시전자의 버프 타입도 피격시 발동 되도록 적용
        if (!Buff.IsDamageBuff(evt._BuffCode) || (evt._SourceType == BuffSourceType.Invoke))
        {
            return;
        }

        List<AutoInvoke.InvokePassive> list = SelectInvokePassive(processType);

        if (list != null)
        {
            List<ObjectBase> total = new List<ObjectBase>();

            for (int i = 0, max = objList.Count; i < max; ++i)
            {
                if (objList[i] == null || objList[i] == null || objList[i]._IsDie)
                {
                    continue;
                }

                Actor actor = objList[i] as Actor;
                if (actor != null)
                {
                    switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                    {
                        case SceneType.PvpField:
                            {
                                if (actor._UniqueCode != _UniqueCode && GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Player))
                                {
                                    total.Add(objList[i]);
                                }
                            }
                            break;
                        default:
                            {
                                if (GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Monster))
                                {
                                    total.Add(objList[i]);
                                }
                            }
                            break;
                    }      
                }
            }

            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] != null)
                {
                    ActiveInvokePassive(list[i], total, evt);
                }
            }
        }
    }

    // passive select
    public List<AutoInvoke.InvokePassive> SelectInvokePassive(AutoInvoke.ProcessType processType)
    {
        // Picks passives for the phase that are off cooldown and pass their own chance roll. Each
        // call rolls again, and the method returns null rather than an empty list when nothing
        // qualifies.
        List<AutoInvoke.InvokePassive> lists = null;
        for (int i = 0, max = _MyPassives.Count; i < max; ++i)
        {
            AutoInvoke.InvokePassive invokePassive = _MyPassives[i] as AutoInvoke.InvokePassive;
            if (invokePassive != null && invokePassive._ProcessType == processType)
            {
                if ((invokePassive._CurCoolTime <= 0) && (Random.Range(0f, 10000f) * 0.01f <= invokePassive._ActiveProbability))
                {
                    if (lists == null)
                    {
                        lists = new List<AutoInvoke.InvokePassive>();
                    }

                    lists.Add(invokePassive);
                }
            }
        }
        return lists;
    }

    /// <summary>
    /// The first matching passive that is off cooldown gets one roll, and the search stops whether
    /// or not it succeeds. Matching entries still on cooldown are passed over in favour of later
    /// ones with the same code.
    /// </summary>
    public void TryInvokePassive(int passiveCode, params object[] objs)
    {
        for (int i = 0, max = _MyPassives.Count; i < max; ++i)
        {
            if (_MyPassives[i]._Code == passiveCode)
            {
                AutoInvoke.InvokePassive invokePassive = _MyPassives[i] as AutoInvoke.InvokePassive;
                if (invokePassive != null && (invokePassive._CurCoolTime <= 0))
                {
                    if (Random.Range(0f, 10000f) * 0.01f <= invokePassive._ActiveProbability)
                    {
                        ActiveInvokePassive(invokePassive, objs);
                    }
                    break;
                }
            }
        }
    }



    // 조건 없이 발동할 때는 이 메서드 사용
    public void ActiveInvokePassive(int passiveCode, params object[] objs)
    {
        // Like the code-based TryInvokePassive but without the chance roll: the first matching
        // passive off cooldown fires.
        for (int i = 0, max = _MyPassives.Count; i < max; ++i)
        {
            if (_MyPassives[i]._Code == passiveCode)
            {
                AutoInvoke.InvokePassive invokePassive = _MyPassives[i] as AutoInvoke.InvokePassive;
                if (invokePassive != null && ((invokePassive._CurCoolTime <= 0)))
                {
                    ActiveInvokePassive(invokePassive, objs);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The cooldown is checked again here, so calling this directly still respects the cooldown.
    /// </summary>
    public void ActiveInvokePassive(AutoInvoke.InvokePassive invokePassive, params object[] objs)
    {
        if (invokePassive != null && (invokePassive._CurCoolTime <= 0))
        {
            invokePassive.Active(objs);
        }
    }

    /// <summary>
    /// Trap damage is multiplied by 1 - TrapDamage percent / 100: a passive value of 20 turns 100
    /// damage into 80. Other sources pass through unchanged.
    /// </summary>
    protected override float DamageProcess(DamageEvent damageEvt, float damage)
    {
        // 트랩  
        if (damageEvt == null || damageEvt.GetRealOwner() == null)
        {
            return damage;
        }

        if (damageEvt.GetRealOwner().IsTrap())
        {
            // 트랩패널티는 전체 데미지 처리 시 곱연산으로..
            return damage * (1 - (Passive.GetPassiveValue(this, Passive.ActionType.TrapDamage, Passive.ConditionType.None) * 0.01f));
        }


        return damage;
    }
    //알려진 적들 사이에서 방향보정을 해야하는 적 찾기,알려진 적들은 월드가 아닌 타일상에 있는 적들.
    //그중에서 보정할 수 있는 적 고름.
    //공격할 대상과 그 거리를 반환.

    public GameUtil.PositionInfo CorrectPlayerAngle()
    {
        // The hero searches a wider or narrower cone depending on whether a movement direction is
        // held. With no enemy found, the result keeps its default values and _Hit is not set.
        ObjectBase selectMonster = null;

        float correctAngle = _AngleCorrect;

        if (IsHero())
        {
            if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
            {
                correctAngle = _AngleCorrectControl;
            }
        }

        // 유효 거리 내 최소 거리 적 검색
        selectMonster = GameUtil.SearchEnemy(this, _AngleCorrectMaxLength, correctAngle);

        GameUtil.PositionInfo ret = new GameUtil.PositionInfo();

        if (selectMonster != null)
        {
            ret._Hit = true;
            ret._Position = selectMonster.transform.position;
            ret._selectObj = selectMonster;
        }

        return ret;
    }

    public void OnOffCorrectAngle(bool onoff)
    {
        _IsCorrectAngle = onoff;
    }

    /// <summary>
    /// The angle from GameUtil.ContAngle is turned into the shorter signed turn: 270 becomes -90,
    /// and 180 becomes -180.
    /// </summary>
    public void RotateTarget(ObjectBase obj)
    {
        if(obj == null)
        {
            return;
        }

        if (obj._IsDie)
        {
            return;
        }

        Vector3 dir = obj.transform.position - transform.position;
        dir.y = 0;
        dir.Normalize();

        float rotAngle = GameUtil.ContAngle(transform.forward, dir);
        if (rotAngle >= 180 && rotAngle < 360.0f)
        {
            rotAngle = -(360.0f - rotAngle);
        }
        transform.Rotate(0, rotAngle, 0);
    }

    /// <summary>
    /// The agent object is switched off while the transform is written directly, then switched back
    /// on, so the active agent does not act on the position mid-write.
    /// </summary>
    public void SetTransform(Vector3 position, Vector3 direction)
    {
        if (_NavAgentController != null && _NavAgentController._Agent != null)
        {
            _NavAgentController._Agent.gameObject.SetActive(false);
        }
        transform.localPosition = position;
        transform.forward = direction;
        if (_NavAgentController != null && _NavAgentController._Agent != null)
        {
            _NavAgentController._Agent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the running fade first. On: each cached, non-transparent, non-particle renderer gets a
    /// new material built from the named shader, with the original texture and a white tint, and a
    /// new fader drives them. Off: the cached materials and the original fader come back.
    /// </summary>
    public void Switch(bool onoff)
    {
        if (_ColorFader != null)
        {
            _ColorFader.Stop();
        }

        if (onoff)
        {
            List<Material> mats = new List<Material>();
            Shader shader = Shader.Find("BRARANO/Toon/Basic Anger");
            Renderer[] renderers = transform.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].GetComponent("ParticleSystem") != null)
                {
                    continue;
                }

                if (_oriMats.ContainsKey(renderers[i].GetInstanceID()))
                {
                    // A material without a RenderType tag yields "CannotFind", which is not
                    // "Transparent", so it is replaced.
                    string renderType = _oriMats[renderers[i].GetInstanceID()].GetTag("RenderType", true, "CannotFind");
                    if (renderType == "Transparent")
                    {
                        continue;
                    }

                    // Every "on" call creates new Material objects; only the cached originals are
                    // kept between calls.
                    Material mat = new Material(shader);
                    mat.SetTexture("_MainTex", _oriMats[renderers[i].GetInstanceID()].mainTexture);
                    mat.SetColor("_Color", _mainColor);
                    mats.Add(mat);
                    renderers[i].material = mat;
                }
            }

            _ColorFader = new ColorFader(mats);
        }
        else
        {
            Renderer[] renderers = transform.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; ++i)
            {
                if (_oriMats.ContainsKey(renderers[i].GetInstanceID()))
                {
                    renderers[i].material = _oriMats[renderers[i].GetInstanceID()];
                }
            }
            _ColorFader = _OriColorFader;
        }
    }
    // overrides ----------------
    public override void Destroy()
    {
        // Destroys only the mesh object through the parts controller; the base Destroy is not
        // called.
        if (_PartsController != null)
        {
            _PartsController.DestroyMeshObject();
        }
    }

    /// <summary>
    /// Hides the notice only when it shows the mana-lack or not-available message.
    /// </summary>
    public void PreTaskUseSkill()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UINotice.GetDefaultName()))
        {
            UINotice uiObj = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UINotice.GetDefaultName()) as UINotice;
            if (uiObj._CurMent == UINotice.NoticeMent.ManaLack || uiObj._CurMent == UINotice.NoticeMent.NotAvailable)
            {
                uiObj.HideNotice();
            }
        }
    }

    /// <summary>
    /// Creates the debuff UI once; later calls keep the existing one.
    /// </summary>
    public void ShowDebuffUI(BuffEvent buffEvt)
    {
        if (_uiDebuff == null)
        {
            _uiDebuff = UIDebuff.Create(this);
        }
    }

    /// <summary>
    /// For the hero, input longer than 0.01 is flattened to the ground plane and the player turns
    /// toward a point 0.01 ahead. The callback then runs, and the method reports whether any
    /// direction was held.
    /// </summary>
    public bool MoveInputProcess(System.Action afterAction = null)
    {
        if (!IsHero())
        {
            return false;
        }

        Vector3 dir = SingletonGameObjectBase<InputController>.Instance.GetMovementDirection();
        if (dir.magnitude > 0.01f)
        {
            dir.y = 0;
            dir = dir.normalized;
            transform.LookAt(transform.position + dir * 1.0f * 0.01f);

            if (afterAction != null)
            {
                afterAction();
            }

            return true;
        }

        return false;
    }

    // 외부에서 레벨 변화 시킴
    public override void SetLevel(int level, LevelType type, bool checkLevel = false)
    {
        // Only stores the level; with checkLevel set, an unchanged level returns early. The Class*
        // stat properties read these values on each access.
        switch (type)
        {
            case LevelType.Normal:
                {
                    if (checkLevel && _Level == level)
                    {
                        return;
                    }

                    _Level = level;
                }
                break;
            case LevelType.Paragon:
                {
                    if (checkLevel && _ParagonLevel == level)
                    {
                        return;
                    }

                    _ParagonLevel = level;
                }
                break;
        }
    }

    /// <summary>
    /// Creates the effect once and keeps it. Each call places it at this player's local origin,
    /// reparents it to the EffectManager root while keeping its world position, plays it and makes
    /// it follow this transform.
    /// </summary>
    public void ZoneClear()
    {
        if (_zoneClearEffect == null)
        {
            _zoneClearEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550138, "AssetBundleCacheAutoDelete", transform, null);

            if (_zoneClearEffect == null)
            {
                return;
            }
            _zoneClearEffect.OnOffDelete(false);
        }

        _zoneClearEffect._RootObject.SetActive(true);
        _zoneClearEffect.SetParent(transform);
        _zoneClearEffect._RootObject.transform.localPosition = Vector3.zero;
        _zoneClearEffect._RootObject.transform.localRotation = Quaternion.identity;
        _zoneClearEffect._RootObject.transform.localScale = Vector3.one;

        _zoneClearEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
        _zoneClearEffect.Play();

        TraceObject traceObject = _zoneClearEffect._RootObject.GetComponent<TraceObject>();

        if (traceObject == null)
        {
            traceObject = _zoneClearEffect._RootObject.AddComponent<TraceObject>();
        }

        if (traceObject != null)
        {
            traceObject.SetOffset(transform, _zoneClearEffect.transform.position - transform.position);
        }
    }

    public void SetAbsoluteAttack(int count)
    {
        _AbsoluteAttackCount = count;
    }

    /// <summary>
    /// Consumes one charge per true result: after SetAbsoluteAttack(2) the calls return true, true,
    /// then false.
    /// </summary>
    public bool IsAbsoluteAttack()
    {
        if (_AbsoluteAttackCount > 0)
        {
            _AbsoluteAttackCount--;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the absolute-attack charges, releases stiffness on every skill, clears the hero's
    /// reserved skill and ends fever with remainCheck set.
    /// </summary>
    public override void Arrange()
    {
        base.Arrange();

        _AbsoluteAttackCount = 0;

        Dictionary<int, Skill>.Enumerator iter = _MySkills.GetEnumerator();

        while (iter.MoveNext())
        {
            iter.Current.Value.UnapplyStiff();
        }

        if (IsHero())
            _ReserveSkillPack.SetReserveSkill(0, 0);

        EndFever(true);
    }

    #region combo related
    /// <summary>
    /// Holds one reserved skill code and count; the pack can take a reservation only when both are
    /// 0.
    /// </summary>
    public class ReserveSkillPack
    {
        public int _ReserveSkillCode;
        public int _ReserveSkillCount;

        public ReserveSkillPack()
        {

        }

        public void SetReserveSkill(int reserveSkillCode, int reserveSkillCount)
        {
            _ReserveSkillCode = reserveSkillCode;
            _ReserveSkillCount = reserveSkillCount;
        }

        public bool IsReserveAble()
        {
            return ((_ReserveSkillCode == 0) && (_ReserveSkillCount == 0));
        }
    }

    public void SetNextComboTime(float time)
    {
        _NextComboTime = time;
    }

    /// <summary>
    /// -1 marks the window as closed, since IsEnabledNextCombo requires a value above 0.
    /// </summary>
    public void ResetNextComboTime()
    {
        _NextComboTime = -1f;
    }

    public bool IsEnabledNextCombo()
    {
        return (_NextComboTime > 0f);
    }

    /// <summary>
    /// Turns toward the target, then sends the new facing through the network proxy; a null target
    /// does nothing.
    /// </summary>
    public void LookTarget(Transform target)
    {
        if (target != null)
        {
            this.transform.LookAt(target);
            NetProxy.ObjectProxy.Direction(this);
        }
    }
    #endregion
}
