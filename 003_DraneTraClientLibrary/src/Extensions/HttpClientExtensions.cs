/*
 * Adds a PATCH send to HttpClient by building the request message by hand.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.Extensions
{
    internal static class HttpClientExtensions
    {
        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, string requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            // requestUri must be absolute: new Uri(string) throws on a relative path, so the
            // client's BaseAddress plays no part here.
            var request = new HttpRequestMessage
            {
                Method = new HttpMethod("PATCH"),
                RequestUri = new Uri(requestUri),
                Content = content
            };

            return client.SendAsync(request, cancellationToken);
        }
    }
}
