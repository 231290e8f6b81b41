using System;
using System.Configuration;
using System.Windows.Forms;
using EvmeVo.Common;
using PrileDor.Future.ServerRestapi.Restapi.BitMex;
using PrileDor.Future.ServerRestapi.Restapi.HuoBi;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;

namespace EvmeVo
{
    public static class Program
    {
        /// <summary>
        /// zh or en, from App.config; picks the language of the screens' messages.
        /// </summary>
        public static string lang = ConfigurationManager.AppSettings["lang"];

        /// <summary>
        /// The robot address that addressFrm shows, from App.config.
        /// </summary>
        public static string coinAddress = ConfigurationManager.AppSettings["coinAddress"];

        /// <summary>
        /// An optional first argument is a base URL that replaces every remote host: the trading
        /// backend and the exchanges.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                UseBaseUrl(args[0]);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new mainFrm());
        }

        /// <summary>
        /// Points the trading backend and every exchange client at one base URL.
        /// </summary>
        public static void UseBaseUrl(string url)
        {
            string baseUrl = url.TrimEnd('/');
            WinInteractive.apiUrl = baseUrl;
            OkexFutureRestApi.apiUrl = baseUrl;
            OkexSwapRestApi.apiUrl = baseUrl;
            HuoBiFutureapi.apiUrl = baseUrl;
            BitMexRestApi.apiUrl = baseUrl;
        }
    }
}
