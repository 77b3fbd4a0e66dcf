// Stand-in for the Unity engine (not the engine itself): the frame loop, the script lifecycle,
// coroutines, cloning and destroying. The public members are the host side, for example/ and the
// tests only: run a frame, hold or release keys, set axes, joysticks and the mouse, clear all state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Drives a single-threaded imitation of the engine's frame, keeping the scene's objects,
    /// running coroutines and timed destroys in static lists. Each RunFrame walks those lists in a
    /// fixed order: it first starts woken scripts and steps bodies, then updates, resumes
    /// coroutines whose wait is over, and destroys what is due. Components join a GameObject
    /// through AddComponent or Instantiate, which fill null serialized fields and wake scripts,
    /// parents before children, when the object is active. Reset empties every list and the shared
    /// Input, Time and Application state, so tests can begin from nothing.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<Object> Objects = new List<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        #region Host side

        /// <summary>
        /// Runs one frame: Start, the physics step, Update, coroutines, LateUpdate, end-of-frame
        /// coroutines, then pending destroys; key edges are cleared last.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (var mono in Behaviours().Where(m => m._awoken && !m._started && Running(m)))
            {
                mono._started = true;
                Call(mono, "Start");
            }
            // Bodies step once per frame with the frame's variable deltaTime, and scripts get no
            // FixedUpdate call, unlike Unity, which runs FixedUpdate and the physics step on a
            // fixed timestep, zero or more times per frame.
            foreach (var body in Objects.OfType<Rigidbody>().Where(b => !b._destroyed && b.gameObject.activeInHierarchy).ToArray())
            {
                body.Step(deltaTime);
            }
            foreach (var mono in Behaviours().Where(m => m._started && Running(m)))
            {
                Call(mono, "Update");
            }
            ResumeCoroutines(c => !(c.Waiting is WaitForEndOfFrame) && !(c.Waiting is Coroutine) && c.Frame < Time.frameCount
                && (!(c.Waiting is WaitForSeconds) || Time.time >= c.ResumeTime));
            foreach (var mono in Behaviours().Where(m => m._started && Running(m)))
            {
                Call(mono, "LateUpdate");
            }
            ResumeCoroutines(c => c.Waiting is WaitForEndOfFrame);

            foreach (var pending in _pendingDestroys.Where(p => p.Value <= Time.time).ToArray())
            {
                _pendingDestroys.Remove(pending);
                DestroyNow(pending.Key);
            }
            Input.Down.Clear();
            Input.Up.Clear();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && Input.Held.Add(key)) Input.Down.Add(key);
            if (!down && Input.Held.Remove(key)) Input.Up.Add(key);
        }

        public static void SetAxis(string axisName, float value) { Input.Axes[axisName] = value; }

        public static void SetJoystickNames(params string[] names) { Input.Joysticks = names; }

        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

        /// <summary>
        /// Destroys every object and clears time, input, loaded assets and the quit request.
        /// </summary>
        public static void Reset()
        {
            foreach (var obj in Objects) obj._destroyed = true;
            Objects.Clear();
            _coroutines.Clear();
            _pendingDestroys.Clear();
            Resources.Loaded.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Held.Clear();
            Input.Down.Clear();
            Input.Up.Clear();
            Input.Axes.Clear();
            Input.Joysticks = new string[0];
            Input.mousePosition = Vector3.zero;
            Application.quitRequested = false;
            EventSystem.current = null;
        }

        #endregion

        #region Lifecycle

        private static MonoBehaviour[] Behaviours() { return Objects.OfType<MonoBehaviour>().ToArray(); }

        private static bool Running(MonoBehaviour mono) { return !mono._destroyed && mono.enabled && mono.gameObject.activeInHierarchy; }

        /// <summary>
        /// Calls a lifecycle method found by name, private or inherited; an exception is logged and
        /// the frame goes on, as in the engine.
        /// </summary>
        internal static void Call(object target, string method)
        {
            Type type = target.GetType();
            if (!_methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _methods[(type, method)] = info;
            }
            try
            {
                // A lifecycle method that returns IEnumerator, such as a coroutine Start, is
                // invoked here and the returned enumerator is dropped, so its body never runs,
                // unlike Unity, which runs such a Start as a coroutine.
                info?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Creates a ScriptableObject, lets setFields fill it as a loaded asset, then runs Awake.
        /// </summary>
        internal static ScriptableObject CreateAsset(Type type, Action<ScriptableObject> setFields)
        {
            var asset = (ScriptableObject)Create(type);
            setFields?.Invoke(asset);
            FillNulls(asset, 0);
            // Only Awake runs on the new asset, unlike Unity, which also calls a
            // ScriptableObject's OnEnable after creating or loading it.
            Call(asset, "Awake");
            return asset;
        }

        internal static Component AddComponent(GameObject gameObject, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!gameObject._components.Any(c => require.requiredComponent.IsInstanceOfType(c)))
                {
                    AddComponent(gameObject, require.requiredComponent);
                }
            }
            var component = (Component)Create(type);
            component._gameObject = gameObject;
            if (component is Transform transform)
            {
                Transform old = gameObject.transform;
                transform._localPosition = old._localPosition;
                transform._localRotation = old._localRotation;
                transform._localScale = old._localScale;
                transform._parent = old._parent;
                transform._children = old._children;
                old._parent?._children.Insert(old._parent._children.IndexOf(old), transform);
                old._parent?._children.Remove(old);
                transform._children.ForEach(child => child._parent = transform);
                gameObject._components[0] = transform;
                old._destroyed = true;
                Objects.Remove(old);
                return transform;
            }
            gameObject._components.Add(component);
            FillNulls(component, 0);
            if (component is MonoBehaviour mono && gameObject.activeInHierarchy)
            {
                Wake(mono);
            }
            return component;
        }

        private static void Wake(MonoBehaviour mono)
        {
            if (!mono._awoken)
            {
                mono._awoken = true;
                Call(mono, "Awake");
            }
            if (!mono._live && Running(mono))
            {
                mono._live = true;
                Call(mono, "OnEnable");
            }
        }

        internal static void SetActive(GameObject gameObject, bool value)
        {
            bool was = gameObject.activeInHierarchy;
            gameObject._active = value;
            ActivityChanged(gameObject, was);
        }

        internal static void ActivityChanged(GameObject gameObject, bool wasActive)
        {
            bool now = gameObject.activeInHierarchy;
            if (!wasActive && now) Activate(gameObject);
            if (wasActive && !now) Deactivate(gameObject);
        }

        /// <summary>
        /// Awake and OnEnable for each script of an object that has just become active, parents
        /// before children.
        /// </summary>
        private static void Activate(GameObject gameObject)
        {
            if (gameObject._destroyed || !gameObject.activeInHierarchy) return;
            foreach (var mono in gameObject._components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mono._destroyed) Wake(mono);
            }
            foreach (var child in gameObject.transform._children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject gameObject)
        {
            foreach (var mono in gameObject._components.OfType<MonoBehaviour>())
            {
                // Scripts are marked not live without any OnDisable call, unlike Unity, which
                // calls OnDisable on each enabled script of an object that goes inactive.
                mono._live = false;
                StopCoroutines(mono);
            }
            foreach (var child in gameObject.transform._children.Where(c => c.gameObject._active))
            {
                Deactivate(child.gameObject);
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in _coroutines.Where(c => c.Owner == (object)owner).ToArray())
            {
                coroutine.Done = true;
                _coroutines.Remove(coroutine);
            }
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var coroutine in _coroutines.Where(ready).ToArray())
            {
                if (coroutine.Done) continue;
                if (coroutine.Owner._destroyed || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    coroutine.Done = true;
                    _coroutines.Remove(coroutine);
                    continue;
                }
                Step(coroutine);
            }
        }

        /// <summary>
        /// Runs the routine up to its next yield; a routine that ends resumes those waiting on it.
        /// </summary>
        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.Done)
            {
                bool more;
                try
                {
                    more = coroutine.Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    more = false;
                }
                if (!more)
                {
                    coroutine.Done = true;
                    _coroutines.Remove(coroutine);
                    foreach (var waiting in _coroutines.Where(c => c.Waiting == coroutine).ToArray())
                    {
                        Step(waiting);
                    }
                    return;
                }
                object yielded = coroutine.Routine.Current;
                if (yielded is IEnumerator nested)
                {
                    yielded = StartCoroutine(coroutine.Owner, nested);
                }
                coroutine.Waiting = yielded;
                coroutine.Frame = Time.frameCount;
                if (yielded is WaitForSeconds wait)
                {
                    coroutine.ResumeTime = Time.time + wait.Seconds;
                }
                if (!(yielded is Coroutine other) || !other.Done)
                {
                    return;
                }
            }
        }

        #endregion

        #region Cloning and destroying

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToArray())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            clone.transform._parent = parent;
            parent?._children.Add(clone.transform);
            if (clone.activeInHierarchy)
            {
                Activate(clone);
            }
            return (T)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType()) { layer = source.layer, tag = source.tag };
            clone._active = source._active;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source._components.Skip(1))
            {
                var copy = (Component)Create(component.GetType());
                copy._gameObject = clone;
                clone._components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform._children)
            {
                Transform childClone = CloneHierarchy(child.gameObject, map).transform;
                childClone._parent = clone.transform;
                clone.transform._children.Add(childClone);
            }
            return clone;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null) _pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform._children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var component in gameObject._components.ToArray())
                {
                    DestroyNow(component);
                }
                Transform parent = gameObject.transform._parent;
                if (parent != null) parent._children.Remove(gameObject.transform);
            }
            else if (obj is Component component && !(component is Transform))
            {
                component.gameObject._components.Remove(component);
            }
            if (obj is MonoBehaviour mono)
            {
                // Destroying a script stops its coroutines but calls neither OnDisable nor
                // OnDestroy, unlike Unity, which calls OnDisable on an enabled, active script and
                // OnDestroy on one whose Awake has run.
                StopCoroutines(mono);
            }
            obj._destroyed = true;
            Objects.Remove(obj);
        }

        #endregion

        #region Serialized fields

        /// <summary>
        /// Public or [SerializeField] instance fields, in every base class, of a type the engine
        /// serializes.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            // Arrays and lists whose elements are themselves arrays or lists pass this check,
            // unlike Unity, which does not serialize nested collections such as List<List<int>> or
            // jagged arrays.
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (IsList(type)) return IsSerializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Namespace == "UnityEngine") || IsSerializableClass(type);
        }

        private static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
                && !typeof(Object).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object obj) return map.TryGetValue(obj, out Object clone) ? clone : obj;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object result = Create(value.GetType());
            CopyFields(value, result, map);
            return result;
        }

        /// <summary>
        /// Gives serialized arrays, lists and [Serializable] class values an empty value where they
        /// are null, as the engine's serializer does.
        /// </summary>
        private static void FillNulls(object target, int depth)
        {
            if (depth > 7) return;
            foreach (var field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null)
                {
                    if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (IsList(type) || IsSerializableClass(type)) value = Create(type);
                    else continue;
                    field.SetValue(target, value);
                }
                if (IsSerializableClass(type)) FillNulls(value, depth + 1);
            }
        }

        #endregion
    }
}
