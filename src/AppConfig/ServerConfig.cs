using System;

namespace AppConfig
{
    public static class ServerConfig
    {
        /// <summary>
        /// Seconds between two requests of the lobby's game list and jackpots.
        /// </summary>
        public static float ATH8_UPDATE_JACKPOT_TIME = 5f;

        /// <summary>
        /// The game server: this machine, on port 7780 unless GAME_SERVER_PORT says another.
        /// </summary>
        public static string HOST = "127.0.0.1";
        public static int PORT = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int port) ? port : 7780;
    }
}
