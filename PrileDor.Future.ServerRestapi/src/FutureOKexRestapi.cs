/*
 * Replaces the stored request client with a new OKEx futures client built from the shared base URL
 * and the given keys.
 */
namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOKexRestapi : IRestApi
    {
        public void SetKey(string sec_key, string api_key, string extend1 = "")
        {
            // The constructor takes the API key before the secret, the reverse of SetKey's
            // parameter order.
            this.postRequest = new PrileDor.Future.ServerRestapi.Restapi.OKEx.FutureRestApiV1(
                Restapi.OKEx.OkexFutureRestApi.apiUrl,
                api_key,
                sec_key
                );
        }
    }
}
