// Stand-in for SimpleJSON: parses JSON text with Newtonsoft.Json into a JSONNode.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            // Dates stay text, as SimpleJSON keeps them.
            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
            {
                return new JSONNode(JToken.Load(reader));
            }
        }
    }
}
