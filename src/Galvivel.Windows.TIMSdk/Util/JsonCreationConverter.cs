/*
 * Base for Json.NET converters that pick a concrete instance from the JSON content before filling
 * it. ReadJson buffers the object, asks the subclass's Create for an instance, then populates that
 * instance from the same buffered JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Galvivel.Windows.TIMSdk.Util
{
    /// <summary>
    /// 按json内容创建具体类型的反序列化转换器（只读，序列化时使用默认方式）
    /// </summary>
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        /// <summary>
        /// Returns an unpopulated instance. Its type may be chosen by inspecting jObject.
        /// </summary>
        protected abstract T Create(Type objectType, JObject jObject);

        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// With CanWrite false Json.NET serializes normally, so WriteJson is not reached through
        /// the serializer.
        /// </summary>
        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // A JSON null gives null without calling Create.
                return null;
            }
            // Loading into a JObject lets Create read fields, and CreateReader then replays the
            // same content into Populate.
            var jObject = JObject.Load(reader);
            var target = Create(objectType, jObject);
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
