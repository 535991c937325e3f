/*
 * Runs one TCP session on a background task whose only contact with the rest is the concurrent
 * received queue; every change of connection state happens in the closures that Update drains each
 * frame. Each Connect takes a new generation number, and closures from an older attempt are
 * ignored or dispose their socket, so a stale reader cannot touch the current connection. Requests
 * become outbox lines that Flush writes once connected, while their listeners wait in per-CodeRun
 * queues that incoming non-push lines empty oldest first. Nothing, connecting included, happens
 * unless Update is called.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AppConfig;
using Broadcast;
using GameProtocol;
using GameProtocol.Protocol;
using Listener;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Utilities.Custom;

namespace Network
{
    /// <summary>
    /// The connection to the game server (ServerConfig's host and port): one JSON object a line, keys
    /// being the byte codes. Requests wait in a queue per CodeRun for their responses, which run as
    /// coroutines on MonoInstance; pushes go to PushManager. Changes of the connection state are
    /// broadcast on MessageCode.NETWORK. A lost connection is tried again a few times before the state
    /// becomes DEATH; StartNetwork tries again, at most once every two seconds.
    /// </summary>
    public static class Network
    {
        /// <summary>
        /// With 3, a dropped session gets one immediate attempt plus three retries before DEATH; a
        /// first-ever connection that fails gets no retries.
        /// </summary>
        const int ReconnectTries = 3;
        /// <summary>
        /// Connect sets nextTry to its start time plus this, so attempts are at least two seconds
        /// apart; OnLost resets nextTry to zero so the first reconnect is immediate.
        /// </summary>
        const float RetryDelay = 2f;

        static readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
        /// <summary>
        /// Matching is first in, first out per code, so it relies on the server answering requests
        /// of one code in the order they were sent.
        /// </summary>
        static readonly Dictionary<string, Queue<DataListener>> listeners = new Dictionary<string, Queue<DataListener>>();
        /// <summary>
        /// Lines are kept while not connected and written in order by Flush; Drop discards them.
        /// </summary>
        static readonly List<string> outbox = new List<string>();
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new ByteArrayConverter() } });
        static TcpClient client;
        static StreamWriter writer;
        /// <summary>
        /// generation is bumped by each Connect and StopNetwork; tries counts failed reconnects
        /// since the last success or drop.
        /// </summary>
        static int generation, tries;
        /// <summary>
        /// everConnected picks RECONNECTED over CONNECTED and enables retries; connectWanted is the
        /// flag Update polls.
        /// </summary>
        static bool everConnected, connectWanted;
        static float nextTry;

        public static ClientState State { get; private set; } = ClientState.INIT;

        /// <summary>
        /// The login of the logged-in player, sent again first on a new connection (the server's
        /// session is new then); the screens hear of the reconnect with its response.
        /// </summary>
        public static RequestBase Login;

        static bool Connected
        {
            get { return State == ClientState.CONNECTED || State == ClientState.RECONNECTED || State == ClientState.READY; }
        }

        /// <summary>
        /// Sends the request (connecting first if needed) and keeps the listener for its response.
        /// </summary>
        public static void SendOperation(RequestBase request, DataListener listener)
        {
            // Byte keys become decimal strings, e.g. OTP's Phone (10) goes under "10"; values pass
            // through the serializer with ByteArrayConverter.
            var line = new JObject();
            foreach (var pair in request.ToParameters())
            {
                line[pair.Key.ToString()] = JToken.FromObject(pair.Value, serializer);
            }
            // Without a listener the response later only logs "no listener".
            if (listener != null)
            {
                Queue<DataListener> queue;
                if (!listeners.TryGetValue(request.CodeRun, out queue))
                {
                    queue = new Queue<DataListener>();
                    listeners[request.CodeRun] = queue;
                }
                queue.Enqueue(listener);
            }
            // Login is compared by reference and put first, so on a reconnect it goes out before
            // requests queued while offline.
            outbox.Insert(request == Login ? 0 : outbox.Count, JsonConvert.SerializeObject(line));
            if (Connected) Flush();
            else StartNetwork();
        }

        /// <summary>
        /// Connects, or reconnects, unless a connection is up or under way.
        /// </summary>
        public static void StartNetwork()
        {
            _ = MonoInstance.Instance;
            // After DEATH tries is still at its limit, so one more failed attempt returns straight
            // to DEATH.
            if (State == ClientState.CONNECTING || Connected) return;
            connectWanted = true;
        }

        public static void StopNetwork()
        {
            generation++;
            connectWanted = false;
            Close();
            // Listeners and outbox survive a stop, so their lines go out on the next connection.
            State = ClientState.DISCONNECT;
        }

        public static void AddSequenceCode(string requestCode)
        {
            PushManager.Instance.AddSequenceCode(requestCode);
        }

        public static void RemoveSequenceCode(string requestCode)
        {
            PushManager.Instance.RemoveSequenceCode(requestCode);
        }

        /// <summary>
        /// Called each frame by MonoInstance: runs what the connection received and starts a wanted
        /// connection when its time has come.
        /// </summary>
        internal static void Update()
        {
            Action action;
            while (received.TryDequeue(out action)) action();
            // Received closures run before Connect, in the order the socket task posted them.
            if (connectWanted && Time.realtimeSinceStartup >= nextTry) Connect();
        }

        static void Connect()
        {
            connectWanted = false;
            nextTry = Time.realtimeSinceStartup + RetryDelay;
            State = ClientState.CONNECTING;
            // The task captures gen; its closures compare it with the current generation.
            int gen = ++generation;
            string host = ServerConfig.HOST;
            int port = ServerConfig.PORT;
            Task.Run(() =>
            {
                var tcp = new TcpClient();
                try
                {
                    // A refused connection makes Wait throw, and a five-second timeout throws too;
                    // both end in OnConnectFailed.
                    if (!tcp.ConnectAsync(host, port).Wait(TimeSpan.FromSeconds(5))) throw new TimeoutException();
                }
                catch (Exception)
                {
                    tcp.Dispose();
                    received.Enqueue(() => { if (gen == generation) OnConnectFailed(); });
                    return;
                }
                // Queued before any line closure, so writer and state are set before OnLine runs;
                // a stale socket is disposed.
                received.Enqueue(() => { if (gen == generation) OnConnected(tcp); else tcp.Dispose(); });
                try
                {
                    var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                    string text;
                    while ((text = reader.ReadLine()) != null)
                    {
                        // text is declared outside the loop, so each closure needs its own copy or
                        // it would see a later line.
                        string line = text;
                        received.Enqueue(() => { if (gen == generation) OnLine(line); });
                    }
                }
                catch (Exception)
                {
                }
                // End of stream and read errors both count as a lost connection, unless a newer
                // generation exists.
                received.Enqueue(() => { if (gen == generation) OnLost(); });
            });
        }

        static void OnConnected(TcpClient tcp)
        {
            client = tcp;
            writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            tries = 0;
            State = everConnected ? ClientState.RECONNECTED : ClientState.CONNECTED;
            MessageType type = everConnected ? MessageType.Reconnected : MessageType.Connected;
            everConnected = true;
            // On a reconnect of a logged-in player, Login is resent; SendOperation flushes it and
            // the queued lines, and the broadcast waits for its response.
            if (type == MessageType.Reconnected && Login != null && ClientConfig.UserInfo.IS_LOGGED_IN)
            {
                SendOperation(Login, new DataListener(OnLoginAgain));
                return;
            }
            Flush();
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.NETWORK, type, State);
        }

        static IEnumerator OnLoginAgain(string coderun, Dictionary<byte, object> data)
        {
            // Carries the login response dictionary rather than the state; its ErrorCode is left
            // to the receivers.
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.NETWORK, MessageType.Reconnected, data);
            yield break;
        }

        static void OnConnectFailed()
        {
            if (everConnected && tries < ReconnectTries)
            {
                tries++;
                // DISCONNECT rather than CONNECTING, and nextTry from the failed Connect keeps the
                // retry two seconds after the last start.
                State = ClientState.DISCONNECT;
                connectWanted = true;
                return;
            }
            // Death is broadcast for both states; pending listeners are dropped and their handlers
            // never run.
            State = everConnected ? ClientState.DEATH : ClientState.CONNECT_FAIL;
            Drop();
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.NETWORK, MessageType.Death, State);
        }

        /// <summary>
        /// The connection dropped: the answers still awaited are lost, and reconnecting starts.
        /// </summary>
        static void OnLost()
        {
            Close();
            Drop();
            State = ClientState.DISCONNECT;
            tries = 0;
            connectWanted = true;
            // tries restarts at zero and nextTry at zero, so each drop gets a fresh, immediate set
            // of attempts.
            nextTry = 0f;
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.NETWORK, MessageType.Disconnect, State);
        }

        static void OnLine(string line)
        {
            var data = new Dictionary<byte, object>();
            try
            {
                // Without date parsing, fields such as CreateTime stay strings.
                var reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None };
                foreach (var property in JObject.Load(reader).Properties())
                {
                    // A property name outside 0 to 255 throws here and the whole line is dropped
                    // with an error log.
                    data[byte.Parse(property.Name)] = property.Value;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Network: unreadable message: " + e.Message);
                return;
            }
            object value;
            string coderun = data.TryGetValue((byte)ParameterCode.CodeRun, out value) ? value.ToString() : string.Empty;
            // The presence of the Flag key, whatever its value, marks a push and bypasses the
            // listeners.
            if (data.ContainsKey((byte)ParameterCode.Flag))
            {
                PushManager.Instance.Dispatch(coderun, data);
                return;
            }
            Queue<DataListener> queue;
            if (!listeners.TryGetValue(coderun, out queue) || queue.Count == 0)
            {
                Debug.Log("Network: no listener for " + coderun);
                return;
            }
            // The listener leaves its queue before its handler starts, so a handler that sends the
            // same code again waits behind it.
            MonoInstance.Instance.StartCoroutine(queue.Dequeue().Handler(coderun, data));
        }

        static void Flush()
        {
            try
            {
                // If a write fails partway, OnLost clears the remaining lines along with the
                // listeners.
                foreach (string line in outbox) writer.WriteLine(line);
                outbox.Clear();
            }
            catch (Exception)
            {
                OnLost();
            }
        }

        static void Drop()
        {
            listeners.Clear();
            outbox.Clear();
        }

        static void Close()
        {
            if (client != null) client.Dispose();
            client = null;
            writer = null;
        }
    }
}
