// Part of the stand-in of the game's server: the console program. Listens on 127.0.0.1 at the
// port given as the first argument, else GAME_SERVER_PORT, else 7780 (the client's default), and
// runs until killed or until its standard input closes, running the operator commands typed there.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DefaultPort = 7780;

        public static int Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = DefaultPort;
            if (!string.IsNullOrEmpty(setting) && (!int.TryParse(setting, out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("GameServer: not a port: " + setting);
                return 2;
            }

            Server server = new Server(port);
            int bound = server.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + bound);

            if (InputIsNull())
            {
                // Started in the background with nothing on stdin: there is nothing to close.
                Thread.Sleep(Timeout.Infinite);
            }
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                Console.WriteLine(Operator.Run(server, line));
            }
            server.Stop();
            return 0;
        }

        private static bool InputIsNull()
        {
            try
            {
                return new FileInfo("/proc/self/fd/0").LinkTarget == "/dev/null";
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
