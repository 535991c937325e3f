// Part of the stand-in of the game's server: one client connection, with its own read loop and a
// writer that sends queued lines in order, so any thread may send to it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameProtocol.ATH;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Session
    {
        private static int lastId;

        private readonly TcpClient client;
        private readonly BlockingCollection<string> outbox = new BlockingCollection<string>();

        public Session(Server server, TcpClient client)
        {
            Server = server;
            this.client = client;
            Id = Interlocked.Increment(ref lastId);
        }

        public int Id { get; private set; }

        public Server Server { get; private set; }

        /// <summary>
        /// The account logged in on this session, or null. Used under Server.Sync.
        /// </summary>
        public Account Account { get; private set; }

        /// <summary>
        /// The code of the last captcha given to this session (ATH6), until a register uses it.
        /// </summary>
        public string Captcha { get; set; }

        /// <summary>
        /// Logs the account in here. A session it was logged in on before gets the ATH0 push and is
        /// logged out.
        /// </summary>
        public void LogIn(Account account)
        {
            if (Account != null && Account != account)
            {
                LogOut();
            }
            Session other = account.Session;
            if (other != null && other != this)
            {
                other.Send(Wire.Push("ATH0").Put(ATH_ParameterCode.Message, "Tài khoản của bạn đã được đăng nhập ở nơi khác."));
                other.Account = null;
            }
            account.Session = this;
            Account = account;
            Console.WriteLine("session {0}: {1} logged in", Id, account.Username);
        }

        public void LogOut()
        {
            if (Account != null && Account.Session == this)
            {
                Account.Session = null;
            }
            Account = null;
        }

        public void Send(JObject message)
        {
            try
            {
                outbox.Add(message.ToString(Formatting.None));
            }
            catch (InvalidOperationException)
            {
                // Closed: the line has nobody to go to.
            }
        }

        public void Close()
        {
            outbox.CompleteAdding();
            client.Close();
        }

        internal void Start()
        {
            new Thread(Write) { IsBackground = true, Name = "session " + Id + " writer" }.Start();
            new Thread(Read) { IsBackground = true, Name = "session " + Id + " reader" }.Start();
        }

        private void Read()
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    JObject request;
                    try
                    {
                        request = Wire.Parse(line);
                    }
                    catch (JsonException e)
                    {
                        Console.WriteLine("session {0}: not a JSON object: {1}", Id, e.Message);
                        continue;
                    }
                    Server.Dispatch(this, request);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                Server.Remove(this);
                Close();
            }
        }

        private void Write()
        {
            try
            {
                NetworkStream stream = client.GetStream();
                foreach (string line in outbox.GetConsumingEnumerable())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
