// Stand-in for the Unity player and its EventSystem: registers scene builders, runs frames, and turns
// typed lines into input and pointer events. Not Unity's source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class Player
    {
        public static void RegisterScene(int buildIndex, Action build) => Engine.sceneBuilders[buildIndex] = build;

        /// <summary>
        /// Replaces the scene at once, as the player does when it starts.
        /// </summary>
        public static void LoadScene(int buildIndex) => Engine.LoadSceneNow(buildIndex);

        public static int ActiveScene => Engine.activeScene;
        public static bool QuitRequested => Engine.quitRequested;
        public static IReadOnlyList<Exception> Exceptions => Engine.exceptions;

        /// <summary>
        /// Keeps a built object out of the scene, as a prefab: it is only ever cloned.
        /// </summary>
        public static GameObject MakeTemplate(GameObject root)
        {
            Engine.MakeTemplate(root);
            return root;
        }

        public static void Frame(Action dispatchInput = null)
        {
            Engine.RunFrame(dispatchInput);
            Input.down.Clear();
            Array.Clear(Input.mouseDown, 0, 3);
        }

        /// <summary>
        /// Drops the scene, the input state, logged exceptions and the quit request, and reloads
        /// the preferences file.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.HierarchyOrder()) UnityEngine.Object.Destroy(go);
            Engine.RunFrame(null);
            Engine.sceneObjects.Clear();
            Engine.exceptions.Clear();
            Engine.quitRequested = false;
            Engine.pendingScene = -1;
            Engine.activeScene = -1;
            Input.held.Clear();
            Input.down.Clear();
            Array.Clear(Input.mouseDown, 0, 3);
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Plays typed lines until quit, Application.Quit or the end of input, then saves the
        /// preferences as the player does on quitting.
        /// </summary>
        public static void Run(TextReader input, TextWriter output)
        {
            TypedInput typed = new TypedInput(output);
            bool prompt = !Console.IsInputRedirected;
            // The window has focus from the start.
            Engine.SendToAll("OnApplicationFocus", true);
            while (!Engine.quitRequested)
            {
                if (prompt) output.Write("> ");
                string line = input.ReadLine();
                if (line == null || !typed.Execute(line)) break;
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The typed commands, each acting as the EventSystem would on the handlers under the pointer.
    /// </summary>
    public class TypedInput
    {
        readonly TextWriter output;
        List<GameObject> hovered = new List<GameObject>();
        GameObject pressed;

        public TypedInput(TextWriter output) { this.output = output; }

        /// <summary>
        /// Runs one typed line; false once the player should stop.
        /// </summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            string[] args = words[1..];
            switch (words[0].ToLowerInvariant())
            {
                case "quit": return false;
                case "look": Look(); break;
                case "click": Click(args, PointerEventData.InputButton.Left); break;
                case "rclick": Click(args, PointerEventData.InputButton.Right); break;
                case "point": Point(args); break;
                case "press": Press(args); break;
                case "release": Release(); break;
                case "drag": Drag(args); break;
                case "scroll": Scroll(args); break;
                case "type": Type(line.Trim(), args); break;
                case "key": Key(args); break;
                case "wait": Wait(args); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
            return !Engine.quitRequested;
        }

        void Look()
        {
            foreach (GameObject go in Engine.HierarchyOrder())
            {
                if (!go.activeInHierarchy) continue;
                Text t = go.GetComponent<Text>();
                if (t == null || !t.enabled || t.text.Length == 0) continue;
                output.WriteLine("[" + go.name + "] " + t.text.Replace("\n", "\n    "));
            }
        }

        GameObject Find(string name)
        {
            int index = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int k)) { index = k; name = name.Substring(0, hash); }
            bool hidden = false;
            foreach (GameObject go in Engine.HierarchyOrder())
            {
                if (go.name != name && go.name != name + "(Clone)") continue;
                if (!go.activeInHierarchy) { hidden = true; continue; }
                if (--index == 0) return go;
            }
            output.WriteLine(hidden ? name + " is not shown" : "no object named " + name);
            return null;
        }

        static Vector2 Centre(GameObject go)
        {
            if (go.transform is RectTransform rt)
            {
                Vector3[] c = new Vector3[4];
                rt.GetWorldCorners(c);
                return (Vector2)(c[0] + c[2]) / 2f;
            }
            return go.transform.position;
        }

        /// <summary>
        /// The topmost active graphic under the point, skipping one object's children.
        /// </summary>
        static GameObject Raycast(Vector2 point, GameObject skip = null)
        {
            GameObject hit = null;
            foreach (GameObject go in Engine.HierarchyOrder())
            {
                // Each hit replaces the one before, so the last hit in hierarchy order wins.
                // Unity's GraphicRaycaster also weighs canvas sorting order, which this stub does
                // not.
                if (!go.activeInHierarchy || (skip != null && Chain(go).Contains(skip))) continue;
                foreach (Graphic g in go.GetComponents<Graphic>())
                    if (g.enabled && g.raycastTarget && g.Raycast(point, null)) hit = go;
            }
            return hit;
        }

        static List<GameObject> Chain(GameObject go)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = go?.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> list = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        /// <summary>
        /// Sends to the first object, from go up through its parents, that handles T.
        /// </summary>
        static GameObject Execute<T>(GameObject go, Action<T> send)
        {
            foreach (GameObject g in Chain(go))
            {
                List<T> handlers = Handlers<T>(g);
                if (handlers.Count == 0) continue;
                foreach (T h in handlers) Engine.Guard(() => send(h));
                return g;
            }
            return null;
        }

        static GameObject HandlerOf<T>(GameObject go)
        {
            foreach (GameObject g in Chain(go))
                if (Handlers<T>(g).Count > 0) return g;
            return null;
        }

        PointerEventData Event(PointerEventData.InputButton button) => new PointerEventData
        {
            button = button,
            position = Input.mousePosition,
            pointerPress = pressed,
        };

        void MoveTo(Vector2 point, GameObject target = null)
        {
            Input.mousePosition = point;
            GameObject over = target ?? Raycast(point);
            List<GameObject> chain = Chain(over);
            PointerEventData e = Event(PointerEventData.InputButton.Left);
            foreach (GameObject old in hovered)
                if (!chain.Contains(old) && !old.destroyed)
                    foreach (IPointerExitHandler h in Handlers<IPointerExitHandler>(old)) Engine.Guard(() => h.OnPointerExit(e));
            foreach (GameObject now in chain)
                if (!hovered.Contains(now))
                    foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler>(now)) Engine.Guard(() => h.OnPointerEnter(e));
            hovered = chain;
        }

        static void Frame(Action dispatch, int button = -1)
        {
            if (button >= 0) Input.mouseDown[button] = true;
            Player.Frame(dispatch);
        }

        void Click(string[] args, PointerEventData.InputButton button)
        {
            GameObject target = null;
            if (args.Length > 0)
            {
                target = Find(args[0]);
                if (target == null) return;
                MoveTo(Centre(target), target);
            }
            else target = Raycast(Input.mousePosition);
            Frame(() =>
            {
                if (target == null) return;
                // pointerPress comes from the pressed field, which is null here unless an earlier
                // press is still waiting for release. Unity's input module sets it to the object
                // that took the press before sending the up and click events.
                PointerEventData e = Event(button);
                Execute<IPointerDownHandler>(target, h => h.OnPointerDown(e));
                Execute<IPointerUpHandler>(target, h => h.OnPointerUp(e));
                Execute<IPointerClickHandler>(target, h => h.OnPointerClick(e));
            }, (int)button);
        }

        void Point(string[] args)
        {
            if (args.Length >= 2 && TryFloat(args[0], out float x) && TryFloat(args[1], out float y))
                MoveTo(new Vector2(x, y));
            else if (args.Length >= 1)
            {
                GameObject target = Find(args[0]);
                if (target == null) return;
                MoveTo(Centre(target), target);
            }
            Frame(null);
        }

        void Press(string[] args)
        {
            if (args.Length < 1) return;
            GameObject target = Find(args[0]);
            if (target == null) return;
            MoveTo(Centre(target), target);
            pressed = target;
            Frame(() => Execute<IPointerDownHandler>(target, h => h.OnPointerDown(Event(PointerEventData.InputButton.Left))), 0);
        }

        void Release()
        {
            GameObject target = pressed;
            // pressed is cleared before the frame runs, so the up and click events here carry a
            // null pointerPress. Unity's input module still holds the pressed object during those
            // calls and clears it only afterwards.
            pressed = null;
            Frame(() =>
            {
                if (target == null || target.destroyed) return;
                PointerEventData e = Event(PointerEventData.InputButton.Left);
                Execute<IPointerUpHandler>(target, h => h.OnPointerUp(e));
                if (Chain(Raycast(Input.mousePosition)).Contains(target))
                    Execute<IPointerClickHandler>(target, h => h.OnPointerClick(e));
            });
        }

        void Drag(string[] args)
        {
            if (args.Length < 2) { output.WriteLine("drag NAME TARGET|DX DY [middle]"); return; }
            bool middle = args[args.Length - 1].ToLowerInvariant() == "middle";
            PointerEventData.InputButton button = middle ? PointerEventData.InputButton.Middle : PointerEventData.InputButton.Left;
            GameObject source = Find(args[0]);
            if (source == null) return;
            Vector2 start = Centre(source);
            Vector2 end;
            GameObject target = null;
            if (args.Length >= 3 && TryFloat(args[1], out float dx) && TryFloat(args[2], out float dy))
                end = start + new Vector2(dx, dy);
            else
            {
                target = Find(args[1]);
                if (target == null) return;
                end = Centre(target);
            }

            MoveTo(start, source);
            pressed = source;
            Frame(() => Execute<IPointerDownHandler>(source, h => h.OnPointerDown(Event(button))), (int)button);
            GameObject dragged = HandlerOf<IDragHandler>(source);
            // Begin-drag is sent before the pointer has moved at all. Unity sends it only once the
            // pointer has travelled past the EventSystem's drag threshold.
            Frame(() =>
            {
                PointerEventData e = Event(button);
                e.pointerDrag = dragged;
                e.dragging = true;
                if (dragged != null) Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(e));
            });
            const int steps = 5;
            Vector2 previous = start;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(start, end, i / (float)steps);
                Vector2 delta = p - previous;
                previous = p;
                Frame(() =>
                {
                    Input.mousePosition = p;
                    PointerEventData e = Event(button);
                    e.delta = delta;
                    e.pointerDrag = dragged;
                    e.dragging = true;
                    if (dragged != null && !dragged.destroyed) Execute<IDragHandler>(dragged, h => h.OnDrag(e));
                });
            }
            pressed = null;
            // The drop target is found with the dragged object and its children skipped. Unity
            // raycasts straight under the pointer, and can hit the dragged object itself unless
            // that object stops blocking raycasts.
            GameObject dropOn = target ?? Raycast(end, dragged);
            Frame(() =>
            {
                PointerEventData e = Event(button);
                e.pointerDrag = dragged;
                if (!source.destroyed) Execute<IPointerUpHandler>(source, h => h.OnPointerUp(e));
                if (dropOn != null && !dropOn.destroyed) Execute<IDropHandler>(dropOn, h => h.OnDrop(e));
                if (dragged != null && !dragged.destroyed) Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(e));
            });
            MoveTo(end, dropOn);
        }

        void Scroll(string[] args)
        {
            if (args.Length < 2 || !TryFloat(args[1], out float delta)) { output.WriteLine("scroll NAME DELTA"); return; }
            GameObject target = Find(args[0]);
            if (target == null) return;
            MoveTo(Centre(target), target);
            Frame(() =>
            {
                PointerEventData e = Event(PointerEventData.InputButton.Left);
                e.scrollDelta = new Vector2(0, delta);
                Execute<IScrollHandler>(target, h => h.OnScroll(e));
            });
        }

        void Type(string line, string[] args)
        {
            if (args.Length < 1) return;
            GameObject target = Find(args[0]);
            if (target == null) return;
            InputField field = target.GetComponent<InputField>();
            if (field == null) { output.WriteLine(args[0] + " is not an input field"); return; }
            int at = line.IndexOf(args[0], line.IndexOf(' ')) + args[0].Length;
            string text = line.Substring(at).Trim();
            Frame(() =>
            {
                field.text = text;
                Engine.Guard(() => field.onEndEdit.Invoke(field.text));
            });
        }

        void Key(string[] args)
        {
            List<KeyCode> keys = new List<KeyCode>();
            foreach (string a in args)
            {
                if (!Enum.TryParse(a, true, out KeyCode k)) { output.WriteLine("unknown key: " + a); return; }
                keys.Add(k);
            }
            if (keys.Count == 0) return;
            Input.held.Clear();
            foreach (KeyCode k in keys) Input.held.Add(k);
            Input.down.Add(keys[keys.Count - 1]);
            Frame(null);
            Input.held.Clear();
        }

        void Wait(string[] args)
        {
            float seconds = 1;
            if (args.Length > 0 && !TryFloat(args[0], out seconds)) { output.WriteLine("wait SECONDS"); return; }
            int frames = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 0; i < frames && !Engine.quitRequested; i++) Frame(null);
        }

        static bool TryFloat(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }
}
