extern alias server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using AppConfig;
using GameProtocol;
using Listener;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// What every test shares: the engine stand-in with the Player's scene table, and one server
    /// stand-in on a free loopback port that the game's network setting points at.
    /// </summary>
    public static class World
    {
        public static readonly server::GameServer.Server Server;

        static World()
        {
            Host.Echo = false;
            Player.Scenes.Install();
            Server = new server::GameServer.Server(0);
            ServerConfig.PORT = Server.Start();
        }

        /// <summary>Runs frames until done holds; false when the seconds of real time run out first.</summary>
        public static bool RunUntil(Func<bool> done, float seconds = 10f)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Host.Step(1f / 30f);
                Thread.Sleep(2);
            }
            return true;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 1f / 30f) Host.Step(1f / 30f);
        }

        /// <summary>Sends a request through the game's network and waits for its raw response.</summary>
        public static Dictionary<byte, object> Send(RequestBase request)
        {
            Dictionary<byte, object> answer = null;
            Network.Network.SendOperation(request, new DataListener((code, data) => Keep(data, d => answer = d)));
            Assert.True(RunUntil(() => answer != null), "no answer to " + request.CodeRun);
            return answer;
        }

        static IEnumerator Keep(Dictionary<byte, object> data, Action<Dictionary<byte, object>> keep)
        {
            keep(data);
            yield return null;
        }

        /// <summary>The active object at a Player path.</summary>
        public static GameObject Find(string path)
        {
            return Player.Commands.Find(path);
        }

        public static bool Exists(string path)
        {
            try
            {
                Find(path);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>Taps the button at the path a moment after the last change, as a player would.</summary>
        public static void Click(string path)
        {
            Run(0.1f);
            Assert.StartsWith("clicked", Player.Commands.Click(Find(path)));
        }

        public static string Text(string path)
        {
            return Exists(path) ? Find(path).GetComponent<UnityEngine.UI.Text>().text : null;
        }

        public static void Wait(Func<bool> done, float seconds = 20f)
        {
            Assert.True(RunUntil(done, seconds));
        }

        public static string NewName()
        {
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }
}
