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
    ///   click PATH, down PATH, up PATH, drag PATH DX DY [X Y], key NAME, type PATH TEXT,
    ///   send OBJECT METHOD [ARG], wait SECONDS, show [PATH], pos PATH, quit.
    /// PATH names an active object by the end of its hierarchy path. Pointer events reach the
    /// first object up the hierarchy that handles them, as Unity's event system does, and none
    /// reach an object under a CanvasGroup that blocks no raycasts.
    /// </summary>
    public class Commands
    {
        private const int DragFrames = 5;

        private readonly TextWriter _out;

        public Commands(TextWriter output)
        {
            _out = output;
        }

        /// <summary>
        /// Runs one command; false once the run should end.
        /// </summary>
        public bool Run(string line)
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
                case "key":
                    Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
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
        /// Down, begin-drag, the move spread over a few frames (with the finger's touch), end-drag
        /// and up. The finger starts on the object's centre, or X, Y pixels off it (a wheel's rim).
        /// </summary>
        private void Drag(string[] words)
        {
            GameObject target = Find(words[1]);
            if (target == null || IsBlocked(target))
            {
                return;
            }
            Vector2 step = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)) / DragFrames;
            PointerEventData eventData = NewEventData(target);
            if (words.Length > 5)
            {
                eventData.position += new Vector2(float.Parse(words[4], CultureInfo.InvariantCulture), float.Parse(words[5], CultureInfo.InvariantCulture));
            }
            Host.SetTouches(new Touch { fingerId = 0, position = eventData.position, phase = TouchPhase.Began });
            Execute(target, (IPointerDownHandler h) => h.OnPointerDown(eventData));
            Execute(target, (IBeginDragHandler h) => h.OnBeginDrag(eventData));
            for (int i = 0; i < DragFrames; i++)
            {
                Host.RunFrame();
                eventData.position += step;
                eventData.delta = step;
                Host.SetTouches(new Touch { fingerId = 0, position = eventData.position, deltaPosition = step, phase = TouchPhase.Moved });
                Execute(target, (IDragHandler h) => h.OnDrag(eventData));
            }
            Host.RunFrame();
            Host.SetTouches(new Touch { fingerId = 0, position = eventData.position, phase = TouchPhase.Ended });
            // As on a phone, the lifting finger is still seen by its frame's fixed steps before the
            // end-drag and up that the event system sends in that frame's Update.
            Host.RunFrame();
            Execute(target, (IEndDragHandler h) => h.OnEndDrag(eventData));
            Execute(target, (IPointerUpHandler h) => h.OnPointerUp(eventData));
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
        /// The first active object whose hierarchy path ends with PATH; an error line if none.
        /// </summary>
        private GameObject Find(string path)
        {
            foreach (GameObject go in Host.LiveGameObjects())
            {
                if (go.activeInHierarchy)
                {
                    string full = FullPath(go.transform);
                    if (full == path || full.EndsWith("/" + path, StringComparison.Ordinal))
                    {
                        return go;
                    }
                }
            }
            _out.WriteLine("error: no active object " + path);
            return null;
        }

        private static string FullPath(Transform t)
        {
            return t.parent == null ? t.name : FullPath(t.parent) + "/" + t.name;
        }
    }
}
