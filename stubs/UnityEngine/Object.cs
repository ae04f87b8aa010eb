// A plain stand-in for Unity's scene objects: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Objects record Engine's scene number when made and test false once that number changes,
    /// where Unity's test is for destruction; game objects register each behaviour with Engine and
    /// run its Awake as it is added.
    /// </summary>
    public class Object {
        public string name;
        // The scene an object belongs to: starting a new scene destroys every object of the old one.
        internal readonly int scene = Engine.scene;

        public static implicit operator bool(Object o) {
            return o != null && o.scene == Engine.scene;
        }

        public override string ToString() {
            return GetType().Name;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, null) {}

        internal GameObject(string name, Transform parent) {
            this.name = name;
            transform = (Transform)Add(new RectTransform());
            transform.parent = parent;
            (parent == null ? Engine.roots : parent.children).Add(transform);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            // Only the flag changes here; Unity would also run OnEnable or OnDisable on the
            // object's behaviours.
            activeSelf = value;
        }

        // Scene rule: a component the code asks for exists, so a missing one is added.
        public T GetComponent<T>() where T : Component {
            // Unity returns null for a missing component instead.
            return components.OfType<T>().FirstOrDefault() ?? AddComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component {
            return (T)Add((Component)Activator.CreateInstance(typeof(T)));
        }

        Component Add(Component component) {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) {
                Engine.behaviours.Add(behaviour);
                Engine.Guard(() => Engine.Call(behaviour, "Awake"));
            }
            return component;
        }

        // Scene rule: "/A/B" walks from the roots and makes what is missing; a plain name is found anywhere, else made at the root.
        public static GameObject Find(string path) {
            // Unity's Find returns null when nothing matches; here lookups never do.
            if (path.Contains('/')) {
                return Engine.Walk(Engine.roots, null, path).gameObject;
            }
            return (Engine.FindAnywhere(Engine.roots, path) ?? new GameObject(path).transform).gameObject;
        }

        // As the host's UnitySendMessage: the text argument is converted to the method's parameter type.
        public void SendMessage(string methodName, object value = null) {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
                if (Engine.FindMethod(behaviour.GetType(), methodName) != null) {
                    received = true;
                    Engine.Guard(() => Engine.Call(behaviour, methodName, value));
                }
            }
            if (!received) {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public override string ToString() {
            return name + (activeSelf ? "" : " (inactive)");
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; internal set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Transform Find(string path) {
            return Engine.Walk(children, this, path);
        }

        public Transform FindChild(string path) {
            return Find(path);
        }
    }

    public class RectTransform : Transform {}

    public class Behaviour : Component {
        public bool enabled = true;

        public override string ToString() {
            return GetType().Name + (enabled ? "" : " (disabled)");
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) {
            Engine.StartCoroutine(routine);
        }

        public void StartCoroutine(string methodName, object value = null) {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
        }

        public void Invoke(string methodName, float time) {
            Engine.invokes.Add((Time.time + time, this, methodName));
        }
    }
}
