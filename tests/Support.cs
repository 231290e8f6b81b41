using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using EvmeVo;
using PrileDor.Future.ServerRestapi;
using StandIn;
using Xunit;

// The remote base URLs are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Shared set-up: one StandIn for every remote host, and a working folder of its own.
    /// </summary>
    public static class Remote
    {
        public static readonly StandInServer Server;
        public static readonly string BaseUrl;

        static Remote()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new StandInServer(BaseUrl + "/") { Print = false };
            Server.Start();
            Program.UseBaseUrl(BaseUrl);
            // The program's own settings, from its App.config (EvmeVo.exe.config).
            var settings = System.Configuration.ConfigurationManager.OpenExeConfiguration(typeof(Program).Assembly.Location).AppSettings.Settings;
            Program.lang = settings["lang"].Value;
            Program.coinAddress = settings["coinAddress"].Value;
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evmevo-tests-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Clears earlier replies and requests; the replies are written with ' for ".
        /// </summary>
        public static void Replies(params string[] keysAndReplies)
        {
            Server.Replies.Clear();
            lock (Server.Requests)
                Server.Requests.Clear();
            for (int i = 0; i < keysAndReplies.Length; i += 2)
                Server.Replies[keysAndReplies[i]] = keysAndReplies[i + 1].Replace('\'', '"');
        }

        public static RecordedRequest Request(string pathStart)
        {
            lock (Server.Requests)
                return Server.Requests.Last(r => r.Url.StartsWith(pathStart));
        }

        /// <summary>
        /// Writes config/api_config.xml with one key row, in the layout apiForm saves.
        /// </summary>
        public static void SaveKeys(string platform)
        {
            var keys = new System.Data.DataTable("list");
            foreach (string column in new[] { "platform", "apikey", "secretkey", "maket", "taker", "tradpwd" })
                keys.Columns.Add(column);
            keys.Rows.Add(platform, "APIKEY", "SECRET", "0.1", "0.2", "PASS");
            Directory.CreateDirectory("config");
            keys.WriteXml(Path.Combine("config", "api_config.xml"));
        }

        /// <summary>
        /// Runs the action with the process's local time zone set to the named one.
        /// </summary>
        public static void InZone(string zone, Action action)
        {
            string before = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
            try { action(); }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", before);
                TimeZoneInfo.ClearCachedData();
            }
        }

        public static ServerRestApi Api(string className)
        {
            var api = new ServerRestApi(className);
            api.SetKey("SECRET", "APIKEY", "PASS");
            return api;
        }
    }

    /// <summary>
    /// Reaches the forms' private controls and handlers.
    /// </summary>
    public static class Ui
    {
        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Call(object form, string handler, params object[] args)
        {
            MethodInfo method = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            method.Invoke(form, args.Length > 0 ? args : new object[] { form, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action and closes each form of the named type that it opens; returns them.
        /// </summary>
        public static Form[] Closing(string typeName, Action action)
        {
            var closed = new System.Collections.Generic.List<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == typeName && f.Visible).ToList())
                {
                    closed.Add(form);
                    form.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); }
            return closed.ToArray();
        }

        public static apiForm OpenApiForm()
        {
            var form = new apiForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static string[] MessageBoxTexts(Action action)
        {
            return Closing("MessageBoxForm", action).Select(box => Get<string>(box, "msgbox_text")).ToArray();
        }
    }
}
