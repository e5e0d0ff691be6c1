/*
 * Configures the wizard player on top of Player. Awake sets the attack code fields that
 * SetDefaultAttack later reads to build its combo buff lists, so those values must be in place
 * before SetDefaultAttack runs. SetClassPassive attaches a mana shield passive. GetEffectPathKey
 * maps effect names to effect keys, and PrepareAssets registers assets with the shared asset
 * singleton. GetEffectPathKey is also the lookup that WizardSkillBase.GetSkillEffectPath and
 * WizardRollSkill use, and names it does not know are passed on to the Player version.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;
using System;
using Protocol;
using TableInSampe;

public class WizardBase : Player
{
    /// <summary>
    /// Calls base.Awake first and then sets the wizard's fields, so these values replace whatever
    /// the Player version put in the same fields. _AttackEvtCount decides how many consecutive
    /// codes SetDefaultAttack reads, starting at _AttackStartCode.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // First of the consecutive combo codes: with _AttackEvtCount at 5, SetDefaultAttack reads
        // 323999001 through 323999005.
        _AttackStartCode = 323999001;
        _MaxAttackCount = 5;
        _AttackEvtCount = 5;
        _AttackDamageCodes = new int[] { 323999101, 323999102, 323999103, 323999104, 323999005, 323999006, 323999007, 323999008 };
        _RollSkillCode = 323100001;
    }

    /// <summary>
    /// Builds one buff list per combo step by asking GameUtil.GetBuffs for _AttackStartCode + i. It
    /// tags every event in that list with a source type and appends the list to _DefaultAttacks, so
    /// the list added for step i holds the events read from code start + i.
    /// </summary>
    public override void SetDefaultAttack()
    {
        for (int i = 0; i < _AttackEvtCount; ++i)
        {
            // GetBuffs is given this player as well as the code; the returned list is tagged in
            // place and then stored as is.
            List<BuffEvent> eventList = GameUtil.GetBuffs(_AttackStartCode + i, this);
            foreach (BuffEvent be in eventList)
            {
                // Only the last step is a power attack: with _AttackEvtCount at 5, step i = 4
                // (code 323999005) gets PowerAttack and steps 0 to 3 get NormalAttack.
                if (i == (_AttackEvtCount - 1))
                {
                    be._SourceType = BuffSourceType.PowerAttack;
                }
                else
                {
                    be._SourceType = BuffSourceType.NormalAttack;
                }
            }
            // Appends rather than replaces, so each call adds _AttackEvtCount more lists to
            // _DefaultAttacks.
            _DefaultAttacks.Add(eventList);
        }
        // The run attack and knockback attack lists come from fixed codes outside the combo range.
        // They are assigned, not appended, so a second call replaces them.
        _RunAttackBuffs = GameUtil.GetBuffs(323991001, this);
        _KnockBackAttackBuffs = GameUtil.GetBuffs(323992001, this);
    }

    /// <summary>
    /// Keeps the passives from base.SetClassPassive and adds one mana shield. A wizard that is not
    /// a puppet gets the AutoInvoke version and a puppet gets the P2P version; both are built from
    /// the same passive code and the same -10 argument.
    /// </summary>
    protected override void SetClassPassive()
    {
        base.SetClassPassive();
        if (!IsPuppet())
        {
            _MyPassives.Add(new AutoInvoke.WizardManaShield(this, 323401001, -10, AutoInvoke.ProcessType.None));
        }
        else
        {
            _MyPassives.Add(new P2PAutoInvoke.P2PWizardManaShield(this, 323401001, -10));
        }
    }

    /// <summary>
    /// Resolves an effect name to a key through a case-insensitive switch, where 0 means no match
    /// and sends the name on to Player.GetEffectPathKey. For example, "Skill02_Floor_Lv3" is
    /// lowered to "skill02_floor_lv3" and returns 566103, while "skill08_lv1" matches no case and
    /// goes to the base.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int key = 0;

        // ToLower makes the match case-insensitive, and it also means a null effectName throws
        // here before any lookup.
        switch (effectName.ToLower())
        {
            case "skill_ready":
                key = 566142;
                break;
            case "fever":
                key = 550128;
                break;

            case "defaultatk": key = 550122; break;
            case "knockbackattack": key = 565901; break;

            // Each combo step and "attack" has two keys, chosen by _Isfever at the moment of the
            // call: "atk_001" gives 565935 while fever is on and 565927 otherwise.
            case "atk_001":
                if (_Isfever)
                {
                    key = 565935;
                }
                else
                {
                    key = 565927;
                }
                break;
            case "atk_002":
                if (_Isfever)
                {
                    key = 565936;
                }
                else
                {
                    key = 565928;
                }
                break;
            case "atk_003":
                if (_Isfever)
                {
                    key = 565937;
                }
                else
                {
                    key = 565929;
                }
                break;
            case "atk_004":
                if (_Isfever)
                {
                    key = 565938;
                }
                else
                {
                    key = 565930;
                }
                break;
            case "atk_005":
                if (_Isfever)
                {
                    key = 565939;
                }
                else
                {
                    key = 565931;
                }
                break;
            case "attack":
                if (_Isfever)
                {
                    key = 565940;
                }
                else
                {
                    key = 565932;
                }
                break;

            case "roll_front": key = 565903; break;
            case "roll_back": key = 565902; break;

            case "skill01_lv1": key = 565904; break;
            case "skill01_boom_lv1": key = 565905; break;
            case "skill01_lv2": key = 566000; break;
            case "skill01_boom_lv2": key = 566001; break;
            case "skill01_lv3": key = 566100; break;
            case "skill01_boom_lv3": key = 566101; break;
            case "skill01_lv4": key = 566122; break;
            case "skill01_boom_lv4": key = 566123; break;

            case "skill02_lv1": key = 565906; break;
            case "skill02_floor_lv1": key = 565907; break;
            case "skill02_floor_end_lv1": key = 565908; break;
            case "skill02_lv2": key = 566002; break;
            case "skill02_floor_lv2": key = 566003; break;
            case "skill02_floor_end_lv2": key = 566004; break;
            case "skill02_lv3": key = 566102; break;
            case "skill02_floor_lv3": key = 566103; break;
            case "skill02_floor_end_lv3": key = 566104; break;
            case "skill02_lv4": key = 566124; break;
            case "skill02_floor_lv4": key = 566126; break;
            case "skill02_floor_end_lv4": key = 566127; break;

            case "skill03_hand_1_lv1": key = 565909; break;
            case "skill03_hand_2_lv1": key = 565910; break;
            case "skill03_hand_3_lv1": key = 565911; break;
            case "skill03_heal_lv1": key = 565912; break;
            case "skill03_hand_1_lv2": key = 566005; break;
            case "skill03_hand_2_lv2": key = 566006; break;
            case "skill03_hand_3_lv2": key = 566007; break;
            case "skill03_heal_lv2": key = 566008; break;
            case "skill03_hand_1_lv3": key = 566105; break;
            case "skill03_hand_2_lv3": key = 566106; break;
            case "skill03_hand_3_lv3": key = 566107; break;
            case "skill03_heal_lv3": key = 566108; break;
            case "skill03_hand_1_lv4": key = 566128; break;
            case "skill03_hand_2_lv4": key = 566129; break;
            case "skill03_hand_3_lv4": key = 566130; break;
            case "skill03_heal_lv4": key = 566131; break;

            case "skill_004_1_lv1": key = 565914; break;
            case "skill_004_2_lv1": key = 565915; break;
            case "skill_004_boom_lv1": key = 565913; break;
            case "skill_004_1_lv2": key = 566010; break;
            case "skill_004_2_lv2": key = 566011; break;
            case "skill_004_boom_lv2": key = 566009; break;
            case "skill_004_1_lv3": key = 566110; break;
            case "skill_004_2_lv3": key = 566111; break;
            case "skill_004_boom_lv3": key = 566109; break;
            case "skill_004_1_lv4": key = 566133; break;
            case "skill_004_2_lv4": key = 566134; break;
            case "skill_004_boom_lv4": key = 566132; break;

            case "skill05_lv1": key = 565916; break;
            case "skill05_ball_lv1": key = 565917; break;
            case "skill05_blackhole_ready_lv1": key = 565920; break;
            case "skill05_blackhole_lv1": key = 565918; break;
            case "skill05_blackhole_pull_lv1": key = 565919; break;
            case "skill05_lv2": key = 566012; break;
            case "skill05_ball_lv2": key = 566013; break;
            case "skill05_blackhole_ready_lv2": key = 566016; break;
            case "skill05_blackhole_lv2": key = 566014; break;
            case "skill05_blackhole_pull_lv2": key = 566015; break;
            case "skill05_lv3": key = 566112; break;
            case "skill05_ball_lv3": key = 566113; break;
            case "skill05_blackhole_ready_lv3": key = 566116; break;
            case "skill05_blackhole_lv3": key = 566114; break;
            case "skill05_blackhole_pull_lv3": key = 566115; break;
            case "skill05_lv4": key = 566112; break;
            case "skill05_ball_lv4": key = 566113; break;
            case "skill05_blackhole_ready_lv4": key = 566116; break;
            case "skill05_blackhole_lv4": key = 566135; break;
            case "skill05_blackhole_pull_lv4": key = 566115; break;

            case "skill06_lv1": key = 565921; break;
            case "skill06_meteo_lv1": key = 565922; break;
            case "skill06_lv2": key = 566017; break;
            case "skill06_meteo_lv2": key = 566018; break;
            case "skill06_lv3": key = 566117; break;
            case "skill06_meteo_lv3": key = 566118; break;
            case "skill06_lv4": key = 566137; break;
            case "skill06_meteo_lv4": key = 566138; break;

            case "skill07_start_lv1": key = 565925; break;
            case "skill07_loop_lv1": key = 565924; break;
            case "skill07_end_lv1": key = 565923; break;
            case "skill07_start_lv2": key = 566021; break;
            case "skill07_loop_lv2": key = 566020; break;
            case "skill07_end_lv2": key = 566019; break;
            case "skill07_start_lv3": key = 566121; break;
            case "skill07_loop_lv3": key = 566120; break;
            case "skill07_end_lv3": key = 566119; break;
            case "skill07_start_lv4": key = 566141; break;
            case "skill07_loop_lv4": key = 566140; break;
            case "skill07_end_lv4": key = 566139; break;
        }

        // No case set the key, so the base class decides. A name listed above never reaches the
        // base, so these cases take precedence over any Player entry with the same name.
        if (key == 0)
        {
            return base.GetEffectPathKey(effectName);
        }
        else
        {
            return key;
        }
    }

    /// <summary>
    /// Registers assets with the OBTARIX.Assets singleton under two independent checks, so in one
    /// call both blocks, one block or neither can run.
    /// </summary>
    public override void PrepareAssets()
    {
        SceneType sceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
        // The sharing combat assets are added only while the current scene is MyVillage. They
        // include the keys GetEffectPathKey returns for "knockbackattack", "defaultatk", "fever",
        // "skill_ready", "attack" and the base and fever versions of the combo steps.
        if (sceneType == SceneType.MyVillage)
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565901);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550120);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565927);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565931);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565932);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565928);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565929);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565930);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550128);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550122);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550130);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550142);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550143);

            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565935);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565936);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565937);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565938);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565939);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565940);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(566142);

            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454008);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454009);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454007);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454010);

            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454000);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454001);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454003);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454005);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454004);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(454006);
        }

        // The don't-destroy assets are added only when this wizard is the actor root of
        // CharacterManager's hero; any other wizard skips this block.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == this)
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(550114);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(550127);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(351097);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567725);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567748);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(351176);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(454011);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(454012);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567709);
        }
    }
}
