/*
 * Player subclass for the Hammerlin class. It sets up the class's combo data and passive, and
 * picks which combat assets to load for the current scene. It also maps effect names to asset keys
 * and drives a separate attack effect whose lightning and shadow particles follow the combo count.
 * Awake fills the attack codes, and SetDefaultAttack turns them into per-hit buff lists that
 * GetAttackDamage later hands out. CheckFeverAttackEffect and DeleteAttackEffect replace or tear
 * down the attack effect together with its particle lists, and PlayAttack plays the current hit on
 * it. A first-attack pass timer runs in Update and is opened, closed or extended by the public
 * pass methods.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class HammerlinBase : Player
{
	/// <summary>
	/// Outer index is the zero-based combo hit, filled to four lists by SetAttackEffect; index 0 is
	/// never given particles, so the first hit plays no lightning.
	/// </summary>
	protected List<List<ParticleSystem>>	_atkEfLightnings	= new List<List<ParticleSystem>>();
	/// <summary>
	/// Particles under Particle_shadow1 to Particle_shadow4, appended in that order and read by the
	/// same zero-based hit index as the lightning lists.
	/// </summary>
	protected List<ParticleSystem>			_atkEfShadows		= new List<ParticleSystem>();
	
	protected class TransformData
	{
		public Transform	_Trans;
		public Vector3		_Pos	= Vector3.zero;
		public Quaternion	_Rot	= Quaternion.identity;
		public Vector3		_Scale	= Vector3.zero;
	}
	protected TransformData[]	_datas;
	
    public SimpleEffect _AttackEffect {
        get; protected set;
    }

    /// <summary>
    /// Length of the first-attack pass window, read from GameDefines in Awake.
    /// </summary>
    protected float _firstAttackPassTime;
    public float _FirstAttackPassTime
    {
        get { return _firstAttackPassTime; }
    }

    /// <summary>
    /// Seconds since the pass window was last opened; the pass is active only while this is below
    /// _firstAttackPassTime.
    /// </summary>
    protected float _curFirstAttackPassTime;
    public float _CurFirstAttackPassTime
    {
        get { return _curFirstAttackPassTime; }
    }

    protected override void Awake()
    {
        base.Awake();

        _AttackStartCode	= 324999001;
        _MaxAttackCount		= 4;
        _AttackEvtCount		= 6;

        // Six consecutive codes starting at _AttackStartCode, one per attack event, matching
        // _AttackEvtCount.
        _AttackDamageCodes = new int[]
        {
            324999001,
            324999002,
            324999003,
            324999004,
            324999005,
            324999006
        };
        _beforeComboAllowTime = 0.1f;
        _afterComboAllowTime = 0.75f;

        _firstAttackPassTime = SingletonBase<GameDefines>.Instance.hammerlinFirstAttackPassTime;
        // Starting at the full window length means the pass is inactive until
        // ActiveFirstAttackPass resets it to zero.
        _curFirstAttackPassTime = _firstAttackPassTime;
        _RollSkillCode		= 324100001;
    }

    protected override void SetClassPassive()
    {
        base.SetClassPassive();
        // Both branches register the same passive code 324401001; puppets get the P2P variant,
        // which RefreshCetrifugalForceTime will not match as the AutoInvoke type.
        if (!IsPuppet())
            _MyPassives.Add(new AutoInvoke.HammerlinCentrifugalForce(this, 324401001, -10));
        else
            _MyPassives.Add(new P2PAutoInvoke.P2PHammerlinCentrifugalForce(this, 324401001, -10));
    }

    /// <summary>
    /// Builds one buff list per attack event from codes _AttackStartCode + i and appends it, so
    /// _DefaultAttacks[i] holds code 324999001 + i; GetAttackDamage reads these with a one-based
    /// count.
    /// </summary>
    public override void SetDefaultAttack()
    {
        for (int i = 0; i < _AttackEvtCount; ++i)
        {
            List<BuffEvent> buffs = GameUtil.GetBuffs(_AttackStartCode + i, this);
            for (int j = 0; j < buffs.Count; ++j)
            {
                // Events 0 to 4 are tagged as normal attacks and event 5 as the power attack.
                switch (i)
                {
                    default:
                        break;
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        buffs[j]._SourceType = BuffSourceType.NormalAttack;
                        break;
                    case 5:
                        buffs[j]._SourceType = BuffSourceType.PowerAttack;
                        break;
                }

                if (buffs[j]._BuffEventType == BuffEventType.Damage)
                {
                    DamageEvent de = buffs[j] as DamageEvent;
		            
		            // Only events 1 and 2 sweep left to right; 0, 3, 4 and 5 fall to the default
		            // right to left.
		            switch(i)
		            {
		                default :
		                    de._Direction = ProgressDirection.RightToLeft;
		                    break;
		                    
                        case 1 :
		                case 2 :
		                    de._Direction = ProgressDirection.LeftToRight;
		                    break;
		            }
                    de._HitTypeName = "sword_001";
                }
            }

            // Inserting at Count appends, keeping list order equal to event order.
            _DefaultAttacks.Insert(_DefaultAttacks.Count, buffs);
        }

        _RunAttackBuffs = GameUtil.GetBuffs(324991001, this);
        _KnockBackAttackBuffs = GameUtil.GetBuffs(324992001, this);
    }

    /// <summary>
    /// count is one-based: count 1 reads _DefaultAttacks[0]. Damage events are set through
    /// SetDamageEvent on the list returned by CloneBuffList, not on the stored _DefaultAttacks
    /// entry itself.
    /// </summary>
    public override List<BuffEvent> GetAttackDamage(int count)
    {
        List<BuffEvent> buffs = null;

        buffs = GameUtil.CloneBuffList(_DefaultAttacks[count - 1]);
        
        for (int i = 0; i < buffs.Count; ++i)
        {
            DamageEvent de = buffs[i] as DamageEvent;
            
            if (de != null)
            {
	            SetDamageEvent(de);
            }
        }

        return buffs;
    }

    /// <summary>
    /// Queues shared combat assets by scene: four for character select, none for the village, and
    /// the full combat set anywhere else.
    /// </summary>
    public override void PrepareAssets()
    {
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
        case SceneType.CharacterSelect:
            {
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453925);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453928);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453926);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453927);
            }
            break;
        case SceneType.MyVillage:
            // nothing.
            break;
        default:
            {
                // The default and fever attack effect keys (550099, 550144) and the run and
                // knockback keys are in this set, so CheckFeverAttackEffect and GetEffectPathKey
                // resolve to assets loaded here.
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550099);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550093);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550094);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550094);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550120);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(568094);

                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550130);

                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550142);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550143);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550144);

                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453910);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453911);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453912);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453909);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453908);

                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453900);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453901);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453902);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453903);

                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453907);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453904);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453906);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453905);
            }
            break;
        }
        
        // The assets kept across scenes are added only when this actor is the local hero's root.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == this)
        {
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(550114);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(550127);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(351097);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(567725);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(567748);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(351176);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(457542);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(457543);
            SingletonGameObjectBase<Assets>.Instance.AddDontDestroyAsset(567709);
        }
    }
    
    /// <summary>
    /// Matching is case-insensitive because the name is lowercased first; for example "Skill12"
    /// becomes "skill12" and returns 550071, which LightningSmite builds as "skill1" plus effect
    /// level 2.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
	{
	    int key = 0;

        switch (effectName.ToLower())
	    {
            case "fever":
                key = 568094;
                break;
            case "default":
	            key = 550099;
	            break;
            case "fever_attack":
                key = 550144;
                break;
            case "runattack":
	            key = 550093;
	            break;
            case "knockbackattack":
                key = 550094;
                break;
            case "skill0_a":
                key = 550092;
                break;
            case "skill0_b":
                key = 550091;
                break;
            case "skill11":
	            key = 550089;
	            break;
            case "skill12":
	            key = 550071;
	            break;
            case "skill13":
	            key = 550055;
	            break;
            case "skill14":
	            key = 550018;
	            break;
            case "skill2s1":
                key = 550086;
                break;
            case "skill2l1":
                key = 550087;
                break;
            case "skill2e1":
                key = 550088;
                break;
            case "skill2s2":
                key = 550068;
                break;
            case "skill2l2":
                key = 550069;
                break;
            case "skill2e2":
                key = 550070;
                break;
            case "skill2s3":
                key = 550052;
                break;
            case "skill2l3":
                key = 550053;
                break;
            case "skill2e3":
                key = 550054;
                break;
            case "skill2s4":
                key = 550021;
                break;
            case "skill2l4":
                key = 550020;
                break;
            case "skill2e4":
                key = 550019;
                break;
            case "skill31":
	            key = 550085;
	            break;
            case "skill32":
	            key = 550067;
	            break;
            case "skill33":
	            key = 550051;
	            break;
            case "skill34":
	            key = 550022;
	            break;
            case "skill41":
	            key = 550084;
	            break;
            case "skill42":
	            key = 550066;
	            break;
            case "skill43":
                key = 550050;
	            break;
            case "skill44":
	            key = 550023;
	            break;
            case "skill5s1":
	            key = 550082;
	            break;
            case "skill5l1":
                key = 550083;
	            break;
            case "skill5s2":
	            key = 550064;
	            break;
            case "skill5l2":
	            key = 550065;
	            break;
            case "skill5s3":
	            key = 550048;
	            break;
            case "skill5l3":
	            key = 550049;
	            break;
            case "skill5s4":
	            key = 550025;
	            break;
            case "skill5l4":
	            key = 550024;
	            break;
            case "skill6s1":
                key = 550079;
                break;
            case "skill6l1":
                key = 550080;
                break;
            case "skill6e1":
                key = 550081;
                break;
            case "skill6li1":
                key = 550036;
                break;
            case "skill6s2":
                key = 550061;
                break;
            case "skill6l2":
                key = 550062;
                break;
            case "skill6e2":
                key = 550063;
                break;
            case "skill6li2":
                key = 550035;
                break;
            case "skill6s3":
                key = 550045;
                break;
            case "skill6l3":
                key = 550046;
                break;
            case "skill6e3":
                key = 550047;
                break;
            case "skill6li3":
                key = 550034;
                break;
            case "skill6s4":
                key = 550029;
                break;
            case "skill6l4":
                key = 550028;
                break;
            case "skill6e4":
                key = 550026;
                break;
            case "skill6li4":
                key = 550027;
                break;
            case "skill7s1":
                key = 550074;
                break;
            case "skill7e11":
                key = 550076;
                break;
            case "skill7e12":
                key = 550077;
                break;
            case "skill7e13":
                key = 550078;
                break;
            case "skill7s2":
                key = 550056;
                break;
            case "skill7e21":
                key = 550058;
                break;
            case "skill7e22":
                key = 550059;
                break;
            case "skill7e23":
                key = 550060;
                break;
            case "skill7s3":
                key = 550040;
                break;
            case "skill7e31":
                key = 550042;
                break;
            case "skill7e32":
                key = 550043;
                break;
            case "skill7e33":
                key = 550044;
                break;
            case "skill7s4":
                key = 550033;
                break;
            case "skill7e41":
                key = 550030;
                break;
            case "skill7e42":
                key = 550031;
                break;
            case "skill7e43":
                key = 550032;
                break;
            case "skill7_lc1":
                key = 550073;
                break;
            case "skill7_lc2":
                key = 550072;
                break;
            case "skill7_s1":
                key = 550039;
                break;
            case "skill7_s2":
                key = 550038;
                break;
            case "skill7_s3":
                key = 550037;
                break;
            case "skill7_s4":
                key = 550033;
                break;
	    }
        
        // A key of 0 means no case matched, so the name is resolved by the Player implementation
        // instead.
        if (key == 0)
        {
	        return base.GetEffectPathKey(effectName);
        }
       
        return key;
	}
    
    /// <summary>
    /// Replaces any existing attack effect, which also clears both particle lists, then builds four
    /// fresh lightning lists and gathers particles by child name into lists 1 to 3 and the shadow
    /// list.
    /// </summary>
    public void SetAttackEffect(SimpleEffect effect)
    {
        if (_AttackEffect != null)
        {
            DeleteAttackEffect();
        }
        _AttackEffect = effect;

        // Four lists, one per combo hit; PlayParticles indexes them with the zero-based hit.
        _atkEfLightnings.Add(new List<ParticleSystem>());
        _atkEfLightnings.Add(new List<ParticleSystem>());
        _atkEfLightnings.Add(new List<ParticleSystem>());
        _atkEfLightnings.Add(new List<ParticleSystem>());

        AddListParticleSystem("rot002", _atkEfLightnings[1]);
        AddListParticleSystem("rot003", _atkEfLightnings[1]);

        AddListParticleSystem("rot004", _atkEfLightnings[2]);

        AddListParticleSystem("rot005", _atkEfLightnings[3]);
        AddListParticleSystem("rot006", _atkEfLightnings[3]);

        AddListParticleSystem("Particle_shadow1", _atkEfShadows);
        AddListParticleSystem("Particle_shadow2", _atkEfShadows);
        AddListParticleSystem("Particle_shadow3", _atkEfShadows);
        AddListParticleSystem("Particle_shadow4", _atkEfShadows);

        // Starts the idle loop animation on the effect when it has an Animation component.
        if (_AttackEffect != null && _AttackEffect.animation != null)
        {
            _AttackEffect.animation.Play("hammerlin_atk_idle_ef");
        }
    }

    /// <summary>
    /// Finds the named child under the attack effect and appends every ParticleSystem beneath it,
    /// including inactive ones. Particles already in the list are skipped, so overlapping roots add
    /// each system only once. A missing child adds nothing.
    /// </summary>
    protected void AddListParticleSystem(string rootName, List<ParticleSystem> pList)
    {
        Transform trans = GameUtil.FindTransformByName(_AttackEffect.transform, rootName);
        if (trans)
        {
            ParticleSystem[] particles = trans.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particles.Length; ++i)
            {
                if (!pList.Contains(particles[i]))
                {
                    pList.Insert(pList.Count, particles[i]);
                }
            }
        }
    }

    public void PlayAttack()
    {
        // Builds the clip name from the two-digit combo count; for example count 3 gives
        // "hammerlin_atk03_ef".
        string animName = GameUtil.MakeString("hammerlin_atk", _CurAttackCount.ToString("00"), "_ef");
        if (_AttackEffect.animation == null)
            return;
        // Clip speed follows attack speed, and WrapMode.Once makes each hit play a single time
        // rather than loop.
        _AttackEffect.animation[animName].speed = _AtkSpeed;
        _AttackEffect.animation[animName].wrapMode = WrapMode.Once;
        _AttackEffect.animation.clip = _AttackEffect.animation.GetClip(animName);
        _AttackEffect.animation.Play();
        PlayParticles(_CurAttackCount);
    }

    /// <summary>
    /// count is the one-based combo hit; 0 or less plays nothing. Count 2 plays _atkEfLightnings[1]
    /// and _atkEfShadows[1].
    /// </summary>
    protected void PlayParticles(int count)
    {
        if (count - 1 < 0)
            return;
        count--;
        List<ParticleSystem> lightnings = null;

        lightnings = _atkEfLightnings[count];
        for (int i = 0; i < lightnings.Count; ++i)
        {
            // Resetting time to zero restarts systems still playing from an earlier hit.
            lightnings[i].time = 0.0f;
            lightnings[i].playbackSpeed = _AtkSpeed;
            lightnings[i].Play();
        }

        _atkEfShadows[count].time = 0.0f;
        _atkEfShadows[count].playbackSpeed = _AtkSpeed;
        _atkEfShadows[count].Play();
    }

    protected override void Update()
    {
        base.Update();

        // Counts up every frame without a cap; once it passes _firstAttackPassTime the pass stays
        // inactive until reset.
        _curFirstAttackPassTime += Time.deltaTime;
    }

    public void ActiveFirstAttackPass()
    {
        _curFirstAttackPassTime = 0.0f;
    }

    public bool IsActiveFirstAttackPass()
    {
        return _curFirstAttackPassTime < _firstAttackPassTime;
    }

    /// <summary>
    /// Setting the counter to the window length closes the pass at once.
    /// </summary>
    public void UsedFirstAttackPass()
    {
        _curFirstAttackPassTime = _firstAttackPassTime;
    }

    /// <summary>
    /// Subtracting extends the open window; with a 2 s window and 1.5 s elapsed, adding 1 leaves
    /// 0.5 elapsed and 1.5 s remaining.
    /// </summary>
    public void AddFirstAttackPassTime(float time)
    {
        _curFirstAttackPassTime -= time;
    }

    /// <summary>
    /// Extends the centrifugal force attack speed buff by add seconds; does nothing when that buff
    /// is not on the player.
    /// </summary>
    public void AddCetrifugalForceTime(float add = 0.0f)
    {
        Buff buff = GetOverlapBuff(BuffOverlapKey.Passive_CetrifugalForceAttackSpeedUp);
        if (buff == null)
            return;
        buff.AddBuffTotalTime(add);
    }

    /// <summary>
    /// Resets the centrifugal force buff's total time to the value from the passive registered
    /// under code 324401001. It returns early when that passive is not the AutoInvoke type or when
    /// the buff is not active.
    /// </summary>
    public void RefreshCetrifugalForceTime()
    {
        float buffTime = 0.0f;
        AutoInvoke.HammerlinCentrifugalForce hammerCentriPassive = null;

        for (int i = 0; i < _MyPassives.Count; ++i)
        {
            if (_MyPassives[i]._Code == 324401001)
            {
                hammerCentriPassive = _MyPassives[i] as AutoInvoke.HammerlinCentrifugalForce;
                if (hammerCentriPassive == null)
                    return;
            }
        }

        buffTime = hammerCentriPassive.GetBuffTime();
        Buff buff = GetOverlapBuff(BuffOverlapKey.Passive_CetrifugalForceAttackSpeedUp);
        if (buff == null)
            return;
        buff.SetBuffTotalTime(buffTime);
    }

    public void CheckFeverAttackEffect()
    {
        // Both names map to keys loaded by PrepareAssets: fever_attack to 550144 and default to
        // 550099.
        string effectName = _Isfever ? "fever_attack" : "default";
        SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey(effectName)
                                , "AssetBundleCacheAutoDelete", transform));
    }

    /// <summary>
    /// Clearing the lists matters because SetAttackEffect appends four new lists; without it
    /// indices 0 to 3 would still point at the old effect's particles.
    /// </summary>
    public void DeleteAttackEffect()
    {
        if (_AttackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_AttackEffect.GetHashCode());
            _AttackEffect = null;
            _atkEfLightnings.Clear();
            _atkEfShadows.Clear();
        }
    }

    /// <summary>
    /// Triggers the passive registered in SetClassPassive through its shared code 324401001.
    /// </summary>
    public void ActiveCentrifugalForce()
    {
        ActiveInvokePassive(324401001, this);
    }
}
