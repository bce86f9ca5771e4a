using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The start's commands, one per line:
    ///   click PATH, down PATH, up PATH, drag PATH DX DY [X Y], pinch PATH D, key NAME,
    ///   type PATH TEXT, send OBJECT METHOD [ARG], wait SECONDS, show [PATH], pos PATH, quit.
    /// PATH names an active object by the end of its hierarchy path; "#N" after it picks the N-th
    /// of them in the order Show prints them. Pointer events reach the first object up the
    /// hierarchy that handles them, as Unity's event system does, and none reach an object under a
    /// CanvasGroup that blocks no raycasts.
    /// </summary>
    public class Commands
    {
        private const int DragFrames = 5;

        /// <summary>
        /// How far apart, in pixels, a pinch's fingers go down (more for one that brings them together).
        /// </summary>
        private const float PinchGap = 200;

        private readonly TextWriter _out;

        public Commands(TextWriter output)
        {
            _out = output;
        }

        /// <summary>
        /// Runs one command; false once the run should end. An exception the game throws in it is
        /// written to standard error, as the player logs it, and the run goes on.
        /// </summary>
        public bool Run(string line)
        {
            try
            {
                return RunCommand(line);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return true;
            }
        }

        private bool RunCommand(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string rest = words.Length > 1 ? line.Substring(line.IndexOf(words[1], words[0].Length, StringComparison.Ordinal)) : "";
            switch (words[0])
            {
                case "click":
                    Click(rest);
                    break;
                case "down":
                    Pointer(rest, (IPointerDownHandler h, PointerEventData e) => h.OnPointerDown(e));
                    break;
                case "up":
                    Pointer(rest, (IPointerUpHandler h, PointerEventData e) => h.OnPointerUp(e));
                    break;
                case "drag":
                    Drag(words);
                    break;
                case "pinch":
                    Pinch(words);
                    break;
                case "key":
                    if (Enum.TryParse(rest, out KeyCode key))
                    {
                        Host.PressKey(key);
                    }
                    else
                    {
                        _out.WriteLine("error: unknown key " + rest);
                    }
                    break;
                case "type":
                    Type(words);
                    break;
                case "send":
                    Send(words);
                    break;
                case "wait":
                    for (int i = (int)Math.Ceiling(float.Parse(rest, CultureInfo.InvariantCulture) * 30) - 1; i > 0 && !Host.QuitRequested; i--)
                    {
                        Host.RunFrame();
                    }
                    break;
                case "show":
                    Show(rest);
                    break;
                case "pos":
                    Pos(rest);
                    break;
                case "quit":
                    return false;
                default:
                    _out.WriteLine("error: unknown command " + words[0]);
                    break;
            }
            return true;
        }

        #region Pointer
        private void Click(string path)
        {
            GameObject target = Find(path);
            if (target == null || IsBlocked(target))
            {
                return;
            }
            PointerEventData eventData = NewEventData(target);
            Execute(target, (IPointerDownHandler h) => h.OnPointerDown(eventData));
            Execute(target, (IPointerUpHandler h) => h.OnPointerUp(eventData));
            Execute(target, (IPointerClickHandler h) => h.OnPointerClick(eventData));
        }

        private void Pointer<T>(string path, Action<T, PointerEventData> call) where T : class
        {
            GameObject target = Find(path);
            if (target == null || IsBlocked(target))
            {
                return;
            }
            PointerEventData eventData = NewEventData(target);
            Execute(target, (T h) => call(h, eventData));
        }

        /// <summary>
        /// One finger's gesture (see Move). It starts on the object's centre, or X, Y pixels off it
        /// (a wheel's rim).
        /// </summary>
        private void Drag(string[] words)
        {
            GameObject target = Find(words[1]);
            if (target == null || IsBlocked(target))
            {
                return;
            }
            PointerEventData eventData = NewEventData(target);
            if (words.Length > 5)
            {
                eventData.position += new Vector2(float.Parse(words[4], CultureInfo.InvariantCulture), float.Parse(words[5], CultureInfo.InvariantCulture));
            }
            Move(target, new[] { eventData }, new[] { new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)) });
        }

        /// <summary>
        /// Two fingers' gesture (see Move), side by side about the object's centre: they go apart
        /// by D pixels, or together for a negative D.
        /// </summary>
        private void Pinch(string[] words)
        {
            GameObject target = Find(words[1]);
            if (target == null || IsBlocked(target))
            {
                return;
            }
            float apart = float.Parse(words[2], CultureInfo.InvariantCulture);
            Vector2 half = new Vector2((PinchGap + Math.Max(0, -apart)) / 2, 0);
            PointerEventData left = NewEventData(target);
            PointerEventData right = NewEventData(target);
            left.position -= half;
            right.position += half;
            right.pointerId = 1;
            Move(target, new[] { left, right }, new[] { new Vector2(-apart / 2, 0), new Vector2(apart / 2, 0) });
        }

        /// <summary>
        /// Each finger's down and begin-drag, its move spread over a few frames (with the fingers'
        /// touches, finger N for pointer N), end-drag and up.
        /// </summary>
        private static void Move(GameObject target, PointerEventData[] fingers, Vector2[] moves)
        {
            Host.SetTouches(Touches(fingers, TouchPhase.Began));
            foreach (PointerEventData eventData in fingers)
            {
                Execute(target, (IPointerDownHandler h) => h.OnPointerDown(eventData));
                Execute(target, (IBeginDragHandler h) => h.OnBeginDrag(eventData));
            }
            for (int i = 0; i < DragFrames; i++)
            {
                Host.RunFrame();
                for (int f = 0; f < fingers.Length; f++)
                {
                    fingers[f].delta = moves[f] / DragFrames;
                    fingers[f].position += fingers[f].delta;
                }
                Host.SetTouches(Touches(fingers, TouchPhase.Moved));
                foreach (PointerEventData eventData in fingers)
                {
                    Execute(target, (IDragHandler h) => h.OnDrag(eventData));
                }
            }
            Host.RunFrame();
            Host.SetTouches(Touches(fingers, TouchPhase.Ended));
            // As on a phone, the lifting fingers are still seen by their frame's fixed steps before the
            // end-drag and up that the event system sends in that frame's Update.
            Host.RunFrame();
            foreach (PointerEventData eventData in fingers)
            {
                Execute(target, (IEndDragHandler h) => h.OnEndDrag(eventData));
                Execute(target, (IPointerUpHandler h) => h.OnPointerUp(eventData));
            }
        }

        private static Touch[] Touches(PointerEventData[] fingers, TouchPhase phase)
        {
            return fingers.Select(f => new Touch { fingerId = f.pointerId, position = f.position, deltaPosition = phase == TouchPhase.Moved ? f.delta : Vector2.zero, phase = phase }).ToArray();
        }

        private static PointerEventData NewEventData(GameObject target)
        {
            Vector3 screen = UIManager.Instance.UiCamera.WorldToScreenPoint(target.transform.position);
            return new PointerEventData { pointerId = 0, position = new Vector2(screen.x, screen.y) };
        }

        /// <summary>
        /// Calls the handlers of the first object, from the target up, that has one.
        /// </summary>
        private static void Execute<T>(GameObject target, Action<T> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<MonoBehaviour>().Where(mb => mb.enabled).OfType<T>().ToArray();
                if (handlers.Length > 0)
                {
                    foreach (T handler in handlers)
                    {
                        call(handler);
                    }
                    return;
                }
            }
        }

        private static bool IsBlocked(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.blocksRaycasts))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Device
        private void Type(string[] words)
        {
            GameObject target = Find(words[1]);
            if (target != null)
            {
                target.GetComponents<InputField>()[0].text = string.Join(" ", words.Skip(2));
            }
        }

        /// <summary>
        /// The device's UnitySendMessage: a method of the named object, with a string argument.
        /// </summary>
        private void Send(string[] words)
        {
            GameObject target = GameObject.Find(words[1]);
            if (target == null)
            {
                _out.WriteLine("error: no object " + words[1]);
                return;
            }
            target.SendMessage(words[2], words.Length > 3 ? words[3] : "");
        }
        #endregion

        #region Show
        /// <summary>
        /// Prints the Texts, Buttons, Toggles, InputFields and filled Images under PATH, or under
        /// every visible dialog.
        /// </summary>
        private void Show(string path)
        {
            if (path.Length > 0)
            {
                GameObject root = Find(path);
                if (root != null)
                {
                    Print(root.transform, root.name);
                }
                return;
            }
            foreach (GameObject go in Host.LiveGameObjects())
            {
                if (IsShownPanel(go))
                {
                    Print(go.transform, go.name);
                }
            }
        }

        /// <summary>
        /// A dialog's panel on a canvas of the UI root that is seen, or a panel of the scene itself
        /// (the loading panel).
        /// </summary>
        private static bool IsShownPanel(GameObject go)
        {
            if (!go.activeInHierarchy || go.GetComponents<CanvasGroup>().Any(g => g.alpha <= 0))
            {
                return false;
            }
            Transform parent = go.transform.parent;
            if (parent == null)
            {
                return go.GetComponents<LoadingScene>().Length > 0;
            }
            return parent.parent != null && parent.parent.parent == null && parent.parent.name == "UIRoot";
        }

        private void Print(Transform node, string path)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }
            GameObject go = node.gameObject;
            foreach (Text text in go.GetComponents<Text>())
            {
                _out.WriteLine(path + ": \"" + text.text + "\"");
            }
            foreach (InputField input in go.GetComponents<InputField>())
            {
                _out.WriteLine(path + ": input \"" + input.text + "\"");
            }
            foreach (Toggle toggle in go.GetComponents<Toggle>())
            {
                _out.WriteLine(path + ": toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : ", disabled"));
            }
            foreach (Button button in go.GetComponents<Button>())
            {
                _out.WriteLine(path + ": button" + (button.interactable ? "" : ", disabled"));
            }
            foreach (Image image in go.GetComponents<Image>().Where(i => i.type == Image.Type.Filled))
            {
                _out.WriteLine(path + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            foreach (Transform child in node)
            {
                Print(child, path + "/" + child.name);
            }
        }
        #endregion

        private void Pos(string path)
        {
            GameObject target = Find(path);
            if (target != null)
            {
                Vector3 p = target.transform.position;
                Vector3 r = target.transform.eulerAngles;
                _out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: pos {1:0.00} {2:0.00} {3:0.00} rot {4:0.0} {5:0.0} {6:0.0}", path, p.x, p.y, p.z, r.x, r.y, r.z));
            }
        }

        /// <summary>
        /// The first active object whose hierarchy path ends with PATH, or with PATH#N the N-th, in
        /// the order Show prints them; an error line if none.
        /// </summary>
        private GameObject Find(string path)
        {
            string end = path;
            int nth = 1;
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int n))
            {
                end = path.Substring(0, hash);
                nth = n;
            }
            foreach (Transform t in Host.LiveGameObjects().Where(go => go.transform.parent == null).SelectMany(go => Active(go.transform)))
            {
                string full = FullPath(t);
                if ((full == end || full.EndsWith("/" + end, StringComparison.Ordinal)) && --nth == 0)
                {
                    return t.gameObject;
                }
            }
            _out.WriteLine("error: no active object " + path);
            return null;
        }

        /// <summary>
        /// The object and its children, depth first, as far as they are active.
        /// </summary>
        private static IEnumerable<Transform> Active(Transform t)
        {
            return t.gameObject.activeInHierarchy ? new[] { t }.Concat(t.Cast<Transform>().SelectMany(Active)) : Enumerable.Empty<Transform>();
        }

        private static string FullPath(Transform t)
        {
            return t.parent == null ? t.name : FullPath(t.parent) + "/" + t.name;
        }
    }
}
