// The host: the levels of the game, as its scene files would hold them. Unity builds a level from the
// scene file: the root objects and the scripts on them, named by type. The host does the same for the
// objects the game's code looks for by name or type in each level; everything else the game makes in code.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Levels
    {
        public const string First = "Intro";

        /// <summary> Level, object path in the level, and the scripts on that object (type names of the game). </summary>
        static readonly (string level, string path, string[] scripts)[] Objects =
        {
            // The first scene: IntroEntry starts the game (SceneManager, IntroScene, IntroMain).
            ("Intro", "IntroEntry", new[] { "IntroEntry" }),
            // Loaded between scenes, to drop the old one.
            ("Empty", null, null),
            // CharacterSelectScene finds CharacterSelectMain by name; CharacterSelectNew hands itself to CharacterSelector.
            ("CharacterSelect", "CharacterSelectMain", new[] { "CharacterSelectMain" }),
            ("CharacterSelect", "CharacterSelectNew", new[] { "CharacterSelectNew" }),
            // VillageMain is found by VillageManager, which looks up these children of it.
            ("Village", "VillageMain", new[] { "VillageMain" }),
            ("Village", "VillageMain/village/village_gd_07", null),
            ("Village", "VillageMain/TransParentObejcts", null),
        };

        public static void Register(TextWriter log)
        {
            var registered = new System.Collections.Generic.HashSet<string>();
            foreach (var entry in Objects)
            {
                string name = entry.level;
                if (registered.Add(name)) PlayerLoop.RegisterLevel(name, () => Build(name, log));
            }
        }

        static void Build(string level, TextWriter log)
        {
            foreach (var entry in Objects)
            {
                if (entry.level != level || entry.path == null) continue;
                GameObject go = Place(entry.path);
                foreach (string script in entry.scripts ?? Array.Empty<string>())
                {
                    Type type = Type.GetType(script + ", Assembly-CSharp");
                    if (type == null)
                        log.WriteLine("host: level " + level + ": the script " + script + " is not in the game's build");
                    else
                        go.AddComponent(type);
                }
            }
        }

        /// <summary> The object at a path of names, made with its parents where missing. </summary>
        static GameObject Place(string path)
        {
            GameObject parent = null;
            foreach (string name in path.Split('/'))
            {
                Transform found = parent == null ? GameObject.Find(name)?.transform : parent.transform.Find(name);
                GameObject go = found != null ? found.gameObject : new GameObject(name);
                if (found == null && parent != null) go.transform.parent = parent.transform;
                parent = go;
            }
            return parent;
        }
    }
}
