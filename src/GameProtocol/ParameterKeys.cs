using System;
using System.Collections.Generic;
using System.Reflection;

namespace GameProtocol
{
    /// <summary>
    /// Pairs the public read-write properties of a protocol class with the keys of its module's
    /// enum, GameProtocol.MOD.MOD_ParameterCode (MOD = last part of the class's namespace), by
    /// name. A property whose name is not a member is left out. Worked out once per type.
    /// </summary>
    internal static class ParameterKeys
    {
        private static readonly Dictionary<Type, KeyValuePair<byte, PropertyInfo>[]> cache = new Dictionary<Type, KeyValuePair<byte, PropertyInfo>[]>();

        public static KeyValuePair<byte, PropertyInfo>[] Of(Type type)
        {
            lock (cache)
            {
                KeyValuePair<byte, PropertyInfo>[] keys;
                if (!cache.TryGetValue(type, out keys))
                {
                    keys = Find(type);
                    cache[type] = keys;
                }
                return keys;
            }
        }

        private static KeyValuePair<byte, PropertyInfo>[] Find(Type type)
        {
            string module = type.Namespace.Substring(type.Namespace.LastIndexOf('.') + 1);
            Type codes = type.Assembly.GetType(type.Namespace + "." + module + "_ParameterCode");
            List<KeyValuePair<byte, PropertyInfo>> keys = new List<KeyValuePair<byte, PropertyInfo>>();
            if (codes == null)
            {
                return keys.ToArray();
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && Enum.IsDefined(codes, property.Name))
                {
                    byte key = Convert.ToByte(Enum.Parse(codes, property.Name));
                    keys.Add(new KeyValuePair<byte, PropertyInfo>(key, property));
                }
            }
            return keys.ToArray();
        }
    }
}
