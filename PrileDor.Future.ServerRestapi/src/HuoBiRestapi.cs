/*
 * Builds the futures API client from caller-supplied keys, replacing any client created earlier.
 */
using PrileDor.Future.ServerRestapi.Restapi.HuoBi;
using Newtonsoft.Json.Linq;

namespace PrileDor.Future.ServerRestapi
{
    public partial class HuoBiRestapi : IRestApi
    {
        public void SetKey(string sec_key, string api_key, string extend1 = "")
        {
            // extend1 goes unused, and the keys keep their order: secret first, then API key.
            huobiapi = new HuoBiFutureapi(sec_key, api_key);
        }
    }
}
