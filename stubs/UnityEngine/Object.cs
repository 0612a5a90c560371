// Stands in for the Unity engine (UnityEngine), which can't run here: objects, components, transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] string m_Name = "";
        internal bool dead;

        // a component has the name of its GameObject
        public string name
        {
            get => this is Component c && !ReferenceEquals(c.owner, null) ? c.owner.m_Name : m_Name;
            set
            {
                if (this is Component c && !ReferenceEquals(c.owner, null))
                {
                    c.owner.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        internal virtual bool IsDead => dead;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDead;

        // a destroyed object equals null, as in Unity
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equals compares references only, so a destroyed object is not Equal to null here, while
        /// Unity's Equals applies the same null rule as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, while Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0)
        {
            if (!IsNull(obj))
            {
                World.destroys.Add((obj, Time.time + t));
            }
        }

        /// <summary>
        /// A null original throws a NullReferenceException when it is dereferenced here, while
        /// Unity rejects it with an ArgumentException.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Copier.Copy((original as GameObject) ?? (original as Component).gameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Awaken();
            return copy is T t ? t : copy.GetComponent(original.GetType()) as T;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
        /// in its tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        [SerializeField] bool m_Active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            World.objects.Add(this);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
        }

        public Transform transform
        {
            get
            {
                Alive();
                return (Transform)components[0];
            }
        }

        public GameObject gameObject => this;

        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                Transform p = ((Transform)components[0]).parent;
                return !dead && m_Active && (ReferenceEquals(p, null) || p.gameObject.activeInHierarchy);
            }
        }

        public bool active
        {
            get => activeSelf;
            set => SetActive(value);
        }

        /// <summary>
        /// Only the flag is stored and, on true, Awake runs for components not yet awoken; Unity
        /// also sends OnEnable and OnDisable when an object turns active or inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
            if (value)
            {
                Awaken();
            }
        }

        void Alive()
        {
            if (dead)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Alive();
            Component c = (Component)Activator.CreateInstance(type);
            if (c is RectTransform rt)
            {
                ((Transform)components[0]).MoveTo(rt);
                components[0] = rt;
                rt.owner = this;
            }
            else
            {
                Attach(c);
            }
            if (c is Camera cam)
            {
                World.cameras.Add(cam);
            }
            if (activeInHierarchy)
            {
                c.Awaken();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            Alive();
            foreach (Component c in components)
            {
                if (c is T t && !c.dead)
                {
                    return t;
                }
            }
            return default;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.dead)
                {
                    return c;
                }
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject g in World.objects)
            {
                if (!g.dead && g.name == path[path.Length - 1] && g.activeInHierarchy)
                {
                    Transform t = g.transform;
                    int i = path.Length - 2;
                    while (i >= 0 && !ReferenceEquals(t.parent, null) && t.parent.name == path[i])
                    {
                        t = t.parent;
                        i--;
                    }
                    if (i < 0)
                    {
                        return g;
                    }
                }
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour m && !c.dead)
                {
                    received |= World.Call(m, methodName, value, true);
                }
            }
            if (!received)
            {
                // A missing receiver gives a plain log line here, while Unity's SendMessage, which
                // requires a receiver by default, reports it as an error.
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Awake for every component under this object that is now active
        internal void Awaken()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                c.Awaken();
            }
            foreach (Transform child in ((Transform)components[0]).children.ToArray())
            {
                child.gameObject.Awaken();
            }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;

        internal override bool IsDead => dead || owner == null || owner.dead;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        internal virtual void Awaken()
        {
            awoken = true;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Awaken()
        {
            if (!awoken)
            {
                awoken = true;
                World.Call(this, "Awake", null, false);
            }
        }
    }

    public class Transform : Component
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 lossyScale => parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get => parentTransform == null ? m_LocalPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, m_LocalPosition);
            set
            {
                if (parentTransform == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 s = parentTransform.lossyScale;
                m_LocalPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation;
            set => m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set => m_LocalRotation = Quaternion.Euler(value);
        }

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            gameObject.Awaken();
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => !c.IsDead && c.owner.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void Rotate(float x, float y, float z)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(x, y, z);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        // hands this transform's place in the hierarchy to the RectTransform that replaces it
        internal void MoveTo(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition;
            t.m_LocalRotation = m_LocalRotation;
            t.m_LocalScale = m_LocalScale;
            t.parentTransform = parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            }
            foreach (Transform c in children)
            {
                c.parentTransform = t;
                t.children.Add(c);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// The box is centred on the origin and sized from sizeDelta alone, which matches Unity
        /// only while pivot and anchors keep their centred defaults.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
