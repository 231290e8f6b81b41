using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EvmeVo.DAL.ToolsEntity
{
    public class BasicManage
    {
        /// <summary>
        /// Upper-case hex MD5 of the pairs in the dictionary's order, written name=value and
        /// joined with "&amp;".
        /// </summary>
        public static string createSign(SortedDictionary<string, string> paras)
        {
            string text = string.Join("&", paras.Select(p => p.Key + "=" + p.Value));
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }
    }
}
