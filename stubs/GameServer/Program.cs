// Stand-in for the game's server as a console program: the options, then commands typed on
// standard input (announce text, kick roleId, drop roleId).
using System;
using System.Threading;
using GameNetwork;

namespace GameServer
{
    static class Program
    {
        const string Usage = "options: --hand N (cards dealt to each player), --ios-verify (server state IOS_Verify)\n"
            + "commands: announce text | kick roleId | drop roleId";

        static void Main(string[] args)
        {
            Server server = new Server();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--hand" && i + 1 < args.Length)
                {
                    server.HandSize = int.Parse(args[++i]);
                }
                else if (args[i] == "--ios-verify")
                {
                    server.State = ServerState.ServerState_IOS_Verify;
                }
                else
                {
                    Console.WriteLine(Usage);
                    return;
                }
            }
            server.Start();
            Console.WriteLine("game server on 127.0.0.1:7233, web stand-ins on http://127.0.0.1:7234/");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2);
                uint roleId;
                if (words[0] == "announce" && words.Length == 2)
                {
                    server.Announce(words[1]);
                }
                else if (words[0] == "kick" && words.Length == 2 && uint.TryParse(words[1], out roleId))
                {
                    Console.WriteLine(server.Kick(roleId) ? "kicked" : "not online");
                }
                else if (words[0] == "drop" && words.Length == 2 && uint.TryParse(words[1], out roleId))
                {
                    Console.WriteLine(server.Drop(roleId) ? "dropped" : "not online");
                }
                else if (words[0].Length > 0)
                {
                    Console.WriteLine(Usage);
                }
            }
            // Without a console (started in the background) the server keeps running.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
