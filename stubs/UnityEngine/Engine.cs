// Stand-in for the engine's player loop: the driver that the host and the tests use to load scenes, run frames and touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances Time.time by exactly 1/60 s, whereas Unity's deltaTime follows the
        /// real frame rate. Run rounds seconds to whole frames, so Run(0.5) steps 30.
        /// </summary>
        public const float DeltaTime = 1f / 60;
        public static readonly List<string> Lines = new List<string>();
        public static bool Echo;
        public static bool QuitRequested;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<string> SceneNames = new List<string>();
        internal static int FrameCount;

        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
        private static readonly List<Object> Doomed = new List<Object>();
        private static readonly List<MonoBehaviour> Sleeping = new List<MonoBehaviour>();
        private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
        private static int _defer;
        private static GameObject _pressed;

        public static void AddScene(string name, Action builder)
        {
            if (!Builders.ContainsKey(name)) SceneNames.Add(name);
            Builders[name] = builder;
        }

        public static void Reset()
        {
            foreach (var root in Objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(root);
            Objects.Clear();
            Coroutines.Clear();
            Loads.Clear();
            Doomed.Clear();
            Sleeping.Clear();
            _defer = 0;
            _pressed = null;
            FrameCount = 0;
            Time.time = 0;
            Lines.Clear();
            QuitRequested = false;
            Input.Clear();
            PlayerPrefs.Values.Clear();
            UnityEngine.Random.Generator = new System.Random();
            RenderTexture.active = null;
            Caching.CleanCache();
            WWW.Running.Clear();
            Application.loadedLevel = -1;
            Application.loadedLevelName = string.Empty;
        }

        public static void LoadLevel(string name)
        {
            LoadNow(name);
        }

        public static void Print(string line)
        {
            Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        public static void Run(float seconds)
        {
            var frames = (int) Math.Round(seconds / DeltaTime);
            for (var i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Press(Vector2 screen)
        {
            Input.Touch(screen, TouchPhase.Began);
            Frame();
        }

        public static void MoveFinger(Vector2 screen)
        {
            Input.Touch(screen, (screen - (Vector2) Input.mousePosition).sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary);
            Frame();
        }

        public static void Release()
        {
            Input.Touch(Input.mousePosition, TouchPhase.Ended);
            Frame();
            Input.Clear();
        }

        public static void Key(KeyCode key, float seconds)
        {
            Input.Keys.Add(key);
            Input.KeyDownFrame = FrameCount + 1;
            Run(Math.Max(seconds, DeltaTime));
            Input.Keys.Clear();
        }

        public static GameObject Find(string name)
        {
            return Active().LastOrDefault(g =>
            {
                var renderer = g.GetComponent<SpriteRenderer>();
                return g.name == name || (renderer != null && renderer.sprite != null && renderer.sprite.name == name);
            });
        }

        public static List<GameObject> Active()
        {
            return Objects.Where(g => g.activeInHierarchy).ToList();
        }

        public static void Prefab(GameObject gameObject)
        {
            Walk(gameObject.transform, t => t.gameObject.IsPrefab = true);
            Sleeping.RemoveAll(m => m.gameObject.IsPrefab);
        }

        public static void Frame()
        {
            FrameCount++;
            Time.time += DeltaTime;
            WWW.StepAll();
            foreach (var mono in Behaviours().Where(m => !m.Started))
            {
                if (!Alive(mono)) continue;
                mono.Started = true;
                Send(mono, "Start");
            }
            foreach (var mono in Behaviours().Where(m => m.Started))
            {
                if (Alive(mono)) Send(mono, "Update");
            }
            foreach (var coroutine in Coroutines.ToList())
            {
                if (!Coroutines.Contains(coroutine) || coroutine.LastStep == FrameCount) continue;
                if (!coroutine.Owner || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(coroutine);
                    continue;
                }
                if (Ready(coroutine)) Step(coroutine);
            }
            // Mouse messages are sent after Update and coroutines here, while Unity sends OnMouse
            // events before Update. Only OnMouseDown, OnMouseUp and OnMouseUpAsButton exist here,
            // not Unity's OnMouseDrag, OnMouseEnter, OnMouseOver or OnMouseExit.
            MouseMessages();
            foreach (var camera in Objects.SelectMany(g => g.Components).OfType<Camera>().ToList())
            {
                if (!camera || !camera.enabled || !camera.gameObject.activeInHierarchy) continue;
                RenderTexture.active = camera.targetTexture;
                SendAll(camera.gameObject, "OnPostRender");
                RenderTexture.active = null;
            }
            foreach (var doomed in Doomed.ToList()) DestroyNow(doomed);
            Doomed.Clear();
            var load = Loads.FirstOrDefault(l => l.allowSceneActivation);
            if (load != null)
            {
                Loads.Clear();
                LoadNow(load.Level);
                load.isDone = true;
            }
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            var operation = new AsyncOperation {Level = name};
            Loads.Add(operation);
            return operation;
        }

        internal static void Walk(Transform transform, Action<Transform> action)
        {
            action(transform);
            foreach (var child in transform.Children.ToList()) Walk(child, action);
        }

        internal static void Added(Component component)
        {
            var mono = component as MonoBehaviour;
            if ((object) mono == null) return;
            if (_defer > 0) Sleeping.Add(mono);
            else if (mono.gameObject.activeInHierarchy) Wake(new List<MonoBehaviour> {mono});
        }

        internal static void ActiveChanged(GameObject gameObject, bool nowActive)
        {
            var monos = new List<MonoBehaviour>();
            Walk(gameObject.transform, t =>
            {
                if (t.gameObject.activeInHierarchy == nowActive) monos.AddRange(t.gameObject.Components.OfType<MonoBehaviour>());
            });
            if (nowActive)
            {
                Wake(monos);
                return;
            }
            foreach (var mono in monos.Where(m => m.Awoken && m.enabled)) Send(mono, "OnDisable");
            Coroutines.RemoveAll(c => monos.Contains(c.Owner));
        }

        internal static void Send(Component component, string method)
        {
            var info = Method(component.GetType(), method);
            if (info == null) return;
            try
            {
                var result = info.Invoke(component, null);
                // Any message that returns an IEnumerator starts a coroutine here, Update
                // included; Unity does not allow Update to be a coroutine.
                if (result is IEnumerator) ((MonoBehaviour) component).StartCoroutine((IEnumerator) result);
            }
            catch (TargetInvocationException e)
            {
                Exception(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine {Owner = owner, Routine = routine};
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Destroy(Object obj)
        {
            // Objects that are neither GameObjects nor components are marked destroyed at once;
            // Unity delays every Destroy until after the current Update loop.
            if (obj is GameObject || obj is Component) Doomed.Add(obj);
            else if ((object) obj != null) obj.IsDestroyed = true;
        }

        internal static Object Instantiate(Object original)
        {
            var source = original as GameObject ?? ((Component) original).gameObject;
            var map = new Dictionary<Object, Object>();
            _defer++;
            var clone = CloneTree(source, null, map);
            clone.transform.localPosition = source.transform.position;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map);
            _defer--;
            Flush();
            return map[original];
        }

        internal static GameObject Hit(Vector3 point, Func<Component, bool> filter)
        {
            Component best = null;
            var bestZ = float.MaxValue;
            foreach (var gameObject in Objects.Where(g => g.activeInHierarchy))
            {
                foreach (var component in gameObject.Components.Where(filter))
                {
                    // A collider counts only as its bounding box in x and y, so a point in a
                    // circle collider's corner still hits; Unity's ray cast tests the real shape.
                    var bounds = component is Collider ? ((Collider) component).bounds : ((Collider2D) component).bounds;
                    if (point.x < bounds.min.x || point.x > bounds.max.x || point.y < bounds.min.y || point.y > bounds.max.y) continue;
                    if (bounds.min.z > bestZ) continue;
                    best = component;
                    bestZ = bounds.min.z;
                }
            }
            return best == null ? null : best.gameObject;
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<MonoBehaviour>()
                .Where(m => m.enabled && m.Awoken).ToList();
        }

        private static bool Alive(MonoBehaviour mono)
        {
            return mono && mono.enabled && mono.gameObject.activeInHierarchy;
        }

        private static void Wake(List<MonoBehaviour> monos)
        {
            foreach (var mono in monos.Where(m => !m.Awoken && m.gameObject.activeInHierarchy))
            {
                mono.Awoken = true;
                Send(mono, "Awake");
            }
            foreach (var mono in monos.Where(m => m.Awoken && m.enabled && m.gameObject.activeInHierarchy)) Send(mono, "OnEnable");
        }

        private static void Flush()
        {
            if (_defer > 0) return;
            var sleeping = Sleeping.ToList();
            Sleeping.Clear();
            Wake(sleeping);
        }

        private static void LoadNow(string name)
        {
            Action builder;
            if (!Builders.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var root in Objects.Where(g => g.transform.parent == null && !g.Kept).ToList()) DestroyNow(root);
            Application.loadedLevel = SceneNames.IndexOf(name);
            Application.loadedLevelName = name;
            Print("[scene] " + name);
            _defer++;
            builder();
            _defer--;
            Flush();
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed) return;
            var gameObject = obj as GameObject;
            if ((object) gameObject == null)
            {
                var component = (Component) obj;
                if (component is MonoBehaviour && ((MonoBehaviour) component).Awoken) Farewell((MonoBehaviour) component);
                component.gameObject.Components.Remove(component);
                Coroutines.RemoveAll(c => c.Owner == component);
                component.IsDestroyed = true;
                return;
            }
            Walk(gameObject.transform, t =>
            {
                foreach (var mono in t.gameObject.Components.OfType<MonoBehaviour>().Where(m => m.Awoken)) Farewell(mono);
            });
            if (gameObject.transform.parent != null) gameObject.transform.parent.Children.Remove(gameObject.transform);
            MarkDestroyed(gameObject);
        }

        private static void Farewell(MonoBehaviour mono)
        {
            if (mono.enabled && mono.gameObject.activeInHierarchy) Send(mono, "OnDisable");
            Send(mono, "OnDestroy");
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            Walk(gameObject.transform, t =>
            {
                foreach (var component in t.gameObject.Components) component.IsDestroyed = true;
                t.gameObject.IsDestroyed = true;
                Objects.Remove(t.gameObject);
            });
            Coroutines.RemoveAll(c => c.Owner.IsDestroyed);
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.LastStep = FrameCount;
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Exception(e);
                more = false;
            }
            if (!more)
            {
                coroutine.Done = true;
                Coroutines.Remove(coroutine);
                return;
            }
            coroutine.Waiting = coroutine.Routine.Current;
            var wait = coroutine.Waiting as WaitForSeconds;
            if (wait != null) coroutine.ResumeAt = Time.time + wait.Seconds;
        }

        private static bool Ready(Coroutine coroutine)
        {
            var waiting = coroutine.Waiting;
            if (waiting is WaitForSeconds) return Time.time >= coroutine.ResumeAt - 1e-4f;
            if (waiting is AsyncOperation) return ((AsyncOperation) waiting).isDone;
            if (waiting is WWW) return ((WWW) waiting).isDone;
            if (waiting is Coroutine) return ((Coroutine) waiting).Done;
            // Any other yielded value, null included, resumes on the next frame; a yielded
            // IEnumerator is not run as a nested routine, as Unity would run it.
            return true;
        }

        private static void MouseMessages()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _pressed = Hit(Camera.main.ScreenToWorldPoint(Input.mousePosition), IsCollider);
                if (_pressed != null) SendAll(_pressed, "OnMouseDown");
            }
            if (!Input.GetMouseButtonUp(0)) return;
            var released = Hit(Camera.main.ScreenToWorldPoint(Input.mousePosition), IsCollider);
            if (_pressed != null && _pressed)
            {
                SendAll(_pressed, "OnMouseUp");
                if (released == _pressed) SendAll(_pressed, "OnMouseUpAsButton");
            }
            _pressed = null;
        }

        private static bool IsCollider(Component component)
        {
            var collider = component as Collider;
            var collider2D = component as Collider2D;
            return (collider != null && collider.enabled) || (collider2D != null && collider2D.enabled);
        }

        private static void SendAll(GameObject gameObject, string method)
        {
            foreach (var mono in gameObject.Components.OfType<MonoBehaviour>().ToList()) Send(mono, method);
        }

        private static MethodInfo Method(Type type, string name)
        {
            var key = type.FullName + "." + name;
            MethodInfo info;
            if (Methods.TryGetValue(key, out info)) return info;
            for (var t = type; t != null && info == null; t = t.BaseType)
                info = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            Methods[key] = info;
            return info;
        }

        private static void Exception(Exception e)
        {
            var trace = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
            Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + trace);
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            clone.tag = source.tag;
            clone.layer = source.layer;
            if (!source.activeSelf) clone.SetActive(false);
            if (parent != null) clone.transform.parent = parent;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            clone.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
                map[component] = clone.AddComponent(component.GetType());
            foreach (var child in source.transform.Children) CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != typeof(Behaviour); type = type.BaseType)
            {
                var engine = type.Assembly == typeof(Engine).Assembly;
                foreach (var field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Fields of types in this assembly are copied whether private or not. Readonly
                    // fields are copied too, though Unity's serializer skips them.
                    if (!engine && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
            var behaviour = source as Behaviour;
            if ((object) behaviour != null) ((Behaviour) target).enabled = behaviour.enabled;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if ((object) obj != null) return map.ContainsKey(obj) ? map[obj] : obj;
            var array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array) array.Clone();
                for (var i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Values that are neither Objects nor Object arrays, such as a List or an int array,
            // are shared by reference between original and clone; Unity serializes them, so each
            // clone gets its own copy.
            return value;
        }
    }
}
