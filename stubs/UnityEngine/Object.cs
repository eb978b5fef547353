// Stand-in for the Unity engine: objects, components and the transform hierarchy, written from this
// project's callers so its scripts run outside the engine. It is not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661   // == only adds the engine's "destroyed is null"; Equals stays by reference
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        static bool isNull(Object o_)
        {
            return (object)o_ == null || o_.destroyed;
        }
        public static bool operator ==(Object a_, Object b_)
        {
            return isNull(a_) ? isNull(b_) : (object)a_ == (object)b_;
        }
        public static bool operator !=(Object a_, Object b_)
        {
            return !(a_ == b_);
        }

        public static T Instantiate<T>(T original_) where T : Object
        {
            return Instantiate(original_, (Transform)null);
        }
        /// <summary>
        /// Only a GameObject can be cloned here: for a component the cast gives null and
        /// GameObject.copy throws, where the engine clones the component's whole object and returns
        /// the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original_, Transform parent_) where T : Object
        {
            // The clone keeps the original's name, where the engine appends "(Clone)" to the name
            // of the cloned root.
            GameObject clone = GameObject.copy(original_ as GameObject, parent_);
            clone.SetActive((original_ as GameObject).activeSelf);
            return (T)(Object)clone;
        }
        public static T Instantiate<T>(T original_, Vector3 position_, Quaternion rotation_) where T : Object
        {
            GameObject clone = GameObject.copy(original_ as GameObject, null);
            clone.transform.position = position_;
            clone.transform.rotation = rotation_;
            clone.SetActive((original_ as GameObject).activeSelf);
            return (T)(Object)clone;
        }
        // Takes effect at the end of the frame (Host.runFrame).
        public static void Destroy(Object obj_)
        {
            if (obj_ != null) Host.pendingDestroy.Add(obj_);
        }
        public static void DestroyImmediate(Object obj_)
        {
            if (obj_ == null) return;
            if (obj_ is Component) Host.removeComponent((Component)obj_);
            else Host.destroyObject((GameObject)obj_);
        }
        // This stand-in loads no other scene, so every object already survives.
        public static void DontDestroyOnLoad(Object target_)
        {
        }
        public static Object[] FindObjectsOfType(Type type_)
        {
            Component[] found = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type_.IsInstanceOfType(c)).ToArray();
            Array typed = Array.CreateInstance(type_, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name_, params Type[] components_)
        {
            name = name_;
            transform = components_.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
            foreach (Type type in components_)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value_)
        {
            Host.changeActivity(this, () => activeSelf = value_);
        }
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }
        public Component AddComponent(Type componentType_)
        {
            Component component = attach(componentType_);
            Host.fillEmpty(component);
            if (activeInHierarchy) Host.wake(component);
            return component;
        }
        public static GameObject Find(string name_)
        {
            return all.FirstOrDefault(g => g.name == name_ && g.activeInHierarchy);
        }
        // The host sends mouse, click and collision messages this way, as the engine's input and physics would.
        public void SendMessage(string methodName_, object value_ = null)
        {
            foreach (Component component in components.ToArray()) Host.send(component, methodName_, value_);
        }

        Component attach(Type componentType_)
        {
            Component component = (Component)Activator.CreateInstance(componentType_, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Clones the hierarchy inactive; references into the original hierarchy point at the clone's counterparts.
        internal static GameObject copy(GameObject original_, Transform parent_)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = build(original_, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) copyFields(pair.Key, pair.Value, map);
            }
            clone.transform.SetParent(parent_);
            clone.transform.localPosition = original_.transform.localPosition;
            return clone;
        }
        static GameObject build(GameObject original_, Dictionary<Object, Object> map_)
        {
            GameObject clone = new GameObject(original_.name, original_.transform.GetType());
            clone.activeSelf = false;
            clone.layer = original_.layer;
            map_[original_] = clone;
            map_[original_.transform] = clone.transform;
            foreach (Component component in original_.components.Skip(1))
            {
                map_[component] = clone.attach(component.GetType());
            }
            foreach (Transform child in original_.transform.children)
            {
                GameObject childClone = build(child.gameObject, map_);
                childClone.transform.SetParent(clone.transform);
                childClone.activeSelf = child.gameObject.activeSelf;
            }
            return clone;
        }
        // Serialized fields: every public one, and the stand-in's own state.
        static void copyFields(Object from_, Object to_, Dictionary<Object, Object> map_)
        {
            for (Type type = from_.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the project's own scripts keep the values a new instance
                    // gets, even with [SerializeField], which the engine would copy. Each public
                    // field not marked [NonSerialized] is copied whatever its type, and is shared
                    // by reference unless it maps to an Object, an array or a generic list; the
                    // engine skips types it cannot serialize.
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || type.Assembly == typeof(Object).Assembly))
                        field.SetValue(to_, mapValue(field.GetValue(from_), map_));
                }
            }
            Host.fillEmpty((Component)to_);
        }
        static object mapValue(object value_, Dictionary<Object, Object> map_)
        {
            Object mapped;
            if (value_ is Object && map_.TryGetValue((Object)value_, out mapped)) return mapped;
            if (value_ is Array)
            {
                Array array = (Array)((Array)value_).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(mapValue(array.GetValue(i), map_), i);
                return array;
            }
            if (value_ is IList && value_.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value_.GetType());
                foreach (object item in (IList)value_) list.Add(mapValue(item, map_));
                return list;
            }
            return value_;
        }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        [NonSerialized] internal bool awoken, started, enabledState;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
        public T[] GetComponents<T>()
        {
            return gameObject.components.OfType<T>().ToArray();
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(gameObject, found);
            return found.ToArray();
        }
        static void collect<T>(GameObject object_, List<T> found_)
        {
            if (!object_.activeInHierarchy) return;
            found_.AddRange(object_.components.OfType<T>());
            foreach (Transform child in object_.transform.children) collect(child.gameObject, found_);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // Positions only add up along the parents: there is no rotation or scale in the math.
    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }
        public int childCount
        {
            get { return children.Count; }
        }

        // Keeps the world position, as the engine does.
        public void SetParent(Transform parent_)
        {
            Vector3 world = position;
            Host.changeActivity(gameObject, () =>
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = parent_;
                if (parent_ != null) parent_.children.Add(this);
                position = world;
            });
        }
        public Transform GetChild(int index_)
        {
            return children[index_];
        }
        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null);
        }
        public void SetAsFirstSibling()
        {
            // A root transform, which has no parent, throws here, where the engine moves a root
            // object among the scene's roots.
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }
        public void SetAsLastSibling()
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }
        public void Translate(Vector3 translation_)
        {
            // Adds straight to localPosition, where the engine's default moves along the object's
            // own rotated axes.
            localPosition += translation_;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot, anchorMin, anchorMax, sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect
        {
            // Always the size in sizeDelta, where the engine adds the span between the anchors in
            // the parent's rect, so the two agree only when anchorMin equals anchorMax.
            get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; }
        }
    }
}
