/*
 * Sends a request built from a BaseRequest to ApiUrl plus the request's Route through one shared
 * RestClient, and turns the reply into an ApiResponse. A body from an HTTP 200 reply is
 * deserialized from JSON; any other outcome waits one second and returns Status false with the
 * client's error message. The generic overload does the same for ApiResponse<T>.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Configuration;
using System.Net;
using System.Threading.Tasks;

namespace BLDC_CTRL2.Update
{
    public class HttpRestClient
    {
        protected readonly RestClient client;
        /// <summary>
        /// Read from app settings when the instance is created. Route is appended by plain
        /// concatenation, and a route such as "api/Software/GetSoftwareVersion?name=..." has no
        /// leading separator, so ApiUrl must end with one.
        /// </summary>
        private readonly string ApiUrl = ConfigurationManager.AppSettings["ApiUrl"];

        public HttpRestClient()
        {
            client = new RestClient();
        }

        public async Task<ApiResponse> ExecuteAsync(BaseRequest baseRequest)
        {
            var request = new RestRequest(baseRequest.Method);
            request.AddHeader("Content-Type", baseRequest.ContentType);
            if (baseRequest.Parameter != null)
            {
                request.AddParameter("param", JsonConvert.SerializeObject(baseRequest.Parameter), ParameterType.RequestBody);
            }

            // Overwrites the shared client's BaseUrl on each call, so the address belongs to
            // whichever call set it last.
            client.BaseUrl = new Uri(ApiUrl + baseRequest.Route);

            var response = await client.ExecuteAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ApiResponse>(response.Content);
            }

            await Task.Delay(1000);
            return new ApiResponse() { Status = false, Result = null, Message = response.ErrorMessage };
        }

        public async Task<ApiResponse<T>> ExecuteAsync<T>(BaseRequest baseRequest)
        {
            var request = new RestRequest(baseRequest.Method);
            request.AddHeader("Content-Type", baseRequest.ContentType);
            if (baseRequest.Parameter != null)
            {
                request.AddParameter("param", JsonConvert.SerializeObject(baseRequest.Parameter), ParameterType.RequestBody);
            }

            client.BaseUrl = new Uri(ApiUrl + baseRequest.Route);

            var response = await client.ExecuteAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ApiResponse<T>>(response.Content);
            }

            await Task.Delay(1000);
            return new ApiResponse<T>() { Status = false, Message = response.ErrorMessage };

        }

    }
}
