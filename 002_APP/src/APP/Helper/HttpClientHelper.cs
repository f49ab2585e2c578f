/*
 * Sends one synchronous HTTP request to the REST service and keeps its outcome on the instance.
 * CallService joins ServiceUrl, controller, "/" and parameter into the address and sends the body
 * as JSON when one is given. It then fills Results with the success flag, the status code's name
 * and the response body, which callers read right after the call. A request error only clears the
 * flag, so the status code and body left from an earlier call stay in place.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace App.Helper
{
    public class HttpClientHelper
    {
        // Base address of the REST service; Startup sets it from the ServiceUrl setting.
        public static string ServiceUrl { get; set; }

        /// <summary>
        /// One client is shared by every instance and call, so connections are reused instead of
        /// opened per request.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public ServiceResults Results { get; } = new ServiceResults();

        public class ServiceResults
        {
            public bool resultstatus { get; set; }
            public string resultstatuscode { get; set; } = "";
            public string daten { get; set; } = "";
        }

        public void CallService(string controller, string parameter, string method, object body = null)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), ServiceUrl + controller + "/" + parameter);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            try
            {
                using HttpResponseMessage response = client.Send(request);
                Results.resultstatus = response.IsSuccessStatusCode;
                Results.resultstatuscode = response.StatusCode.ToString();
                Results.daten = response.Content.ReadAsStringAsync().Result;
            }
            catch (HttpRequestException)
            {
                Results.resultstatus = false;
            }
        }
    }
}
