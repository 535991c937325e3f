// Part of the stand-in of the game's server: accepts connections on loopback, keeps the shared
// state, and hands each request to the handler registered for its CodeRun.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameProtocol.Protocol;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server
    {
        private readonly int port;
        private readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>();
        private readonly HashSet<string> needsLogin = new HashSet<string>();
        private readonly List<Session> sessions = new List<Session>();
        private TcpListener listener;

        /// <summary>
        /// port 0 picks a free port; Start returns the one bound.
        /// </summary>
        public Server(int port)
        {
            this.port = port;
            Sync = new object();
            Accounts = new Accounts();
            Jackpots = new Jackpots();
            Tops = new Tops();
            Ath.Register(this);
            Slt.Register(this);
            Acc.Register(this);
            Pay.Register(this);
            Cou.Register(this);
            Evn.Register(this);
            Ann.Register(this);
            Udt.Register(this);
            MiniPoker.Register(this);
            CaoThap.Register(this);
            TrenDuoi.Register(this);
            Pokemon.Register(this);
            AngryBird.Register(this);
            TaiXiu.Register(this);
        }

        /// <summary>
        /// Guards all shared state. Handlers run under it; other threads (round timers) take it.
        /// </summary>
        public object Sync { get; private set; }

        public Accounts Accounts { get; private set; }

        public Jackpots Jackpots { get; private set; }

        public Tops Tops { get; private set; }

        /// <summary>
        /// The sessions now connected, as a copy.
        /// </summary>
        public Session[] Sessions
        {
            get
            {
                lock (Sync)
                {
                    return sessions.ToArray();
                }
            }
        }

        /// <summary>
        /// Routes codeRun to handler; with loggedIn, a session with no account gets an error instead.
        /// </summary>
        public void Register(string codeRun, Handler handler, bool loggedIn)
        {
            handlers[codeRun] = handler;
            if (loggedIn)
            {
                needsLogin.Add(codeRun);
            }
            else
            {
                needsLogin.Remove(codeRun);
            }
        }

        public int Start()
        {
            // Binds the loopback address only, so only clients on this machine can connect.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "GameServer accept" }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
            }
            foreach (Session session in Sessions)
            {
                session.Close();
            }
        }

        internal void Dispatch(Session session, JObject request)
        {
            JValue code = request[Wire.Key(ParameterCode.CodeRun)] as JValue;
            string codeRun = code == null ? string.Empty : Convert.ToString(code.Value);
            JObject response;
            lock (Sync)
            {
                Handler handler;
                if (!handlers.TryGetValue(codeRun, out handler))
                {
                    response = Wire.Error("Yêu cầu không được hỗ trợ: " + codeRun);
                }
                else if (needsLogin.Contains(codeRun) && session.Account == null)
                {
                    response = Wire.Error("Bạn chưa đăng nhập.");
                }
                else
                {
                    try
                    {
                        response = handler(session, request) ?? Wire.Ok();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("session {0}: {1} failed: {2}", session.Id, codeRun, e);
                        response = Wire.Error("Dữ liệu không hợp lệ.");
                    }
                }
            }
            response[Wire.Key(ParameterCode.CodeRun)] = codeRun;
            if (response[Wire.Key(ParameterCode.ErrorCode)] == null)
            {
                response[Wire.Key(ParameterCode.ErrorCode)] = (short)ReturnCode.OK;
            }
            if (response[Wire.Key(ParameterCode.ErrorMsg)] == null)
            {
                response[Wire.Key(ParameterCode.ErrorMsg)] = string.Empty;
            }
            session.Send(response);
        }

        internal void Remove(Session session)
        {
            lock (Sync)
            {
                if (sessions.Remove(session))
                {
                    session.LogOut();
                    Console.WriteLine("session {0} closed", session.Id);
                }
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                Session session = new Session(this, client);
                lock (Sync)
                {
                    sessions.Add(session);
                }
                Console.WriteLine("session {0} connected", session.Id);
                session.Start();
            }
        }
    }
}
