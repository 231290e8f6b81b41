// A plain stand-in for the remote hosts this program talks to (the trading backend and the OKEx,
// HuoBi and BitMEX servers), which can't be had here. It answers each request from a replies
// file whose keys are "METHOD /path?query" (tried first) or "METHOD /path"; anything else gets a
// 404 with a JSON error body. It prints and records every request, keeps no state and checks no
// signature.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public class RecordedRequest
    {
        public string Method;
        public string Url;
        public Dictionary<string, string> Headers;
        public string Body;
    }

    public class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Key to reply text (JSON).
        /// </summary>
        public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();

        public readonly List<RecordedRequest> Requests = new List<RecordedRequest>();

        /// <summary>
        /// Whether each request is also printed.
        /// </summary>
        public bool Print = true;

        public StandInServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public void LoadReplies(string path)
        {
            foreach (var reply in JObject.Parse(File.ReadAllText(path, Encoding.UTF8)).Properties())
                Replies[reply.Name] = reply.Value.ToString(Newtonsoft.Json.Formatting.None);
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }
            HttpListenerRequest req = context.Request;
            var recorded = new RecordedRequest
            {
                Method = req.HttpMethod,
                Url = req.RawUrl,
                Headers = req.Headers.AllKeys.ToDictionary(k => k, k => req.Headers[k]),
                Body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd(),
            };
            lock (Requests)
                Requests.Add(recorded);
            if (Print)
                Console.WriteLine("{0} {1} {2} {3}", recorded.Method, recorded.Url,
                    string.Join("; ", recorded.Headers.Select(h => h.Key + ": " + h.Value)), recorded.Body);

            string reply;
            int status = 200;
            if (!Replies.TryGetValue(req.HttpMethod + " " + req.RawUrl, out reply)
                && !Replies.TryGetValue(req.HttpMethod + " " + req.Url.AbsolutePath, out reply))
            {
                status = 404;
                reply = new JObject { ["error"] = "no reply for " + req.HttpMethod + " " + req.RawUrl }.ToString();
            }
            byte[] data = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// StandIn.exe prefix replies.json, e.g. StandIn.exe http://127.0.0.1:5080/ replies.json
        /// </summary>
        static void Main(string[] args)
        {
            var server = new StandInServer(args[0]);
            server.LoadReplies(args[1]);
            server.Start();
            Console.WriteLine("StandIn listening on " + args[0]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
