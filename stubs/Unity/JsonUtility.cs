// Stand-in for Unity's UnityEngine.JsonUtility: Unity's field rules over Newtonsoft.Json's parser and writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Serializes public fields and [SerializeField] ones (not [NonSerialized], static or readonly ones,
    /// nor properties) whose type is int, float, double, bool, byte, string, an enum (as its number),
    /// a [Serializable] class or struct (Vector2, Vector3, Color and Color32 among them), or a List or
    /// array of those. Objects are made by their parameterless constructor, or without any constructor
    /// when they have none. Nesting stops at a depth of 10.
    /// </summary>
    public static class JsonUtility
    {
        private const int MaxDepth = 10;
        private const BindingFlags DeclaredFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A new T with the fields that json names; the others keep their defaults, and a class, List or
        /// array field left null gets an empty one. Empty json gives default(T); malformed json, or json
        /// that is not an object, throws ArgumentException.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            JToken root = Parse(json);
            if (root.Type != JTokenType.Object)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            object target = Create(typeof(T));
            ReadObject((JObject)root, target, typeof(T), 0);
            return (T)target;
        }

        /// <summary>
        /// Compact JSON of obj's serialized fields in declaration order, base class first. A null string
        /// is written as "", a null List or array as [], a null class as one with default values. A null
        /// obj gives "".
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                writer.Formatting = Formatting.None;
                WriteObject(writer, obj, obj.GetType(), 0);
            }
            return text.ToString();
        }

        private static JToken Parse(string json)
        {
            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(json));
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                JToken root = JToken.ReadFrom(reader);
                while (reader.Read())
                {
                    if (reader.TokenType != JsonToken.Comment)
                    {
                        throw new JsonReaderException("The document root must not be followed by other values.");
                    }
                }
                return root;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private static void WriteObject(JsonWriter writer, object obj, Type type, int depth)
        {
            if (obj == null)
            {
                obj = Empty(type, depth);
            }
            writer.WriteStartObject();
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (TooDeep(field.FieldType, depth))
                {
                    continue;
                }
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(obj), field.FieldType, depth + 1);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(JsonWriter writer, object value, Type type, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteValue((string)value ?? "");
            }
            else if (type.IsEnum)
            {
                writer.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (IsSimple(type))
            {
                writer.WriteValue(value);
            }
            else if (ElementType(type) != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, ElementType(type), depth);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteObject(writer, value, type, depth);
            }
        }

        private static void ReadObject(JObject json, object target, Type type, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                Type fieldType = field.FieldType;
                if (TooDeep(fieldType, depth))
                {
                    continue;
                }
                JToken token;
                object value;
                if (json.TryGetValue(field.Name, out token) && TryRead(token, fieldType, field.GetValue(target), depth + 1, out value))
                {
                    field.SetValue(target, value);
                }
                if (!IsSimple(fieldType) && field.GetValue(target) == null)
                {
                    field.SetValue(target, Empty(fieldType, depth + 1));
                }
            }
        }

        /// <summary>token as a value of type; false when it does not fit (the field then keeps its value).</summary>
        private static bool TryRead(JToken token, Type type, object existing, int depth, out object value)
        {
            value = null;
            JTokenType kind = token.Type;
            bool number = kind == JTokenType.Integer || kind == JTokenType.Float;
            if (type == typeof(string))
            {
                if (kind != JTokenType.String)
                {
                    return false;
                }
                value = (string)token;
            }
            else if (type == typeof(bool))
            {
                if (kind != JTokenType.Boolean)
                {
                    return false;
                }
                value = (bool)token;
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                if (!number)
                {
                    return false;
                }
                double d = (double)token;
                value = type == typeof(float) ? (object)(float)d : d;
            }
            else if (type == typeof(int) || type == typeof(byte) || type.IsEnum)
            {
                if (!number)
                {
                    return false;
                }
                long n = kind == JTokenType.Integer ? (long)token : (long)(double)token;
                value = type.IsEnum ? Enum.ToObject(type, n) : (type == typeof(int) ? (object)unchecked((int)n) : unchecked((byte)n));
            }
            else if (ElementType(type) != null)
            {
                if (kind != JTokenType.Array)
                {
                    return false;
                }
                Type element = ElementType(type);
                List<object> items = new List<object>();
                foreach (JToken itemToken in (JArray)token)
                {
                    object item;
                    items.Add(TryRead(itemToken, element, null, depth, out item) ? item : Empty(element, depth));
                }
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Create(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                value = list;
            }
            else
            {
                if (kind != JTokenType.Object)
                {
                    return false;
                }
                value = existing ?? Create(type);
                ReadObject((JObject)token, value, type, depth);
            }
            return true;
        }

        /// <summary>The value a missing field of type ends with: "", 0, an empty List or array, or an object with default values.</summary>
        private static object Empty(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            object empty = Create(type);
            if (!IsSimple(type) && ElementType(type) == null)
            {
                ReadObject(new JObject(), empty, type, depth);
            }
            return empty;
        }

        private static object Create(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    bool marked = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (marked && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>Nesting stops at MaxDepth: deeper class, List and array fields are left out.</summary>
        private static bool TooDeep(Type type, int depth)
        {
            return depth >= MaxDepth && !IsSimple(type) && !type.IsValueType;
        }

        private static bool IsSerializable(Type type)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                return ElementType(element) == null && (IsSimple(element) || IsComposite(element));
            }
            return IsSimple(type) || IsComposite(type);
        }

        private static bool IsSimple(Type type)
        {
            return type == typeof(int) || type == typeof(float) || type == typeof(double) || type == typeof(bool)
                || type == typeof(byte) || type == typeof(string) || type.IsEnum;
        }

        /// <summary>A [Serializable] class or struct of the game's or the stand-ins' own (not .NET's nor a Unity Object).</summary>
        private static bool IsComposite(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsInterface
                && !type.ContainsGenericParameters && type.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(type);
        }

        /// <summary>The element type of a one-dimensional array or a List, else null.</summary>
        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }
    }
}
