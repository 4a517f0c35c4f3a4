// Stand-in for the Unity engine: objects, components and their lifecycle. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // Copies a GameObject with its children and components; it wakes once its copy is placed.
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object {
            GameObject copy = Copy((GameObject)(Object)original, parent);
            copy.name += "(Clone)";
            copy.activeSelf_ = false;
            copy.SetActive(((GameObject)(Object)original).activeSelf);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject src, Transform parent) {
            bool rect = src.transform is RectTransform;
            GameObject go = new GameObject(src.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            go.activeSelf_ = src.activeSelf_;
            go.transform.parent = parent;
            go.transform.position = src.transform.position;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            if (rect) ((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            foreach (Component c in src.components.Skip(1)) go.Attach(c.Copy());
            foreach (Transform child in src.transform) Copy(child.gameObject, go.transform);
            return go;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        public static void DontDestroyOnLoad(Object target) {
            Transform t = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, kept, asset;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object", params Type[] components) {
            this.name = name;
            asset = Engine.loadingAsset;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            if (!asset) Engine.objects.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c, false);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Engine.Subtree(this).Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        public void SetActive(bool value) {
            if (activeSelf_ != value) Engine.ChangeActivation(this, () => activeSelf_ = value);
        }

        // Calls the method on each component that has it, as Android's UnitySendMessage does.
        public void SendMessage(string methodName, object value = null) {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray()) {
                if (Engine.Method(c.GetType(), methodName) == null) continue;
                received = true;
                Engine.Call(c, methodName, value);
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal virtual Component Copy() {
            Component c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component {
        bool enabled_ = true;
        public bool enabled {
            get => enabled_;
            set { if (enabled_ != value) Engine.ChangeActivation(gameObject, () => enabled_ = value); }
        }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object current;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
