// Stand-in for the Unity player executable: loads scene Login, runs frames at a steady rate and
// runs the lines typed on standard input between frames, printing what they print.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
            });
            reader.IsBackground = true;
            reader.Start();
            Runner.Boot(args.Length > 0 ? args[0] : "Login");
            while (!Runner.QuitRequested)
            {
                string line;
                while (!Runner.QuitRequested && lines.TryDequeue(out line))
                {
                    string output = Runner.Execute(line);
                    if (output.Length > 0)
                    {
                        UnityEngine.Debug.Log(output.TrimEnd('\n'));
                    }
                }
                Runner.Tick();
            }
        }
    }
}
