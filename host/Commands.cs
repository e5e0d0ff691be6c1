// The host: typed commands that stand for a player's touches, read from the terminal (or a script)
// and carried out between frames:
//   list              the open screens' controls (EZ GUI), with their text and whether they take input, and
//                     the labels outside any control (a name tag over a player)
//   list NAME         the labels under the object named NAME, those inside a control too (a figure on a
//                     screen's background control, which list shows as one control)
//   press NAME        taps the control named NAME (its object's name, or the end of its path; NAME#N:
//                     the N-th control of that name)
//   type NAME TEXT    taps the text field NAME, types TEXT into it (may be empty) and ends the input
//   write NAME TEXT   taps the text field NAME and types TEXT into it, the input not ended (the keyboard left
//                     open while another control is tapped)
//   wait N            lets N frames pass before the next command
//   until NAME [N]    lets frames pass until a control (or a label list shows) named NAME is open (at most N
//                     frames, default 3000; NAME#N: until N of them are)
//   hold NAME DX DY N a finger on the control NAME, as EZ GUI hands it over (UIManager.Press/Drag/Release):
//                     pressed at the control's place on the screen, dragged by (DX, DY) screen pixels and held
//                     there for N frames (the control gets DRAG, then NO_CHANGE each frame), then let go
//                     (RELEASE, TAP_UP); the next command follows (the move pad: hold UIBtnMove 0 100 90)
//   pause             the player leaves the app and comes back (OnApplicationPause true, then false, as Unity
//                     sends them); then the hero's place the game keeps on pausing (PlayerPrefs MyPosX/Y/Z) is printed
//   quit              ends the run (so does the end of the commands)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
        IUIObject _held;
        Vector3 _heldAt;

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
            if (_held != null)
            {
                if (_waitFrames > 0)
                {
                    _waitFrames--;
                    IUIObject held = _held;
                    AsUnity(() => UIManager.Drag(held, _heldAt));
                    return true;
                }
                IUIObject let = _held;
                _held = null;
                AsUnity(() => UIManager.Release(let));
            }
            if (_waitFor != null && Opened(_waitFor))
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
                    case "list" when words.Length > 1: ListLabels(words[1]); break;
                    case "list": List(); break;
                    case "press" when words.Length > 1: Press(words[1]); break;
                    case "type" when words.Length > 1: Type(words[1], words.Length > 2 ? words[2] : string.Empty); break;
                    case "write" when words.Length > 2: Type(words[1], words[2], false); break;
                    case "hold" when words.Length > 2: Hold(words[1], words[2]); break;
                    case "pause": Pause(); break;
                    default: _output.WriteLine("host: commands are list [NAME], press NAME, type NAME TEXT, write NAME TEXT, hold NAME DX DY N, pause, wait N, until NAME [N], quit"); break;
                }
            }
            return true;
        }

        static IUIObject[] Controls() => UnityEngine.Object.FindObjectsOfType(typeof(IUIObject)).Cast<IUIObject>().ToArray();

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        void List()
        {
            var controls = Controls();
            var labels = Labels();
            if (controls.Length == 0) _output.WriteLine("host: no control is open");
            foreach (var group in controls.Cast<Component>().Concat(labels).GroupBy(c => c.transform.root.name))
            {
                _output.WriteLine("screen " + group.Key);
                foreach (Component item in group)
                {
                    if (item is SpriteText label)
                    {
                        _output.WriteLine(LabelLine(label));
                        continue;
                    }
                    IUIObject control = (IUIObject)item;
                    string text = (control as AutoSpriteControlBase)?.Text;
                    _output.WriteLine("  " + PathOf(control.transform) + "  [" + control.GetType().Name + "]"
                                      + (string.IsNullOrEmpty(text) ? "" : "  \"" + text + "\"")
                                      + (control is AutoSpriteControlBase c && !c.controlIsEnabled ? "  (disabled)" : ""));
                }
            }
        }

        void ListLabels(string name)
        {
            foreach (SpriteText label in ShownLabels().Where(l => PathOf(l.transform).Contains("/" + name + "/")))
                _output.WriteLine(LabelLine(label));
        }

        static string LabelLine(SpriteText label) => "  " + PathOf(label.transform) + "  [SpriteText]  \"" + label.Text + "\"";

        // Every label shown with a text, those inside controls too.
        static IEnumerable<SpriteText> ShownLabels() => UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>()
            .Where(l => l.gameObject.activeInHierarchy && !string.IsNullOrEmpty(l.Text));

        // Labels that belong to no control (a name tag, a message) or are a scroll list's row (a chat line):
        // what a player reads beside the controls.
        static SpriteText[] Labels() => ShownLabels()
            .Where(l => l.GetComponentInParent(typeof(IUIObject)) == null || l.GetComponentInParent(typeof(IUIListObject)) != null)
            .ToArray();

        static bool IsNamed(Transform t, string name) => PathOf(t).Contains("/" + name + "/") || PathOf(t).EndsWith("/" + name);

        /// <summary> Whether a control or a label named NAME is open; NAME#N: N of them (the rows of a list). </summary>
        static bool Opened(string name)
        {
            string[] nth = name.Split('#');
            int n = nth.Length == 2 && int.TryParse(nth[1], out n) ? n : 1;
            return Match(nth[0]).Length + Labels().Count(l => IsNamed(l.transform, nth[0])) >= n;
        }

        static IUIObject[] Match(string name)
            => Controls().Where(c => c.name == name || PathOf(c.transform) == name || PathOf(c.transform).EndsWith("/" + name)).ToArray();

        IUIObject Find(string name)
        {
            // NAME#N: the N-th of the controls of one name (the bag's slots), in the order list shows them.
            string[] nth = name.Split('#');
            if (nth.Length == 2 && int.TryParse(nth[1], out int n))
                return Match(nth[0]).Skip(n - 1).FirstOrDefault() ?? Missing(name);
            var found = Match(name);
            if (found.Length == 0) _output.WriteLine("host: no open control is named " + name);
            else if (found.Length > 1) _output.WriteLine("host: " + found.Length + " controls are named " + name + "; the first is used: " + PathOf(found[0].transform));
            return found.FirstOrDefault();
        }

        IUIObject Missing(string name)
        {
            _output.WriteLine("host: no open control is named " + name);
            return null;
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

        void Hold(string name, string rest)
        {
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length < 3 || !float.TryParse(args[0], out float dx) || !float.TryParse(args[1], out float dy)
                || !long.TryParse(args[2], out long frames) || frames < 1)
            {
                _output.WriteLine("host: hold NAME DX DY N (N frames, at least 1)");
                return;
            }
            IUIObject control = Find(name);
            if (control == null) return;
            Vector3 from = UIManager.ScreenPosition(control);
            _heldAt = from + new Vector3(dx, dy, 0f);
            _output.WriteLine("host: " + name + " held at (" + from.x + ", " + from.y + "), dragged to (" + _heldAt.x + ", " + _heldAt.y + ")");
            AsUnity(() => UIManager.Press(control));
            _held = control;
            _waitFrames = frames;
        }

        void Pause()
        {
            AsUnity(() => PlayerLoop.SetPaused(true));
            AsUnity(() => PlayerLoop.SetPaused(false));
            foreach (string key in new[] { "MyPosX", "MyPosY", "MyPosZ" })
                if (PlayerPrefs.HasKey(key)) _output.WriteLine("host: PlayerPrefs " + key + " = " + PlayerPrefs.GetFloat(key));
        }

        void Type(string name, string text, bool end = true)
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
                if (end) field.Commit();
            });
        }
    }
}
