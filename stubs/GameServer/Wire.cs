// Part of the stand-in of the game's server: the wire format. One JSON object a line, whose keys
// are the byte codes as decimal strings; rows are objects named like the GameProtocol row classes.
using System;
using System.IO;
using GameProtocol;
using GameProtocol.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Wire
    {
        public static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new ByteArrayConverter() },
            DateParseHandling = DateParseHandling.None,
        });

        /// <summary>
        /// The key of a code, e.g. "5" for ParameterCode.CodeRun.
        /// </summary>
        public static string Key(Enum code)
        {
            return Convert.ToByte(code).ToString();
        }

        public static JObject Parse(string line)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        /// <summary>
        /// A response that went well: ErrorCode 0 and an empty ErrorMsg.
        /// </summary>
        public static JObject Ok()
        {
            return Error(ReturnCode.OK, string.Empty);
        }

        public static JObject Error(string message)
        {
            return Error(ReturnCode.ERROR, message);
        }

        public static JObject Error(ReturnCode code, string message)
        {
            JObject response = new JObject();
            response[Key(ParameterCode.ErrorCode)] = (short)code;
            response[Key(ParameterCode.ErrorMsg)] = message;
            return response;
        }

        /// <summary>
        /// A message the client did not ask for, flagged with Flag.
        /// </summary>
        public static JObject Push(string codeRun)
        {
            JObject push = new JObject();
            push[Key(ParameterCode.Flag)] = true;
            push[Key(ParameterCode.CodeRun)] = codeRun;
            return push;
        }

        /// <summary>
        /// Sets value under code (null leaves it out) and returns the message, so calls chain.
        /// </summary>
        public static JObject Put(this JObject message, Enum code, object value)
        {
            if (value != null)
            {
                message[Key(code)] = JToken.FromObject(value, Serializer);
            }
            return message;
        }

        /// <summary>
        /// The value under code, or default(T) when it is missing or null.
        /// </summary>
        public static T Get<T>(this JObject message, Enum code)
        {
            JToken token = message[Key(code)];
            if (token == null || token.Type == JTokenType.Null)
            {
                return default(T);
            }
            return token.ToObject<T>(Serializer);
        }

        /// <summary>
        /// The text under code, trimmed; empty when missing.
        /// </summary>
        public static string Text(this JObject message, Enum code)
        {
            return (message.Get<string>(code) ?? string.Empty).Trim();
        }
    }
}
