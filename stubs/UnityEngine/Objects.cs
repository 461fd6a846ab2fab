// Stand-in for the Unity engine: the scene's objects, their components and the frame loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene as one static list of objects whose components are driven by reflection
    /// calls from Engine.
    /// </summary>
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original);
            copy.name += "(Clone)";
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                copy.Add(c.Clone());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>
        /// Destruction is immediate here and calls only OnDestroy, whereas Unity delays it to the
        /// end of the frame and calls OnDisable first.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (!GameObject.scene.Remove(obj))
            {
                return;
            }
            obj.transform.parent = null;
            foreach (Transform child in obj.transform.children.ToList())
            {
                Destroy(child.gameObject);
            }
            foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>())
            {
                b.Call("OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            scene.Add(this);
        }

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Awake runs here even on an inactive object, unlike Unity, which defers it until the
        /// object is active.
        /// </summary>
        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour b)
            {
                b.started = false;
                b.Call("Awake");
            }
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default.
        /// </summary>
        public T GetComponentInChildren<T>() => components.OfType<T>()
            .Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).Where(c => c != null))
            .FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal Component Clone() => (Component)MemberwiseClone();

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Unity finds its messages by name, private ones too.
        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only direct children match by name, whereas Unity also accepts a path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    // Plays the engine's part for the host: frames and the clearing of the scene.
    public static class Engine
    {
        public static void RunFrame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in Live())
            {
                if (GameObject.scene.Contains(b.gameObject))
                {
                    b.Call("Update");
                }
            }
        }

        static List<MonoBehaviour> Live() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public static void ClearScene()
        {
            foreach (GameObject g in GameObject.scene.ToList())
            {
                Object.Destroy(g);
            }
        }
    }
}
