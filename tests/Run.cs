// Test helper: a fresh data folder, the server stand-in in-process, and host runs as a user would
// start them; each run's printed output is returned.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Run : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly string StageFile;
    public readonly StringWriter ServerLog = new StringWriter();
    public Server.GameServer Server;

    public Run(string stageText = "")
    {
        Directory.CreateDirectory(Data);
        StageFile = Path.Combine(Data, "served-stage.txt");
        File.WriteAllText(StageFile, stageText);
        Server = new Server.GameServer(StageFile) { Log = ServerLog };
        Server.Start();
    }

    /// <summary>One host run: Host --data DIR --server URL ARGS...</summary>
    public string Host(params string[] args)
    {
        var output = new StringWriter();
        var all = new[] { "--data", Data, "--server", Server.Url };
        global::Host.Run(Concat(all, args), output);
        return output.ToString();
    }

    static string[] Concat(string[] a, string[] b)
    {
        var r = new string[a.Length + b.Length];
        a.CopyTo(r, 0);
        b.CopyTo(r, a.Length);
        return r;
    }

    public void Dispose()
    {
        Server.Dispose();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
