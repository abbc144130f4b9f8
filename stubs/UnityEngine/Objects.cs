// Stand-in for the Unity engine (UnityEngine): the objects, components and transforms that
// DiabetesEight's scripts use, with Instantiate cloning a whole object and its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Clones the original's object with its components and children. Public and
        /// [SerializeField] fields are copied, a reference to a part of the original points at the
        /// same part of the clone, and the clone's behaviours awake before it is returned.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, source.name + "(Clone)", parent, clones);
            clone.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in clones.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object part && clones.TryGetValue(part, out Object mapped) ? mapped : value);
                    }
                }
            }
            Runtime.Awake(Runtime.Tree(clone));
            return (T)clones[original];
        }

        private static GameObject CloneTree(GameObject source, string name, Transform parent, Dictionary<Object, Object> clones)
        {
            var clone = new GameObject(name);
            clone.SetActive(source.activeSelf);
            clone.transform.parent = parent;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            clones[source] = clone;
            clones[source.transform] = clone.transform;
            foreach (Component component in source.Components.Where(c => !(c is Transform)))
            {
                clones[component] = clone.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, child.name, clone.transform, clones);
            }
            return clone;
        }

        /// <summary>
        /// Takes effect at the end of the frame, and sends OnDestroy then.
        /// </summary>
        public static void Destroy(Object obj) => Runtime.Destroy(obj);

        // The stand-in has one scene, so everything already stays loaded.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// The active scene objects' components of the type or a subclass.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Runtime.Active().SelectMany(o => o.Components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A new object is in the scene; Runtime.MakeAsset takes a prefab out of it.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Runtime.Objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.Owner = this;
            Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The object itself first, then its children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>() => Runtime.Tree(this).SelectMany(o => o.Components).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal GameObject Owner;
        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;
        public override string name { get { return Owner.name; } set { Owner.name = value; } }
        public T GetComponent<T>() => Owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => Owner.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position only: no rotation, and localScale does not scale children. Enumerating it gives its
    /// children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>
        /// Keeps the world position, as Unity does.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
                position = world;
            }
        }

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
    }
}
