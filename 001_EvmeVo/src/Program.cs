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
                string baseUrl = args[0].TrimEnd('/');
                WinInteractive.apiUrl = baseUrl;
                OkexFutureRestApi.apiUrl = baseUrl;
                OkexSwapRestApi.apiUrl = baseUrl;
                HuoBiFutureapi.apiUrl = baseUrl;
                BitMexRestApi.apiUrl = baseUrl;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new mainFrm());
        }
    }
}
