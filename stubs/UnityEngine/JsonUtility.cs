// Stand-in for UnityEngine.JsonUtility: JSON of an object's serialized fields (public or [SerializeField], not static,
// readonly or [NonSerialized]), in declaration order, base class first: numbers, bools, strings, enums as ints,
// nested [Serializable] classes and structs, List<T> and T[]. Floats keep a decimal point (2.0). Unknown keys are
// ignored on reading; fields missing from the JSON keep their values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options)) WriteObject(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (typeof(Object).IsAssignableFrom(typeof(T)))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            if (string.IsNullOrEmpty(json)) return default(T);
            object target = Activator.CreateInstance(typeof(T));
            using (var doc = JsonDocument.Parse(json)) ReadObject(doc.RootElement, target);
            return (T)target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            using (var doc = JsonDocument.Parse(json)) ReadObject(doc.RootElement, objectToOverwrite);
        }

        // The fields the serializer keeps, base class first.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return Host.SerializedFields(type).Where(f => Serializable(f.FieldType)).GroupBy(f => f.DeclaringType).Reverse().SelectMany(g => g);
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && Element(type) is Type e && !IsList(e) && Serializable(e);
            if (IsList(type)) return !IsList(Element(type)) && Serializable(Element(type));
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            // Fields whose type derives from UnityEngine.Object are left out here, so they are
            // neither written nor read, unlike Unity, which writes such a reference as an object
            // holding its instance ID.
            return !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsList(Type type)
        {
            return type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
        }

        static Type Element(Type type)
        {
            return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        }

        static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.FieldType, f.GetValue(obj));
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, Type type, object value)
        {
            if (type == typeof(string)) writer.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) writer.WriteBooleanValue((bool)value);
            else if (type == typeof(float) || type == typeof(double)) WriteReal(writer, value);
            else if (type.IsEnum || type.IsPrimitive) writer.WriteNumberValue(Convert.ToInt64(value));
            else if (IsList(type))
            {
                writer.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(writer, Element(type), item);
                writer.WriteEndArray();
            }
            else WriteObject(writer, value ?? Activator.CreateInstance(type));
        }

        // Shortest round-trip digits, with ".0" on whole numbers (a decimal keeps the written scale).
        static void WriteReal(Utf8JsonWriter writer, object value)
        {
            string s = ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture);
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0) s += ".0";
            if (decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal exact)) writer.WriteNumberValue(exact);
            else if (value is float single) writer.WriteNumberValue(single);
            else writer.WriteNumberValue((double)value);
        }

        static void ReadObject(JsonElement json, object target)
        {
            if (json.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: the root is not an object.");
            foreach (FieldInfo f in Fields(target.GetType()))
                if (json.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
        }

        static object ReadValue(JsonElement json, Type type, object current)
        {
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : current;
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False ? json.GetBoolean() : current;
            if (type.IsEnum || type.IsPrimitive)
            {
                if (json.ValueKind != JsonValueKind.Number) return current;
                if (type == typeof(float) || type == typeof(double)) return Convert.ChangeType(json.GetDouble(), type);
                Type integral = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                object number = Convert.ChangeType(json.GetDecimal(), integral, CultureInfo.InvariantCulture);
                return type.IsEnum ? Enum.ToObject(type, number) : number;
            }
            if (IsList(type))
            {
                if (json.ValueKind != JsonValueKind.Array) return current;
                Type element = Element(type);
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in json.EnumerateArray()) list.Add(ReadValue(item, element, Default(element)));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (json.ValueKind != JsonValueKind.Object) return current;
            object nested = current ?? Activator.CreateInstance(type);
            ReadObject(json, nested);
            return nested;
        }

        static object Default(Type type)
        {
            return type == typeof(string) ? "" : Activator.CreateInstance(type);
        }
    }
}
