// The host: the levels of the game, as its scene files would hold them. Unity builds a level from the
// scene file: the root objects and the scripts on them, named by type. The host does the same for the
// objects the game's code looks for by name or type in each level; everything else the game makes in code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Levels
    {
        public const string First = "Intro";

        /// <summary> Level, object path in the level, and the scripts on that object (type names of the game, or of
        /// the engine's components as "UnityEngine.Camera"); an object whose name is tagged in Tags gets that tag. </summary>
        static readonly (string level, string path, string[] scripts)[] Objects =
        {
            // The first scene: IntroEntry starts the game (SceneManager, IntroScene, IntroMain); CameraManager
            // takes Camera.main (the scene's "Main Camera", tagged MainCamera).
            ("Intro", "IntroEntry", new[] { "IntroEntry" }),
            ("Intro", "Main Camera", new[] { "UnityEngine.Camera" }),
            // Loaded between scenes, to drop the old one.
            ("Empty", null, null),
            // CharacterSelectScene finds CharacterSelectMain by name; CharacterSelectNew hands itself to CharacterSelector
            // and takes its five model slots (each with its effect root), selector root and camera from its children.
            ("CharacterSelect", "CharacterSelectMain", new[] { "CharacterSelectMain" }),
            ("CharacterSelect", "CharacterSelectNew", new[] { "CharacterSelectNew" }),
            ("CharacterSelect", "CharacterSelectNew/PlayerRoot_1/EffectRoot", null),
            ("CharacterSelect", "CharacterSelectNew/PlayerRoot_2/EffectRoot", null),
            ("CharacterSelect", "CharacterSelectNew/PlayerRoot_3/EffectRoot", null),
            ("CharacterSelect", "CharacterSelectNew/PlayerRoot_4/EffectRoot", null),
            ("CharacterSelect", "CharacterSelectNew/PlayerRoot_5/EffectRoot", null),
            ("CharacterSelect", "CharacterSelectNew/SelectorRoot", null),
            ("CharacterSelect", "CharacterSelectNew/Main Camera", new[] { "UnityEngine.Camera" }),
            // VillageMain is found by VillageManager, which looks up these children of it.
            ("Village", "VillageMain", new[] { "VillageMain" }),
            ("Village", "Main Camera", new[] { "UnityEngine.Camera" }),
            ("Village", "VillageMain/village/village_gd_07", null),
            ("Village", "VillageMain/TransParentObejcts", null),
            // The first area's story field (table 61 scene_name, OBTARIX.FieldScene): its camera. The stage's
            // StageController comes with the stage prefab (prefab_key), not with the level.
            ("Field_Area1", "Main Camera", new[] { "UnityEngine.Camera" }),
            // The tutorial field's level (table 61 scene_name of the tutorial stage, TutorialFieldScene): its camera.
            ("Field_Tutorial", "Main Camera", new[] { "UnityEngine.Camera" }),
            // Boss relay's level (ModeBossRelayScene): its camera. ModeBossRelayManager makes its own boss spawn
            // point when the level's design holds none.
            ("BossRelay", "Main Camera", new[] { "UnityEngine.Camera" }),
            // The daily dungeon's level (table 75 scene_name, ModeDailyDungeonScene): its camera. Its ModeController comes with the
            // dungeon's prefab (prefab_key), not with the level.
            ("DailyDungeon", "Main Camera", new[] { "UnityEngine.Camera" }),
            // Async PvP's arena (AsyncPvpScene): its camera. AsyncPvpManager places both fighters itself. Infinity's
            // (ModeInfinityScene) also: ModeInfinityManager finds BallSpawnPosition by name, whose ball points (its
            // children) are the level's design: none; MonsterSpawnPosition it does without.
            ("Arena", "Main Camera", new[] { "UnityEngine.Camera" }),
            ("Arena", "BallSpawnPosition", null),
            // Real-time PvP's map (PvpFieldScene): the master's choice, the first (PVPNetManager.SendMyInfo2Other). SetActors
            // places both heroes at HeroSpawnPos's children pos1 and pos2; SetStageObjectSetup finds BallSpawnPosition, whose
            // ball points (its children) are the level's design: none. Their places are the level's design too: none.
            ("PVP_Type001_Stage001", "Main Camera", new[] { "UnityEngine.Camera" }),
            ("PVP_Type001_Stage001", "HeroSpawnPos/pos1", null),
            ("PVP_Type001_Stage001", "HeroSpawnPos/pos2", null),
            ("PVP_Type001_Stage001", "BallSpawnPosition", null),
        };

        static readonly Dictionary<string, string> Tags = new Dictionary<string, string> { ["Main Camera"] = "MainCamera" };

        public static void Register(TextWriter log)
        {
            var registered = new HashSet<string>();
            foreach (var entry in Objects)
            {
                string name = entry.level;
                if (registered.Add(name)) PlayerLoop.RegisterLevel(name, () => Build(name, log));
            }
        }

        /// <summary> As Unity does: every object of the level first, then the scripts (whose Awake may look at children). </summary>
        static void Build(string level, TextWriter log)
        {
            var roots = new Dictionary<string, GameObject>();
            foreach (var entry in Objects)
                if (entry.level == level && entry.path != null) Place(roots, entry.path);
            foreach (var entry in Objects)
            {
                if (entry.level != level || entry.path == null) continue;
                GameObject go = Place(roots, entry.path);
                if (Tags.TryGetValue(go.name, out string tag)) go.tag = tag;
                foreach (string script in entry.scripts ?? Array.Empty<string>())
                {
                    Type type = Type.GetType(script + (script.StartsWith("UnityEngine.") ? ", UnityEngine" : ", Assembly-CSharp"));
                    if (type == null)
                        log.WriteLine("host: level " + level + ": the script " + script + " is not in the game's build");
                    else
                        go.AddComponent(type);
                }
            }
        }

        /// <summary> The object at a path of names in the level being built, made with its parents where missing. </summary>
        static GameObject Place(Dictionary<string, GameObject> roots, string path)
        {
            string[] names = path.Split('/');
            if (!roots.TryGetValue(names[0], out GameObject go))
                roots[names[0]] = go = new GameObject(names[0]);
            for (int i = 1; i < names.Length; i++)
            {
                Transform child = go.transform.Find(names[i]);
                if (child == null)
                {
                    child = new GameObject(names[i]).transform;
                    child.parent = go.transform;
                }
                go = child.gameObject;
            }
            return go;
        }
    }
}
