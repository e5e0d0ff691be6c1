/*
 * Maps integer keys to slash-separated resource paths kept in one dictionary, which the
 * constructor fills from a fixed list in Init. After Init returns, no member writes to the table
 * again. Transition and IsExsit look a key up directly, and IsAssetBundle returns the opposite of
 * IsExsit. FindKey scans the values to turn a path back into its key, and GetPaths hands out a
 * copy of the whole table. Because the constructor allocates the dictionary and runs Init before
 * returning, every reader sees the complete table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Looking up a path by key is a hash lookup, while finding a key by path (FindKey) is a linear
/// scan over every entry. The same table therefore costs very different amounts depending on which
/// direction a caller needs. Contents never change after construction, so results for a given key
/// or path stay the same for the life of an instance.
/// </summary>
public class ResourcePathManager : SingletonGameObjectBase<ResourcePathManager> {
   /// <summary>
   /// Key-to-path table. The Dictionary keeps keys unique, but values are not unique: several paths
   /// are stored under two keys (UIManager under both 350001 and 351043, for example), which
   /// matters for the reverse lookup in FindKey. It is assigned once in the constructor and never
   /// reassigned, so it is non-null in every method below.
   /// </summary>
   Dictionary<int, string> _paths;

   /// <summary>
   /// Private, so no code outside this class can write new ResourcePathManager(); the instance has
   /// to be created from within the class or through reflection.
   /// </summary>
   private ResourcePathManager () {
       _paths = new Dictionary<int, string>();
       // Init must run after the allocation above, because its first step reads _paths.Count and
       // every later step calls _paths.Add; with the two lines swapped the Count read would throw
       // NullReferenceException.
       Init();
   }

   /// <summary>
   /// Builds a new dictionary from the current pairs, so a caller can add, remove or overwrite
   /// entries in the result without touching _paths. Each call copies every entry, so the cost
   /// grows with the table size; a single key needs only Transition. The copied values are strings,
   /// which are immutable, so sharing them between the copy and the original cannot carry changes
   /// across.
   /// </summary>
   public Dictionary<int, string> GetPaths() {
       return new Dictionary<int, string>(_paths);
   }
   /// <summary>
   /// True exactly when Init added this key. It is a hash lookup, so the cost does not depend on
   /// how many entries the table holds. IsAssetBundle is defined as the negation of this call.
   /// </summary>
   public bool IsExsit(int key) {
       return _paths.ContainsKey(key);
   }

   /// <summary>
   /// Pure negation of IsExsit: every key listed in Init gives false, and every other int,
   /// including 0 and negative values, gives true. For example 351008 and 351010 are both added but
   /// 351009 is not, so IsAssetBundle(351009) returns true while IsAssetBundle(351010) returns
   /// false.
   /// </summary>
   public bool IsAssetBundle(int key) {
       return (!IsExsit(key));
   }

   /// <summary>
   /// Returns the stored path exactly as written in Init, with its original letter case, or null
   /// when the key is absent. For example Transition(4004) yields
   /// "Prefabs/Actors/Players/Roots/StatuePlayerRoot", while Transition(4008) yields null because
   /// the table jumps from 4007 to 4010. Callers must check for null before treating the result as
   /// a path.
   /// </summary>
   public string Transition(int key) {
        // This guard is what turns a missing key into a null return; the indexer on its own throws
        // KeyNotFoundException for an absent key. A hit costs two hash lookups, one here and one
        // in the indexer.
        if(_paths.ContainsKey(key)) {
            return _paths[key];
        }
        // Null is the only "unknown key" signal, and it cannot be confused with a stored value
        // because every path added in Init is a non-null string literal.
        return null;
   }

   /// <summary>
   /// Reverse lookup: walks every key, compares that key's path with the argument ignoring letter
   /// case, and returns the first key whose path matches. The argument must equal a stored path in
   /// full, with the same separators and no file extension, because the test is whole-string
   /// equality rather than a prefix or suffix match. Each step does a hash lookup and lowercases
   /// both strings, so a miss costs a pass over the entire table.
   /// </summary>
   public int FindKey(string path) {
        // The loop walks the key collection and reads each value back through the indexer. Nothing
        // modifies _paths during the walk, so the enumerator never hits the
        // InvalidOperationException it raises when a dictionary changes mid-iteration.
        Dictionary<int, string>.KeyCollection.Enumerator itr = _paths.Keys.GetEnumerator();
        while(itr.MoveNext()) {
            // Lowercasing both sides lets paths that differ only in letter case match. For example
            // FindKey("prefabs/effect/actor/pet/kaius/kaius_link_head") matches the entry stored
            // as "Prefabs/Effect/actor/pet/kaius/kaius_link_Head" and returns 1337. The table is
            // never empty after Init, so a null argument always reaches path.ToLower() and throws
            // NullReferenceException. When a path is stored under two keys, the result is
            // whichever key the enumeration reaches first, so "UI/Prefabs/Common/UIItemSprite"
            // yields 350011 or 351040 according to that order, not any rule in this class.
            if(_paths[itr.Current].ToLower() == path.ToLower()) {
                return itr.Current;
            }
        }

        // 0 means no match. Init never adds key 0, so a returned 0 cannot be confused with a real
        // entry. Passing it on gives null from Transition and true from IsAssetBundle.
        return 0;
   }

   /// <summary>
   /// Fills the table from a fixed list of key/path pairs. Dictionary.Add throws ArgumentException
   /// when the key already exists, so any new line whose key repeats an existing one makes the
   /// constructor fail; keys must be unique across the whole list, but repeated paths are accepted.
   /// Key lookups do not depend on insertion order, which is why entries can sit out of numeric
   /// order (351387 before 351384, and the 600000 block before 590101).
   /// </summary>
   void Init() {
       // With entries already present, a second call on the same instance adds nothing, instead of
       // throwing ArgumentException on the first repeated key. From the constructor the dictionary
       // is newly created and empty, so there this branch is never taken.
       if(_paths.Count > 0) {
           return;
       }
       // Paths under Etc/ are split across unrelated key ranges: these two, 99996 and 99997, and
       // 980004 and 980005. Code that wants every Etc/ entry cannot rely on one contiguous key
       // range and has to scan the values.
       _paths.Add(1065,"Etc/system_text");
       _paths.Add(1066,"Etc/insult_filter");
       // The link entries 1182 to 1189 use the same eight file names (Head, Jaw01, L_Forearm,
       // Neck, R_Forearm, Spine1, Tail1, Tail3) as 1337 to 1344 under the pet folder. Because the
       // folders differ, the full paths are distinct and FindKey keeps them apart; matching by
       // file name alone would be ambiguous.
       _paths.Add(1174,"Prefabs/Effect/Actor/Monsters/kaius/kaius_atk04_ef_link_Head");
       _paths.Add(1179,"Prefabs/Effect/Actor/Monsters/kaius/kaius_atk07_ef_fallingrock");
       _paths.Add(1180,"Prefabs/Effect/Actor/Monsters/kaius/kaius_atk07_ef_volcano");
       _paths.Add(1182,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Head");
       _paths.Add(1183,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Jaw01");
       _paths.Add(1184,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_L_Forearm");
       _paths.Add(1185,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Neck");
       _paths.Add(1186,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_R_Forearm");
       _paths.Add(1187,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Spine1");
       _paths.Add(1188,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Tail1");
       _paths.Add(1189,"Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Tail3");
       // 1238, 1246, 1262 and 1263 differ from 1265, 1273, 1289 and 1290 only by the extra
       // boss_magma_lava folder, and 1326 differs from 1323 the same way with
       // boss_flame_elemental. Both sets are separate entries, so FindKey needs the full path to
       // tell them apart.
       _paths.Add(1238,"Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_atk_01_start_effect");
       _paths.Add(1246,"Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_atk_04_magic-circle_target");
       _paths.Add(1262,"Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_start_hole_effect_p");
       _paths.Add(1263,"Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_start_hole_effect_shell");
       _paths.Add(1265,"Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_atk_01_start_effect");
       _paths.Add(1273,"Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_atk_04_magic-circle_target");
       _paths.Add(1289,"Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_start_hole_effect_p");
       _paths.Add(1290,"Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_start_hole_effect_shell");
       _paths.Add(1323,"Prefabs/Effect/Actor/Monsters/flame_elemental/flame_elemental_atk02_loop");
       _paths.Add(1326,"Prefabs/Effect/Actor/Monsters/flame_elemental/boss_flame_elemental/flame_elemental_atk02_loop");
       // These paths use a lowercase "actor" folder, unlike "Actor" in the monster effect entries
       // above. Transition returns the text exactly as written, so a case-sensitive consumer
       // receives "actor", while FindKey matches either spelling.
       _paths.Add(1337,"Prefabs/Effect/actor/pet/kaius/kaius_link_Head");
       _paths.Add(1338,"Prefabs/Effect/actor/pet/kaius/kaius_link_Jaw01");
       _paths.Add(1339,"Prefabs/Effect/actor/pet/kaius/kaius_link_L_Forearm");
       _paths.Add(1340,"Prefabs/Effect/actor/pet/kaius/kaius_link_Neck");
       _paths.Add(1341,"Prefabs/Effect/actor/pet/kaius/kaius_link_R_Forearm");
       _paths.Add(1342,"Prefabs/Effect/actor/pet/kaius/kaius_link_Spine1");
       _paths.Add(1343,"Prefabs/Effect/actor/pet/kaius/kaius_link_Tail1");
       _paths.Add(1344,"Prefabs/Effect/actor/pet/kaius/kaius_link_Tail3");
       // This entry sits under "Prefabs/cameras" and 350000 under "Prefabs/Cameras". Only FindKey
       // treats the two folder names as equal; Transition keeps each spelling as stored.
       _paths.Add(1359,"Prefabs/cameras/kaius_start_002_camera");
       // Keys from 4000 to 4840 form a block with gaps. Any key in a gap, such as 4008 or 4100, is
       // absent: Transition returns null and IsAssetBundle returns true for it.
       _paths.Add(4000,"Planes/HorizonPlane");
       // The shadow textures 4001 to 4003 share a folder with 567907 far down the list. Keys that
       // are close together need not point into the same folder, and the reverse is true as well.
       _paths.Add(4001,"Effects/Common/Shadow/Textures/Shadow");
       _paths.Add(4002,"Effects/Common/Shadow/Textures/Shadow_mini");
       _paths.Add(4003,"Effects/Common/Shadow/Textures/Shadow_line");
       _paths.Add(4004,"Prefabs/Actors/Players/Roots/StatuePlayerRoot");
       _paths.Add(4006,"UI/Prefabs/Container/UIAttendanceContinue");
       _paths.Add(4007,"UI/Prefabs/Button/UIBtnDailyLogin");
       _paths.Add(4010,"UI/Prefabs/Button/UIBtnFriendRecommended");
       _paths.Add(4011,"UI/Prefabs/ScrollItem/UIFriendRecommendedSlot");
       _paths.Add(4023,"UI/Textures/MoveController/Button_glow");
       _paths.Add(4024,"UGUI/NpaCanvas");
       _paths.Add(4031,"UI/Prefabs/Container/UITodayShop");
       _paths.Add(4032,"UI/Prefabs/Button/UIBtnTodayShop");
       _paths.Add(4035,"UI/Prefabs/Container/UIGuild");
       _paths.Add(4036,"UI/Prefabs/Container/UIGuildInfoManagement");
       _paths.Add(4037,"UI/Prefabs/ScrollItem/UIGuildSlot");
       _paths.Add(4265,"UI/Prefabs/Container/UIChangeGuildInfo");
       _paths.Add(4266,"UI/Prefabs/Container/UIWelcomGuild");
       _paths.Add(4267,"UI/Prefabs/Container/UIChangeGuildMemberGrade");
       _paths.Add(4271,"UI/Prefabs/Container/UIGuildSelectEmblem");
       _paths.Add(4279,"UI/Prefabs/Container/UIBossRaid");
       _paths.Add(4280,"UI/Prefabs/ScrollItem/UIBossRaidSlot");
       _paths.Add(4281,"UI/Prefabs/Container/UIGuildNews");
       _paths.Add(4282,"UI/Prefabs/ScrollItem/UIGuildNewsSlot");
       _paths.Add(4283,"UI/Prefabs/Container/UIGuildManagement");
       _paths.Add(4284,"UI/Prefabs/ScrollItem/UIGuildManagementSlot");
       _paths.Add(4315,"UI/Prefabs/Container/UIGuildMemberGradeChange");
       _paths.Add(4316,"UI/Prefabs/ScrollItem/UIGuildMemberGradeChangeSlot");
       _paths.Add(4317,"UI/Prefabs/Container/UIRaidList");
       _paths.Add(4318,"UI/Prefabs/ScrollItem/UIRaidListSlot");
       _paths.Add(4319,"UI/Prefabs/Container/UIEquipCraft");
       _paths.Add(4320,"UI/Prefabs/Button/UIBtnEquipCraft");
       _paths.Add(4321,"UI/Prefabs/Button/UIBtnEquipCraftResource");
       _paths.Add(4322,"UI/Prefabs/Container/UIAwakeningStoneExtract");
       _paths.Add(4324,"UI/Prefabs/Button/UIBtnBossRaid");
       _paths.Add(4390,"UI/Prefabs/Container/UIBossRaidHud");
       _paths.Add(4416,"UI/Prefabs/Container/UIArea6");
       _paths.Add(4417,"UI/Prefabs/Container/UIArea7");
       _paths.Add(4418,"UI/Prefabs/Container/UIBossRaidHp");
       _paths.Add(4419,"UI/Prefabs/Container/UIBossRaidResult");
       _paths.Add(4426,"UI/Prefabs/Container/UIArea8");
       _paths.Add(4427,"UI/Prefabs/Container/UIArea9");
       _paths.Add(4465,"UI/Prefabs/Button/UIImgRaidState");
       _paths.Add(4466,"UI/Prefabs/Common/UIBtnTitleSoulStone");
       _paths.Add(4483,"UI/Prefabs/Container/UIRaidSuccessReward");
       _paths.Add(4484,"UI/Prefabs/Button/UIBtnRaidSuccessReward");
       _paths.Add(4485,"UI/Prefabs/Container/UIRaidRewardPopup");
       _paths.Add(4486,"UI/Prefabs/ScrollItem/UIRaidRewardSlot");
       _paths.Add(4489,"UI/Prefabs/Container/UIBossRaidNotice");
       // Twelve consecutive keys, six for the wizard folder (4601 to 4606) and six for the
       // hammerlin folder (4607 to 4612), each covering armor, head and weapon in variants 1 and
       // 2. These paths start with a lowercase "characters" folder, while the pet models at 200400
       // start with "Characters"; Transition preserves the difference.
       _paths.Add(4601,"characters/player/wizard/prefabs/armor_wizard_type_myth_1");
       _paths.Add(4602,"characters/player/wizard/prefabs/armor_wizard_type_myth_2");
       _paths.Add(4603,"characters/player/wizard/prefabs/head_wizard_type_myth_1");
       _paths.Add(4604,"characters/player/wizard/prefabs/head_wizard_type_myth_2");
       _paths.Add(4605,"characters/player/wizard/prefabs/weapon_wizard_type_myth_1");
       _paths.Add(4606,"characters/player/wizard/prefabs/weapon_wizard_type_myth_2");
       _paths.Add(4607,"characters/player/hammerlin/prefabs/armor_hammerlin_type_myth_1");
       _paths.Add(4608,"characters/player/hammerlin/prefabs/armor_hammerlin_type_myth_2");
       _paths.Add(4609,"characters/player/hammerlin/prefabs/head_hammerlin_type_myth_1");
       _paths.Add(4610,"characters/player/hammerlin/prefabs/head_hammerlin_type_myth_2");
       _paths.Add(4611,"characters/player/hammerlin/prefabs/weapon_hammerlin_type_myth_1");
       _paths.Add(4612,"characters/player/hammerlin/prefabs/weapon_hammerlin_type_myth_2");
       _paths.Add(4661,"UI/Prefabs/Container/UIEquipAwaken");
       _paths.Add(4662,"UI/Prefabs/Container/UIEquipBatch");
       _paths.Add(4670,"UI/Prefabs/Container/UIStageInstantComplete");
       _paths.Add(4671,"UI/Prefabs/ScrollItem/UIStageInstantCompleteItemSlot");
       _paths.Add(4672,"UI/Prefabs/Container/UIItemTooltipRenewal");
       _paths.Add(4673,"UI/Prefabs/Container/UIAsyncPvp");
       _paths.Add(4674,"UI/Prefabs/ScrollItem/UIAsyncPvpChallengeSlot");
       _paths.Add(4675,"UI/Prefabs/ScrollItem/UIAsyncPvpRankSlot");
       _paths.Add(4676,"UI/Prefabs/Container/UIAsyncPvpExplain");
       _paths.Add(4677,"UI/Prefabs/ScrollItem/UIAsyncPvpExplainSlot");
       _paths.Add(4678,"UI/Prefabs/Button/UIBtnAsyncPvpExplain");
       _paths.Add(4679,"UI/Prefabs/Container/UIAsyncPvpReward");
       _paths.Add(4680,"UI/Prefabs/ScrollItem/UIAsyncPvpRewardSlot");
       _paths.Add(4681,"UI/Prefabs/ScrollItem/UIAsyncPvpTermRewardSlot");
       _paths.Add(4682,"UI/Prefabs/Container/UIAsyncPvpResult");
       _paths.Add(4683,"UI/Prefabs/Container/UIAsyncPvpHud");
       _paths.Add(4684,"UI/Prefabs/Button/UIAsyncPvpGotReward");
       _paths.Add(4685,"UI/Prefabs/Common/UIBtnTitleAsyncLeagueCoin");
       _paths.Add(4686,"UI/Prefabs/Common/UIBtnTitleSyncCoin");
       _paths.Add(4840,"UI/Prefabs/Container/UIBossRaidStartPopup");
       // Keys 99993 to 99999, with 99995 absent, mix effect, filter, material and button paths;
       // neighbouring keys here do not group paths by folder.
       _paths.Add(99993,"Effects/Texture/dissolve/dissolvePatternUniform");
       _paths.Add(99994,"Effects/conditionScreen/conditionScreen");
       _paths.Add(99996,"Etc/insult_filter_name_include");
       _paths.Add(99997,"Etc/insult_filter_name_same");
       _paths.Add(99998,"UI/Materials/UIScrollItemOuterEdge");
       _paths.Add(99999,"UI/Prefabs/Button/UIBtnEnvironmentSettingInfo");
       _paths.Add(150010,"UI/Textures/CI/netease_mpay__login_center_empty_logo");
       _paths.Add(150050,"UI/Textures/Background/defaultBg");
       _paths.Add(150051,"UI/Textures/BackGround/rooting_bg");
       _paths.Add(150201,"UI/Textures/Worldmap/bg_map_landscape_hard");
       _paths.Add(150211,"UI/Textures/Worldmap/bg_map_landscape_normal");
       // The folder and file names don't always match character for character (orc_shaman with
       // orc-shaman, lamia_spear with lamia), so one cannot be derived from the other; the full
       // path has to come from this table.
       _paths.Add(200400,"Characters/Pet/dryad/model_pet_dryad_001");
       _paths.Add(200401,"Characters/Pet/orc_shaman/model_pet_orc-shaman_001");
       _paths.Add(200402,"Characters/Pet/lamia_spear/model_pet_lamia_001");
       _paths.Add(200403,"Characters/Pet/ice-wolf/model_pet_ice-wolf_001");
       // Animation paths in pairs on consecutive keys: idle and damage for the goldtree and
       // crystal props, then idle and walk for mon_skull.
       _paths.Add(201012,"Prefabs/Background/prop/model_goldtree/Animation/goldtree_idle_001");
       _paths.Add(201013,"Prefabs/Background/prop/model_goldtree/Animation/goldtree_damage_001");
       _paths.Add(201014,"Prefabs/Background/prop/model_crystal/Animation/crystal_idle_001");
       _paths.Add(201015,"Prefabs/Background/prop/model_crystal/Animation/crystal_damage_001");
       _paths.Add(201016,"Characters/Monster/mon_skull/Animation/skull_idle_001");
       _paths.Add(201017,"Characters/Monster/mon_skull/Animation/skull_walk_001");
       // Keys 250001 to 250021 are contiguous, each mapping to one root prefab under the same
       // folder, so any key in that range is present and any key just outside it, such as 250022,
       // is absent.
       _paths.Add(250001,"Prefabs/Actors/Players/Roots/KnightRoot");
       _paths.Add(250002,"Prefabs/Actors/Players/Roots/ArcherRoot");
       _paths.Add(250003,"Prefabs/Actors/Players/Roots/WizardRoot");
       _paths.Add(250004,"Prefabs/Actors/Players/Roots/DummyRoot");
       _paths.Add(250005,"Prefabs/Actors/Players/Roots/FakePartyKnightRoot");
       _paths.Add(250006,"Prefabs/Actors/Players/Roots/FakePartyArcherRoot");
       _paths.Add(250007,"Prefabs/Actors/Players/Roots/FakePartyWizardRoot");
       _paths.Add(250008,"Prefabs/Actors/Players/Roots/P2PPuppetKnightRoot");
       _paths.Add(250009,"Prefabs/Actors/Players/Roots/P2PPuppetArcherRoot");
       _paths.Add(250010,"Prefabs/Actors/Players/Roots/P2PPuppetWizardRoot");
       _paths.Add(250011,"Prefabs/Actors/Players/Roots/HammerlinRoot");
       _paths.Add(250012,"Prefabs/Actors/Players/Roots/FakePartyHammerlinRoot");
       _paths.Add(250013,"Prefabs/Actors/Players/Roots/P2PPuppetHammerlinRoot");
       _paths.Add(250014,"Prefabs/Actors/Players/Roots/AsyncPvpKnightRoot");
       _paths.Add(250015,"Prefabs/Actors/Players/Roots/AsyncPvptArcherRoot");
       _paths.Add(250016,"Prefabs/Actors/Players/Roots/AsyncPvpWizardRoot");
       _paths.Add(250017,"Prefabs/Actors/Players/Roots/AsyncPvpHammerlinRoot");
       _paths.Add(250018,"Prefabs/Actors/Players/Roots/AssassinRoot");
       _paths.Add(250019,"Prefabs/Actors/Players/Roots/FakePartyAssassinRoot");
       _paths.Add(250020,"Prefabs/Actors/Players/Roots/P2PPuppetAssassinRoot");
       _paths.Add(250021,"Prefabs/Actors/Players/Roots/AsyncPvpAssassinRoot");
       // 349996 to 349999 sit directly below 350000, where the UI camera and the first common UI
       // prefabs begin.
       _paths.Add(349996,"UI/Prefabs/PackedSprite/UIImgModeExplain");
       _paths.Add(349997,"UI/Prefabs/Button/UIBtnModeState");
       _paths.Add(349998,"UI/Prefabs/Button/UIBtnModePvpWaitRoom");
       _paths.Add(349999,"UI/Prefabs/Button/UIBtnModeCount");
       _paths.Add(350000,"Prefabs/Cameras/UICamera");
       // UIManager is stored here and again at 351043. The same holds for UIItemSpriteAlpha
       // (350010 and 351041), UIItemSprite (350011 and 351040), UIEmptySlotButton (350020 and
       // 351039) and UINanumgodicText (350500 and 351044). Transition works for either key, but
       // FindKey on one of these paths returns only one of the pair.
       _paths.Add(350001,"UI/Prefabs/Common/UIManager");
       _paths.Add(350010,"UI/Prefabs/Common/UIItemSpriteAlpha");
       _paths.Add(350011,"UI/Prefabs/Common/UIItemSprite");
       _paths.Add(350020,"UI/Prefabs/Common/UIEmptySlotButton");
       _paths.Add(350500,"UI/Prefabs/Common/UINanumgodicText");
       _paths.Add(351000,"UI/Prefabs/Button/Particle_button_glow_blue");
       _paths.Add(351001,"UI/Prefabs/Button/Particle_button_glow_red");
       _paths.Add(351002,"UI/Prefabs/Button/UIBtnAttendanceSlot");
       _paths.Add(351003,"UI/Prefabs/Button/UIBtnAutoBattle");
       _paths.Add(351004,"UI/Prefabs/Button/UIBtnBag");
       _paths.Add(351005,"UI/Prefabs/Button/UIBtnBagImgCheck");
       _paths.Add(351006,"UI/Prefabs/Button/UIBtnBagImgDisableBg");
       _paths.Add(351007,"UI/Prefabs/Button/UIBtnBagImgEvolveBg");
       _paths.Add(351008,"UI/Prefabs/Button/UIBtnBagImgGrade");
       _paths.Add(351010,"UI/Prefabs/Button/UIBtnBagImgState");
       _paths.Add(351011,"UI/Prefabs/Button/UIBtnBuildingEntrance");
       _paths.Add(351012,"UI/Prefabs/Button/UIBtnEmptyToolTip");
       _paths.Add(351013,"UI/Prefabs/Button/UIBtnEnvironmentSettingSlider");
       _paths.Add(351014,"UI/Prefabs/Button/UIBtnEnvironmentSettingThreeBtn");
       _paths.Add(351015,"UI/Prefabs/Button/UIBtnEnvironmentSettingTwoBtn");
       _paths.Add(351016,"UI/Prefabs/Button/UIBtnEquipChangeOption");
       _paths.Add(351017,"UI/Prefabs/Button/UIBtnEquipEvolve");
       _paths.Add(351018,"UI/Prefabs/Button/UIBtnFieldMission");
       _paths.Add(351021,"UI/Prefabs/Button/UIBtnFriendList");
       _paths.Add(351023,"UI/Prefabs/Button/UIBtnMoveDungeon");
       _paths.Add(351024,"UI/Prefabs/Button/UIBtnPause");
       _paths.Add(351025,"UI/Prefabs/Button/UIBtnPetToolTip");
       _paths.Add(351026,"UI/Prefabs/Button/UIBtnStage");
       _paths.Add(351027,"UI/Prefabs/Button/UIBtnStageClearResult");
       _paths.Add(351028,"UI/Prefabs/Button/UIBtnStorage");
       _paths.Add(351030,"UI/Prefabs/Button/UIBtnVipToolTip");
       _paths.Add(351031,"UI/Prefabs/Button/UIImgNewBadge");
       _paths.Add(351032,"UI/Prefabs/Common/UIBtnTitleGem");
       _paths.Add(351033,"UI/Prefabs/Common/UIBtnTitleGold");
       _paths.Add(351034,"UI/Prefabs/Common/UIBtnTitleGs");
       _paths.Add(351035,"UI/Prefabs/Common/UIBtnTitleHeroCoin");
       _paths.Add(351036,"UI/Prefabs/Common/UIBtnTitlePowder");
       _paths.Add(351037,"UI/Prefabs/Common/UIBtnTitleStamina");
       _paths.Add(351038,"UI/Prefabs/Common/UICommonBase");
       _paths.Add(351039,"UI/Prefabs/Common/UIEmptySlotButton");
       _paths.Add(351040,"UI/Prefabs/Common/UIItemSprite");
       _paths.Add(351041,"UI/Prefabs/Common/UIItemSpriteAlpha");
       _paths.Add(351042,"UI/Prefabs/Common/UILoadingIndicator");
       _paths.Add(351043,"UI/Prefabs/Common/UIManager");
       _paths.Add(351044,"UI/Prefabs/Common/UINanumgodicText");
       _paths.Add(351045,"UI/Prefabs/Common/UINotice");
       _paths.Add(351046,"UI/Prefabs/Container/UIAchieve");
       _paths.Add(351049,"UI/Prefabs/Container/UIArea1");
       _paths.Add(351050,"UI/Prefabs/Container/UIArea2");
       _paths.Add(351051,"UI/Prefabs/Container/UIArea3");
       _paths.Add(351052,"UI/Prefabs/Container/UIArea4");
       _paths.Add(351053,"UI/Prefabs/Container/UIArea5");
       _paths.Add(351054,"UI/Prefabs/Container/UIAttendance");
       _paths.Add(351055,"UI/Prefabs/Container/UIAttendanceReward");
       _paths.Add(351056,"UI/Prefabs/Container/UIBag");
       _paths.Add(351057,"UI/Prefabs/Container/UIBattleTicketCharge");
       _paths.Add(351058,"UI/Prefabs/Container/UIBlackMarketMileage");
       _paths.Add(351059,"UI/Prefabs/Container/UIBootCamp");
       _paths.Add(351060,"UI/Prefabs/Container/UIBossDirection");
       _paths.Add(351061,"UI/Prefabs/Container/UIBuildingEntrance");
       _paths.Add(351062,"UI/Prefabs/Container/UIBuyItemResultPopup");
       _paths.Add(351063,"UI/Prefabs/Container/UICashShop");
       _paths.Add(351064,"UI/Prefabs/Container/UIChannelPopup");
       _paths.Add(351065,"UI/Prefabs/Container/UICharacterNameCheck");
       _paths.Add(351066,"UI/Prefabs/Container/UICharacterSelect");
       _paths.Add(351067,"UI/Prefabs/Container/UICharacterState");
       _paths.Add(351068,"UI/Prefabs/Container/UIChargeItemPopup");
       _paths.Add(351069,"UI/Prefabs/Container/UIChatLarge");
       _paths.Add(351070,"UI/Prefabs/Container/UIChatLargeChannel");
       _paths.Add(351071,"UI/Prefabs/Container/UIChatLargeSecret");
       // The same path is stored again at 351204, so a reverse lookup of it returns whichever of
       // the two keys FindKey's enumeration meets first.
       _paths.Add(351072,"UI/Prefabs/Container/UIChatLargeGuild");
       _paths.Add(351073,"UI/Prefabs/Container/UIChatSmall");
       _paths.Add(351074,"UI/Prefabs/Container/UICILogo");
       _paths.Add(351075,"UI/Prefabs/Container/UIClearTime");
       _paths.Add(351076,"UI/Prefabs/Container/UICommonMode");
       _paths.Add(351078,"UI/Prefabs/Container/UICommonModeRewardPopup");
       _paths.Add(351079,"UI/Prefabs/Container/UIBraranoLogo");
       _paths.Add(351080,"UI/Prefabs/Container/UICount");
       _paths.Add(351081,"UI/Prefabs/Container/UIParticularPopup");
       _paths.Add(351082,"UI/Prefabs/Container/UICtnCombo");
       _paths.Add(351085,"UI/Prefabs/Container/UICtnExpReward");
       _paths.Add(351087,"UI/Prefabs/Container/UICtnGoldReward");
       _paths.Add(351089,"UI/Prefabs/Container/UICtnHpBarBoss");
       _paths.Add(351090,"UI/Prefabs/Container/UICtnHpBarEnemyNotOutline");
       _paths.Add(351091,"UI/Prefabs/Container/UICtnHpBarParty");
       _paths.Add(351092,"UI/Prefabs/Container/UICtnLevelUpPopup");
       _paths.Add(351095,"UI/Prefabs/Container/UICtnLoadingScene3");
       _paths.Add(351096,"UI/Prefabs/Container/UICtnLogin");
       _paths.Add(351099,"UI/Prefabs/Container/UICtnPartyStateBar");
       _paths.Add(351100,"UI/Prefabs/Container/UICtnPause");
       _paths.Add(351103,"UI/Prefabs/Container/UIDebuff");
       _paths.Add(351104,"UI/Prefabs/Container/UIEnterStagePopup");
       _paths.Add(351105,"UI/Prefabs/Container/UIEnvironmentSetting");
       _paths.Add(351106,"UI/Prefabs/Container/UIEquipAlchemy");
       _paths.Add(351107,"UI/Prefabs/Container/UIEquipChangeOption");
       _paths.Add(351108,"UI/Prefabs/Container/UIEquipCompose");
       _paths.Add(351109,"UI/Prefabs/Container/UIEquipDecompose");
       _paths.Add(351110,"UI/Prefabs/Container/UIEquipEvolve");
       _paths.Add(351111,"UI/Prefabs/Container/UIEquipReinforce");
       _paths.Add(351112,"UI/Prefabs/Container/UIEquipUpgradeResult");
       _paths.Add(351113,"UI/Prefabs/Container/UIExplainTutorial_FieldAction");
       _paths.Add(351114,"UI/Prefabs/Container/UIFade");
       _paths.Add(351115,"UI/Prefabs/Container/UIFieldMissionPopup");
       _paths.Add(351116,"UI/Prefabs/Container/UIFieldMissionResult");
       _paths.Add(351117,"UI/Prefabs/Container/UIFieldTitle");
       _paths.Add(351118,"UI/Prefabs/Container/UIFocusScreen");
       _paths.Add(351119,"UI/Prefabs/Container/UIFriend");
       _paths.Add(351120,"UI/Prefabs/Container/UIGMNotice");
       _paths.Add(351121,"UI/Prefabs/Container/UIGuideArrow");
       _paths.Add(351122,"UI/Prefabs/Container/UIGuideBlink");
       _paths.Add(351123,"UI/Prefabs/Container/UIGuideText");
       _paths.Add(351124,"UI/Prefabs/Container/UIInputBlockScreen");
       _paths.Add(351125,"UI/Prefabs/Container/UIInterectionObject");
       _paths.Add(351126,"UI/Prefabs/Container/UIIntroMain");
       _paths.Add(351127,"UI/Prefabs/Container/UIItemRootingPopup");
       _paths.Add(351128,"UI/Prefabs/Container/UILevelUnlockPopup");
       _paths.Add(351129,"UI/Prefabs/Container/UILoadingState");
       _paths.Add(351130,"UI/Prefabs/Container/UIMaterialSelect");
       _paths.Add(351131,"UI/Prefabs/Container/UIModeGameOver");
       _paths.Add(351132,"UI/Prefabs/Container/UIModeGameOverTxt");
       _paths.Add(351133,"UI/Prefabs/Container/UIModeNotice");
       _paths.Add(351135,"UI/Prefabs/Container/UIModePVPHUD");
       _paths.Add(351136,"UI/Prefabs/Container/UIModePvpWaitRoom");
       _paths.Add(351137,"UI/Prefabs/Container/UIModeResultBossRelay");
       _paths.Add(351138,"UI/Prefabs/Container/UIModeResultInfinity");
       _paths.Add(351139,"UI/Prefabs/Container/UIModeResultPvp");
       _paths.Add(351140,"UI/Prefabs/Container/UIModeRound");
       _paths.Add(351141,"UI/Prefabs/Container/UIModeState");
       _paths.Add(351142,"UI/Prefabs/Container/UIModeTime");
       _paths.Add(351143,"UI/Prefabs/Container/UIMoveDungeon");
       _paths.Add(351144,"UI/Prefabs/Container/UINoticePopup");
       _paths.Add(351145,"UI/Prefabs/Container/UIObjectEmoticon");
       _paths.Add(351146,"UI/Prefabs/Container/UIOffscreenEnemyMarker");
       _paths.Add(351147,"UI/Prefabs/Container/UIOtherPlayerCameraMode");
       _paths.Add(351148,"UI/Prefabs/Container/UIOtherPlayerCharactersInfo");
       _paths.Add(351149,"UI/Prefabs/Container/UIOtherPlayerEquipInfo");
       _paths.Add(351150,"UI/Prefabs/Container/UIOtherPlayerInfoBase");
       _paths.Add(351151,"UI/Prefabs/Container/UIPartyInvite");
       _paths.Add(351152,"UI/Prefabs/Container/UIPartyPing");
       _paths.Add(351153,"UI/Prefabs/Container/UIPetCutIn");
       _paths.Add(351154,"UI/Prefabs/Container/UIPetInfo");
       _paths.Add(351155,"UI/Prefabs/Container/UIPlayerStateBar");
       _paths.Add(351156,"UI/Prefabs/Container/UIPostBox");
       _paths.Add(351157,"UI/Prefabs/Container/UIPotionSlot");
       _paths.Add(351158,"UI/Prefabs/Container/UIProperty");
       _paths.Add(351159,"UI/Prefabs/Container/UIQuest");
       _paths.Add(351160,"UI/Prefabs/Container/UIQuestMent");
       _paths.Add(351161,"UI/Prefabs/Container/UIQuestProgressPopup");
       _paths.Add(351162,"UI/Prefabs/Container/UIQuestRewardBox");
       _paths.Add(351163,"UI/Prefabs/Container/UIQuickMoveBuilding");
       _paths.Add(351164,"UI/Prefabs/Container/UIQuickMoveModeEnd");
       _paths.Add(351165,"UI/Prefabs/Container/UIQuickNoticeCount");
       _paths.Add(351166,"UI/Prefabs/Container/UIRandomBox");
       _paths.Add(351167,"UI/Prefabs/Container/UIResultBuyRune");
       _paths.Add(351168,"UI/Prefabs/Container/UIRevivePopup");
       _paths.Add(351169,"UI/Prefabs/Container/UIRootingPopup");
       _paths.Add(351170,"UI/Prefabs/Container/UIRune");
       _paths.Add(351171,"UI/Prefabs/Container/UIRuneCompose");
       _paths.Add(351172,"UI/Prefabs/Container/UIRuneComposeResult");
       _paths.Add(351173,"UI/Prefabs/Container/UIRuneEquipInfo");
       _paths.Add(351174,"UI/Prefabs/Container/UIRuneInven");
       _paths.Add(351175,"UI/Prefabs/Container/UIRuneInvenPopup");
       _paths.Add(351177,"UI/Prefabs/Container/UISkillDetailInfoBase");
       _paths.Add(351178,"UI/Prefabs/Container/UISkillInfo");
       _paths.Add(351179,"UI/Prefabs/Container/UISkillMain");
       _paths.Add(351180,"UI/Prefabs/Container/UISkipQuest");
       _paths.Add(351181,"UI/Prefabs/Container/UISpeechBubble");
       _paths.Add(351182,"UI/Prefabs/Container/UISquarePlayerName");
       _paths.Add(351183,"UI/Prefabs/Container/UISquareSelectUserMenu");
       _paths.Add(351184,"UI/Prefabs/Container/UIStageBossMent");
       _paths.Add(351185,"UI/Prefabs/Container/UIStageClear");
       _paths.Add(351186,"UI/Prefabs/Container/UIStageClearResult");
       _paths.Add(351187,"UI/Prefabs/Container/UIStagePrepare");
       _paths.Add(351188,"UI/Prefabs/Container/UIStageRankReward");
       _paths.Add(351189,"UI/Prefabs/Container/UIStartGame");
       _paths.Add(351190,"UI/Prefabs/Container/UIStatueName");
       _paths.Add(351191,"UI/Prefabs/Container/UIStorage");
       _paths.Add(351192,"UI/Prefabs/Container/UISystemFadeOutPopUp");
       _paths.Add(351193,"UI/Prefabs/Container/UISystemPopUp");
       _paths.Add(351194,"UI/Prefabs/Container/UIVillageEditBar");
       _paths.Add(351195,"UI/Prefabs/Container/UIVillageMenu");
       _paths.Add(351196,"UI/Prefabs/Container/UIVip");
       _paths.Add(351198,"UI/Prefabs/Container/UIVipSystemPopup");
       _paths.Add(351199,"UI/Prefabs/Container/UIWaitCountdown");
       _paths.Add(351200,"UI/Prefabs/Container/UIWarningScreen");
       _paths.Add(351201,"UI/Prefabs/Container/UIWorldmap");
       _paths.Add(351204,"UI/Prefabs/Container/UIChatLargeGuild");
       _paths.Add(351205,"UI/Prefabs/Container/UIChatCharacterInfo");
       _paths.Add(351209,"UI/Prefabs/Common/UIBtnTitlePremiumPowder");
       _paths.Add(351210,"UI/Prefabs/Button/_containerQuestState");
       _paths.Add(351211,"UI/Prefabs/Button/_imgNewQuest");
       _paths.Add(351212,"UI/Prefabs/Button/_imgSelectedQuest");
       _paths.Add(351213,"UI/Prefabs/ScrollItem/UIAchieveSlot");
       _paths.Add(351214,"UI/Prefabs/ScrollItem/UIBuffSlot");
       _paths.Add(351215,"UI/Prefabs/ScrollItem/UICashShopSlot");
       _paths.Add(351216,"UI/Prefabs/ScrollItem/UICharacterSlot");
       _paths.Add(351217,"UI/Prefabs/ScrollItem/UIChatLargeSlot");
       _paths.Add(351218,"UI/Prefabs/ScrollItem/UICommonModeRewardSlot");
       _paths.Add(351219,"UI/Prefabs/ScrollItem/UICommonModeSlot");
       _paths.Add(351220,"UI/Prefabs/ScrollItem/UIEquipAlchemySlot");
       _paths.Add(351222,"UI/Prefabs/ScrollItem/UIFriendListSlot");
       _paths.Add(351223,"UI/Prefabs/ScrollItem/UIGetItemInStageSlotObj");
       _paths.Add(351224,"UI/Prefabs/ScrollItem/UIMaterialSelectSlot");
       _paths.Add(351225,"UI/Prefabs/ScrollItem/UIOtherPlayerCharactersInfoSlot");
       _paths.Add(351226,"UI/Prefabs/ScrollItem/UIPartyInviteSlot");
       _paths.Add(351227,"UI/Prefabs/ScrollItem/UIPetInfoSlot");
       _paths.Add(351228,"UI/Prefabs/ScrollItem/UIPostBoxSlot");
       _paths.Add(351229,"UI/Prefabs/ScrollItem/UIQuestSlot");
       _paths.Add(351230,"UI/Prefabs/ScrollItem/UIResultBuyRuneSlot");
       _paths.Add(351231,"UI/Prefabs/Button/UIItemRune");
       _paths.Add(351232,"UI/Prefabs/ScrollItem/UISkillInfoSlot");
       _paths.Add(351233,"UI/Prefabs/ScrollItem/UIStageRankRewardSlot");
       _paths.Add(351234,"UI/Prefabs/ScrollItem/UIVipSlot");
       _paths.Add(351235,"UI/Prefabs/SimpleSprite/UIImgContentsLock");
       _paths.Add(351236,"UI/Prefabs/Button/UIBtnAlert");
       _paths.Add(351237,"UI/Prefabs/Container/UISmallMent");
       _paths.Add(351238,"UI/Prefabs/Container/UICtnAlert");
       _paths.Add(351239,"UI/Prefabs/Container/UIModeInfinityHUD");
       _paths.Add(351240,"UI/Prefabs/Container/UIOtherPlayerRequestPopup");
       _paths.Add(351241,"UI/Prefabs/Container/UIPremiumShop");
       _paths.Add(351242,"UI/Prefabs/Container/UIRenamePopup");
       _paths.Add(351243,"UI/Prefabs/Container/UILevelUpPackagePopup");
       _paths.Add(351244,"UI/Prefabs/Container/UIModeBossRelayHUD");
       _paths.Add(351245,"UI/Prefabs/Container/UICtnHpBarBossRelay");
       _paths.Add(351246,"UI/Prefabs/Container/UIModeRewardBossRelay");
       _paths.Add(351248,"UI/Prefabs/Container/UISpecialAttend");
       _paths.Add(351249,"UI/Prefabs/Container/UISquareGuildPlayerName");
       _paths.Add(351250,"UI/Prefabs/Container/UIDailyBuy");
       _paths.Add(351252,"UI/Prefabs/Container/UIStageAchieve");
       _paths.Add(351253,"UI/Prefabs/Container/UIEquipLevelUp");
       _paths.Add(351254,"UI/Prefabs/Container/UIItemTooltip");
       _paths.Add(351255,"UI/Prefabs/Container/UITimer");
       _paths.Add(351256,"UI/Prefabs/Container/UIEquipBatchDecompose");
       _paths.Add(351257,"UI/Prefabs/Container/UIStageRewardNew");
       _paths.Add(351258,"UI/Prefabs/Common/UIStageClearRewardCard");
       _paths.Add(351259,"UI/Prefabs/Container/UICtnCriticalSkillValue");
       _paths.Add(351260,"UI/Prefabs/Container/UIStageMissionPopUp");
       _paths.Add(351261,"UI/Prefabs/Common/UIBtnTitleStageInstant");
       _paths.Add(351262,"UI/Prefabs/Container/UIStageFailPopup");
       _paths.Add(351263,"UI/Prefabs/Container/UIWorkingBar");
       _paths.Add(351264,"UI/Prefabs/Container/UIRuneRoot");
       _paths.Add(351266,"UI/Prefabs/Container/UIRuneDesignCompose");
       _paths.Add(351268,"UI/Prefabs/Container/UIRuneCreateShop");
       _paths.Add(351269,"UI/Prefabs/ScrollItem/UIRuneCreateShopSlot");
       _paths.Add(351270,"UI/Prefabs/Container/UIRuneScrollRegistration");
       _paths.Add(351271,"UI/Prefabs/ScrollItem/UIRuneScrollSlot");
       _paths.Add(351272,"UI/Prefabs/Container/UIRuneCreateScrollInfo");
       _paths.Add(351273,"UI/Prefabs/ScrollItem/UIRuneEquipInfoSlot");
       _paths.Add(351274,"UI/Prefabs/Container/UIPetInfoLevelPopup");
       _paths.Add(351275,"UI/Prefabs/Container/UIPetUpgradePopup");
       _paths.Add(351276,"UI/Prefabs/Container/UIRuneComposeInfo");
       _paths.Add(351277,"UI/Prefabs/ScrollItem/UIRuneComposeInfoSlot");
       _paths.Add(351278,"UI/Prefabs/Container/UINpcState");
       _paths.Add(351279,"UI/Prefabs/Container/UICtnHpBarAlliance");
       _paths.Add(351280,"UI/Prefabs/Button/UIBtnAttendanceWeeklySlot");
       _paths.Add(351281,"UI/Prefabs/Container/UIPartyInvitePopup");
       _paths.Add(351282,"UI/Prefabs/Container/UIEquipAllExtractPopUp");
       _paths.Add(351283,"UI/Prefabs/Container/UIDailyDungeonMissionPopUp");
       _paths.Add(351284,"UI/Prefabs/Container/UICtnHpBarDefenseObjectDailyDungeon");
       _paths.Add(351285,"UI/Prefabs/Container/UIitemChangePopup");
       _paths.Add(351374,"UI/Prefabs/Container/UISummonMileage");
       _paths.Add(351375,"UI/Prefabs/ScrollItem/UIResultBuyItemSlot");
       _paths.Add(351376,"UI/Prefabs/Container/UIResultBuyItem"); 
       _paths.Add(351377,"UI/Prefabs/Container/UIResultBuyOneItem");
       _paths.Add(351378,"UI/Prefabs/Container/UIChatLargeRoll");
       _paths.Add(351379,"UI/Prefabs/Container/UICtnContinuallyPlaying");
       _paths.Add(351380,"UI/Prefabs/Container/UIContinuallyPlayingPopup");
       _paths.Add(351381,"UI/Prefabs/Container/UIContinuallyPlayingResultPopup");
       _paths.Add(351382,"UI/Prefabs/Button/UIBtnContinuallyPlayingResultSlot");
       // Keys in this run are added out of numeric order (351387 before 351384, 351383 after
       // 351386, and later 351411 after 351413). The dictionary does not care, but anyone picking
       // a new key by reading this list must check the whole block for clashes, because a repeated
       // key makes Add throw.
       _paths.Add(351387,"UI/Prefabs/Button/UIBtnFriend_Bluetooth");
       _paths.Add(351384,"UI/Prefabs/Container/UIFriend_Bluetooth");
       _paths.Add(351385,"UI/Prefabs/Container/UIFriendBluetoothResult");
       _paths.Add(351386,"UI/Prefabs/Container/UIFriendBluetoothSlot");
       _paths.Add(351383,"UI/Prefabs/ScrollItem/UITreatyContents");
       _paths.Add(351390,"UI/Prefabs/ScrollItem/UIGamePlatform");
       _paths.Add(351391,"UI/Prefabs/Container/UIEventPackage");
       _paths.Add(351392,"UI/Prefabs/Button/UIBtnEventPackageTab");
       _paths.Add(351393,"UI/Prefabs/Container/UIEventForm_NPC");
       _paths.Add(351394,"UI/Prefabs/Container/UIEventForm_Banner");
       _paths.Add(351395,"UI/Prefabs/Container/UIEventForm_Explanation");
       _paths.Add(351396,"UI/Prefabs/Container/UIEventSlot_AttendanceEvent");
       _paths.Add(351397,"UI/Prefabs/Container/UIEventSlot_ChargeEvent");
       _paths.Add(351398,"UI/Prefabs/Container/UIEventSlot_ChestEvent");
       _paths.Add(351399,"UI/Prefabs/Container/UIEventSlot_GrowthEvent");
       _paths.Add(351400,"UI/Prefabs/Container/UIEventSlot_LevelUpEvent");
       _paths.Add(351401,"UI/Prefabs/Container/UIEventSlot_LoginEvent");
       _paths.Add(351402,"UI/Prefabs/Container/UIEventSlot_MonthlyPackage");
       _paths.Add(351403,"UI/Prefabs/Container/UIEventSlot_SpecialPackage");
       _paths.Add(351404,"UI/Prefabs/Container/UIEventPackage_ChargeEvent");
       _paths.Add(351405,"UI/Prefabs/Container/UIEventPackage_FirstCharge");
       _paths.Add(351406,"UI/Prefabs/Container/UIEventPackage_GrowthEvent");
       _paths.Add(351407,"UI/Prefabs/Container/UIEventPackage_LevelUpPackage");
       _paths.Add(351408,"UI/Prefabs/Container/UIEventPackage_MonthlyPackage");
       _paths.Add(351409,"UI/Prefabs/Container/UIEventPackage_SpecialPackage");
       _paths.Add(351410,"UI/Prefabs/Container/UIEventPackage_TreasureChestEvent");
       _paths.Add(351412,"UI/Prefabs/Container/UIEventPackage_AttendanceEvent");
       _paths.Add(351413,"UI/Prefabs/Container/UIEventPackage_LoginEvent");
       _paths.Add(351411,"UI/Prefabs/Container/UIEventPackagePopup");
       _paths.Add(351460,"UI/Prefabs/Container/UIRewardResultPopup");
       // Sound paths under Sounds/, split between a Bgm folder and a UI folder.
       _paths.Add(454110,"Sounds/Bgm/bgm_title");
       _paths.Add(454501,"Sounds/UI/fx_ui_button_basic");
       _paths.Add(454544,"Sounds/UI/fx_ui_effect_warning");
       _paths.Add(565117,"Prefabs/Effect/Actor/Pet/icewolf/pet_lightning-wolf_002_skill1");
       _paths.Add(567701,"UI/Prefabs/Container/UIContentsGuide");
       _paths.Add(567702,"UI/Prefabs/Container/UIModePvpPromotion");
       _paths.Add(567703,"UI/Prefabs/Container/UIDropOut");
       _paths.Add(567740,"UI/Prefabs/Button/UIBtnToolTipEquipSet");
       _paths.Add(567741,"UI/Prefabs/Container/UIModeBossRelayPromotion");
       _paths.Add(567749,"UI/Prefabs/Button/UIImgFriendFind");
       _paths.Add(567773,"UI/Prefabs/Button/UIBtnDailySelect");
       _paths.Add(567774,"UI/Prefabs/Container/UILastSeasonReward");
       _paths.Add(567775,"UI/Prefabs/Button/UIBtnLastSeasonReward");
       _paths.Add(567776,"UI/Prefabs/Button/UIBtnFriendSendAll");
       _paths.Add(567779,"CameraDirection/VillageEnter");
       _paths.Add(567786,"UI/Prefabs/Container/UIDailyMission");
       _paths.Add(567787,"UI/Prefabs/Button/UIBtnDailyMission");
       _paths.Add(567788,"UI/Prefabs/Button/UIBtnDailyCompleteMission");
       _paths.Add(567789,"UI/Prefabs/Button/UIBtnDailyMissionLock");
       _paths.Add(567896,"UI/Prefabs/Container/UIQuestChapterStart");
       _paths.Add(567897,"UI/Prefabs/Container/UIQuestChapterEnd");
       _paths.Add(567903,"UI/Prefabs/Button/UIImgEquipChange");
       _paths.Add(567907,"Effects/Common/Shadow/Textures/Shadow_orc");
       _paths.Add(567909,"UI/Prefabs/Container/UINoticeBoard");
       _paths.Add(567916,"UI/Prefabs/Container/UIFishingLog");
       _paths.Add(567938,"UI/Prefabs/Container/UIGuildFoundingComplete");
       _paths.Add(567952,"UI/Prefabs/Container/UIGuildJoinComplete");
       _paths.Add(568203,"UI/Prefabs/Container/UITrainingAssignment");
       _paths.Add(568204,"UI/Prefabs/Container/UITrainingListItem");
       _paths.Add(568306,"UI/Prefabs/Button/UIItem");
       _paths.Add(568307,"UI/Prefabs/Container/UIEquipEnchant");
       _paths.Add(568308,"UI/Prefabs/Container/UIPieceProducedItem");
       _paths.Add(568309,"UI/Prefabs/ScrollItem/UIPieceProducedItemSlot");
       _paths.Add(568310,"UI/Prefabs/ScrollItem/UIPieceProducedItemSlotChild");
       _paths.Add(568311,"UI/Prefabs/Button/UIStageInstant");
       _paths.Add(568312,"UI/Prefabs/Button/UIPetIcon");
       _paths.Add(568313,"UI/Prefabs/Container/UIItemOptionChange");
       _paths.Add(568314,"UI/Prefabs/Container/UIOptionListContainer");
       _paths.Add(568315,"UI/Prefabs/Container/UIItemOptionChangeResult");
       _paths.Add(568316,"UI/Prefabs/Container/UIEquipExtract");
       _paths.Add(568317,"UI/Prefabs/Container/UIEquipExtractResult");
       _paths.Add(568318,"UI/Prefabs/Container/UIEquipTransfer");
       _paths.Add(568319,"UI/Prefabs/Container/UIEquipTransferResult");
       _paths.Add(568320,"UI/Prefabs/ScrollItem/UIDailyShopSlot");
       _paths.Add(568321,"UI/Prefabs/Container/UIDailyShop");
       // 568323 and 568324 repeat the paths of 568316 and 568317 exactly, so FindKey on either
       // path returns only one key of its pair.
       _paths.Add(568323,"UI/Prefabs/Container/UIEquipExtract");
       _paths.Add(568324,"UI/Prefabs/Container/UIEquipExtractResult");
       _paths.Add(568325,"UI/Prefabs/ScrollItem/UIEquipExtractResultSlot");
       _paths.Add(568326,"UI/Prefabs/Container/UICountItem");
       _paths.Add(568327,"UI/Prefabs/Container/UIPieceProducedItemResultPopup");
       _paths.Add(568328,"UI/Prefabs/Container/UIEquipEvolveResultPopup");
       _paths.Add(568329,"UI/Prefabs/Button/UIIconThumbnail");
       _paths.Add(568330,"UI/Prefabs/Container/UIOpenBox");
       _paths.Add(568331,"UI/Prefabs/Container/UIOpenBoxKeyBuyPopup");
       _paths.Add(568332,"UI/Prefabs/Container/UICostume");
       _paths.Add(568333,"UI/Prefabs/Container/UICostumeClosetSlot");
       _paths.Add(568334,"UI/Prefabs/Container/UICostumeCloset");
       _paths.Add(568335,"UI/Prefabs/Container/UICostumeTooltip");
       _paths.Add(568336,"UI/Prefabs/Container/UICostumeBuyWing");
       _paths.Add(568337,"UI/Prefabs/Container/UICostumeBuyEquip");
       _paths.Add(568338,"UI/Prefabs/Container/UIRecord");
       _paths.Add(568339,"UI/Prefabs/Container/UICharacterStatus");
       _paths.Add(568340,"UI/Prefabs/Container/UIPurchaseLog");
       _paths.Add(570000,"UI/Prefabs/Container/UISkillCutIn");
       _paths.Add(580000,"UI/Prefabs/Container/UIDailyDungeon");
       _paths.Add(580001,"UI/Prefabs/ScrollItem/UIDailyDungeonDifficultySlot");
       _paths.Add(580002,"UI/Prefabs/Container/UIModeDailyDungeonHUD");
       _paths.Add(580003,"UI/Prefabs/Container/UIModeResultDailyDungeon");
       // The 600000 block is added before the 590101 block. Source order is neither sorted nor
       // meaningful; only key uniqueness matters to Add.
       _paths.Add(600000,"Background/prop/goldtree/model_goldtree_001");
       _paths.Add(600001,"Background/prop/goldtree/model_goldtree_002");
       _paths.Add(600002,"Background/prop/crystal/model_crystal_001");
       _paths.Add(600003,"Background/prop/crystal/model_crystal_002");
       _paths.Add(600004,"Background/prop/balloon/model_balloon_001");
       _paths.Add(600005,"Background/prop/windmill/model_windmill_001");
       _paths.Add(600006,"Background/prop/cart01/model_cart01_001");
       _paths.Add(600007,"Background/prop/cart02/model_cart02_001");
       _paths.Add(600008,"Background/prop/drum/model_drum_001");
       // Four name prefixes, each with suffixes 002 to 004, on keys that skip 590104, 590108 and
       // 590112. Those three keys are absent, so Transition returns null for them.
       _paths.Add(590101,"UI/Textures/DailyDungeon/img_Fairy_Dungeon002");
       _paths.Add(590102,"UI/Textures/DailyDungeon/img_Fairy_Dungeon003");
       _paths.Add(590103,"UI/Textures/DailyDungeon/img_Fairy_Dungeon004");
       _paths.Add(590105,"UI/Textures/DailyDungeon/img_Gold_Dungeon002");
       _paths.Add(590106,"UI/Textures/DailyDungeon/img_Gold_Dungeon003");
       _paths.Add(590107,"UI/Textures/DailyDungeon/img_Gold_Dungeon004");
       _paths.Add(590109,"UI/Textures/DailyDungeon/img_Evolution01_Dungeon002");
       _paths.Add(590110,"UI/Textures/DailyDungeon/img_Evolution01_Dungeon003");
       _paths.Add(590111,"UI/Textures/DailyDungeon/img_Evolution01_Dungeon004");
       _paths.Add(590113,"UI/Textures/DailyDungeon/img_Evolution02_Dungeon002");
       _paths.Add(590114,"UI/Textures/DailyDungeon/img_Evolution02_Dungeon003");
       _paths.Add(590115,"UI/Textures/DailyDungeon/img_Evolution02_Dungeon004");
       // Zone prefab paths contain hyphens in their final segment, such as "Zone_8-1-1"; FindKey
       // compares them literally apart from letter case, so the hyphens must be given exactly.
       _paths.Add(920296,"Prefabs/Stage/Chapter004/Chapter004_Stage008/Chapter004_Stage008_Zone_8-1-1");
       _paths.Add(920446,"Prefabs/Stage/Chapter006/Chapter006_Stage007/Chapter006_Stage007_Zone_7-1-2");
       _paths.Add(920448,"Prefabs/Stage/Chapter006/Chapter006_Stage007/Chapter006_Stage007_Zone_7-2-2");
       _paths.Add(920718,"Prefabs/Stage/Chapter009/Chapter009_Stage008/Chapter009_Stage008_Zone_8-3-2");
       // The only entry under a Scenes/ folder; every other path starts with a different top-level
       // folder.
       _paths.Add(929000,"Scenes/Stage/Tutorial/Tutorial");
       _paths.Add(980000,"UI/Prefabs/Container/UIServerList");
       _paths.Add(980001,"UI/Prefabs/ScrollItem/UIServerListSlot");
       _paths.Add(980002,"UI/Prefabs/Button/UIServerInfo");
       _paths.Add(980003,"UI/Prefabs/ScrollItem/UIDailyListSlot");
       _paths.Add(980004,"Etc/chatword_filter");
       _paths.Add(980005,"Etc/nickname_filter");
       _paths.Add(980007,"UI/Prefabs/Container/UICtnCombatPowerValue");
       // 964202 and 964203 are added after 980007, another place where list order and key order
       // differ.
       _paths.Add(964202,"UI/Prefabs/Container/UIStatueRankingInfo");
       _paths.Add(964203,"UI/Prefabs/ScrollItem/UIStatueRankingSlot");
       // The only path starting with SP1/; its later segments repeat the "Characters/Player"
       // folder layout in mixed case.
       _paths.Add(965103,"SP1/Characters/Player/Assassin/Prefabs/subweapon_assassin_type_22");
       _paths.Add(1000001,"UI/Prefabs/Container/UIActivity");
       _paths.Add(1000002,"UI/Prefabs/ScrollItem/UIActivityButtonSlot");
       _paths.Add(1000003,"UI/Prefabs/ScrollItem/UIActivitySlot");
       _paths.Add(1000004,"UI/Prefabs/Container/UIRewardWindow");
       _paths.Add(1000006,"UI/Prefabs/ScrollItem/UIChatSecretPlayerListSlot");
       _paths.Add(1000007,"UI/Prefabs/ScrollItem/UIChatGroundChannelListSlot");
       _paths.Add(1000008,"UI/Prefabs/Container/UIRollPlayer");
       _paths.Add(1000009,"UI/Prefabs/Container/UIRollSystem");
       // Keys 1000101 to 1000130 map in step to hotfix_img1 to hotfix_img30: the image number
       // equals the key minus 1000100, so 1000115 resolves to
       // "UI/Textures/HotfixImg/hotfix_img15". Nothing computes this relation; each pair is listed
       // explicitly, so extending the run means adding lines here with unused keys.
       _paths.Add(1000101,"UI/Textures/HotfixImg/hotfix_img1");
       _paths.Add(1000102,"UI/Textures/HotfixImg/hotfix_img2");
       _paths.Add(1000103,"UI/Textures/HotfixImg/hotfix_img3");
       _paths.Add(1000104,"UI/Textures/HotfixImg/hotfix_img4");
       _paths.Add(1000105,"UI/Textures/HotfixImg/hotfix_img5");
       _paths.Add(1000106,"UI/Textures/HotfixImg/hotfix_img6");
       _paths.Add(1000107,"UI/Textures/HotfixImg/hotfix_img7");
       _paths.Add(1000108,"UI/Textures/HotfixImg/hotfix_img8");
       _paths.Add(1000109,"UI/Textures/HotfixImg/hotfix_img9");
       _paths.Add(1000110,"UI/Textures/HotfixImg/hotfix_img10");
       _paths.Add(1000111,"UI/Textures/HotfixImg/hotfix_img11");
       _paths.Add(1000112,"UI/Textures/HotfixImg/hotfix_img12");
       _paths.Add(1000113,"UI/Textures/HotfixImg/hotfix_img13");
       _paths.Add(1000114,"UI/Textures/HotfixImg/hotfix_img14");
       _paths.Add(1000115,"UI/Textures/HotfixImg/hotfix_img15");
       _paths.Add(1000116,"UI/Textures/HotfixImg/hotfix_img16");
       _paths.Add(1000117,"UI/Textures/HotfixImg/hotfix_img17");
       _paths.Add(1000118,"UI/Textures/HotfixImg/hotfix_img18");
       _paths.Add(1000119,"UI/Textures/HotfixImg/hotfix_img19");
       _paths.Add(1000120,"UI/Textures/HotfixImg/hotfix_img20");
       _paths.Add(1000121,"UI/Textures/HotfixImg/hotfix_img21");
       _paths.Add(1000122,"UI/Textures/HotfixImg/hotfix_img22");
       _paths.Add(1000123,"UI/Textures/HotfixImg/hotfix_img23");
       _paths.Add(1000124,"UI/Textures/HotfixImg/hotfix_img24");
       _paths.Add(1000125,"UI/Textures/HotfixImg/hotfix_img25");
       _paths.Add(1000126,"UI/Textures/HotfixImg/hotfix_img26");
       _paths.Add(1000127,"UI/Textures/HotfixImg/hotfix_img27");
       _paths.Add(1000128,"UI/Textures/HotfixImg/hotfix_img28");
       _paths.Add(1000129,"UI/Textures/HotfixImg/hotfix_img29");
       _paths.Add(1000130,"UI/Textures/HotfixImg/hotfix_img30");
       _paths.Add(1000200,"UI/Prefabs/Container/UIMainMissionTimer");
       _paths.Add(1000201,"UI/Prefabs/Container/UIAccountCheckList");
       _paths.Add(1000202,"UI/Prefabs/Container/UIPolicy");
       _paths.Add(1000203,"UI/Prefabs/Container/UIConsumerPopup");
       _paths.Add(1000210,"UI/Prefabs/Container/UICtnMPRecoveryValue");
       _paths.Add(1000230,"UI/Prefabs/Container/UIGetRedTicket");
       _paths.Add(1000231,"UI/Prefabs/Container/UIStaminaPotionUsePopup");
       _paths.Add(1000232,"UI/Prefabs/Container/UIStaminaCharge");
       _paths.Add(1000240,"UI/Prefabs/Container/UIModList");
       _paths.Add(1000241,"UI/Prefabs/ScrollItem/UIModListSlot");
       _paths.Add(1100006,"UI/Prefabs/Container/UIPlayerChatBubble");
       _paths.Add(1255038,"UI/Prefabs/Container/UIGuideFinger");
       _paths.Add(1255039,"UI/Prefabs/Container/UIMaintenance");
       _paths.Add(1255043,"UI/Prefabs/Container/UICtnHpBarNoDefBoss");
       // 1255043 is added before 1255040 to 1255042. These three textures share one folder and
       // differ only in their final suffix, so FindKey needs the full name to pick one.
       _paths.Add(1255040,"UI/Textures/Maintenance/img_Maintenance_us");
       _paths.Add(1255041,"UI/Textures/Maintenance/img_Maintenance_kr");
       _paths.Add(1255042,"UI/Textures/Maintenance/img_Maintenance_cn");
   }
}
