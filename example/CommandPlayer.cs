// Plays the scene with typed commands, one per line: tap NAME, back, wait N, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Drives the game scene from typed text, one command per line, and answers each command in
    /// words. Run splits a line into a command word and the rest, dispatches it, writes the reply
    /// to the output writer and returns it. A tap goes through the scene's name lookup and then a
    /// hit test, WhyNot, which checks that the button is active, not scaled to nothing,
    /// interactable and not under a blocker drawn in front of it. Show reports the time, the open
    /// popup, the score, the visible texts, the balls and the buttons that pass that same test.
    /// Engine log lines go to the output of the most recently constructed player. Begin is meant to
    /// be called once, before any other command.
    /// </summary>
    public sealed class CommandPlayer
    {
        /// <summary>
        /// Seconds of engine time that Begin runs before its first report.
        /// </summary>
        public const float FirstSeconds = 1;
        public const string Help = "commands: tap NAME (or Parent/NAME), back, wait SECONDS, show, quit";

        /// <summary>
        /// Writer for engine log lines; it stays null until a player is constructed, so lines
        /// logged before then go to the console.
        /// </summary>
        static TextWriter s_Log;
        /// <summary>
        /// A static constructor runs only once, so the Log handler is added only once however many
        /// players are made; each new player just swaps the writer it uses.
        /// </summary>
        static CommandPlayer() { EngineHost.Log += line => (s_Log ?? Console.Out).WriteLine("log: " + line); }

        readonly GameScene m_Scene;
        readonly TextWriter m_Out;

        public CommandPlayer(GameScene scene, TextWriter output)
        {
            m_Scene = scene;
            m_Out = output;
            s_Log = output;
        }

        // True once the app has quit or the player said quit.
        public bool Done { get; private set; }

        // The first frames of a start: the scene wakes up, the loading cover fades, the intro or the title opens.
        public void Begin()
        {
            EngineHost.RunSeconds(FirstSeconds);
            Run("show");
        }

        // Runs one command line and returns (and prints) the reply.
        public string Run(string line)
        {
            // A null separator array splits on whitespace, and a count of 2 keeps everything after
            // the first word as one argument: "tap ExitPanel/YesButton" gives cmd "tap" and arg
            // "ExitPanel/YesButton".
            string[] w = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            // Only the command word is lower-cased, so "TAP" works, while the argument keeps its
            // case because object names are compared exactly.
            string cmd = w.Length > 0 ? w[0].ToLowerInvariant() : "";
            string arg = w.Length > 1 ? w[1].Trim() : "";
            string reply;
            // A blank line returns at once, with nothing printed and no quit check. "tap" with no
            // name, and "wait" with a negative or unparsable number (for example "0,5", since
            // parsing uses the invariant culture), fall through to the help reply.
            if (cmd == "") return "";
            else if (cmd == "tap" && arg != "") reply = Tap(arg);
            else if (cmd == "back") { EngineHost.PressKey(KeyCode.Escape); EngineHost.Step(); reply = "back pressed"; }
            else if (cmd == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) && s >= 0)
            {
                EngineHost.RunSeconds(s);
                // The reply echoes the argument as typed, so "wait 2.50" answers "waited 2.50 s".
                reply = "waited " + arg + " s";
            }
            else if (cmd == "show") reply = Show();
            else if (cmd == "quit") { EngineHost.Shutdown(); Done = true; reply = "bye"; }
            else reply = "? " + Help;
            // Checked after every command, so a tap or wait during which the game itself quits
            // also ends the session; the !Done test keeps the note off an explicit quit.
            if (EngineHost.QuitRequested && !Done) { Done = true; reply += "\napplication quit"; }
            m_Out.WriteLine(reply);
            return reply;
        }

        //==================================================================== tap

        public string Tap(string name)
        {
            // FindAll matches by name or by path tail; matches without a Button component are
            // dropped before any test.
            Button[] all = m_Scene.FindAll(name).Select(g => g.GetComponent<Button>()).Where(b => b != null).ToArray();
            if (all.Length == 0) return "no button named " + name;
            Button[] ok = all.Where(b => WhyNot(b) == null).ToArray();
            if (ok.Length == 0)
            {
                // When nothing is tappable, the reason shown is taken from an active match if
                // there is one, so it says "covered" or "not interactable" rather than "not on
                // screen"; otherwise the first match is used.
                Button shown = all.FirstOrDefault(b => b.gameObject.activeInHierarchy) ?? all[0];
                return "cannot tap " + name + ": " + WhyNot(shown);
            }
            // More than one tappable match is refused rather than guessed; the listed parent/name
            // forms can be typed back as the argument to pick one.
            if (ok.Length > 1) return name + " is ambiguous: " + string.Join(", ", ok.Select(b => Short(b.gameObject)));
            // The click goes straight to the onClick listeners, and one engine step follows so the
            // reply and the next command see its effects.
            ok[0].onClick.Invoke();
            EngineHost.Step();
            return "tapped " + Short(ok[0].gameObject);
        }

        /// <summary>
        /// Uses the same test as Tap but clicks nothing, and is true even when several matches
        /// would make Tap refuse as ambiguous.
        /// </summary>
        public bool CanTap(string name) => m_Scene.FindAll(name).Any(g => g.GetComponent<Button>() != null && WhyNot(g.GetComponent<Button>()) == null);

        // Null when a finger could tap the button now; otherwise why not.
        string WhyNot(Button b)
        {
            // The checks run in this order, so the first reason that applies is the one reported.
            if (!b.gameObject.activeInHierarchy) return "not on screen";
            if (Hidden(b.transform)) return "not on screen (scaled to nothing)";
            if (!b.IsInteractable()) return "not interactable";
            // Only active blockers count, and InFront decides whether one is drawn over the
            // button.
            GameObject cover = m_Scene.Blockers.FirstOrDefault(d => d.activeInHierarchy && InFront(d.transform, b.transform));
            return cover == null ? null : "covered by " + Short(cover);
        }

        static bool Hidden(Transform t)
        {
            // lossyScale is the world scale, so a zero scale on any ancestor hides the object; z
            // is ignored because screen space is flat.
            Vector3 s = t.lossyScale;
            return Math.Abs(s.x) < 1e-4f || Math.Abs(s.y) < 1e-4f;
        }

        // Drawing order: later screen canvases over earlier ones, and within a canvas later in the hierarchy over earlier.
        bool InFront(Transform a, Transform b)
        {
            // A blocker that is the button itself or one of its ancestors does not cover it.
            for (Transform t = b; t != null; t = t.parent) if (t == a) return false;
            // A larger index in the scene's Canvases list is drawn later; -1 (not under any listed
            // canvas) ranks behind them all.
            int ca = CanvasIndex(a), cb = CanvasIndex(b);
            if (ca != cb) return ca > cb;
            List<int> pa = Order(a), pb = Order(b);
            // Sibling-index paths are compared from the root down: [2,0] against [2,1] puts the
            // second in front. When one path is a prefix of the other, the longer one is drawn
            // later, so [3,1] is in front of [3].
            for (int i = 0; i < Math.Min(pa.Count, pb.Count); i++) if (pa[i] != pb[i]) return pa[i] > pb[i];
            return pa.Count > pb.Count;
        }

        int CanvasIndex(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                int i = m_Scene.Canvases.IndexOf(t);
                if (i >= 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// Builds the child index at each level, root first; the root's own position is left out,
        /// which is why CanvasIndex ranks roots separately.
        /// </summary>
        static List<int> Order(Transform t)
        {
            var l = new List<int>();
            for (; t.parent != null; t = t.parent)
            {
                Transform p = t.parent;
                int i = 0;
                while (p.GetChild(i) != t) i++;
                l.Insert(0, i);
            }
            return l;
        }

        /// <summary>
        /// Parent/name when there is a parent, the form FindAll accepts.
        /// </summary>
        static string Short(GameObject g) => g.transform.parent == null ? g.name : g.transform.parent.name + "/" + g.name;

        //==================================================================== show

        public string Show()
        {
            GameManager gm = m_Scene.Game;
            var sb = new StringBuilder();
            // The open popup: of the popup canvas, or of the info / power-up canvases above it.
            string popup = "NONE";
            foreach (Transform c in m_Scene.Canvases)
                foreach (MonoBehaviour mb in c.GetComponents<MonoBehaviour>())
                {
                    // Reads any public GL_PopupType field by reflection. Canvases are visited back
                    // to front and each non-NONE value overwrites the last, so the frontmost open
                    // popup wins.
                    object type = mb.GetType().GetField("GL_PopupType")?.GetValue(mb);
                    if (type != null && type.ToString() != "NONE") popup = type.ToString();
                }
            // Unscaled time keeps counting while timeScale is 0, so a paused game still shows time
            // passing.
            sb.AppendFormat(CultureInfo.InvariantCulture, "time {0:0.0} s, timeScale {1}, popup {2}, score {3}, stars {4}, bits {5}",
                Time.unscaledTime, Time.timeScale, popup, gm.GL_TotalScore, gm.GI_TotalStar, gm.GL_BitPanel != null ? gm.GL_BitPanel.GL_Sum : 0);
            var texts = new List<string>();
            // Live skips inactive and zero-scaled objects; texts that are empty or only whitespace
            // are left out.
            foreach (Text t in Live<Text>())
                if (t.text.Trim() != "") texts.Add(t.name + " \"" + Clip(t.text) + "\"");
            sb.Append("\ntexts: ").Append(texts.Count == 0 ? "-" : string.Join(" | ", texts));
            var balls = new List<string>();
            if (gm.GL_Balls != null)
                foreach (BitBallController b in gm.GL_Balls)
                    if (b != null && b.gameObject.activeInHierarchy)
                    {
                        // A shown boss text takes priority over the number sprite's name; "?"
                        // appears when the ball has neither.
                        string number = b.GL_BossText != null && b.GL_BossText.gameObject.activeSelf ? "boss " + b.GL_BossText.text
                            : b.GI_Number.sprite != null ? b.GI_Number.sprite.name : "?";
                        Vector3 p = b.transform.position;
                        // One entry reads, for example, "BitBall3 num_05 at (1.2, -3.0) locked".
                        balls.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} at ({2:0.0}, {3:0.0}){4}", b.name, number, p.x, p.y, b.GL_LockOn ? " locked" : ""));
                    }
            // The balls line is left out entirely when there are none, unlike texts and buttons,
            // which print "-".
            if (balls.Count > 0) sb.Append("\nballs: ").Append(string.Join(" | ", balls));
            // Uses the same WhyNot test as tap, so every name listed passes it, though a name
            // shared by several buttons is still refused as ambiguous.
            var buttons = Live<Button>().Where(b => WhyNot(b) == null).Select(b => b.name).ToArray();
            sb.Append("\nbuttons: ").Append(buttons.Length == 0 ? "-" : string.Join(", ", buttons));
            return sb.ToString();
        }

        /// <summary>
        /// Active objects not scaled to nothing, with every component of type T on each.
        /// </summary>
        IEnumerable<T> Live<T>() where T : Component =>
            EngineHost.AllGameObjects.Where(g => g.activeInHierarchy && !Hidden(g.transform)).SelectMany(g => g.GetComponents<T>());

        static string Clip(string s)
        {
            // Carriage returns are dropped and line feeds become " / ", and anything over 60
            // characters is cut to 57 plus "...", so the result is never longer than 60.
            s = s.Replace("\r", "").Replace("\n", " / ");
            return s.Length > 60 ? s.Substring(0, 57) + "..." : s;
        }
    }
}
