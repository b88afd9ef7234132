using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The engine player's part: boots the persistent objects and the first scene, runs frames, turns
    /// the host's commands into touches, key and button presses, and prints the screen as text.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Every number a command carries is parsed with the invariant culture. A decimal point
        /// then reads the same on any machine locale, e.g. "wait 0.5".
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public bool Quit => EngineHost.QuitRequested;

        /// <summary>Boots on the given device: a phone (Android unless told) with data on unless offline.</summary>
        public void Boot(string prefsFile, string language = null, string scene = null, int chapter = 0,
            RuntimePlatform platform = RuntimePlatform.Android, bool offline = false)
        {
            // The engine state is reset before anything else. PlayerPrefs, language, platform and
            // network are set before any object is built, so code that reads them during the build
            // sees this device.
            EngineHost.Reset();
            PlayerPrefs.UseFile(prefsFile);
            // A null language means English. Other names are matched case-insensitively, and an
            // unknown name throws.
            Application.systemLanguage = language == null ? SystemLanguage.English : Enum.Parse<SystemLanguage>(language, true);
            Application.platform = platform;
            Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaCarrierDataNetwork;
            Scenes.Register();
            EngineHost.BeginBuild();
            Scenes.Persistent();
            EngineHost.EndBuild();
            // This runs after the persistent objects exist and before the first scene loads.
            // ListScene reads curChapter while it builds, so it must already be set.
            DataBase.GetInstance.curChapter = chapter;
            EngineHost.LoadScene(scene ?? "Main");
        }

        public void Shutdown() { PlayerPrefs.Save(); }

        /// <summary>
        /// Stops early once the game asks to quit. When n is zero or less, no frame runs.
        /// </summary>
        public void Frames(int n) { for (int i = 0; i < n && !Quit; i++) EngineHost.Step(); }

        /// <summary>Runs one command line and returns what it prints.</summary>
        public string Run(string line)
        {
            // Runs of spaces count as one separator. A blank line or one starting with '#' does
            // nothing and prints nothing.
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return "";
            try
            {
                // A missing argument throws an index error here. It is reported as an "error:"
                // line like any other failure.
                string r = Command(a);
                // Engine exceptions raised during the command's frames are printed before the
                // command's own output.
                return Errors() + r;
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                // Any failure except running out of memory becomes text, so a script keeps going
                // after a bad line.
                return Errors() + "error: " + e.Message + "\n";
            }
        }

        string Errors()
        {
            var sb = new StringBuilder();
            foreach (string e in EngineHost.Errors) sb.Append("exception: ").Append(e).Append('\n');
            // The list is drained, so each engine exception is printed exactly once.
            EngineHost.Errors.Clear();
            return sb.ToString();
        }

        string Command(string[] a)
        {
            switch (a[0])
            {
                // Takes seconds at 60 frames a second, e.g. "wait 0.5" runs 30 frames.
                case "wait": Frames((int)Math.Round(F(a[1]) * 60)); return "";
                case "frames": Frames(int.Parse(a[1])); return "";
                case "touch": return Finger(0, a[1], new Vector2(F(a[2]), F(a[3])));
                // Finger 1 gives a second touch alongside finger 0.
                case "touch2": return Finger(1, a[1], new Vector2(F(a[2]), F(a[3])));
                case "tile": return Finger(0, a[1], TilePoint(int.Parse(a[2]), int.Parse(a[3])));
                // One frame runs so the game sees the key press.
                case "key": Input.PressKey(Enum.Parse<KeyCode>(a[1], true)); Frames(1); return "";
                case "click":
                    {
                        Button b = Find(a[1]).GetComponent<Button>() ?? throw new Exception(a[1] + " has no Button");
                        // An unclickable button is reported rather than thrown. One frame still
                        // runs either way.
                        string r = b.Press() ? "" : a[1] + " is not clickable\n";
                        Frames(1);
                        return r;
                    }
                case "call": Call(a); Frames(1); return "";
                case "pointer": Pointer(a); Frames(1); return "";
                case "print": return Print();
                case "show": return Show(Find(a[1]));
                case "ls": return Ls(a.Length > 1 ? a[1] : null);
                default: throw new Exception("unknown command " + a[0]);
            }
        }

        static float F(string s) => float.Parse(s, Inv);

        /// <summary>A finger goes down, moves or lifts; a lifted finger leaves a frame with no touch, as a real one does.</summary>
        string Finger(int finger, string phase, Vector2 p)
        {
            Input.SetTouch(finger, Phase(phase), p);
            // "up" runs two frames: one where the touch has ended and one with no touch at all.
            Frames(phase == "up" ? 2 : 1);
            return "";
        }

        static TouchPhase Phase(string s) => s switch
        {
            "down" => TouchPhase.Began,
            "move" => TouchPhase.Moved,
            "up" => TouchPhase.Ended,
            _ => throw new Exception("down, move or up, not " + s)
        };

        /// <summary>The screen point of a board tile's centre; rows count from the top as printed.</summary>
        public static Vector2 TilePoint(int col, int row)
        {
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>() ?? throw new Exception("no board here");
            Transform board = gm.gameBoard.transform;
            // The board spans -0.5 to 0.5 on both local axes. Rows are flipped because myNote's y
            // counts from the bottom. With width 10, col 0 gives x = 0.5/10 - 0.5 = -0.45; with
            // height 10, row 0 gives y = 0.45, the top row.
            Vector3 local = new Vector3((col + 0.5f) / gm.width - 0.5f, 0.5f - (row + 0.5f) / gm.height, 0);
            return Camera.main.WorldToScreenPoint(board.TransformPoint(local));
        }

        /// <summary>An object by name: active ones first, then inactive ones of the loaded scene.</summary>
        public static GameObject Find(string name)
        {
            var all = EngineHost.AllObjects.Where(g => g.name == name).ToList();
            // An active object wins over an inactive one of the same name. Otherwise the first
            // match is returned.
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault() ?? throw new Exception("no object " + name);
        }

        static void Call(string[] a)
        {
            string target = a[1], obj = null;
            int colon = target.IndexOf(':');
            if (colon > 0) { obj = target.Substring(0, colon); target = target.Substring(colon + 1); }
            int dot = target.LastIndexOf('.');
            string type = target.Substring(0, dot), method = target.Substring(dot + 1);
            // Without an object name, only active objects are searched. A named object may itself
            // be inactive.
            IEnumerable<GameObject> where = obj != null ? new[] { Find(obj) } : EngineHost.AllObjects.Where(g => g.activeInHierarchy);
            // The type is matched by its short name, and the first matching component in object
            // order is used.
            Component c = where.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(x => x.GetType().Name == type)
                ?? throw new Exception("no " + type + (obj != null ? " on " + obj : ""));
            string[] args = a.Skip(2).ToArray();
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length) ?? throw new Exception("no method " + method);
            var ps = m.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                // Enum arguments match case-insensitively. Everything else goes through
                // Convert.ChangeType with the invariant culture.
                values[i] = pt.IsEnum ? Enum.Parse(pt, args[i], true) : Convert.ChangeType(args[i], pt, Inv);
            }
            try { m.Invoke(c, values); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static void Pointer(string[] a)
        {
            GameObject g = Find(a[2]);
            // With explicit x y, finger 0's touch state is also set, so polled input agrees with
            // the event. Without them, the object's centre is used and the touch state is left
            // alone.
            Vector2 p = a.Length > 4 ? new Vector2(F(a[3]), F(a[4])) : ScreenCentre(g);
            if (a.Length > 4)
            {
                if (a[1] == "down") Input.SetTouch(0, TouchPhase.Began, p);
                else if (a[1] == "drag") Input.SetTouch(0, TouchPhase.Moved, p);
                else if (a[1] == "up" || a[1] == "enddrag") Input.SetTouch(0, TouchPhase.Ended, p);
            }
            var data = new PointerEventData(EventSystem.current) { position = p, pointerPress = g };
            // The loop walks a copied list of components. Every object has a Transform, so an
            // unknown event name throws on the first pass.
            foreach (Component c in g.GetComponents<Component>().ToList())
                switch (a[1])
                {
                    case "down": (c as IPointerDownHandler)?.OnPointerDown(data); break;
                    case "up": (c as IPointerUpHandler)?.OnPointerUp(data); break;
                    case "enter": (c as IPointerEnterHandler)?.OnPointerEnter(data); break;
                    case "exit": (c as IPointerExitHandler)?.OnPointerExit(data); break;
                    case "drag":
                        (c as IBeginDragHandler)?.OnBeginDrag(data);
                        (c as IDragHandler)?.OnDrag(data);
                        break;
                    case "enddrag": (c as IEndDragHandler)?.OnEndDrag(data); break;
                    default: throw new Exception("unknown pointer event " + a[1]);
                }
        }

        static Vector2 ScreenCentre(GameObject g) =>
            g.transform is RectTransform rt ? rt.ScreenRect().center : (Vector2)Camera.main.WorldToScreenPoint(g.transform.position);

        string Print()
        {
            var sb = new StringBuilder();
            sb.Append("scene: ").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).Append('\n');
            DataBase db = DataBase.GetInstance;
            if (db != null)
                sb.Append($"chapter {db.curChapter}  stage \"{db.curStage}\"  part {db.curPartNum}  zone {db.bigMapZoneNum}\n");
            sb.Append("prefs:");
            // Values longer than 40 characters are cut to 40 followed by "...".
            foreach (var p in PlayerPrefs.All) sb.Append(' ').Append(p.Key).Append('=').Append(p.Value.Length > 40 ? p.Value.Substring(0, 40) + "..." : p.Value);
            sb.Append('\n');
            SoundManager sm = SoundManager.GetInstance;
            AudioSource[] outs = sm != null ? sm.GetComponents<AudioSource>() : new AudioSource[0];
            if (outs.Length > 0)
                sb.Append("music: ").Append(outs[0].isPlaying && outs[0].volume > 0 ? outs[0].clip?.name : "(none)").Append('\n');
            // Repeats in a row are folded, e.g. pop, pop, pop, tap prints "pop x3, tap".
            sb.Append("effects: ").Append(string.Join(", ", AudioSource.EffectsPlayed.Select((e, i) => (e, i))
                .Where(p => p.i == 0 || AudioSource.EffectsPlayed[p.i - 1] != p.e)
                .Select(p => { int n = AudioSource.EffectsPlayed.Skip(p.i).TakeWhile(x => x == p.e).Count(); return n > 1 ? $"{p.e} x{n}" : p.e; }))).Append('\n');
            // The effects and the log are cleared, so each print shows only what happened since
            // the last one.
            AudioSource.EffectsPlayed.Clear();
            sb.Append(Scenes.AdState()).Append('\n');
            foreach (string l in EngineHost.Log) sb.Append("log: ").Append(l).Append('\n');
            EngineHost.Log.Clear();
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            if (gm != null && gm.myNote != null) sb.Append(Board(gm));
            return sb.ToString();
        }

        static string Board(GameManager gm)
        {
            var sb = new StringBuilder();
            LineSetting ls = UnityEngine.Object.FindObjectOfType<LineSetting>();
            int w = gm.width, h = gm.height;
            // Non-public fields are read by name. A field that is missing makes the print fail
            // with an error.
            object hp = Private(gm, "curHp");
            sb.Append($"board {w}x{h}  lives {hp}  mode {(gm.tileFill ? "fill" : "check")}  control {gm.controllerType}\n");
            int cx = (int)Private(gm, "padCurPosX"), cy = (int)Private(gm, "padCurPosY");
            Transform b = gm.gameBoard.transform;
            // The cursor's y is flipped to the printed row numbering.
            sb.Append(FormattableString.Invariant($"cursor {cx} {h - 1 - cy}  run {gm.posList.Count}{(gm.padDragOn ? "  pad drag" : "")}  zoom {b.localScale.x:0.00} at {b.localPosition.x:0.00} {b.localPosition.y:0.00}"));
            if (ls != null)
                sb.Append(FormattableString.Invariant($"  clues x {ls.xTextSet.transform.localPosition.x:0.00} {ls.xTextSet.transform.localPosition.y:0.00}  y {ls.yTextSet.transform.localPosition.x:0.00} {ls.yTextSet.transform.localPosition.y:0.00}"));
            sb.Append('\n');
            // Clue lines are printed only when their count matches the board side.
            if (ls?.xTextObjSet != null && ls.xTextObjSet.Length == w)
                for (int x = 0; x < w; x++) sb.Append($"col {x}: {Clue(ls.xTextObjSet[x])}\n");
            for (int r = 0; r < h; r++)
            {
                int y = h - 1 - r;
                sb.Append(r.ToString().PadLeft(3)).Append(' ');
                for (int x = 0; x < w; x++)
                    sb.Append(gm.myNote[x, y] switch { GameManager.TILEINFO.TRUE => '#', GameManager.TILEINFO.FALSE => 'X', GameManager.TILEINFO.CHECK => '/', _ => '.' });
                if (ls?.yTextObjSet != null && ls.yTextObjSet.Length == h) sb.Append("  ").Append(Clue(ls.yTextObjSet[y]));
                sb.Append('\n');
            }
            GameUImanager ui = UnityEngine.Object.FindObjectOfType<GameUImanager>();
            if (ui != null)
                sb.Append($"success panel {(ui.SuccessObj.activeInHierarchy ? "shown" : "hidden")}  fail panel {(ui.failObj.activeInHierarchy ? "shown" : "hidden")}\n");
            return sb.ToString();
        }

        static object Private(object o, string field) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>A clue as printed: its runs, a finished run marked with *, "(done)" once the line is complete.</summary>
        public static string Clue(GameObject clue)
        {
            string text = clue.GetComponent<TextMesh>().text;
            // Only text inside colour tags counts, and white runs are the finished ones.
            // "<color=#ffffff>3</color><color=#000000>1 2</color>" prints "3* 1 2". A lone white
            // run prints "3 (done)". Only the lowercase spelling #ffffff is matched.
            var runs = Regex.Matches(text, "<color=(#[0-9a-fA-F]+)>([^<]*)</color>");
            bool all = runs.Count == 1 && runs[0].Groups[1].Value == "#ffffff";
            var parts = new List<string>();
            foreach (Match m in runs)
                foreach (string n in m.Groups[2].Value.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    parts.Add(n + (m.Groups[1].Value == "#ffffff" && !all ? "*" : ""));
            return string.Join(" ", parts) + (all ? " (done)" : "");
        }

        static string Show(GameObject g)
        {
            var sb = new StringBuilder();
            Transform t = g.transform;
            // "inactive parent" means the object is itself active but an ancestor is not.
            sb.Append($"{g.name}: {(g.activeInHierarchy ? "active" : g.activeSelf ? "inactive parent" : "inactive")}  position {t.position}  local {t.localPosition}  scale {t.localScale}");
            if (t is RectTransform rt) sb.Append($"  size {rt.sizeDelta}");
            sb.Append('\n');
            foreach (Component c in g.GetComponents<Component>())
                switch (c)
                {
                    case Image i: sb.Append($"  image {i.sprite?.name}  colour {i.color}  enabled {i.enabled}  fill {i.fillAmount}\n"); break;
                    case Text x: sb.Append($"  text \"{x.text}\"  colour {x.color}\n"); break;
                    case Button b: sb.Append($"  button interactable {b.interactable}\n"); break;
                    case SpriteRenderer s: sb.Append($"  sprite {s.sprite?.name}  colour {s.color}  enabled {s.enabled}\n"); break;
                    case TextMesh m: sb.Append($"  text \"{m.text}\"\n"); break;
                    case Animator an: sb.Append($"  animator state {an.state}\n"); break;
                    case Transform _: break;
                    // Component types without their own case print just their type name. A
                    // disabled Behaviour gets "(disabled)".
                    default: sb.Append("  ").Append(c.GetType().Name).Append(c is Behaviour bh && !bh.enabled ? " (disabled)" : "").Append('\n'); break;
                }
            return sb.ToString();
        }

        static string Ls(string type)
        {
            var sb = new StringBuilder();
            foreach (GameObject g in EngineHost.AllObjects.Where(g => g.activeInHierarchy))
            {
                var names = g.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name).ToList();
                // The filter is an exact match on a component's short type name. Only active
                // objects are listed.
                if (type != null && !names.Contains(type)) continue;
                sb.Append(Path(g.transform)).Append("  [").Append(string.Join(", ", names)).Append("]\n");
            }
            return sb.ToString();
        }

        static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }
}
