// Stand-in for the game's web server: a small HTTP server on 127.0.0.1 that serves the stage data
// file, takes the encrypted play data and count events the game posts, and answers the ranking
// from what it took. Nothing it answers is fixed: it all comes from the stage file or the posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Server {

    public sealed class GameServer : IDisposable {

        // Same key, IV and mode as the game's Crypt.Encrypt (src/Crypt.cs).
        private const string KEY = "kT9wQ2mZ4xR7pL1v";
        private const string IV = "s8Hn3Jd6Fb0Yc5Ge";

        private sealed class Clear {
            public int Rank;
            public int Time;
            public long Order;
        }

        private readonly object gate = new object();
        private readonly Dictionary<string, Dictionary<string, Clear>> best = new Dictionary<string, Dictionary<string, Clear>>(); // stage -> hash -> best
        private readonly Dictionary<string, string> names = new Dictionary<string, string>();                                    // hash -> latest username
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();
        private long order;
        private HttpListener listener;
        private Thread loop;
        private volatile bool running;

        public string StageFile { get; }
        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port; } }
        public TextWriter Log { get; set; } = Console.Out;

        public GameServer(string stageFile, int port = 0) {
            StageFile = stageFile;
            Port = port;
        }

        public void Start() {
            if (running) return;
            if (Port == 0) {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            running = true;
            loop = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            loop.Start();
        }

        public void Stop() {
            if (!running) return;
            running = false;
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
            if (loop != null && loop != Thread.CurrentThread) loop.Join(2000);
        }

        public void Dispose() {
            Stop();
        }

        /// <summary>The ranking answer for a stage level, exactly rows entries in each part.</summary>
        private string Ranking(string stage, int rows) {
            var name = new List<string>();
            var time = new List<string>();
            var rank = new List<string>();
            lock (gate) {
                if (best.TryGetValue(stage, out var players)) {
                    foreach (var p in players.OrderByDescending(kv => kv.Value.Rank).ThenBy(kv => kv.Value.Time).ThenBy(kv => kv.Value.Order).Take(rows)) {
                        names.TryGetValue(p.Key, out string n);
                        n = new string((n ?? "").Where(c => c != ',' && c != '&' && c != '=').ToArray());
                        name.Add(n.Length == 0 ? "-" : n);
                        time.Add(p.Value.Time.ToString());
                        rank.Add(p.Value.Rank.ToString());
                    }
                }
            }
            while (name.Count < rows) { name.Add("-"); time.Add("0"); rank.Add("0"); }
            return "name=" + string.Join(",", name) + "&time=" + string.Join(",", time) + "&rank=" + string.Join(",", rank);
        }

        private void Loop() {
            while (running) {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { if (running) continue; break; }
                try { Handle(ctx); }
                catch (Exception e) {
                    try { Answer(ctx, 500, "error", "error " + e.GetType().Name + ": " + e.Message); } catch (Exception) { }
                }
            }
        }

        private void Handle(HttpListenerContext ctx) {
            string method = ctx.Request.HttpMethod;
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            var query = ParseQuery(ctx.Request.Url.Query.TrimStart('?'));

            if (method == "GET" && path == "/stage") {
                string text = StageFile != null && File.Exists(StageFile) ? File.ReadAllText(StageFile, Encoding.UTF8) : "";
                Answer(ctx, 200, text, "stage file " + (StageFile ?? "(none)") + (StageFile != null && File.Exists(StageFile) ? "" : " (missing)") + ", " + text.Length + " chars");
            } else if (method == "POST" && path == "/data") {
                PostData(ctx);
            } else if (method == "GET" && path.StartsWith("/ranking/")) {
                string r = path.Substring("/ranking/".Length);
                if (!int.TryParse(r, out int rows) || rows < 1 || rows > 1000) {
                    Answer(ctx, 400, "bad rows", "error: bad rows '" + r + "'");
                } else if (!query.TryGetValue("stage", out string stage) || stage.Length == 0) {
                    Answer(ctx, 400, "no stage", "error: no stage");
                } else {
                    string text = Ranking(stage, rows);
                    Answer(ctx, 200, text, "ranking " + stage + " rows=" + rows + ": " + text);
                }
            } else {
                Answer(ctx, 404, "not found", "not found");
            }
        }

        private void PostData(HttpListenerContext ctx) {
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var form = ParseQuery(body);

            string plain;
            try {
                // Base64 has no spaces: a '+' that arrived unescaped was turned into one by the decoding.
                string d = form.TryGetValue("d", out string v) ? v.Replace(' ', '+') : throw new FormatException("no field d");
                plain = Decrypt(d);
            } catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException) {
                Answer(ctx, 400, "bad data", "error: cannot decrypt (" + e.Message + ")");
                return;
            }

            var f = ParseQuery(plain);
            string fields = string.Join(" ", f.Select(kv => kv.Key + "=" + kv.Value));
            string took;

            if (f.TryGetValue("type", out string type)) {
                // AppliDataTransmission のカウント.
                lock (gate) {
                    counts.TryGetValue(type, out int n);
                    counts[type] = n + 1;
                    took = "count " + fields + " -> " + type + " x" + counts[type];
                }
            } else if (f.TryGetValue("stage", out string stage) && stage.Length > 0
                       && f.TryGetValue("rank", out string rs) && int.TryParse(rs, out int rank)
                       && f.TryGetValue("cleartime", out string ts) && int.TryParse(ts, out int time)) {
                // DataTransmission のプレイデータ.
                f.TryGetValue("hash", out string hash);
                hash = hash ?? "";
                lock (gate) {
                    if (f.TryGetValue("username", out string user)) names[hash] = user;
                    if (!best.TryGetValue(stage, out var players)) best[stage] = players = new Dictionary<string, Clear>();
                    if (!players.TryGetValue(hash, out var c) || rank > c.Rank || (rank == c.Rank && time < c.Time)) {
                        players[hash] = c = new Clear { Rank = rank, Time = time, Order = order++ };
                    }
                    took = "play " + fields + " -> best of " + hash + " on " + stage + ": rank=" + c.Rank + " time=" + c.Time;
                }
            } else {
                Answer(ctx, 400, "bad data", "error: neither play data nor count event: " + fields);
                return;
            }
            Answer(ctx, 200, took, took);
        }

        private static string Decrypt(string base64) {
            byte[] src = Convert.FromBase64String(base64);
            using (Aes aes = Aes.Create()) {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(KEY);
                aes.IV = Encoding.UTF8.GetBytes(IV);
                using (ICryptoTransform dec = aes.CreateDecryptor()) {
                    byte[] plain = dec.TransformFinalBlock(src, 0, src.Length);
                    return new UTF8Encoding(false, true).GetString(plain);   // invalid UTF-8 throws ArgumentException
                }
            }
        }

        /// <summary>key=value&amp;... with '+' and %XX decoded; later keys win.</summary>
        private static Dictionary<string, string> ParseQuery(string text) {
            var result = new Dictionary<string, string>();
            foreach (string part in (text ?? "").Split('&')) {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
                result[key] = eq < 0 ? "" : WebUtility.UrlDecode(part.Substring(eq + 1));
            }
            return result;
        }

        private void Answer(HttpListenerContext ctx, int status, string text, string took) {
            // logged before the answer goes out, so whoever got the answer finds the line
            var log = Log;
            if (log != null) {
                lock (log) {
                    log.WriteLine("[server] " + ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " " + status + " " + took);
                    log.Flush();
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
