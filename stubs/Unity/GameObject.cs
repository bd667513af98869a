// Stand-in for Unity's UnityEngine.GameObject: components, activation, and the scene's name and tag searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        // Every live GameObject, scene and prefab alike, in creation order.
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private Transform transformComponent;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            activeSelf = true;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            all.Add(this);
        }

        // A clone of source and its components, not yet in the scene or in a hierarchy (Instantiate does that).
        internal GameObject(GameObject source, Dictionary<Object, Object> map)
        {
            name = source.name;
            tag = source.tag;
            activeSelf = source.activeSelf;
            map[source] = this;
            foreach (Component c in source.components)
            {
                Component copy = c.CloneFor(this);
                components.Add(copy);
                map[c] = copy;
                if (copy is Transform t)
                {
                    transformComponent = t;
                }
            }
        }

        public string tag { get; set; }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        // In the scene (not destroyed, not part of a prefab) and active: behaviours run only then.
        internal bool ActiveInScene
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                return !destroyed && !root.gameObject.isAsset && activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                RefreshTree();
            }
        }

        /// <summary>Awake and OnEnable run at once when the object is active in the scene; Start before its first Update.</summary>
        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                if (!(transformComponent is T))
                {
                    var replacement = (Transform)Activator.CreateInstance(typeof(T), true);
                    replacement.owner = this;
                    replacement.TakeOver(transformComponent);
                    transformComponent.destroyed = true;
                    components[components.IndexOf(transformComponent)] = replacement;
                    transformComponent = replacement;
                }
                return (T)(Component)transformComponent;
            }
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.owner = this;
            components.Add(component);
            (component as Behaviour)?.Refresh();
            return component;
        }

        /// <summary>The first component that is a T (a subclass or an implementation counts).</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T match)
                {
                    return match;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        /// <summary>Depth first through this object and its children, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null)
                {
                    return own;
                }
            }
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>An active scene object by name, or by a path of names "A/B/C" (a leading "/" asks for a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in SceneObjects())
            {
                if (MatchesPath(go.transform, parts))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return SceneObjects().FindAll(go => go.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return SceneObjects().Find(go => go.tag == tag);
        }

        private static bool MatchesPath(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (i == 0 && parts[0].Length == 0)
                {
                    return t == null;
                }
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return true;
        }

        // The objects active in the scene, in creation order.
        internal static List<GameObject> SceneObjects()
        {
            return all.FindAll(go => go.ActiveInScene);
        }

        // This object and its descendants, parents first.
        internal List<GameObject> Subtree()
        {
            var tree = new List<GameObject> { this };
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Transform child in tree[i].transform.children)
                {
                    tree.Add(child.gameObject);
                }
            }
            return tree;
        }

        // Brings Awake/OnEnable/OnDisable up to date after a change of activation, parent or scene membership.
        internal void RefreshTree()
        {
            foreach (GameObject go in Subtree())
            {
                foreach (Component c in go.components.ToArray())
                {
                    (c as Behaviour)?.Refresh();
                }
            }
        }

        internal static void Register(GameObject root)
        {
            all.AddRange(root.Subtree());
        }

        // Destroy's work at the end of the frame: OnDisable, then the whole tree is gone and leaves its parent.
        internal void DestroyTree()
        {
            List<GameObject> tree = Subtree();
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    (c as Behaviour)?.TurnOff();
                }
            }
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            transform.parentTransform?.children.Remove(transform);
            all.RemoveAll(go => go.destroyed);
        }
    }
}
