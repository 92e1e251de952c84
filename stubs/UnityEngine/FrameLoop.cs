// Stand-in only: the engine's frame loop (object registry, lifecycle messages, coroutines, Invoke, end-of-frame destroys). Driven through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class FrameLoop
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method_name;
            public float time;
            public float repeat_rate;
        }

        private sealed class DestroyEntry
        {
            public Object target;
            public float time;
        }

        private const BindingFlags MESSAGE_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        [ThreadStatic] private static GameObject s_constructing_owner;
        private static readonly List<GameObject> s_game_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> s_destroys = new List<DestroyEntry>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_method_cache = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool s_quit_sent;
        private static bool s_in_end_of_frame;

        internal static GameObject ConstructingOwner { get { return s_constructing_owner; } }

        #region Frame
        internal static void RunFrame()
        {
            Time.advance();

            run_starts();

            // FixedUpdate and WaitForFixedUpdate resumption run exactly once per frame here,
            // whatever the time step. Unity runs them zero, one or several times per frame to keep
            // pace with its fixed time step.
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (is_running(mb)) call_message(mb, "FixedUpdate");
            }
            resume_coroutines(c => c.m_wait is WaitForFixedUpdate);

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (is_running(mb)) call_message(mb, "Update");
            }

            run_invokes();
            resume_coroutines(is_ready);

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (is_running(mb)) call_message(mb, "LateUpdate");
            }

            GUI.begin_frame();
            // OnGUI is called once per frame here. Unity calls it at least twice per frame, once
            // for layout and once for repaint, and again for each input event.
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (is_running(mb)) call_message(mb, "OnGUI");
            }

            s_in_end_of_frame = true;
            try
            {
                resume_coroutines(c => c.m_wait is WaitForEndOfFrame);
            }
            finally
            {
                s_in_end_of_frame = false;
            }
            run_destroys();

            if (EngineHost.QuitRequested && !s_quit_sent)
            {
                s_quit_sent = true;
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    if (!Object.is_null(mb)) call_message(mb, "OnApplicationQuit");
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_game_objects.ToArray())
            {
                if (!Object.is_null(go) && go.transform.parent == null) DestroyNow(go);
            }
            foreach (GameObject go in s_game_objects.ToArray()) DestroyNow(go);
            s_game_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_quit_sent = false;
        }

        private static bool is_running(MonoBehaviour _mb)
        {
            return !Object.is_null(_mb) && _mb.m_started && _mb.m_enabled && _mb.m_game_object.activeInHierarchy;
        }

        private static void run_starts()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (Object.is_null(mb) || mb.m_started || !mb.m_awoken || !mb.m_enabled || !mb.m_game_object.activeInHierarchy) continue;
                mb.m_started = true;
                // The engine tells each starting script that the application is not paused.
                send_message(mb, "OnApplicationPause", false, false);
                if (Object.is_null(mb)) continue;
                call_message(mb, "Start");
            }
        }
        #endregion

        #region Objects
        internal static void RegisterGameObject(GameObject _go)
        {
            s_game_objects.Add(_go);
        }

        internal static void RegisterBehaviour(MonoBehaviour _mb)
        {
            s_behaviours.Add(_mb);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in s_game_objects.ToArray())
            {
                if (!Object.is_null(go)) yield return go;
            }
        }

        internal static IEnumerable<Object> FindLive(Type _type, bool _first)
        {
            foreach (GameObject go in s_game_objects.ToArray())
            {
                if (Object.is_null(go) || !go.activeInHierarchy) continue;
                if (_type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!Object.is_null(c) && _type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static Component CreateComponent(Type _type, GameObject _owner)
        {
            GameObject previous = s_constructing_owner;
            s_constructing_owner = _owner;
            try
            {
                Component c = (Component)Activator.CreateInstance(_type, true);
                c.m_game_object = _owner;
                return c;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                s_constructing_owner = previous;
            }
        }

        internal static Component AddComponent(GameObject _go, Type _type)
        {
            if (_type == null || !typeof(Component).IsAssignableFrom(_type) || _type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + _type);
                return null;
            }
            foreach (RequireComponent req in _type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && _go.GetComponent(t) == null) AddComponent(_go, t);
                }
            }
            if (typeof(Transform).IsAssignableFrom(_type))
            {
                if (_type.IsInstanceOfType(_go.m_transform)) return null;
                return replace_transform(_go, _type);
            }
            // No check for DisallowMultipleComponent is made here, so a second component of such a
            // type is added. Unity refuses to add it.
            Component c = CreateComponent(_type, _go);
            _go.m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_behaviours.Add(mb);
                if (_go.activeInHierarchy) awake_and_enable(mb);
            }
            return c;
        }

        private static Transform replace_transform(GameObject _go, Type _type)
        {
            Transform old = _go.m_transform;
            Transform t = (Transform)CreateComponent(_type, _go);
            t.m_local_rotation = old.m_local_rotation;
            t.m_local_scale = old.m_local_scale;
            t.m_parent = old.m_parent;
            if (old.m_parent != null)
            {
                int index = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[index] = t;
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = t;
                t.m_children.Add(child);
            }
            old.m_children.Clear();
            _go.m_transform = t;
            _go.m_components[_go.m_components.IndexOf(old)] = t;
            if (t is RectTransform) ((RectTransform)t).copy_layout_from(old);
            else t.m_local_position = old.m_local_position;
            old.m_destroyed = true;
            return t;
        }

        private static void awake_and_enable(MonoBehaviour _mb)
        {
            if (!_mb.m_awoken)
            {
                _mb.m_awoken = true;
                call_message(_mb, "Awake");
            }
            if (Object.is_null(_mb) || _mb.m_destroy_pending) return;
            if (_mb.m_enabled && !_mb.m_enable_called && _mb.m_game_object.activeInHierarchy)
            {
                _mb.m_enable_called = true;
                call_message(_mb, "OnEnable");
            }
        }

        private static void disable(MonoBehaviour _mb)
        {
            if (!_mb.m_enable_called) return;
            _mb.m_enable_called = false;
            call_message(_mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour _b)
        {
            MonoBehaviour mb = _b as MonoBehaviour;
            if (mb == null || mb.m_game_object == null || !mb.m_game_object.activeInHierarchy || !mb.m_awoken) return;
            if (mb.m_enabled) awake_and_enable(mb);
            else disable(mb);
        }

        /// <summary>Applies a change of activity or parent and sends Awake/OnEnable/OnDisable where the subtree's activity changed.</summary>
        internal static void ChangeHierarchy(Transform _root, Action _change)
        {
            List<GameObject> subtree = new List<GameObject>();
            collect_subtree(_root, subtree);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;
            _change();
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                if (Object.is_null(go)) continue;
                bool after = go.activeInHierarchy;
                if (before[i] == after) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (Object.is_null(mb)) continue;
                    if (after)
                    {
                        awake_and_enable(mb);
                    }
                    else
                    {
                        disable(mb);
                        StopAllCoroutines(mb);
                    }
                }
            }
        }

        private static void collect_subtree(Transform _t, List<GameObject> _list)
        {
            _list.Add(_t.gameObject);
            foreach (Transform child in _t.m_children) collect_subtree(child, _list);
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object _obj, float _delay)
        {
            if (_delay <= 0f)
            {
                if (_obj.m_destroy_pending) return;
                _obj.m_destroy_pending = true;
                s_destroys.Add(new DestroyEntry { target = _obj, time = -1f });
            }
            else
            {
                s_destroys.Add(new DestroyEntry { target = _obj, time = Time.time + _delay });
            }
        }

        private static void run_destroys()
        {
            foreach (DestroyEntry entry in s_destroys.ToArray())
            {
                if (entry.time >= 0f && entry.time > Time.time) continue;
                s_destroys.Remove(entry);
                DestroyNow(entry.target);
            }
        }

        internal static void DestroyNow(Object _obj)
        {
            if (Object.is_null(_obj)) return;
            GameObject go = _obj as GameObject;
            if (go != null)
            {
                destroy_game_object(go);
                return;
            }
            Component c = _obj as Component;
            if (c != null)
            {
                if (c is Transform && c.m_game_object != null && c.m_game_object.m_transform == c)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    c.m_destroy_pending = false;
                    return;
                }
                destroy_component(c);
                return;
            }
            _obj.m_destroyed = true;
        }

        private static void destroy_game_object(GameObject _go)
        {
            _go.m_destroy_pending = true;
            bool active = _go.activeInHierarchy;
            foreach (Component c in _go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (Object.is_null(mb)) continue;
                if (active) disable(mb);
            }
            foreach (Component c in _go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (Object.is_null(mb)) continue;
                if (mb.m_awoken) call_message(mb, "OnDestroy");
            }
            foreach (Transform child in _go.m_transform.m_children.ToArray()) destroy_game_object(child.gameObject);
            Transform t = _go.m_transform;
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            t.m_parent = null;
            foreach (Component c in _go.m_components.ToArray()) forget_component(c);
            _go.m_destroyed = true;
            s_game_objects.Remove(_go);
        }

        private static void destroy_component(Component _c)
        {
            MonoBehaviour mb = _c as MonoBehaviour;
            if (mb != null)
            {
                disable(mb);
                if (mb.m_awoken) call_message(mb, "OnDestroy");
            }
            if (_c.m_game_object != null) _c.m_game_object.m_components.Remove(_c);
            forget_component(_c);
        }

        private static void forget_component(Component _c)
        {
            _c.m_destroyed = true;
            MonoBehaviour mb = _c as MonoBehaviour;
            if (mb == null) return;
            s_behaviours.Remove(mb);
            StopAllCoroutines(mb);
            CancelInvoke(mb, null);
        }
        #endregion

        #region Messages
        private static MethodInfo find_method(Type _type, string _name, int _param_count)
        {
            var key = (_type, _name, _param_count);
            MethodInfo found;
            if (s_method_cache.TryGetValue(key, out found)) return found;
            for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(MESSAGE_FLAGS))
                {
                    if (m.Name == _name && m.GetParameters().Length == _param_count && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_method_cache[key] = found;
            return found;
        }

        /// <summary>Calls a message method of any access level; an IEnumerator result runs as a coroutine. Exceptions are logged.</summary>
        private static void call_message(MonoBehaviour _mb, string _name)
        {
            MethodInfo method = find_method(_mb.GetType(), _name, 0);
            if (method == null) return;
            invoke(_mb, method, null);
        }

        private static bool send_message(MonoBehaviour _mb, string _name, object _value, bool _allow_no_param)
        {
            MethodInfo method = find_method(_mb.GetType(), _name, 1);
            if (method != null)
            {
                invoke(_mb, method, new object[] { _value });
                return true;
            }
            if (!_allow_no_param) return false;
            method = find_method(_mb.GetType(), _name, 0);
            if (method == null) return false;
            invoke(_mb, method, null);
            return true;
        }

        internal static bool SendMessage(MonoBehaviour _mb, string _name, object _value)
        {
            return send_message(_mb, _name, _value, true);
        }

        private static void invoke(MonoBehaviour _mb, MethodInfo _method, object[] _args)
        {
            object result;
            try
            {
                result = _method.Invoke(_mb, _args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, _mb);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !Object.is_null(_mb)) StartCoroutine(_mb, routine, _method.Name);
        }

        internal static IEnumerator CallCoroutineMethod(MonoBehaviour _mb, string _name, object _value)
        {
            MethodInfo method = _value == null ? find_method(_mb.GetType(), _name, 0) : null;
            object[] args = null;
            if (method == null)
            {
                method = find_method(_mb.GetType(), _name, 1);
                args = new object[] { _value };
            }
            if (method == null) return null;
            return method.Invoke(_mb, args) as IEnumerator;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine, string _method_name)
        {
            if (Object.is_null(_owner) || _owner.m_game_object == null || !_owner.m_game_object.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (_owner == null ? "" : _owner.name) + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = _owner, m_routine = _routine, m_method_name = _method_name };
            c.m_stack.Push(_routine);
            s_coroutines.Add(c);
            step(c);
            return c;
        }

        private static void step(Coroutine _c)
        {
            while (!_c.m_done)
            {
                if (_c.m_stack.Count == 0)
                {
                    finish(_c);
                    return;
                }
                IEnumerator top = _c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, _c.m_owner);
                    // As in the engine, a coroutine ended by an exception never completes for the
                    // coroutines waiting on it: they stay suspended.
                    _c.m_failed = true;
                    finish(_c);
                    return;
                }
                if (_c.m_done) return;
                if (!moved)
                {
                    _c.m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    _c.m_stack.Push(nested);
                    continue;
                }
                _c.m_wait = current;
                _c.m_resume_frame = Time.frameCount + 1;
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null) _c.m_resume_time = Time.time + seconds.m_seconds;
                if (current is WaitForEndOfFrame && !s_in_end_of_frame) _c.m_resume_frame = Time.frameCount;
                return;
            }
        }

        private static bool is_ready(Coroutine _c)
        {
            object wait = _c.m_wait;
            if (wait is WaitForEndOfFrame || wait is WaitForFixedUpdate) return false;
            if (wait is WaitForSeconds) return Time.time >= _c.m_resume_time;
            Coroutine other = wait as Coroutine;
            if (other != null) return other.m_done && !other.m_failed;
            AsyncOperation op = wait as AsyncOperation;
            if (op != null) return op.isDone && Time.frameCount >= _c.m_resume_frame;
            return Time.frameCount >= _c.m_resume_frame;
        }

        private static void resume_coroutines(Predicate<Coroutine> _ready)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (Object.is_null(c.m_owner) || !c.m_owner.m_game_object.activeInHierarchy)
                {
                    finish(c);
                    continue;
                }
                if (Time.frameCount < c.m_resume_frame) continue;
                if (_ready(c)) step(c);
            }
        }

        private static void finish(Coroutine _c)
        {
            _c.m_done = true;
            _c.m_stack.Clear();
            s_coroutines.Remove(_c);
        }

        internal static void StopCoroutines(MonoBehaviour _owner, IEnumerator _routine, Coroutine _coroutine, string _method_name)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_owner != (object)_owner) continue;
                if ((_routine != null && c.m_routine == _routine) || (_coroutine != null && c == _coroutine) || (_method_name != null && c.m_method_name == _method_name))
                {
                    finish(c);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour _owner)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_owner == (object)_owner) finish(c);
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour _owner, string _method_name, float _time, float _repeat_rate)
        {
            if (find_method(_owner.GetType(), _method_name, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + _owner.GetType().Name + "." + _method_name + " couldn't be called.");
                return;
            }
            s_invokes.Add(new InvokeEntry { owner = _owner, method_name = _method_name, time = Time.time + _time, repeat_rate = _repeat_rate });
        }

        internal static void CancelInvoke(MonoBehaviour _owner, string _method_name)
        {
            s_invokes.RemoveAll(e => e.owner == (object)_owner && (_method_name == null || e.method_name == _method_name));
        }

        internal static bool IsInvoking(MonoBehaviour _owner, string _method_name)
        {
            return s_invokes.Exists(e => e.owner == (object)_owner && (_method_name == null || e.method_name == _method_name));
        }

        private static void run_invokes()
        {
            foreach (InvokeEntry entry in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(entry)) continue;
                if (Object.is_null(entry.owner))
                {
                    s_invokes.Remove(entry);
                    continue;
                }
                if (Time.time < entry.time) continue;
                if (entry.repeat_rate > 0f) entry.time += entry.repeat_rate;
                else s_invokes.Remove(entry);
                call_message(entry.owner, entry.method_name);
            }
        }
        #endregion
    }
}
