/*
 * Archer player class. It sets attack codes in Awake, builds the default attack buff lists from
 * them, adds a freeze-arrow passive that depends on puppet state, maps effect names to resource
 * keys, registers assets to preload per scene, and computes knockback sample positions on the nav
 * mesh. SetDefaultAttack reads the code and count fields that Awake assigns. The arrow resource
 * properties call ResourceManager on every get and do not cache, while the attached arrow is
 * looked up once and then cached.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class ArcherBase : Player
{
    /// <summary>
    /// Backing cache for _AttachedArrow; filled lazily from the transform hierarchy.
    /// </summary>
    protected GameObject _attachedArrow;
    public ArcherBase()
    {
    }
    /// <summary>
    /// Static and public: its decimal string is the child transform name searched for, so changing
    /// it affects every archer.
    /// </summary>
    public static int _ArrowPathKey = 200963;
    public GameObject _ResArrowTailObj
    {
        get
        {
            // Loaded with the "AssetBundleCacheAutoDelete" tag on each access.
            return (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(550100, "AssetBundleCacheAutoDelete", true);
        }
    }
    public GameObject _ResArrowEfObj
    {
        get
        {
            // The key comes from GetEffectPathKey("arrow_ef"), so the result switches with the
            // fever state at the time of the get.
            return (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(GetEffectPathKey("arrow_ef"), "AssetBundleCacheAutoDelete", true);
        }
    }
    public GameObject _AttachedArrow
    {
        get
        {
            // The search runs only while the cache is null. A destroyed Unity object also compares
            // equal to null, so it is searched for again, and a failed search leaves null and
            // repeats on the next get.
            if (_attachedArrow == null)
            {
                Transform arrowTransform = GameUtil.FindTransformByName(transform, _ArrowPathKey.ToString());
                if (arrowTransform != null)
                {
                    _attachedArrow = arrowTransform.gameObject;
                }
            }
            return _attachedArrow;
        }
        set
        {
            // Assigning null makes the next get search the hierarchy again.
            _attachedArrow = value;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        // SetDefaultAttack reads codes _AttackStartCode + 0 through + (_AttackEvtCount - 1), which
        // here are 322999001 to 322999004.
        _AttackStartCode = 322999001;
        _MaxAttackCount = 4;
        _AttackEvtCount = 4;
        _AttackDamageCodes = new int[] {322999101, 322999102, 322999103};
        _RollSkillCode = 322100001;
    }
    protected override void SetClassPassive()
    {
        base.SetClassPassive();
        // A locally controlled archer gets the AutoInvoke passive; a puppet gets the P2P variant
        // with the same code and value.
        if (!IsPuppet())
        {
            _MyPassives.Add(new AutoInvoke.ArcherFreezeArrow(this, 322401001, -10, AutoInvoke.ProcessType.None));
        }
        else
        {
            _MyPassives.Add(new P2PAutoInvoke.P2PArcherFreezeArrow(this, 322401001, -10));
        }
    }
    public override void SetDefaultAttack()
    {
        for (int i = 0; i < _AttackEvtCount; i++)
        {
            // For i = 0..3 this fetches the buffs for codes 322999001 + i.
            List<BuffEvent> buffs = GameUtil.GetBuffs(_AttackStartCode + i, this, null);
            for (int j = 0; j < buffs.Count; j++)
            {
                // Only the last event (i = 3 with a count of 4) is the power attack. Its buffs are
                // tagged PowerAttack, and projectile damage among them hits once; all earlier
                // events are tagged NormalAttack.
                if (i == _AttackEvtCount - 1)
                {
                    buffs[j]._SourceType = BuffSourceType.PowerAttack;
                    ProjDamageEvent projDamage = buffs[j] as ProjDamageEvent;
                    if (projDamage != null)
                    {
                        projDamage._ProjHitType = Proj.HitType.Once;
                    }
                }
                else
                {
                    buffs[j]._SourceType = BuffSourceType.NormalAttack;
                }
            }
            // Appends one list per event without clearing first, so each call adds _AttackEvtCount
            // more lists.
            _DefaultAttacks.Add(buffs);
        }
        // Run and knockback attack buffs come from fixed codes, independent of _AttackStartCode.
        _RunAttackBuffs = GameUtil.GetBuffs(322991001, this, null);
        _KnockBackAttackBuffs = GameUtil.GetBuffs(322992001, this, null);
    }
    public override int GetEffectPathKey(string effectName)
    {
        // 0 means "no match" and hands the name to the base class.
        int key = 0;
        switch (effectName)
        {
            case "skill_ready":
                key = 565436;
                break;
            case "fever":
                key = 550124;
                break;
            case "arrow_ef":
                // The fever state picks the key when called; in fever, "arrow_ef" and "atk_005"
                // both resolve to 565225.
                if (_Isfever)
                {
                    key = 565225;
                }
                else
                {
                    key = 565200;
                }
                break;
            case "runattack":
                key = 565204;
                break;
            case "knockbackattack":
                key = 565222;
                break;
            case "knockbackatkeffect":
                key = 565207;
                break;
            case "knockbackatkeffectpoison":
                key = 565226;
                break;
            case "evasion":
                key = 550125;
                break;
            case "dodge01":
                key = 565205;
                break;
            case "dodge02":
                key = 565206;
                break;
            case "atk_005":
                if (_Isfever)
                {
                    key = 565225;
                }
                else
                {
                    key = 565203;
                }
                break;
            // Leveled effects have separate entries for lv1 to lv4, each with its own key. The
            // name must include the suffix and match the case label exactly.
            case "001a_lv1":
                key = 565209;
                break;
            case "001b_lv1":
                key = 565210;
                break;
            case "001a_lv2":
                key = 565302;
                break;
            case "001b_lv2":
                key = 565303;
                break;
            case "001a_lv3":
                key = 565402;
                break;
            case "001b_lv3":
                key = 565403;
                break;
            case "001a_lv4":
                key = 565420;
                break;
            case "001b_lv4":
                key = 565421;
                break;
            // Skill variants are told apart by the full label, such as "skill2_001a_001_lv1"
            // versus "skill2_001a_002_lv1", each with its own key.
            case "skill2_001a_001_lv1":
                key = 565211;
                break;
            case "skill2_001a_002_lv1":
                key = 565223;
                break;
            case "skill2_001b_lv1":
                key = 565212;
                break;
            case "skill2_001a_001_lv2":
                key = 565304;
                break;
            case "skill2_001a_002_lv2":
                key = 565314;
                break;
            case "skill2_001b_lv2":
                key = 565305;
                break;
            case "skill2_001a_001_lv3":
                key = 565404;
                break;
            case "skill2_001a_002_lv3":
                key = 565415;
                break;
            case "skill2_001b_lv3":
                key = 565405;
                break;
            case "skill2_001a_001_lv4":
                key = 565424;
                break;
            case "skill2_001a_002_lv4":
                key = 565425;
                break;
            case "skill2_001b_lv4":
                key = 565422;
                break;
            // Labels are matched exactly as written here, so a caller's string must use the same
            // spelling.
            case "bomb_poision_lv1":
                key = 565201;
                break;
            case "bomb_poision_lv2":
                key = 565300;
                break;
            case "bomb_poision_lv3":
                key = 565400;
                break;
            case "bomb_poision_lv4":
                key = 565423;
                break;
            case "charge_shot_lv1":
                key = 565213;
                break;
            case "charge_shot_lv2":
                key = 565306;
                break;
            case "charge_shot_lv3":
                key = 565406;
                break;
            case "charge_shot_lv4":
                key = 565426;
                break;
            // Several effects share one level suffix but have separate keys; for example, at lv1
            // "skill_004_e", "arrow_shell" and "bomb_effect" give 565215, 565214 and 565202.
            case "skill_004_e_lv1":
                key = 565215;
                break;
            case "arrow_shell_lv1":
                key = 565214;
                break;
            case "bomb_effect_lv1":
                key = 565202;
                break;
            case "skill_004_e_lv2":
                key = 565308;
                break;
            case "arrow_shell_lv2":
                key = 565307;
                break;
            case "bomb_effect_lv2":
                key = 565301;
                break;
            case "skill_004_e_lv3":
                key = 565408;
                break;
            case "arrow_shell_lv3":
                key = 565407;
                break;
            case "bomb_effect_lv3":
                key = 565401;
                break;
            case "skill_004_e_lv4":
                key = 565429;
                break;
            case "arrow_shell_lv4":
                key = 565427;
                break;
            case "bomb_effect_lv4":
                key = 565428;
                break;
            case "skill_005_e_lv1":
                key = 565216;
                break;
            case "skill_005_e_lv2":
                key = 565309;
                break;
            case "skill_005_e_lv3":
                key = 565409;
                break;
            case "skill_005_e_lv4":
                key = 565430;
                break;
            case "kick_lv1":
                key = 565217;
                break;
            case "kick_lv2":
                key = 565310;
                break;
            case "kick_lv3":
                key = 565410;
                break;
            case "kick_lv4":
                key = 565431;
                break;
            case "skill_006_e01_lv1":
                key = 565218;
                break;
            case "skill_006_e02_lv1":
                key = 565219;
                break;
            case "skill_006_e01_lv2":
                key = 565311;
                break;
            case "skill_006_e02_lv2":
                key = 565312;
                break;
            case "skill_006_e01_lv3":
                key = 565411;
                break;
            case "skill_006_e02_lv3":
                key = 565412;
                break;
            case "skill_006_e01_lv4":
                key = 565432;
                break;
            case "skill_006_e02_lv4":
                key = 565433;
                break;
            case "skill_007_e_lv1":
                key = 565220;
                break;
            case "skill_007_e_lv2":
                key = 565313;
                break;
            case "skill_007_e_lv3":
                key = 565414;
                break;
            case "skill_007_e_lv4":
                key = 565435;
                break;
        }
        // Unmatched names, including null, for which no case matches, go to the base mapping.
        if (key == 0)
        {
            return base.GetEffectPathKey(effectName);
        }
        return key;
    }
    public override void PrepareAssets()
    {
        // Registers shared combat assets by scene: three for CharacterSelect, none for MyVillage,
        // and the full combat set in every other scene.
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.CharacterSelect:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453830);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453829);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453803);
                break;
            case SceneType.MyVillage:
                break;
            default:
                // Many of these keys match those returned above; for example, 565204 is runattack,
                // 565222 knockbackattack, 565200 and 565225 arrow_ef outside and inside fever, and
                // 550100 the arrow tail.
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565204);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565222);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550120);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565203);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565205);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565206);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565222);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565207);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565301);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565200);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565224);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565225);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550124);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550130);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550142);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550143);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565226);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550100);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565436);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453808);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453810);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453807);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453811);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453800);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453801);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453802);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453803);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453806);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453804);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453805);
                break;
        }
        // Runs in every scene, but only when this archer is the hero's actor root. Key 550114 is
        // also the start particle created when the automatic-move state is entered.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == this)
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(550114);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(550127);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(351097);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567725);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567748);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(351176);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(453812);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(453813);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567709);
        }
    }
    /// <summary>
    /// Appends up to three candidate knockback points in front of the archer to poss, and a
    /// parallel length for each to lengths. A point is kept only if it lies within 0.005 of the nav
    /// mesh, so poss[k] and lengths[k] always pair up. Neither list is cleared first.
    /// </summary>
    public void SetKnockBackPos(float l, List<Vector3> poss, List<float> lengths)
    {
        // Resulting lengths are about 0.3 - 0.12 = 0.18 (left), 0.3 - 0.03 = 0.27 (center) and 0.3
        // + 0.12 = 0.42 (right).
        float baseLength = 0.29999998f;
        float lengthStep = 0.06f;
        float sideOffset = 0.02f;
        for (int i = 0; i < 3; i++)
        {
            Vector3 position = transform.position;
            switch (i)
            {
                case 0:
                    // Forward is flattened to XZ and normalized, so a tilted archer still reaches
                    // the full horizontal distance. With l = 1 the left point is 0.85 ahead and
                    // 0.04 to the left.
                    position += new Vector3(transform.forward.x, 0f, transform.forward.z).normalized * l * 0.85f;
                    position += -transform.right * sideOffset * 2f;
                    break;
                case 1:
                    // The center point sits the full distance l straight ahead.
                    position += new Vector3(transform.forward.x, 0f, transform.forward.z).normalized * l;
                    break;
                case 2:
                    position += new Vector3(transform.forward.x, 0f, transform.forward.z).normalized * l * 0.85f;
                    // This mirrors the left point: 0.85·l ahead and 0.04 to the right.
                    position += transform.right * sideOffset * 2f;
                    break;
            }
            NavMeshHit hit;
            // Area mask -1 accepts every nav mesh area. The search radius is 0.005, so points off
            // the mesh are dropped.
            if (!NavMesh.SamplePosition(position, out hit, 0.005f, -1))
            {
                continue;
            }
            // The unsnapped position is stored, not hit.position.
            poss.Add(position);
            switch (i)
            {
                case 0:
                    lengths.Add(baseLength - lengthStep * 2f);
                    break;
                case 1:
                    lengths.Add(baseLength - lengthStep * 0.5f);
                    break;
                case 2:
                    lengths.Add(baseLength + lengthStep * 2f);
                    break;
            }
        }
    }
}
