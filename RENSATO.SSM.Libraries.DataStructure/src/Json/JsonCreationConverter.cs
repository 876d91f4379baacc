using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RENSATO.SSM.Libraries.DataStructure.Json
{
    /// <summary>
    /// Reads a JSON object into the instance Create picks for it (e.g. by its TypeName), then
    /// fills that instance from the same JSON. Writing is left to the serializer.
    /// </summary>
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        protected abstract T Create(Type objectType, JObject jsonObject);

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(T);
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;

            JObject jsonObject = JObject.Load(reader);
            T target = Create(objectType, jsonObject);
            serializer.Populate(jsonObject.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException("JsonCreationConverter only reads");
        }
    }
}
