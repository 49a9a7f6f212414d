// Stand-in for the game's web server: the program start.
// dotnet run --project stubs/Server -- [--port N] [--stage FILE]
using System;
using System.IO;
using System.Threading;

namespace Server {

    /// <summary>
    /// Reads --port (default 8080) and --stage, exits with 2 on any other argument, and serves
    /// until Ctrl+C or process exit.
    /// </summary>
    public static class Program {

        public static int Main(string[] args) {
            int port = 8080;
            string stage = null;
            for (int i = 0; i < args.Length; i++) {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port)) i++;
                else if (args[i] == "--stage" && i + 1 < args.Length) stage = Path.GetFullPath(args[++i]);
                else {
                    Console.Error.WriteLine("usage: Server [--port N] [--stage FILE]");
                    return 2;
                }
            }

            using (var server = new GameServer(stage, port)) {
                server.Start();
                Console.WriteLine(server.Url);
                Console.WriteLine("[server] stage file: " + (stage ?? "(none)") + ", Ctrl+C stops it");
                Console.Out.Flush();

                var done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
                done.Wait();
                Console.WriteLine("[server] stopped");
            }
            return 0;
        }
    }
}
