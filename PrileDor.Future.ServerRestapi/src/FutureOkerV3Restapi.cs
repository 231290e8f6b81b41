/*
 * Keeps an OKEx futures REST client for this partial class, created from the credentials passed to
 * SetKey.
 */
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using NLog;
using RestSharp;
using RestSharp.Serialization.Json;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOkerV3Restapi : IRestApi
    {
        private OkexFutureRestApi futuresapi;

        public void SetKey(string sec_key, string api_key, string extend1 = "")
        {
            // Each call replaces the previous client, and the field stays null until the first
            // call.
            futuresapi = new OkexFutureRestApi(sec_key, api_key, extend1);
        }
    }
}
