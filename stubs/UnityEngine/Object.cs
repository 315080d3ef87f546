// Stand-in for the Unity engine, not the engine itself: the objects, components and behaviours that the
// game's scripts call, with the engine behaviour that they rely on.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // A destroyed object leaves the scene at the end of the frame, or after t seconds of game time.
        public static void Destroy(Object obj, float t)
        {
            if (obj is GameObject gameObject)
                Engine.destroyAt.Add((gameObject, Time.time + t));
        }

        // Copies the object, its children and its components with their field values into the scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Start, Update and the collision messages are private methods found by name, as the engine does.
        internal void Message(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        // A new object is a root of the scene; Engine.Prefab takes it out.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(o => o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(o => o.tag == tag).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The object itself is looked at first, then its children depth first.
        public T GetComponentInChildren<T>(bool includeInactive = false) => Tree().SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                behaviour.Message(methodName, value);
        }

        internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform)
                foreach (GameObject o in child.gameObject.Tree())
                    yield return o;
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { tag = tag };
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform)
                child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount => children.Count;

        // Enumerates the direct children.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            Leave();
            parent = newParent;
            newParent.children.Add(this);
        }

        internal void Leave()
        {
            if (parent == null)
                Engine.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
        }
    }
}
