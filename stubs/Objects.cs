// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): the members that src/ calls, run by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>The engine's null: a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = GameObjectOf(original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        /// <summary>Copies the original's whole object with its children and components; references
        /// inside the original's hierarchy point to the copy's counterparts.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = GameObjectOf(original);
            GameObject copy = Clone(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            World.Awaken(copy);
            return (T)map[original];
        }

        static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.Attach(parent);
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.Add(c.GetType());
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (f.IsInitOnly || f.Name == nameof(Transform.parentTransform) || f.Name == nameof(Transform.children)
                        || value is IDictionary || value is IList && !(value is Array)) continue;
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    f.SetValue(to, value);
                }
        }

        public static void Destroy(Object obj) => World.destroyQueue.Add(obj);
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);
        /// <summary>
        /// Passing a component throws an invalid cast here; Unity accepts a component and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keepOnLoad = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// With T as GameObject this gives an empty array, since only components are searched;
        /// Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            World.objects.Where(g => g.activeInHierarchy && !g.destroyed)
                .SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isPrefab;
        static int count;
        internal readonly int id = ++count;
        /// <summary>
        /// Any string is accepted; Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            World.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) World.Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Add(typeof(T));
            World.Awaken(this);
            return c;
        }

        internal Component Add(Type type)
        {
            if (type == typeof(RectTransform)) return transform;
            if (type.Namespace == "UnityEngine.UI" && !(transform is RectTransform)) components[0] = transform.ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            // Inactive children, and an inactive self, are searched too; Unity's default overload
            // skips inactive GameObjects.
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Matches the name only; Unity also accepts a path with '/' separators.
        /// </summary>
        public static GameObject Find(string name) =>
            World.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed);

        /// <summary>Calls the named method, private too, on every behaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= World.Call(b, methodName);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object; Unity refuses to start a coroutine there and logs
            // an error.
            var c = new Coroutine { owner = this, routine = routine };
            World.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = World.time + time, rate = repeatRate });

        public void CancelInvoke()
        {
            foreach (var i in World.invokes.Where(i => i.owner == (object)this)) i.cancelled = true;
            World.invokes.RemoveAll(i => i.cancelled);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos, euler, scale = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        /// <summary>
        /// Setting rotation never updates euler, so this getter returns the last value set here;
        /// Unity derives it from the current rotation.
        /// </summary>
        public Vector3 localEulerAngles { get => euler; set { euler = value; localRot = Quaternion.Euler(value); } }

        internal Vector3 lossyScale => parentTransform == null ? scale : Mul(parentTransform.lossyScale, scale);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>World position: follows the parent's position, rotation and scale.</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * Mul(parentTransform.lossyScale, localPos);
            set
            {
                if (parentTransform == null) { localPos = value; return; }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), s = parentTransform.lossyScale;
                localPos = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
            }
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            // Local scale is left as it is, so world scale changes under a scaled parent; Unity's
            // SetParent also keeps world scale where it can.
            Attach(p);
            position = pos;
            rotation = rot;
        }

        internal void Attach(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>The children, as they are when the loop starts.</summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal RectTransform ToRect()
        {
            var r = new RectTransform { gameObject = gameObject, localPos = localPos, euler = euler, scale = scale, localRot = localRot };
            r.Attach(parentTransform);
            Attach(null);
            foreach (Transform c in children.ToList()) c.Attach(r);
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Just localPosition's x and y, ignoring anchors; setting it also zeroes z, which Unity
        /// keeps.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
    }
}
