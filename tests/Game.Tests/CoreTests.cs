/*
 * Exercises the client's core plumbing against the server that World exposes. It covers
 * registering and logging in, how Network.SendOperation pairs requests with answers, and push
 * handling through PushManager, including sequence codes that make push handlers wait for each
 * other. It also covers a ViewScript's lifecycle and its dispatch by name, money and time
 * formatting, and EventManager topics. Register is the shared setup most network tests start with,
 * and it reads the captcha straight off the server's sessions. LoginElsewhere opens a raw TCP
 * connection and logs the same account in, so the server pushes a notice to this client. Tests
 * that register global handlers or sequence codes undo them in finally blocks.
 */
extern alias server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Base.Utils;
using BrareVo.MiniPoker;
using CoreBase;
using GameProtocol.ATH;
using Interface;
using Network;
using UnityEngine;
using Utilites;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Push handler that logs a "start" line carrying the push's message and, after an optional
        /// wait, an "end" line. Each push adds two lines, so a Log.Count of 2 means one push was
        /// fully handled and 4 means two were.
        /// </summary>
        class PushCatcher : IPushHandler
        {
            public readonly List<string> Log = new List<string>();
            /// <summary>
            /// Seconds HandlePush waits between its two log lines; 0 or less skips the wait, so
            /// both lines are added in the same step.
            /// </summary>
            public float Hold;

            public IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
            {
                // The raw push is read as ATH0_Push only to record its message, and the tests
                // check just the text after "start ".
                Log.Add("start " + new ATH0_Push(data).Message);
                if (Hold > 0) yield return new WaitForSeconds(Hold);
                Log.Add("end");
            }
        }

        /// <summary>A view of the Mini Poker controller that records what reaches it, and when.</summary>
        class RecordingView : ViewScript
        {
            /// <summary>
            /// Static so it records the calls made inside AddComponent, before the test holds the
            /// instance; the test clears it before each use.
            /// </summary>
            public static readonly List<string> Log = new List<string>();
            public object[] Received;

            protected override Interface.IController CreateController()
            {
                Log.Add("CreateController");
                return new MiniPokerController(this);
            }

            protected override void InitGameScriptInAwake()
            {
                Log.Add("InitGameScriptInAwake");
                // Registering the methods lets OnUpdateView reach them by the names
                // Response_ControllerStarted and Response_ChangeBet.
                RegisterUpdateEvent(Response_ControllerStarted);
                RegisterUpdateEvent(Response_ChangeBet);
            }

            protected override void InitGameScriptInStart()
            {
                Log.Add("InitGameScriptInStart");
            }

            protected override void DestroyGameScript()
            {
                Log.Add("DestroyGameScript");
                // The base teardown must still run; the test relies on it to stop later updates
                // reaching Response_ChangeBet.
                base.DestroyGameScript();
            }

            void Response_ControllerStarted(params object[] param)
            {
                Log.Add("ControllerStarted");
            }

            void Response_ChangeBet(params object[] param)
            {
                // Keeps the exact array, so Assert.Same can prove OnUpdateView hands its params
                // through unchanged.
                Received = param;
            }

            /// <summary>
            /// Sends a UI event name straight to the controller, as a button of the view would.
            /// </summary>
            public void Raise(string name, params object[] param)
            {
                Controller.OnHandleUIEvent(name, param);
            }
        }

        /// <summary>A request line as another client would send it.</summary>
        static string Line(params (byte key, object value)[] values)
        {
            // Keys become their decimal strings, so (5, "ATH0") serializes as {"5":"ATH0"}.
            return Newtonsoft.Json.JsonConvert.SerializeObject(values.ToDictionary(v => v.key.ToString(), v => v.value));
        }

        /// <summary>
        /// Opens a second connection on the local server port and sends an ATH0 login line for the
        /// given account. The returned writer owns the network stream, so the caller's using block
        /// closes that stream when it disposes the writer.
        /// </summary>
        static StreamWriter LoginElsewhere(string user, string pass)
        {
            var tcp = new TcpClient("127.0.0.1", AppConfig.ServerConfig.PORT);
            // UTF8Encoding(false) writes no byte order mark, so the first line starts directly
            // with the JSON; AutoFlush sends each line at once.
            var writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            writer.WriteLine(Line((5, "ATH0"), (10, user), (11, pass)));
            return writer;
        }

        /// <summary>
        /// Registers a fresh account with password secret1 and returns its name. ATH6 makes the
        /// server issue a captcha, which is then read from the server's sessions; Single throws
        /// unless exactly one session holds a captcha at that moment.
        /// </summary>
        static string Register()
        {
            World.Send(new ATH6_Request());
            string captcha = World.Server.Sessions.Select(s => s.Captcha).Single(c => c != null);
            string user = World.NewName();
            var registered = new ATH1_Response(World.Send(new ATH1_Request { Username = user, Password = "secret1", Captcha = captcha }));
            Assert.Equal(0, registered.ErrorCode);
            return user;
        }

        /// <summary>
        /// Registers, logs in and lists the games, then logs the same account in from a second
        /// connection. The server's push must reach the registered ATH handler, and two log lines
        /// mean the handler ran to its end.
        /// </summary>
        [Fact]
        public void RegisterLogInListGamesAndBePushedOutFromElsewhere()
        {
            string user = Register();
            var login = new ATH0_Response(World.Send(new ATH0_Request { Username = user, Password = "secret1" }));
            Assert.Equal(0, login.ErrorCode);
            Assert.True(login.Cash > 0);

            var games = new ATH8_Response(World.Send(new ATH8_Request()));
            // MINI_POKER must be listed with exactly one jackpot per blind.
            Assert.Contains(games.Games, g => g.GameID == "MINI_POKER" && g.Blinds.Length == g.Jackpots.Length);

            var catcher = new PushCatcher();
            PushManager.Instance.RegisterPushHandler("ATH", catcher);
            try
            {
                using (LoginElsewhere(user, "secret1"))
                {
                    // RunUntil's result is asserted, so the test fails if the push is not fully
                    // handled in time.
                    Assert.True(World.RunUntil(() => catcher.Log.Count == 2));
                }
                Assert.StartsWith("start Tài khoản", catcher.Log[0]);
            }
            finally
            {
                // Unregistered in finally so later tests' ATH pushes do not land in this catcher.
                PushManager.Instance.UnRegisterPushHandler("ATH", catcher);
            }
        }

        /// <summary>
        /// Two ATH0 requests are in flight at once, each with its own listener. The wrong password
        /// must be answered first, with a nonzero code and a message, and the right one second,
        /// with 0. So answers to one code reach their listeners in the order the requests were
        /// sent.
        /// </summary>
        [Fact]
        public void AnErrorAnswerAndTwoRequestsOfOneCodeAnsweredInOrder()
        {
            string user = Register();
            var answers = new List<ATH0_Response>();
            Network.Network.SendOperation(new ATH0_Request { Username = user, Password = "wrong11" }, new Listener.DataListener((c, d) => Keep(answers, d)));
            Network.Network.SendOperation(new ATH0_Request { Username = user, Password = "secret1" }, new Listener.DataListener((c, d) => Keep(answers, d)));
            Assert.True(World.RunUntil(() => answers.Count == 2));
            Assert.NotEqual(0, answers[0].ErrorCode);
            Assert.False(string.IsNullOrEmpty(answers[0].ErrorMsg));
            Assert.Equal(0, answers[1].ErrorCode);
        }

        /// <summary>
        /// Listener callback: records the answer, then yields once to fit the IEnumerator shape
        /// DataListener takes.
        /// </summary>
        static IEnumerator Keep(List<ATH0_Response> answers, Dictionary<byte, object> data)
        {
            answers.Add(new ATH0_Response(data));
            yield return null;
        }

        [Fact]
        public void PushesOfASequenceCodeAreHandledOneAfterAnother()
        {
            string user = Register();
            World.Send(new ATH0_Request { Username = user, Password = "secret1" });
            var catcher = new PushCatcher { Hold = 2f };
            PushManager.Instance.RegisterPushHandler("ATH", catcher);
            Network.Network.AddSequenceCode("ATH");
            try
            {
                using (var other = LoginElsewhere(user, "secret1"))
                {
                    Assert.True(World.RunUntil(() => catcher.Log.Count == 1));
                    World.Send(new ATH0_Request { Username = user, Password = "secret1" });
                    other.WriteLine(Line((5, "ATH0"), (10, user), (11, "secret1")));
                    Assert.True(World.RunUntil(() => catcher.Log.Count == 4));
                }
                // Only each line's first word is compared, e.g. "start Tài…" becomes "start".
                Assert.Equal(new[] { "end", "start" }, catcher.Log.Skip(1).Take(2).Select(l => l.Split(' ')[0]));
            }
            finally
            {
                // Setup is undone so that other tests get ATH pushes neither sequenced nor caught
                // here.
                Network.Network.RemoveSequenceCode("ATH");
                PushManager.Instance.UnRegisterPushHandler("ATH", catcher);
            }
        }

        /// <summary>
        /// Adding the component and running 0.1 s lets Awake and Start run, and the log fixes their
        /// order relative to controller creation. Afterwards, unknown event and update names must
        /// be ignored without error. Once the object is destroyed, DestroyGameScript has run,
        /// updates no longer reach the handler, and the host must have recorded no errors.
        /// </summary>
        [Fact]
        public void ViewLifeAndDispatchByName()
        {
            RecordingView.Log.Clear();
            var go = new GameObject("view");
            var view = go.AddComponent<RecordingView>();
            World.Run(0.1f);
            Assert.Equal(new[] { "InitGameScriptInAwake", "CreateController", "ControllerStarted", "InitGameScriptInStart" }, RecordingView.Log);

            object[] sent = { 2 };
            // Request_ChangeBet goes through the controller, and something must come back to
            // Response_ChangeBet.
            view.Raise("Request_ChangeBet", sent);
            Assert.NotNull(view.Received);
            // Unknown names must be tolerated; Host.Errors is checked empty at the end.
            view.Raise("NoSuchEvent", 1);
            view.OnUpdateView("NoSuchUpdate", 1);
            object[] same = { "a", 1 };
            view.OnUpdateView("Response_ChangeBet", same);
            Assert.Same(same, view.Received);

            UnityEngine.Object.Destroy(go);
            World.Run(0.1f);
            Assert.Equal("DestroyGameScript", RecordingView.Log.Last());
            // After destruction the update is dropped, so Received still holds the earlier array.
            view.OnUpdateView("Response_ChangeBet", 1);
            Assert.Same(same, view.Received);
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// "2,500K" reads back as 2500, with the K dropped rather than multiplied, and empty text
        /// reads as 0. 65 seconds shows as 01:05, and 100 stays unabbreviated. MoneyHelper groups
        /// with dots, and its parser throws FormatException on text that is not a number.
        /// </summary>
        [Fact]
        public void MoneyIsShownAndReadBack()
        {
            Assert.Equal("1,500,000", 1500000L.formatNumber());
            Assert.Equal(2500, "2,500K".StringToLong());
            Assert.Equal(0, "".StringToLong());
            Assert.Equal("1.5M", 1500000L.abbreviateNumber(2));
            Assert.Equal("100", 100L.abbreviateNumber(2));
            Assert.Equal("01:05", Utils.GetFormattedTime(65));
            Assert.Equal("1.500.000", MoneyHelper.FormatAbsoluteWithoutUnit(1500000));
            Assert.Equal(1500000, MoneyHelper.FormatRelatively("1.500.000"));
            Assert.Throws<FormatException>(() => MoneyHelper.FormatRelatively("abc"));
        }

        /// <summary>
        /// A handler may unsubscribe itself and a later handler while the topic is being raised.
        /// first runs and removes both, so second is skipped even in that same raise, and the
        /// second raise calls nothing. Unsubscribing a delegate that was never subscribed must not
        /// throw.
        /// </summary>
        [Fact]
        public void TopicHandlersRunAndMayLeaveWhileRunning()
        {
            var calls = new List<string>();
            Action second = () => calls.Add("second");
            Action first = null;
            // first is declared null beforehand so the lambda can pass itself to UnSubscribeTopic.
            first = () => { calls.Add("first"); EventManager.Instance.UnSubscribeTopic("T", first); EventManager.Instance.UnSubscribeTopic("T", second); };
            EventManager.Instance.UnSubscribeTopic("T", () => { });
            EventManager.Instance.SubscribeTopic("T", first);
            EventManager.Instance.SubscribeTopic("T", second);
            EventManager.Instance.RaiseEventInTopic("T");
            EventManager.Instance.RaiseEventInTopic("T");
            Assert.Equal(new[] { "first" }, calls);
        }
    }
}
