using System;
using Newtonsoft.Json;

namespace GameProtocol
{
    /// <summary>
    /// Writes a byte[] as a JSON array of numbers instead of base64. Reading is left to the
    /// default, which takes such arrays.
    /// </summary>
    public class ByteArrayConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(byte[]);
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (byte b in (byte[])value)
            {
                writer.WriteValue((int)b);
            }
            writer.WriteEndArray();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
