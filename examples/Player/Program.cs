// The Player: the host's part of the program. It starts the engine stand-in, builds the first scene,
// runs frames in real time and reads typed commands from its input, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            Scenes.Install();
            Host.LoadScene(Scenes.First);
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                Host.Step((float)(now - last));
                last = now;
                string line;
                while (now >= waitUntil && lines.TryTake(out line))
                {
                    Console.WriteLine("> " + line);
                    waitUntil = now + Commands.Run(line, Console.Out);
                }
                if (lines.IsCompleted && now >= waitUntil) return 0;
                Thread.Sleep(TimeSpan.FromSeconds(FrameTime));
            }
        }
    }
}
