using System.Globalization;
using System.Threading;

namespace EvmeVo.Common
{
    public static class MultiLanguage
    {
        /// <summary>
        /// The language last set, zh or en.
        /// </summary>
        public static string DefaultLanguage = "zh";

        /// <summary>
        /// Sets the UI culture of the calling thread to lang and keeps lang as the default.
        /// </summary>
        public static void SetDefaultLanguage(string lang)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            DefaultLanguage = lang;
        }
    }
}
