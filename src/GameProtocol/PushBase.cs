using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace GameProtocol
{
    /// <summary>
    /// A message the client did not ask for. Each property named like a member of its module's
    /// enum is read from that key; a missing key leaves the property at its default.
    /// </summary>
    public abstract class PushBase
    {
        protected PushBase()
        {
        }

        protected PushBase(Dictionary<byte, object> data)
        {
            foreach (KeyValuePair<byte, PropertyInfo> key in ParameterKeys.Of(GetType()))
            {
                object value;
                if (Read(data, key.Key, key.Value.PropertyType, out value))
                {
                    key.Value.SetValue(this, value, null);
                }
            }
        }

        /// <summary>
        /// The value under key converted to T, or default(T) when it is missing or null. Values
        /// come as JToken (parsed from the wire) or as plain CLR values.
        /// </summary>
        protected static T Read<T>(Dictionary<byte, object> data, byte key)
        {
            object value;
            return Read(data, key, typeof(T), out value) ? (T)value : default(T);
        }

        private static bool Read(Dictionary<byte, object> data, byte key, Type type, out object value)
        {
            value = null;
            object raw;
            if (data == null || !data.TryGetValue(key, out raw) || raw == null)
            {
                return false;
            }
            if (type.IsInstanceOfType(raw))
            {
                value = raw;
                return true;
            }
            JToken token = raw as JToken ?? JToken.FromObject(raw);
            if (token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                return false;
            }
            value = token.ToObject(type);
            return true;
        }
    }
}
