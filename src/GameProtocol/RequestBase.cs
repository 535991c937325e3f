using System.Collections.Generic;
using System.Reflection;
using GameProtocol.Protocol;

namespace GameProtocol
{
    /// <summary>
    /// A request is sent as its CodeRun under ParameterCode.CodeRun and each of its properties
    /// under the key of the same name in its module's enum; null values are left out.
    /// </summary>
    public abstract class RequestBase
    {
        /// <summary>
        /// The class name before '_', e.g. "MPK2" for MPK2_Request.
        /// </summary>
        public string CodeRun
        {
            get
            {
                string name = GetType().Name;
                int end = name.IndexOf('_');
                return end < 0 ? name : name.Substring(0, end);
            }
        }

        public Dictionary<byte, object> ToParameters()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.CodeRun] = CodeRun;
            foreach (KeyValuePair<byte, PropertyInfo> key in ParameterKeys.Of(GetType()))
            {
                object value = key.Value.GetValue(this, null);
                if (value != null)
                {
                    parameters[key.Key] = value;
                }
            }
            return parameters;
        }
    }
}
