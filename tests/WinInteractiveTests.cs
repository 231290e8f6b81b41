/*
 * Calls WinInteractive methods against StandIn and checks the form or query they send and the MD5
 * sign over it. Md5 rebuilds the expected sign from the other sent pairs, joined with "&" in the
 * order they were sent.
 */
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using EvmeVo.Common;
using EvmeVo.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The trading backend's client, against StandIn.
    /// </summary>
    public class WinInteractiveTests
    {
        /// <summary>
        /// Upper-case two-digit hex per byte, so a byte of 10 becomes "0A".
        /// </summary>
        static string Md5(string text)
        {
            return string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        [Fact]
        public void DeductPoundageMine_posts_every_fee_field_signed()
        {
            Remote.Replies("POST /api/Strategy/contractFee", "{'status':0,'msg':'ok'}");
            var fee = new ContractFee { userId = 7, terraceId = 2, symbolId = 3, contractName = "BTC0329", orderType = 1, gearing = 20, contractValue = 100, numberOfTransactions = 5 };
            // The reply body is expected back unchanged, with the single quotes already turned
            // into double quotes.
            Assert.Equal("{\"status\":0,\"msg\":\"ok\"}", new WinInteractive().deductPoundageMine(fee));
            string body = Remote.Request("/api/Strategy/contractFee").Body;
            string[] pairs = body.Split('&');
            // language=zh-cn is sent alongside the fee fields.
            foreach (string pair in new[] { "userId=7", "terraceId=2", "symbolId=3", "contractName=BTC0329", "orderType=1", "gearing=20", "contractValue=100", "numberOfTransactions=5", "language=zh-cn" })
                Assert.Contains(pair, pairs);
            // The sign covers every other pair, in the order they appear in the body.
            Assert.Contains("sign=" + Md5(string.Join("&", pairs.Where(p => !p.StartsWith("sign=")))), pairs);
        }

        [Fact]
        public void LoginCheck_posts_form_characters_as_the_values_it_signs()
        {
            Remote.Replies("POST /api/User/loginOnVerCheck", "{'status':1,'msg':'refused'}");
            // The password holds characters that have special meaning in a form body.
            new WinInteractive().loginCheck("trader", "a&b=c+d%e f", "1.0", "2");
            var form = HttpUtility.ParseQueryString(Remote.Request("/api/User/loginOnVerCheck").Body);
            Assert.Equal("a&b=c+d%e f", form["userPwd"]);
            // ParseQueryString decodes the values, so the sign must be over the plain values, not
            // their encoded forms.
            Assert.Equal(Md5(string.Join("&", form.AllKeys.Where(k => k != "sign").Select(k => k + "=" + form[k]))), form["sign"]);
        }

        [Fact]
        public void GetSymbol_signs_an_empty_terrace_it_leaves_out_and_rethrows_errors()
        {
            Remote.Replies("GET /api/Public/getContractSymbol", "{'status':0,'objData':[]}");
            var win = new WinInteractive();
            Assert.Equal("{\"status\":0,\"objData\":[]}", win.getSymbol(""));
            // The URL must leave out terraceId when the terrace is empty.
            string url = Remote.Request("/api/Public/getContractSymbol").Url;
            Assert.DoesNotContain("terraceId", url);
            // Substring(10) drops the ten characters of "timestamp=".
            string timestamp = url.Split('&').Single(p => p.StartsWith("timestamp=")).Substring(10);
            // The sign still includes "terraceId=" with an empty value, between language and
            // timestamp.
            Assert.EndsWith("&sign=" + Md5("language=zh-cn&terraceId=&timestamp=" + timestamp), url);
            Remote.Replies();
            // No reply is queued, so the request fails and the WebException is expected to reach
            // the caller.
            Assert.Throws<WebException>(() => win.getSymbol("2"));
        }
    }
}
