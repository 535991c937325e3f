// Stand-in for SimpleJSON: a node of parsed JSON, wrapping a Newtonsoft.Json JToken; a missing key gives a node that equals null.
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        // Null for a missing node.
        readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        /// <summary>
        /// The value under aKey; a missing key (or a node that is not an object) gives a missing node.
        /// </summary>
        public virtual JSONNode this[string aKey]
        {
            get
            {
                JObject obj = token as JObject;
                return new JSONNode(obj != null ? obj[aKey] : null);
            }
            set
            {
                JObject obj = token as JObject;
                if (obj == null)
                {
                    throw new InvalidOperationException("SimpleJSON: not an object, cannot set \"" + aKey + "\"");
                }
                obj[aKey] = value == null || value.token == null ? JValue.CreateNull() : value.token;
            }
        }

        /// <summary>
        /// The value as text: null for a missing node or JSON null, "true"/"false" for a bool, compact JSON for an object or array.
        /// </summary>
        string Text()
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            if (token.Type == JTokenType.Boolean)
            {
                return (bool)token ? "true" : "false";
            }
            JValue value = token as JValue;
            if (value != null)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
            return token.ToString(Formatting.None);
        }

        public static implicit operator string(JSONNode d)
        {
            return ReferenceEquals(d, null) ? null : d.Text();
        }

        public static bool operator ==(JSONNode a, object b)
        {
            return ReferenceEquals(a, null) ? new JSONNode(null).Equals(b) : a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Compares the text of the value with a string or another node; a missing node equals null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return Text() == null;
            }
            JSONNode node = obj as JSONNode;
            if (node != null)
            {
                return Text() == node.Text();
            }
            string text = obj as string;
            return text != null && Text() == text;
        }

        public override int GetHashCode()
        {
            string text = Text();
            return text == null ? 0 : text.GetHashCode();
        }

        public override string ToString()
        {
            return Text() ?? string.Empty;
        }
    }
}
