/*
 * Turns an HttpResponseMessage into a body string, a status code and a success flag, where listed
 * extra statuses can also count as success. GetResponseByMethodType sends one request and blocks
 * until it completes. HandleRequestLimit throttles calls for each account: it counts requests in
 * the ConfigAccount and sleeps until a 60-second window has passed since the last pause. A caller
 * would run HandleRequestLimit before each send.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace telverio.EcommerceSync.UI.Models.Responses
{
    public class ApiResponse
    {
        /// <summary>
        /// The body is read synchronously with .Result, so the constructor blocks until the content
        /// has been read.
        /// </summary>
        public ApiResponse(HttpResponseMessage response, HttpStatusCode[] allowedStatuses = null)
        {
            this.response = response.Content.ReadAsStringAsync().Result;
            this.statusCode = response.StatusCode;
            // && binds tighter than ||, so the flag is true for any 2xx status, or for a status
            // found in a non-null allowedStatuses (for example 404 passed in as allowed).
            this.isSuccessStatusCode = response.IsSuccessStatusCode || allowedStatuses != null && allowedStatuses.Contains(this.statusCode);
        }

        public string response { get; set; }

        public HttpStatusCode statusCode { get; set; }

        public bool isSuccessStatusCode { get; set; }

        public static HttpResponseMessage GetResponseByMethodType(HttpClient httpClient, Uri uri, ApiRequestSenderMethodType methodType, HttpContent content)
        {
            // Stays null when methodType matches none of the five cases.
            HttpResponseMessage httpResponseMessage = null;

            switch (methodType)
            {
                case ApiRequestSenderMethodType.Get:
                    httpResponseMessage = httpClient.GetAsync(uri).Result;
                    break;

                case ApiRequestSenderMethodType.Post:
                    httpResponseMessage = httpClient.PostAsync(uri, content).Result;
                    break;

                case ApiRequestSenderMethodType.Put:
                    httpResponseMessage = httpClient.PutAsync(uri, content).Result;
                    break;

                case ApiRequestSenderMethodType.Delete:
                    httpResponseMessage = httpClient.DeleteAsync(uri).Result;
                    break;

                case ApiRequestSenderMethodType.Patch:
                    // PATCH is sent through SendAsync with a request message built on an explicit
                    // "PATCH" method.
                    var request = new HttpRequestMessage(new HttpMethod("PATCH"), uri)
                    {
                        Content = content
                    };
                    httpResponseMessage = httpClient.SendAsync(request).Result;
                    break;
            }

            return httpResponseMessage;
        }

        /// <summary>
        /// Every ApiLimit-th request pauses until 60 s have passed since RequestLastSleep and then
        /// resets through ClearRequestLimit. Each other request waits the fixed per-request delay,
        /// if one is set.
        /// </summary>
        public static void HandleRequestLimit(ConfigAccount configAccount)
        {
            const int secondsFromApiToRefreshLimit = 60;

            configAccount.RequestCounter++;

            // Example: ApiLimit 100 and counter reaching 100, with the last pause 42,000 ms ago,
            // gives a sleep of 60000 - 42000 + 5 = 18,005 ms.
            if (configAccount.RequestCounter % configAccount.ApiLimit == 0)
            {
                int targetSleepTime = secondsFromApiToRefreshLimit * 1000;

                double milisecondsSinceLastSleep = (DateTime.Now - configAccount.RequestLastSleep).TotalMilliseconds;

                if (milisecondsSinceLastSleep < targetSleepTime)
                {
                    // The cast truncates the fractional milliseconds, and the extra 5 ms keeps the
                    // pause from ending just short of the window.
                    int sleepTime = targetSleepTime - (int)milisecondsSinceLastSleep + 5;

                    Thread.Sleep(sleepTime);
                }

                // This runs whether or not a sleep happened.
                configAccount.ClearRequestLimit();
            }
            else if (configAccount.ApiEveryRequestDelayMilliseconds > 0)
            {
                Thread.Sleep(configAccount.ApiEveryRequestDelayMilliseconds);
            }
        }
    }
}
