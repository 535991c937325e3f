using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Values the server hands to the client once (such as the policy page of the home screen), kept
    /// under a key and an extra key for the screens that read them later.
    /// </summary>
    public class DataDispatcher
    {
        static readonly DataDispatcher instance = new DataDispatcher();

        readonly Dictionary<string, Dictionary<string, object>> extras = new Dictionary<string, Dictionary<string, object>>();

        public static DataDispatcher Instance()
        {
            return instance;
        }

        public void PutExtra(string key, string extraKey, object value)
        {
            Dictionary<string, object> values;
            if (!extras.TryGetValue(key, out values))
            {
                values = new Dictionary<string, object>();
                extras[key] = values;
            }
            values[extraKey] = value;
        }

        public object GetExtra(string key, string extraKey, object defaultValue)
        {
            Dictionary<string, object> values;
            object value;
            return extras.TryGetValue(key, out values) && values.TryGetValue(extraKey, out value) ? value : defaultValue;
        }
    }
}
