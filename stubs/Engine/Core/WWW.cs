// Stand-in for the engine's WWW and WWWForm: the HTTP GET or POST is really made when the object is
// constructed, so it is done at the first yield; the request and the answer are logged.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public sealed class WWW : IDisposable
    {
        /// <summary>
        /// A request that takes longer than five seconds fails, and its message becomes error,
        /// while Unity's WWW has no timeout of its own.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        /// <summary>
        /// This is fixed at true because the constructor finishes the request, whereas Unity's WWW
        /// reports false while the download is still running.
        /// </summary>
        public bool isDone { get { return true; } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            var body = new StringBuilder();
            if (form != null)
                foreach (var f in form.fields)
                    body.Append(body.Length > 0 ? "&" : string.Empty).Append(EscapeURL(f.Key)).Append('=').Append(EscapeURL(f.Value));
            Engine.Log("http " + (form == null ? "GET " : "POST ") + url + (form == null ? string.Empty : " " + body));
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new StringContent(body.ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
                var response = client.Send(request);
                var bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                Engine.Log("http answer " + (int)response.StatusCode + ": " + (text.Length > 200 ? text.Substring(0, 200) + "..." : text));
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                Engine.Log("http error: " + error);
            }
        }

        /// <summary>UTF-8 escape with '+' for a space, as the engine's EscapeURL does.</summary>
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s ?? string.Empty))
            {
                char c = (char)b;
                if (b < 128 && (char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.')) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The empty body releases nothing, while Unity's Dispose stops a running download and
        /// frees its resources.
        /// </summary>
        public void Dispose() { }
    }
}
