/*
 * Calls a remote trading service over HTTP for login checks, member details, supported platforms,
 * contract symbols and contract fee deduction. Each API method puts its arguments and a
 * millisecond timestamp into a key-sorted dictionary, signs them through BasicManage.createSign,
 * then calls httpPost or requestHttpGet. Those two helpers return the raw response body as a
 * string and leave parsing to the caller. All endpoint URLs are built from the shared static
 * apiUrl, and every error is rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

using EvmeVo.DAL.ToolsEntity;
using EvmeVo.Model;
namespace EvmeVo.Common
{
    public class WinInteractive
    {
        /// <summary>
        /// Base address for every endpoint in this class; as a public static field, any assignment
        /// to it changes where all instances send requests.
        /// </summary>
        public static String apiUrl = "https://api.tradingservice.example";
        /// <summary>
        /// 账号登录效验
        /// </summary>
        /// <param name="userName">系统账号</param>
        /// <param name="userPwd">系统密码</param>
        /// <param name="versionNumber">版本号</param>
        /// <param name="programType">程序类型</param>
        public string loginCheck(string userName, string userPwd, string versionNumber, string programType)
        {
            string result = "";
            try
            {
                // SortedDictionary keeps keys in order, so enumeration and signing see the same
                // key sequence; Add throws ArgumentException if a key is added twice.
                SortedDictionary<string, string> paras = new SortedDictionary<string, string>();
                DateTime startTime = new DateTime(1970, 1, 1);
                // Milliseconds since 1970-01-01. UtcNow is paired with an unspecified-kind epoch,
                // so both sides are read as UTC.
                long timestamp = ((DateTime.UtcNow.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond);
                //公共参数
                paras.Add("userName", userName);
                paras.Add("userPwd", userPwd);
                paras.Add("versionNumber", versionNumber);
                paras.Add("programType", programType);
                paras.Add("timestamp", timestamp.ToString());
                // The sign is computed from the five fields already added and only then inserted,
                // so it never covers itself; adding a field after this line would send it
                // unsigned.
                paras.Add("sign", BasicManage.createSign(paras));
                // With keys sorted, the form body here comes out as programType, sign, timestamp,
                // userName, userPwd, versionNumber.
                result = httpPost(apiUrl + "/api/User/loginOnVerCheck", paras);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 获取会员详情
        /// </summary>
        /// <param name="userId">会员ID</param>
        public string getUserDetails(string userId)
        {
            string result = "";
            try
            {
                SortedDictionary<string, string> paras = new SortedDictionary<string, string>();
                DateTime startTime = new DateTime(1970, 1, 1);
                long timestamp = ((DateTime.UtcNow.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond);
                //公共参数
                paras.Add("userId", userId);
                paras.Add("timestamp", timestamp.ToString());
                // Same pattern as loginCheck: the signature covers only userId and timestamp.
                paras.Add("sign", BasicManage.createSign(paras));
                result = httpPost(apiUrl + "/api/User/getUserDetails", paras);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 获取支持的交易平台
        /// </summary>
        public string getSupportTerrace()
        {
            string result = "";
            try
            {
                SortedDictionary<string, string> paras = new SortedDictionary<string, string>();
                DateTime startTime = new DateTime(1970, 1, 1);
                long timestamp = ((DateTime.UtcNow.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond);
                //公共参数
                paras.Add("type", "5");
                paras.Add("timestamp", timestamp.ToString());
                paras.Add("language", "zh-cn");
                // Unlike httpPost, the query values are concatenated without URL encoding and
                // placed in a fixed order.
                result = requestHttpGet(apiUrl + "/api/Public/getSupportTerrace?type=5" + "&timestamp=" + timestamp.ToString() + "&sign=" + BasicManage.createSign(paras) + "&language=zh-cn");
            }
            catch (Exception ex)
            {
                result = ex.ToString();
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 获取交易对
        /// </summary>
        public string getSymbol(string terraceId)
        {
            string result = "";
            try
            {
                SortedDictionary<string, string> paras = new SortedDictionary<string, string>();
                DateTime startTime = new DateTime(1970, 1, 1);
                long timestamp = ((DateTime.UtcNow.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond);
                //公共参数
                paras.Add("terraceId", terraceId);
                paras.Add("timestamp", timestamp.ToString());
                paras.Add("language", "zh-cn");
                // terraceId goes into the signed set even when it is null or empty, although the
                // query below includes it only when it has text.
                String sign = BasicManage.createSign(paras);
                String params_ = "";
                // For terraceId "3" the query becomes
                // "terraceId=3&timestamp=<ms>&language=zh-cn&sign=<sign>".
                if (!String.IsNullOrEmpty(terraceId))
                {
                    if (!params_.Equals(""))
                    {
                        params_ += "&";
                    }
                    params_ += "terraceId=" + terraceId;
                }
                params_ += "&timestamp=" + timestamp.ToString();
                params_ += "&language=zh-cn";
                params_ += "&sign=" + sign;
                result = requestHttpGet(apiUrl + "/api/Public/getContractSymbol?" + params_);
            }
            catch (Exception ex)
            {
                result = ex.ToString();
                throw ex;
            }
            return result;
        }

        /// <summary>
        ///抽取合约机器人手续费
        /// </summary>
        public string deductPoundageMine(ContractFee model)
        {
            string result = "";
            try
            {
                SortedDictionary<string, string> paras = new SortedDictionary<string, string>();
                DateTime startTime = new DateTime(1970, 1, 1);
                long timestamp = ((DateTime.UtcNow.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond);
                //公共参数
                paras.Add("userId", model.userId.ToString());
                paras.Add("terraceId", model.terraceId.ToString());
                paras.Add("symbolId", model.symbolId.ToString());
                paras.Add("contractName", model.contractName);
                paras.Add("orderType", model.orderType.ToString());
                paras.Add("gearing", model.gearing.ToString());
                paras.Add("contractValue", model.contractValue.ToString());
                paras.Add("numberOfTransactions", model.numberOfTransactions.ToString());
                // language joins the signed set here, while loginCheck and getUserDetails leave it
                // out.
                paras.Add("language", "zh-cn");
                paras.Add("timestamp", timestamp.ToString());
                paras.Add("sign", BasicManage.createSign(paras));
                result = httpPost(apiUrl + "/api/Strategy/contractFee", paras);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// http请求----post
        /// </summary>
        public string httpPost(string url, SortedDictionary<string, string> paras)
        {
            string result = "";
            HttpWebResponse resp = null;
            StreamReader sr = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";

                // A null or empty dictionary sends a POST with no body and no explicit
                // ContentLength.
                if (paras != null && paras.Count != 0)
                {
                    StringBuilder builder = new StringBuilder();
                    int i = 0;
                    foreach (string key in paras.Keys)
                    {
                        // The first pair is written without a leading '&'. Values are URL encoded,
                        // so the server decodes the same values that were signed.
                        if (i > 0)
                            builder.AppendFormat("&{0}={1}", key, HttpUtility.UrlEncode(paras[key]));
                        else
                            builder.AppendFormat("{0}={1}", key, HttpUtility.UrlEncode(paras[key]));
                        i++;
                    }
                    // ContentLength is set from the UTF-8 byte count rather than the string
                    // length, which keeps it correct if any non-ASCII characters remain.
                    byte[] data = Encoding.UTF8.GetBytes(builder.ToString());

                    //流操作
                    request.ContentLength = data.Length;
                    using (Stream stream = request.GetRequestStream())
                        stream.Write(data, 0, data.Length);
                }
                // HttpWebRequest throws a WebException for non-success status codes, so the caller
                // gets an exception instead of an error body.
                resp = (HttpWebResponse)request.GetResponse();
                // StreamReader decodes with its default UTF-8 encoding, not the charset named in
                // the response headers.
                sr = new StreamReader(resp.GetResponseStream());
                result = sr.ReadToEnd();
                resp.Close();
                sr.Close();
                // An empty body returns "" here, and the finally block still runs on this early
                // return.
                if (result == null || "".Equals(result))
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block covers the paths where an exception skips the explicit Close
                // calls above.
                if (resp != null)
                    resp.Close();
                if (sr != null)
                    sr.Close();
            }
            return result;
        }

        /// <summary>
        /// http get  请求
        /// </summary>
        public string requestHttpGet(string url)
        {
            string result = "";
            HttpWebResponse response = null;
            StreamReader reader = null;
            try
            {
                // Callers must give a fully built and encoded URL, because this method sends it
                // exactly as passed.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";

                response = (HttpWebResponse)request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                if (reader == null)
                    return "";
                result = reader.ReadToEnd();
                // An empty body returns "", which is the same value result already holds.
                if (result == null || "".Equals(result))
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The response and reader are closed here on every path, including the early
                // returns and rethrown exceptions.
                if (response != null)
                    response.Close();
                if (reader != null)
                    reader.Close();
            }
            return result;
        }

        /// <summary> 
        /// 获取时间戳 
        /// </summary> 
        public string GenerateTimeStamp(System.DateTime baseDT)
        {
            // The epoch is converted to local time, so baseDT is expected in local time; in UTC+8
            // the start becomes 1970-01-01 08:00, and a baseDT of 08:00:01 gives "1000".
            System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Dividing ticks by TicksPerMillisecond drops sub-millisecond precision, giving a
            // millisecond count like the one in the API methods.
            long t = (baseDT.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond;  //调整为13位   
            return t.ToString();
        }
    }
}
