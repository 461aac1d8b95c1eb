// Stand-in for the Unity engine (UnityEngine): Driver, the touch screen's and the screen's stand-in; typed commands feed Input and the event system and step the player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Driver
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static Vector2? s_PendingRelease;
        private static bool s_Holding;
        private static Vector2 s_HoldPosition;

        public static void Init()
        {
            EngineLoop.PhysicsStep = Physics.Simulate;
            EngineLoop.TweenStep = LeanTween.UpdateAll;
            EngineLoop.EndFrame = Input.EndFrame;
            EngineLoop.FillHook = Resources.FillUnset;
        }

        // Back to a fresh start for tests: EngineLoop.Reset plus no tweens, no pressed keys or fingers.
        public static void Reset()
        {
            EngineLoop.Reset();
            LeanTween.Clear();
            Input.Reset();
            s_PendingRelease = null;
            s_Holding = false;
        }

        public static int Run(TextReader input)
        {
            Init();
            string tLine;
            while ((tLine = input.ReadLine()) != null)
            {
                bool tGoOn;
                try { tGoOn = Execute(tLine); }
                catch (Exception e) { Say("error in '" + tLine.Trim() + "': " + e); tGoOn = !EngineLoop.QuitRequested; }
                if (!tGoOn) break;
            }
            EngineLoop.SendApplicationQuit();
            // As Unity does on quitting, every object is then destroyed (OnDisable, OnDestroy).
            EngineLoop.DestroySceneObjects(true);
            PlayerPrefs.Save();
            return 0;
        }

        // Runs one command and the frames it takes; false once the program should end (quit or Application.Quit).
        public static bool Execute(string line)
        {
            List<string> tWords = Tokens(line ?? "");
            if (tWords.Count == 0 || tWords[0].StartsWith("#")) return !EngineLoop.QuitRequested;
            string tCmd = tWords[0].ToLowerInvariant();
            switch (tCmd)
            {
                case "tap" when tWords.Count >= 2: Tap(string.Join(" ", tWords.Skip(1))); break;
                case "drag" when tWords.Count >= 3: Drag(tWords.Skip(1).ToList()); break;
                case "type" when tWords.Count >= 3: TypeText(tWords[1], string.Join(" ", tWords.Skip(2))); break;
                case "hold" when tWords.Count == 1: Frame(Hold); break;
                case "release" when tWords.Count == 1: Frame(Release); break;
                case "key" when tWords.Count == 2 && Enum.TryParse(tWords[1], true, out KeyCode tKey) && !int.TryParse(tWords[1], out _): Frame(() => Input.PressKey(tKey)); break;
                case "pause" when tWords.Count == 1: Frame(() => EngineLoop.SendApplicationPause(true)); break;
                case "resume" when tWords.Count == 1: Frame(() => EngineLoop.SendApplicationPause(false)); break;
                case "wait" when tWords.Count == 2 && float.TryParse(tWords[1], NumberStyles.Float, Inv, out float tSeconds) && tSeconds >= 0f:
                    int tFrames = (int)Math.Ceiling(tSeconds / EngineLoop.FrameTime - 1e-3);
                    for (int i = 0; i < tFrames && !EngineLoop.QuitRequested; i++) Frame(null);
                    break;
                case "show" when tWords.Count == 1: Console.WriteLine(Show()); break;
                case "quit" when tWords.Count == 1: return false;
                default:
                    Say("unknown command: " + line.Trim());
                    Frame(null);
                    break;
            }
            return !EngineLoop.QuitRequested;
        }

        // The screen's stand-in: a header, then one line per active object in hierarchy order (full path, then what it shows).
        public static string Show()
        {
            var tOut = new StringBuilder();
            tOut.Append("--- frame ").Append(Time.frameCount).Append(", time ").Append(Time.time.ToString("0.00", Inv)).Append(" ---");
            Dictionary<Transform, string> tNames = ShownNames();
            foreach (GameObject tGo in UIGeometry.DrawOrder())
            {
                tOut.Append('\n').Append(ShownPath(tGo.transform, tNames));
                foreach (Component tComp in tGo.GetComponents<Component>())
                {
                    if (tComp is Behaviour tBeh && !tBeh.enabled) continue;
                    if (tComp is Text tText) tOut.Append(" text=").Append(Quote(tText.text));
                    else if (tComp is InputField tInput) tOut.Append(" input=").Append(Quote(tInput.text));
                    else if (tComp is Image tImage)
                    {
                        if (tImage.sprite != null) tOut.Append(" img=").Append(tImage.sprite.name);
                        if (tImage.type == Image.Type.Filled || !(tImage.fillAmount >= 1f)) tOut.Append(" fill=").Append(tImage.fillAmount.ToString("0.00", Inv));
                    }
                    else if (tComp is Renderer tRenderer && tRenderer.enabled && tRenderer.sharedMaterial != null) tOut.Append(" mat=").Append(tRenderer.sharedMaterial.name);
                }
            }
            return tOut.ToString();
        }

        // An active object by full hierarchy path (as show prints it); else the most recently created active one whose path ends
        // with "/PATH" or whose name is PATH. Failing those, a name in PATH also matches that name + "(Clone)".
        public static GameObject Find(string path)
        {
            string[] tWant = path.Trim().Trim('/').Split('/');
            var tActive = new List<(GameObject go, string[] path)>();
            Dictionary<Transform, string> tNames = ShownNames();
            IReadOnlyList<GameObject> tAll = EngineLoop.AllGameObjects;
            for (int i = tAll.Count - 1; i >= 0; i--)
                if (tAll[i] != null && tAll[i].activeInHierarchy) tActive.Add((tAll[i], ShownPath(tAll[i].transform, tNames).Split('/')));
            foreach (bool tClone in new[] { false, true })
            {
                foreach (var t in tActive) if (t.path.Length == tWant.Length && EndsWith(t.path, tWant, tClone)) return t.go;
                foreach (var t in tActive) if (t.path.Length > tWant.Length && EndsWith(t.path, tWant, tClone)) return t.go;
            }
            return null;
        }

        private static bool EndsWith(string[] path, string[] want, bool clone)
        {
            for (int i = 1; i <= want.Length; i++)
            {
                string tHave = path[path.Length - i], tWant = want[want.Length - i];
                int tAt = tWant.EndsWith("]", StringComparison.Ordinal) && tWant.LastIndexOf('[') > 0 ? tWant.LastIndexOf('[') : tWant.Length;
                if (tHave != tWant && !(clone && tHave == tWant.Insert(tAt, "(Clone)"))) return false;
            }
            return true;
        }

        // Names as show prints them: among active siblings of one name the 2nd and later get "[1]", "[2]"... (roots count as siblings).
        private static Dictionary<Transform, string> ShownNames()
        {
            var tNames = new Dictionary<Transform, string>();
            AddShownNames(EngineLoop.AllGameObjects.Where(g => g != null && g.transform.parent == null && g != EngineLoop.AssetRoot).Select(g => g.transform), tNames);
            return tNames;
        }

        private static void AddShownNames(IEnumerable<Transform> siblings, Dictionary<Transform, string> names)
        {
            var tSeen = new Dictionary<string, int>();
            foreach (Transform t in siblings.ToList())
            {
                if (!t.gameObject.activeSelf) continue;
                tSeen.TryGetValue(t.name, out int tCount);
                tSeen[t.name] = tCount + 1;
                names[t] = tCount == 0 ? t.name : t.name + "[" + tCount + "]";
                AddShownNames(Enumerable.Range(0, t.childCount).Select(t.GetChild), names);
            }
        }

        private static string ShownPath(Transform t, Dictionary<Transform, string> names)
        {
            string tPath = names.TryGetValue(t, out string tName) ? tName : t.name;
            for (t = t.parent; t != null; t = t.parent) tPath = (names.TryGetValue(t, out tName) ? tName : t.name) + "/" + tPath;
            return tPath;
        }

        private static void Frame(Action input)
        {
            if (s_PendingRelease is Vector2 tUp)
            {
                s_PendingRelease = null;
                Input.PointerUp(tUp);
            }
            string tScene = SceneManagement.SceneManager.GetActiveScene().name;
            EngineLoop.Step(input);
            // The screen's stand-in: a newly loaded scene is shown once, as its first frame would appear.
            if (SceneManagement.SceneManager.GetActiveScene().name != tScene) Console.WriteLine(Show());
        }

        private static void Say(string message) { Console.WriteLine("driver: " + message); }

        private static string Quote(string text)
        {
            return "\"" + (text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
        }

        // Words split at blanks; "double quotes" keep blanks inside one word.
        private static List<string> Tokens(string line)
        {
            var tWords = new List<string>();
            var tWord = new StringBuilder();
            bool tQuoted = false, tAny = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { tQuoted = !tQuoted; tAny = true; continue; }
                if (char.IsWhiteSpace(c) && !tQuoted)
                {
                    if (tAny) tWords.Add(tWord.ToString());
                    tWord.Clear();
                    tAny = false;
                    continue;
                }
                tWord.Append(c);
                tAny = true;
            }
            if (tAny) tWords.Add(tWord.ToString());
            return tWords;
        }

        private static EventSystem CurrentOrSay(string what)
        {
            EventSystem tSystem = EventSystem.current;
            if (tSystem == null) Say(what + " ignored: no enabled EventSystem");
            return tSystem;
        }

        private static PointerEventData PressData(EventSystem system, Vector2 position)
        {
            return new PointerEventData(system) { position = position, eligibleForClick = true };
        }

        // Pointer down as the input module sends it: to the first object up the chain that handles it, else the click handler.
        private static void Press(PointerEventData data, GameObject go)
        {
            // Unlike Unity's input module, no initializePotentialDrag is sent after the press.
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
        }

        // Pointer up as the input module sends it: up to the pressed object, a click when released over that same handler,
        // then the end of a drag.
        private static void Lift(PointerEventData data, GameObject over)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject tClick = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == tClick && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            // No drop event is sent here, unlike Unity's input module, which sends drop up the
            // hierarchy under the pointer before endDrag.
            if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
        }

        private static void Tap(string path)
        {
            Frame(() =>
            {
                EventSystem tSystem = CurrentOrSay("tap " + path);
                if (tSystem == null) return;
                GameObject tGo = Find(path);
                if (tGo == null) { Say("tap: no active object " + path); return; }
                Vector2 tPos = Touch(tGo);
                GameObject tHit = TopHit(tPos, tGo, "tap");
                if (tHit != null) Click(tSystem, tPos, tHit);
            });
        }

        // Pointer down and up on the object that took the touch.
        private static void Click(EventSystem system, Vector2 position, GameObject hit)
        {
            PointerEventData tData = PressData(system, position);
            // Press and lift reach the handlers in the same frame, where Unity's module would see
            // the lift in a later frame, although Input gets its PointerUp only in the next frame.
            Press(tData, hit);
            if (tData.pointerPress == null) Say("tap: nothing handles a press on " + UIGeometry.PathOf(hit.transform));
            Lift(tData, hit);
        }

        // The finger goes down at the object's screen position and lifts in the next frame.
        private static Vector2 Touch(GameObject go)
        {
            Vector2 tPos = UIGeometry.ScreenPosition(go);
            Input.PointerDown(tPos);
            s_PendingRelease = tPos;
            return tPos;
        }

        // As on a phone, the topmost raycast target at the point takes the touch; the driver says so when that is not the
        // object aimed at (or one of its children). A point off the screen takes none.
        private static GameObject TopHit(Vector2 position, GameObject aimed, string what)
        {
            if (position.x < 0 || position.y < 0 || position.x > Screen.width || position.y > Screen.height)
            {
                Say(what + ": " + UIGeometry.PathOf(aimed.transform) + " is off the screen");
                return null;
            }
            List<RaycastResult> tHits = EventSystem.RaycastAt(position, null);
            GameObject tHit = tHits.Count > 0 ? tHits[0].gameObject : null;
            if (tHit == null) Say(what + ": " + UIGeometry.PathOf(aimed.transform) + " takes no touches; nothing under the finger does");
            else if (!UIGeometry.IsUnder(tHit.transform, aimed.transform))
                Say(what + ": " + UIGeometry.PathOf(aimed.transform) + " is covered; the touch goes to " + UIGeometry.PathOf(tHit.transform));
            return tHit;
        }

        // A finger taps the input field, types the text on the on-screen keyboard and confirms it: the field ends its edit.
        private static void TypeText(string path, string text)
        {
            Frame(() =>
            {
                EventSystem tSystem = CurrentOrSay("type " + path);
                if (tSystem == null) return;
                GameObject tGo = Find(path);
                InputField tInput = tGo != null ? tGo.GetComponentInParent<InputField>() : null;
                if (tInput == null) { Say("type: no active input field " + path); return; }
                Vector2 tPos = Touch(tGo);
                GameObject tHit = TopHit(tPos, tInput.gameObject, "type");
                if (tHit == null) return;
                if (!UIGeometry.IsUnder(tHit.transform, tInput.transform)) { Click(tSystem, tPos, tHit); return; }
                if (!tInput.IsActive() || !tInput.IsInteractable()) { Say("type: " + UIGeometry.PathOf(tInput.transform) + " takes no input"); return; }
                tInput.text = text;
                tInput.onEndEdit.Invoke(tInput.text);
            });
        }

        // drag PATH TO, TO being a path or screen coordinates "x,y"; blanks in paths need quotes unless one split works.
        private static void Drag(List<string> words)
        {
            GameObject tGo = null, tTo = null;
            Vector2? tToPos = null;
            for (int i = 1; i < words.Count && tGo == null; i++)
            {
                string tFrom = string.Join(" ", words.Take(i)), tDest = string.Join(" ", words.Skip(i));
                tToPos = ParsePoint(tDest);
                tTo = tToPos == null ? Find(tDest) : null;
                if (tToPos != null || tTo != null) tGo = Find(tFrom);
            }
            EventSystem tSystem = null;
            PointerEventData tData = null;
            Vector2 tA = Vector2.zero, tB = Vector2.zero, tMid = Vector2.zero;
            Frame(() =>
            {
                tSystem = CurrentOrSay("drag");
                if (tSystem == null) return;
                if (tGo == null) { Say("drag: no active objects for " + string.Join(" ", words)); return; }
                tA = UIGeometry.ScreenPosition(tGo);
                tB = tToPos ?? UIGeometry.ScreenPosition(tTo);
                tMid = (tA + tB) / 2f;
                Input.PointerDown(tA);
                GameObject tHit = TopHit(tA, tGo, "drag");
                if (tHit == null) { s_PendingRelease = tA; return; }
                tData = PressData(tSystem, tA);
                Press(tData, tHit);
                tData.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(tHit);
                if (tData.pointerDrag == null) Say("drag: nothing handles a drag on " + UIGeometry.PathOf(tHit.transform));
            });
            if (tData == null) return;
            Frame(() =>
            {
                Input.PointerMove(tMid);
                tData.position = tMid;
                tData.delta = tMid - tA;
                if (tData.pointerDrag == null) return;
                // The drag begins on the first move without checking a drag threshold, which
                // Unity's module does when useDragThreshold is set.
                ExecuteEvents.Execute(tData.pointerDrag, tData, ExecuteEvents.beginDragHandler);
                tData.dragging = true;
                if (tData.pointerPress != tData.pointerDrag)
                {
                    ExecuteEvents.Execute(tData.pointerPress, tData, ExecuteEvents.pointerUpHandler);
                    tData.eligibleForClick = false;
                    tData.pointerPress = null;
                }
                ExecuteEvents.Execute(tData.pointerDrag, tData, ExecuteEvents.dragHandler);
            });
            Frame(() =>
            {
                Input.PointerMove(tB);
                tData.position = tB;
                tData.delta = tB - tMid;
                if (tData.dragging) ExecuteEvents.Execute(tData.pointerDrag, tData, ExecuteEvents.dragHandler);
            });
            Frame(() =>
            {
                Input.PointerUp(tB);
                tData.delta = Vector2.zero;
                List<RaycastResult> tHits = EventSystem.RaycastAt(tB, tData.pointerDrag ?? tGo);
                Lift(tData, tHits.Count > 0 ? tHits[0].gameObject : null);
            });
        }

        private static Vector2? ParsePoint(string text)
        {
            string[] tParts = text.Split(',');
            if (tParts.Length == 2 && float.TryParse(tParts[0], NumberStyles.Float, Inv, out float x) && float.TryParse(tParts[1], NumberStyles.Float, Inv, out float y))
                return new Vector2(x, y);
            return null;
        }

        // A touch that begins over no UI: the screen centre, else the nearest point of a coarse grid that no raycast target
        // covers (layer 2, Ignore Raycast, does not count).
        private static void Hold()
        {
            if (s_Holding) { Say("hold: already holding"); return; }
            Vector2 tCentre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var tPoints = new List<Vector2>();
            for (int i = 0; i < 9; i++)
                for (int j = 0; j < 16; j++) tPoints.Add(new Vector2((i + 0.5f) * Screen.width / 9f, (j + 0.5f) * Screen.height / 16f));
            tPoints.Sort((p, q) => (p - tCentre).sqrMagnitude.CompareTo((q - tCentre).sqrMagnitude));
            tPoints.Insert(0, tCentre);
            s_HoldPosition = tCentre;
            foreach (Vector2 p in tPoints)
            {
                if (EventSystem.RaycastAt(p, null).Any(h => h.gameObject.layer != 2)) continue;
                s_HoldPosition = p;
                break;
            }
            s_Holding = true;
            Input.PointerDown(s_HoldPosition);
        }

        private static void Release()
        {
            if (!s_Holding) { Say("release: nothing held"); return; }
            s_Holding = false;
            Input.PointerUp(s_HoldPosition);
        }
    }
}
