// Stand-in for Unity's UnityEngine.Object: names, "destroyed equals null", Instantiate, Destroy and the scene searches.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // This stub ignores the rotation argument, while Unity gives the clone that rotation.
            return (T)Clone(original, position);
        }

        /// <summary>Takes effect at the end of the frame, or at the end of the first frame after the delay.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                Simulation.ScheduleDestroy(obj, t);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Objects (and components of objects) that are active in the scene, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (go is T self)
                {
                    found.Add(self);
                }
                foreach (Component c in go.components)
                {
                    if (c is T match)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }

        // Clones a GameObject with its children and components (a Component clones its GameObject and gives the
        // clone's matching component): every field is copied, and a field pointing into the original's hierarchy
        // is pointed at the clone's counterpart.
        private static Object Clone(Object original, Vector3? position)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            // Unity also instantiates other Objects, such as ScriptableObjects. In this stub
            // anything that is neither a GameObject nor a Component throws.
            if (source == null)
            {
                throw new NotSupportedException("The stand-in instantiates GameObjects and Components only.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            foreach (Object made in map.Values)
            {
                if (made is Component c && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            GameObject.Register(root);
            root.RefreshTree();
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source, map);
            foreach (Transform child in source.transform)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentTransform = go.transform;
                go.transform.children.Add(childClone.transform);
            }
            return go;
        }

        private static readonly Dictionary<Type, List<FieldInfo>> ReferenceFields = new Dictionary<Type, List<FieldInfo>>();

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Unity copies and remaps only serialized fields. This stub remaps every reference
            // field it collects, including private and [NonSerialized] ones.
            foreach (FieldInfo field in FieldsOf(c.GetType()))
            {
                if (field.GetValue(c) is Object value && map.TryGetValue(value, out Object counterpart))
                {
                    field.SetValue(c, counterpart);
                }
            }
        }

        // Reference-typed instance fields of the type and its bases, short of the stand-in's own core classes.
        private static List<FieldInfo> FieldsOf(Type type)
        {
            if (!ReferenceFields.TryGetValue(type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.FieldType.IsValueType && f.FieldType != typeof(string))
                        {
                            fields.Add(f);
                        }
                    }
                }
                ReferenceFields[type] = fields;
            }
            return fields;
        }
    }
}
