// The host: typed commands that stand for a player's touches, read from the terminal (or a script)
// and carried out between frames:
//   list              the open screens' controls (EZ GUI), with their text and whether they take input
//   press NAME        taps the control named NAME (its object's name, or the end of its path; NAME#N: the N-th so named)
//   type NAME TEXT    taps the text field NAME, types TEXT into it (may be empty) and ends the input
//   wait N            lets N frames pass before the next command
//   until NAME [N]    lets frames pass until a control named NAME is open (at most N frames, default 3000)
//   quit              ends the run (so does the end of the commands)
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Host
{
    public sealed class Commands
    {
        readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        readonly TextWriter _output;
        long _waitFrames;
        string _waitFor;

        public Commands(TextReader input, TextWriter output)
        {
            _output = output;
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) _lines.Add(line);
                _lines.CompleteAdding();
            }) { IsBackground = true, Name = "host commands" }.Start();
        }

        /// <summary> Carries out the commands due before the next frame; false when the run should end. </summary>
        public bool BeforeFrame()
        {
            if (_waitFor != null && Match(_waitFor).Length > 0)
            {
                _waitFor = null;
                _waitFrames = 0;
            }
            if (_waitFrames > 0)
            {
                if (--_waitFrames == 0 && _waitFor != null)
                {
                    _output.WriteLine("host: " + _waitFor + " did not open");
                    _waitFor = null;
                }
                return true;
            }
            while (_waitFrames == 0)
            {
                if (!_lines.TryTake(out string line)) return !_lines.IsCompleted;
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                _output.WriteLine("host> " + line);
                string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                switch (words[0])
                {
                    case "quit": return false;
                    case "wait": _waitFrames = words.Length > 1 && long.TryParse(words[1], out long n) ? n : 1; break;
                    case "until" when words.Length > 1:
                        _waitFor = words[1];
                        _waitFrames = words.Length > 2 && long.TryParse(words[2], out long most) ? most : 3000;
                        break;
                    case "list": List(); break;
                    case "press" when words.Length > 1: Press(words[1]); break;
                    case "type" when words.Length > 1: Type(words[1], words.Length > 2 ? words[2] : string.Empty); break;
                    default: _output.WriteLine("host: commands are list, press NAME, type NAME TEXT, wait N, until NAME [N], quit"); break;
                }
            }
            return true;
        }

        static IUIObject[] Controls() => UnityEngine.Object.FindObjectsOfType(typeof(IUIObject)).Cast<IUIObject>().ToArray();

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        void List()
        {
            var controls = Controls();
            if (controls.Length == 0) _output.WriteLine("host: no control is open");
            foreach (var group in controls.GroupBy(c => c.transform.root.name))
            {
                _output.WriteLine("screen " + group.Key);
                foreach (IUIObject control in group)
                {
                    string text = (control as AutoSpriteControlBase)?.Text;
                    _output.WriteLine("  " + PathOf(control.transform) + "  [" + control.GetType().Name + "]"
                                      + (string.IsNullOrEmpty(text) ? "" : "  \"" + text + "\"")
                                      + (control is AutoSpriteControlBase c && !c.controlIsEnabled ? "  (disabled)" : ""));
                }
            }
        }

        static IUIObject[] Match(string name)
            => Controls().Where(c => c.name == name || PathOf(c.transform) == name || PathOf(c.transform).EndsWith("/" + name)).ToArray();

        /// <summary> The control named NAME; NAME#N picks the N-th of controls with the same name (rows made from one prefab). </summary>
        IUIObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
            {
                var same = Match(name.Substring(0, hash));
                if (n >= 1 && n <= same.Length) return same[n - 1];
                _output.WriteLine("host: no open control is " + name);
                return null;
            }
            var found = Match(name);
            if (found.Length == 0) _output.WriteLine("host: no open control is named " + name);
            else if (found.Length > 1) _output.WriteLine("host: " + found.Length + " controls are named " + name + "; the first is used: " + PathOf(found[0].transform));
            return found.FirstOrDefault();
        }

        void Press(string name)
        {
            IUIObject control = Find(name);
            if (control is AutoSpriteControlBase c && !c.controlIsEnabled) _output.WriteLine("host: " + name + " is disabled");
            if (control != null) AsUnity(() => UIManager.Tap(control));
        }

        /// <summary> Input handled as Unity handles it: an exception in the game's handlers is logged, and play goes on. </summary>
        static void AsUnity(Action input)
        {
            try { input(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        void Type(string name, string text)
        {
            if (!(Find(name) is UITextField field))
            {
                _output.WriteLine("host: " + name + " is not an open text field");
                return;
            }
            AsUnity(() =>
            {
                UIManager.Tap(field);
                field.Text = text;
                field.Commit();
            });
        }
    }
}
