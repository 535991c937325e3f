// Part of the stand-in of the game's server: SLT0 and SLT4, shared by the games: the jackpot of a
// game at a stake, and a game's hall of fame.
using GameProtocol.SLT;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Slt
    {
        public static void Register(Server server)
        {
            server.Register("SLT0", Jackpot, false);
            server.Register("SLT4", HallOfFame, false);
        }

        private static JObject Jackpot(Session session, JObject request)
        {
            string gameId = request.Text(SLT_ParameterCode.GameId);
            return Wire.Ok().Put(SLT_ParameterCode.Jackpot, session.Server.Jackpots.Get(gameId, request.Get<long>(SLT_ParameterCode.Blind)));
        }

        private static JObject HallOfFame(Session session, JObject request)
        {
            return Wire.Ok().Put(SLT_ParameterCode.Tops, session.Server.Tops.Of(request.Text(SLT_ParameterCode.GameId)));
        }
    }
}
