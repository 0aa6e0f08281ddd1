// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
    public class Object
    {
        internal bool IsDestroyed;
        private string _name = string.Empty;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = (object) a == null || a.IsDestroyed;
            var bNull = (object) b == null || b.IsDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override string ToString()
        {
            return name + " (UnityEngine." + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var component = target as Component;
            var gameObject = component != null ? component.gameObject : target as GameObject;
            if (gameObject == null) return;
            if (gameObject.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + gameObject.name);
                return;
            }
            gameObject.Kept = true;
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Kept;
        internal bool IsPrefab;
        private bool _active = true;
        private string _tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Go = this;
            Components.Add(transform);
            Engine.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && !IsPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            var was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type, true);
            component.Go = this;
            Components.Add(component);
            component.OnAdded();
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in Components)
            {
                if (component is T && !component.IsDestroyed) return (T) (object) component;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when this object is inactive, whereas
            // Unity's GetComponentInChildren returns only components found on active GameObjects.
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transform.Children)
            {
                if (!child.gameObject.activeInHierarchy) continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject Go;

        public GameObject gameObject { get { return Go; } }
        public Transform transform { get { return Go.transform; } }

        public override string name
        {
            get { return Go.name; }
            set { Go.name = value; }
        }

        public string tag
        {
            get { return Go.tag; }
            set { Go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return Go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return Go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Engine.Walk(transform, t => found.AddRange(t.gameObject.Components.FindAll(c => c is T).ConvertAll(c => (T) (object) c)));
            return found.ToArray();
        }

        internal virtual void OnAdded()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                var mono = this as MonoBehaviour;
                if (Go.activeInHierarchy && ((object) mono == null || mono.Awoken))
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.Coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            Engine.Coroutines.RemoveAll(c => c.Owner == this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal object Waiting;
        internal float ResumeAt;
        internal int LastStep;
        internal bool Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string Level;

        public AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public bool allowSceneActivation { get; set; }
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
