using PrileDor.Component.Tools.Log;
using PrileDor.Future.ServerRestapi.Restapi.HuoBi;
using PrileDor.ServerRestapi.Model;
using PrileDor.ServerRestapi.Model.Enmu;
using PrileDor.ServerRestapi.Model.Result;
using PrileDor.ServerRestapi.Model.Tools;
using Newtonsoft.Json.Linq;

namespace PrileDor.Future.ServerRestapi
{
    public partial class HuoBiRestapi : IRestApi
    {
        /// <summary>
        /// Replaces the client used by all later requests; extend1 is never read here, so passing
        /// it has no effect.
        /// </summary>
        public void SetKey(string sec_key, string api_key, string extend1 = "")
        {
            // Key order matters: the secret key goes first, then the access key.
            huobiapi = new HuoBiFutureapi(sec_key, api_key);
        }
    }
}
