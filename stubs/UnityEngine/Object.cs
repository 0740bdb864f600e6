// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with cloning, destroying and the script messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy; references into the original hierarchy are pointed at the
        /// copy's counterparts, all other references stay.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.Copy(null, map);
            foreach (Object o in map.Values)
            {
                if (o is Component c)
                {
                    Remap(c, map);
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Player.Wake(copy);
            return (T)map[original];
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        array = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] is Object e && map.TryGetValue(e, out mapped))
                            {
                                array[i] = mapped;
                            }
                        }
                        f.SetValue(c, array);
                    }
                }
            }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Player.destroys.Add((obj, Player.time + t));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        private bool active = true;

        private GameObject(string name, Transform transform)
        {
            this.name = name;
            transform.gameObject = this;
            components.Add(transform);
            Player.objects.Add(this);
        }

        public GameObject(string name) : this(name, new Transform())
        {
        }

        /// <summary>Only RectTransform is taken from the types: it stands in place of the Transform.</summary>
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Player.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && !Player.loading)
            {
                Player.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>This object and its children, depth first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToArray().SelectMany(t => t.gameObject.Tree()));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Player.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            copy.components = new List<Component>();
            Player.objects.Add(copy);
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.Copy(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            Transform t = copy.transform;
            t.children = new List<Transform>();
            t.parentTransform = parent;
            parent?.children.Add(t);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(t, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                if (!was && value && awoken && gameObject.activeInHierarchy)
                {
                    Player.Send(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Player.Run(new Player.Routine { owner = this, routine = routine });
        }

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Player.Method(GetType(), methodName).Invoke(this, null);
            Player.Run(new Player.Routine { owner = this, routine = routine, method = methodName });
        }

        public void StopCoroutine(string methodName)
        {
            Player.routines.RemoveAll(r => r.owner == this && r.method == methodName && r.routine != null);
        }

        public void Invoke(string methodName, float time)
        {
            Player.routines.Add(new Player.Routine { owner = this, method = methodName, wake = Player.time + time });
        }
    }
}
