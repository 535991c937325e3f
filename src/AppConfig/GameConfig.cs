namespace AppConfig
{
    public static class GameConfig
    {
        public static class GameID
        {
            /// <summary>
            /// The game the player opened last from the lobby.
            /// </summary>
            public static string CURRENT_GAME_ID;
        }

        /// <summary>
        /// Module codes, the prefixes of the push codes.
        /// </summary>
        public static class RequestCode
        {
            public const string BSF = "BSF";
            public const string MSG = "MSG";
        }

        /// <summary>
        /// Keys of the values kept by Base.DataDispatcher.
        /// </summary>
        public static class KeyDatadispatcher
        {
            public const string HOME = "HOME";
            public const string POLICY = "POLICY";
        }
    }
}
