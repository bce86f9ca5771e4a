// Stand-in for Unity's player loop: the frame (rule 1 of the stand-in), the behaviours'
// messages, coroutines (rule 2), destruction at the end of the frame and scene swaps (rule 3).
//
// Order in a frame: time moves on; Start of new behaviours; FixedUpdate steps, each followed
// by AfterFixedStep (physics, written by the other engine part); Update; async operations;
// coroutines; LateUpdate; AfterLateUpdate (animations); WaitForEndOfFrame coroutines;
// destroys; a requested scene swap; the input of the frame is cleared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        /// <summary>Called right after each FixedUpdate step.</summary>
        static partial void AfterFixedStep();

        /// <summary>Called right after LateUpdate.</summary>
        static partial void AfterLateUpdate();

        private static readonly List<GameObject> _gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Async operations that are not done yet.</summary>
        internal static readonly List<AsyncOperation> _operations = new List<AsyncOperation>();

        /// <summary>The scene builders the start registered, by scene name.</summary>
        internal static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();

        private static string _pendingScene;
        private static AsyncOperation _pendingSceneOperation;
        private static double _fixedAccumulator;
        private static bool _inFrame;
        private static bool _inEndOfFrame;
        private static bool _focusSent;

        #region Frame

        /// <summary>Runs one frame.</summary>
        internal static void RunFrame()
        {
            _inFrame = true;
            Time.Advance();
            RunStarts();
            if (!_focusSent)
            {
                _focusSent = true;
                Broadcast("OnApplicationFocus", true);
            }
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time._inFixedStep = true;
                Broadcast("FixedUpdate", null);
                AfterFixedStep();
                Time._inFixedStep = false;
            }
            Broadcast("Update", null);
            foreach (AsyncOperation op in _operations.ToArray())
            {
                op.Tick();
            }
            RunCoroutines(false);
            Broadcast("LateUpdate", null);
            AfterLateUpdate();
            _inEndOfFrame = true;
            RunCoroutines(true);
            _inEndOfFrame = false;
            ProcessDestroys();
            if (_pendingScene != null)
            {
                SwapScene();
            }
            Input.EndFrame();
            _inFrame = false;
        }

        private static void RunStarts()
        {
            while (_startQueue.Count > 0)
            {
                MonoBehaviour[] batch = _startQueue.ToArray();
                _startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (!mb._started && !mb._destroyed && mb.isActiveAndEnabled)
                    {
                        mb._started = true;
                        Send(mb, "Start", null);
                    }
                }
            }
        }

        /// <summary>Sends a message to every started behaviour that is active and enabled.</summary>
        private static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._started && !mb._destroyed && mb.isActiveAndEnabled)
                {
                    Send(mb, message, value);
                }
            }
        }

        #endregion

        #region Objects and messages

        internal static void Register(GameObject go)
        {
            _gameObjects.Add(go);
        }

        /// <summary>Every GameObject in a scene (the loaded one and DontDestroyOnLoad), active or not.</summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in _gameObjects.ToArray())
            {
                if (go.IsLive)
                {
                    yield return go;
                }
            }
        }

        /// <summary>Calls the message on every behaviour of the object, enabled or not. False if none has it.</summary>
        internal static bool SendMessageToAll(GameObject go, string message, object value)
        {
            bool found = false;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed)
                {
                    found |= Send(mb, message, value);
                }
            }
            return found;
        }

        /// <summary>Calls a message method (any access, none or one parameter); false if the type has none.</summary>
        private static bool Send(MonoBehaviour mb, string message, object value)
        {
            MethodInfo method = FindMessage(mb.GetType(), message);
            if (method == null)
            {
                return false;
            }
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { value });
                // Here any message that returns an enumerator runs as a coroutine, Awake and
                // Update included. Unity runs only some messages, such as Start, as coroutines and
                // ignores the enumerator that others return.
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return true;
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (_messages.TryGetValue((type, message), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == message && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            _messages[(type, message)] = found;
            return found;
        }

        /// <summary>An exception thrown by game code is written to standard error and the frame goes on, as in Unity.</summary>
        private static void LogException(Exception e)
        {
            Console.Error.WriteLine(e);
        }

        #endregion

        #region Lifecycle

        /// <summary>A behaviour was added to a live object: Awake and OnEnable if the object is active.</summary>
        internal static void AddBehaviour(MonoBehaviour mb)
        {
            _behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        /// <summary>A hierarchy built aside (a clone) joins the scene; its messages start if it is active.</summary>
        internal static void MakeLive(GameObject root)
        {
            SetLive(root);
            if (root.activeInHierarchy)
            {
                Activate(root);
            }
        }

        private static void SetLive(GameObject go)
        {
            go._asset = false;
            foreach (Component c in go._components)
            {
                if (c is MonoBehaviour mb)
                {
                    _behaviours.Add(mb);
                }
            }
            foreach (Transform child in go._transform._children)
            {
                SetLive(child._gameObject);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb._onEnableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._onEnableCalled = true;
                Send(mb, "OnEnable", null);
                if (!mb._started)
                {
                    _startQueue.Add(mb);
                }
            }
        }

        /// <summary>The object has become active in the hierarchy: Awake and OnEnable down the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed)
                {
                    Wake(mb);
                }
                if (!go.activeInHierarchy)
                {
                    return;
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child._gameObject.activeSelf && !child._destroyed)
                {
                    Activate(child._gameObject);
                }
            }
        }

        /// <summary>The object is no longer active in the hierarchy: OnDisable down the hierarchy; coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed)
                {
                    StopAllCoroutines(mb);
                    if (mb._onEnableCalled)
                    {
                        mb._onEnableCalled = false;
                        Send(mb, "OnDisable", null);
                    }
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child._gameObject.activeSelf)
                {
                    Deactivate(child._gameObject);
                }
            }
        }

        /// <summary>A behaviour's enabled flag changed: OnEnable or OnDisable if its object is active.</summary>
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.IsLive || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                Wake(mb);
            }
            else if (mb._onEnableCalled)
            {
                mb._onEnableCalled = false;
                Send(mb, "OnDisable", null);
            }
        }

        #endregion

        #region Destroy

        /// <summary>Destroys the object at the end of the frame in which t seconds have passed.</summary>
        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                _destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time._time + t));
            }
        }

        private static void ProcessDestroys()
        {
            for (int i = 0; i < _destroyQueue.Count; i++)
            {
                KeyValuePair<Object, double> entry = _destroyQueue[i];
                if (entry.Value <= Time._time + 1e-6 || !entry.Key)
                {
                    _destroyQueue.RemoveAt(i--);
                    DestroyNow(entry.Key);
                }
            }
        }

        /// <summary>
        /// A Transform passed here is ignored with no message; Unity also refuses to destroy a
        /// Transform, but logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && go.IsLive)
                {
                    Deactivate(go);
                }
                SendDestroy(go);
                if (go._transform._parent != null)
                {
                    go._transform._parent._children.Remove(go._transform);
                }
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                    if (mb._onEnableCalled)
                    {
                        mb._onEnableCalled = false;
                        Send(mb, "OnDisable", null);
                    }
                    if (mb._awoken)
                    {
                        Send(mb, "OnDestroy", null);
                    }
                    _behaviours.Remove(mb);
                }
                c.gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else if (!(obj is Transform))
            {
                obj._destroyed = true;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed)
                {
                    StopAllCoroutines(mb);
                    Send(mb, "OnDestroy", null);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                SendDestroy(child._gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go._components)
            {
                if (c is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                    _behaviours.Remove(mb);
                }
                c._destroyed = true;
            }
            foreach (Transform child in go._transform._children)
            {
                MarkDestroyed(child._gameObject);
            }
            go._destroyed = true;
            _gameObjects.Remove(go);
        }

        #endregion

        #region Scenes

        /// <summary>Asks for the scene to be loaded at the end of this frame.</summary>
        internal static void RequestScene(string sceneName, AsyncOperation operation)
        {
            _pendingScene = sceneName;
            _pendingSceneOperation = operation;
        }

        private static void SwapScene()
        {
            string sceneName = _pendingScene;
            AsyncOperation operation = _pendingSceneOperation;
            _pendingScene = null;
            _pendingSceneOperation = null;
            if (!_sceneBuilders.TryGetValue(sceneName, out Action builder))
            {
                Debug.LogError("LoadScene: the start registered no scene named '" + sceneName + "'");
                return;
            }
            foreach (GameObject go in _gameObjects.ToArray())
            {
                if (go.IsLive && go._transform._parent == null && !go._dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            builder();
            if (operation != null)
            {
                operation.Complete();
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null)
            {
                c._done = true;
                _coroutines.Remove(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._owner == owner && c._routine == routine)
                {
                    StopCoroutine(c);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._owner == owner)
                {
                    StopCoroutine(c);
                }
            }
        }

        /// <summary>Runs the coroutine on to its next wait, or to its end.</summary>
        private static void Step(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(c);
                    return;
                }
                if (c._done)
                {
                    return;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    c._stack.Push(inner);
                    continue;
                }
                if (y is Coroutine other && other._done || y is WaitUntil until && until._predicate())
                {
                    continue;
                }
                c._waitFor = y;
                c._resumeFrame = Time._frameCount + 1;
                if (y is WaitForSeconds seconds)
                {
                    c._resumeTime = Time._time + seconds._seconds;
                }
                else if (y is WaitForSecondsRealtime realtime)
                {
                    c._resumeTime = Time._unscaledTime + realtime._seconds;
                }
                else if (y is WaitForEndOfFrame && _inFrame && !_inEndOfFrame)
                {
                    c._resumeFrame = Time._frameCount;
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            StopCoroutine(c);
            foreach (Coroutine waiting in _coroutines.ToArray())
            {
                if (waiting._waitFor == c && !waiting._done)
                {
                    waiting._waitFor = null;
                    Step(waiting);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (!c._done && IsReady(c, endOfFrame))
                {
                    c._waitFor = null;
                    Step(c);
                }
            }
        }

        private static bool IsReady(Coroutine c, bool endOfFrame)
        {
            object w = c._waitFor;
            if (endOfFrame != w is WaitForEndOfFrame || Time._frameCount < c._resumeFrame)
            {
                return false;
            }
            switch (w)
            {
                case Coroutine other:
                    return other._done;
                case AsyncOperation op:
                    return op.isDone;
                case WaitUntil until:
                    return until._predicate();
                case WaitForSeconds _:
                    return Time._time >= c._resumeTime - 1e-6;
                case WaitForSecondsRealtime _:
                    return Time._unscaledTime >= c._resumeTime - 1e-6;
                default:
                    return true;
            }
        }

        #endregion
    }
}
