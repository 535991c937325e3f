// Part of the stand-in of the game's server: the shape of a request handler.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Answers one request: returns the response's values (Wire.Ok().Put(...) or Wire.Error(...));
    /// the server adds the CodeRun. Runs under Server.Sync.
    /// </summary>
    public delegate JObject Handler(Session session, JObject request);
}
