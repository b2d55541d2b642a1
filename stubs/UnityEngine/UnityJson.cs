// Stand-in only (not Unity API): Newtonsoft settings that read and write by Unity's field rules, for Resources and JsonUtility.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class UnityJson
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        // Serialized fields only (public, or [SerializeField]), never properties; an Object field holds a Resources path or the object in place.
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                foreach (FieldInfo f in ObjectCloner.SerializedFields(objectType)) members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                if (typeof(Object).IsAssignableFrom(p.PropertyType)) p.Converter = new ObjectPathConverter();
                Type item = p.PropertyType.IsArray ? p.PropertyType.GetElementType()
                    : p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>) ? p.PropertyType.GetGenericArguments()[0] : null;
                if (item != null && typeof(Object).IsAssignableFrom(item)) p.ItemConverter = new ObjectPathConverter();
                return p;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                JsonContract c = base.CreateContract(objectType);
                if (objectType == typeof(LayerMask)) c.Converter = new LayerMaskConverter();
                if (c is JsonDictionaryContract dc && dc.DictionaryKeyType.IsValueType && !dc.DictionaryKeyType.IsPrimitive && !dc.DictionaryKeyType.IsEnum)
                    c.Converter = new PairListDictionaryConverter();
                if (c is JsonObjectContract oc && typeof(Object).IsAssignableFrom(objectType) && oc.DefaultCreator == null)
                    oc.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                return c;
            }
        }

        // a layer mask is its int value (an object with its mask field is read too)
        sealed class LayerMaskConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(LayerMask);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Integer) return (LayerMask)Convert.ToInt32(reader.Value);
                if (reader.TokenType == JsonToken.StartObject)
                {
                    var o = Newtonsoft.Json.Linq.JObject.Load(reader);
                    var v = o.First as Newtonsoft.Json.Linq.JProperty;
                    return (LayerMask)(v == null ? 0 : (int)v.Value);
                }
                reader.Skip();
                return (LayerMask)0;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((LayerMask)value).value);
        }

        // a dictionary keyed by a serialized struct (Odin serializes those) is a list of { "Key": ..., "Value": ... } pairs
        sealed class PairListDictionaryConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(System.Collections.IDictionary).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                Type[] argArr = objectType.GetGenericArguments();
                var dic = (System.Collections.IDictionary)Activator.CreateInstance(objectType);
                foreach (Newtonsoft.Json.Linq.JToken pair in Newtonsoft.Json.Linq.JArray.Load(reader))
                    dic[pair["Key"].ToObject(argArr[0], serializer)] = pair["Value"].ToObject(argArr[1], serializer);
                return dic;
            }

            public override bool CanWrite => false;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }

        sealed class ObjectPathConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String) return Resources.Load((string)reader.Value, objectType);
                if (reader.TokenType == JsonToken.StartObject && !objectType.IsAbstract && !typeof(Component).IsAssignableFrom(objectType) && objectType != typeof(GameObject))
                {
                    // an object written in place (a nested ScriptableObject)
                    var obj = (Object)Activator.CreateInstance(objectType, true);
                    serializer.Populate(reader, obj);
                    return obj;
                }
                reader.Skip();
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var o = value as Object;
                // Unity's JsonUtility writes an object field as its instance ID; this writes the
                // Resources path, or the name for an object Resources does not hold.
                if (o == null) writer.WriteNull();
                else writer.WriteValue(Resources.PathOf(o) ?? o.name);
            }
        }
    }
}
