// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the hierarchy, activation and life cycle the scripts rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each GameObject in Engine.objects from its constructor until destroyNow removes it,
    /// and drives the life cycle from activation: Instantiate, AddComponent, SetActive and enabled
    /// call Awake and OnEnable unless a scene is being built, when Engine.Load wakes the new
    /// objects afterwards. A destroyed component only gets its flag set, so the bool conversion and
    /// GetComponent treat it as gone.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool alive => !destroyed;

        /// <summary>False for null and for a destroyed object, as in the engine.</summary>
        public static implicit operator bool(Object o) => (object)o != null && o.alive;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Only a GameObject can be the original here, as the cast throws InvalidCastException for
        /// a component, whereas Unity also clones a component along with its GameObject.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = ((GameObject)original).clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
                copy.wake(true);
            return copy;
        }

        /// <summary>
        /// Nothing here calls OnDisable or OnDestroy, which Unity calls on a destroyed behaviour.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroyLater(obj, t);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;

        internal virtual void destroyNow() => destroyed = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && !Engine.building && activeInHierarchy)
                b.wake(true);
            return c;
        }

        /// <summary>Becoming active in the hierarchy runs Awake (the first time) and OnEnable on this object and its active children.</summary>
        public void SetActive(bool value)
        {
            // Deactivating calls no OnDisable here, unlike Unity.
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && !Engine.building)
                wake(true);
        }

        internal void wake(bool enabling)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && activeInHierarchy)
                    b.wake(enabling);
            if (enabling)
                foreach (var child in transform.children.ToArray())
                    if (child.gameObject.activeInHierarchy)
                        child.gameObject.wake(true);
        }

        /// <summary>Finds an active object by name, or by a path "A/B/C" whose objects up to the last are active; the last may be inactive.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in Engine.objects)
            {
                if (parts.Length == 1)
                {
                    if (go.name == name && go.activeInHierarchy)
                        return go;
                    continue;
                }
                if (go.transform.parent != null || go.name != parts[0] || !go.activeSelf)
                    continue;
                var t = go.transform;
                for (int i = 1; t != null && i < parts.Length; i++)
                {
                    t = t.Find(parts[i]);
                    if (t != null && i < parts.Length - 1 && !t.gameObject.activeSelf)
                        t = null;
                }
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }

        internal GameObject clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var c in components)
                if (c != transform)
                    copy.components.Add(c.copy(copy));
            foreach (var child in transform.children)
                child.gameObject.clone(copy.transform);
            return copy;
        }

        internal override void destroyNow()
        {
            destroyed = true;
            foreach (var child in transform.children.ToArray())
                child.gameObject.destroyNow();
            transform.parent = null;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => !destroyed && !gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component copy(GameObject owner)
        {
            // The copy is shallow: a field that refers to an object in the cloned hierarchy still
            // refers to the original, where Unity points it at the matching clone.
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                // Turning enabled off calls no OnDisable here, unlike Unity.
                bool was = on;
                on = value;
                if (!was && value && this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy && !Engine.building)
                    Engine.call(b, "OnEnable");
            }
        }

        public bool isActiveAndEnabled => on && alive && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void wake(bool enabling)
        {
            if (!awoken)
            {
                awoken = true;
                Engine.call(this, "Awake");
            }
            else if (!enabling)
                return;
            if (enabled && gameObject.activeInHierarchy)
                Engine.call(this, "OnEnable");
        }

        internal override Component copy(GameObject owner)
        {
            var b = (MonoBehaviour)base.copy(owner);
            b.awoken = b.started = false;
            return b;
        }

        public void Invoke(string methodName, float time) => Engine.invoke(this, methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.cancel(this, null);

        public void CancelInvoke(string methodName) => Engine.cancel(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position and rotation, as the engine does.</summary>
        public Transform parent
        {
            get => up;
            set
            {
                var p = position;
                var r = rotation;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => up == null ? this : up.root;

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform Find(string n)
        {
            foreach (var child in children)
                if (child.name == n)
                    return child;
            return null;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) =>
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }
}
