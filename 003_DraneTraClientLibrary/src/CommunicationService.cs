/*
 * Every public overload here fixes the HTTP method and passes null or false for what it does not
 * take, then calls the private SendAsync. SendAsync builds the request from BaseUrl, the resource
 * and the query string that ToQueryString makes with ToQueryValue. It adds the bearer header when
 * a token can be had and sends the request with the instance's single HttpClient. BaseUrl and
 * TokenService are read on each send, so changing them affects only later requests. The response
 * goes back unread to the caller, such as ApiBase, which turns its status and body into a result.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// ICommunicationService over HttpClient. A request goes to BaseUrl + "/" + resource + query
    /// string; bodies are JSON written by Newtonsoft.Json; unless withoutToken is set, the token
    /// from TokenService goes in "Authorization: Bearer". Without a TokenService, or when it gives
    /// no token, the request goes without that header.
    /// </summary>
    public class CommunicationService : ICommunicationService
    {
        /// <summary>
        /// Created with the instance and used for every request it sends, so all calls through one
        /// CommunicationService share this client and its connections.
        /// </summary>
        private readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Neither argument is checked here. tokenService may be null, and baseUrl is first used
        /// when a request is built.
        /// </summary>
        public CommunicationService(string baseUrl, ITokenService tokenService)
        {
            BaseUrl = baseUrl;
            TokenService = tokenService;
        }

        /// <summary>
        /// Settable, and SendAsync reads it for each request, so a new value applies from the next
        /// call on.
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// Read on each send, and a token is asked for on every request that does not set
        /// withoutToken; nothing is cached in this class.
        /// </summary>
        public ITokenService TokenService { get; set; }

        /// <summary>
        /// The overloads below differ only in method, optional query parameters, optional JSON body
        /// and withoutToken; every one that lacks withoutToken sends with the token.
        /// </summary>
        public Task<HttpResponseMessage> GetAsync(string resource, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Get, resource, null, false, null, cancellationToken);

        public Task<HttpResponseMessage> GetAsync(string resource, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Get, resource, queryParameters, false, null, cancellationToken);

        /// <summary>
        /// A GET that still carries a JSON body, built by Json like the PUT, POST and PATCH bodies.
        /// </summary>
        public Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Get, resource, null, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Get, resource, null, withoutToken, Json(data), cancellationToken);

        public Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Get, resource, queryParameters, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Get, resource, queryParameters, withoutToken, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Put, resource, null, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Put, resource, null, withoutToken, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Put, resource, queryParameters, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Put, resource, queryParameters, withoutToken, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, null, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, null, withoutToken, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, queryParameters, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, queryParameters, withoutToken, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Patch, resource, null, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Patch, resource, null, withoutToken, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Patch, resource, queryParameters, false, Json(data), cancellationToken);

        public Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Patch, resource, queryParameters, withoutToken, Json(data), cancellationToken);

        /// <summary>
        /// POST without a body: content stays null, so the request has no Content-Type header.
        /// </summary>
        public Task<HttpResponseMessage> PostAsync(string resource, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, null, false, null, cancellationToken);

        public Task<HttpResponseMessage> PostAsync(string resource, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, null, withoutToken, null, cancellationToken);

        public Task<HttpResponseMessage> PostAsync(string resource, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, queryParameters, false, null, cancellationToken);

        public Task<HttpResponseMessage> PostAsync(string resource, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Post, resource, queryParameters, withoutToken, null, cancellationToken);

        public Task<HttpResponseMessage> DeleteAsync(string resource, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Delete, resource, null, false, null, cancellationToken);

        public Task<HttpResponseMessage> DeleteAsync(string resource, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Delete, resource, null, withoutToken, null, cancellationToken);

        public Task<HttpResponseMessage> DeleteAsync(string resource, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Delete, resource, queryParameters, false, null, cancellationToken);

        public Task<HttpResponseMessage> DeleteAsync(string resource, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default) => SendAsync(HttpMethod.Delete, resource, queryParameters, withoutToken, null, cancellationToken);

        /// <summary>
        /// Uses JsonConvert's default settings; a null data value is written as the JSON text null,
        /// not as an empty body. The content header becomes application/json with charset utf-8.
        /// </summary>
        private static HttpContent Json<T>(T data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Shared end point of all the public overloads. The token is fetched before the send, so a
        /// slow token service delays the request itself.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string resource, IEnumerable<QueryParameter> queryParameters, bool withoutToken, HttpContent content, CancellationToken cancellationToken)
        {
            // The query string goes after the combined path; for example, resource "v1/users" with
            // ("take", 10) ends in "v1/users?take=10". The using disposes the request, and with it
            // its content, once the send completes. The response is not disposed here and belongs
            // to the caller.
            using var request = new HttpRequestMessage(method, Url.CombineParts(BaseUrl, resource) + ToQueryString(queryParameters)) { Content = content };

            if (!withoutToken && TokenService != null)
            {
                // The cancellation token is passed on, so cancelling can also stop the token
                // lookup.
                var token = await TokenService.AcquireAccessTokenSilentlyAsync(cancellationToken).ConfigureAwait(false);
                // When no token is obtained, the request is still sent without the header; a 401
                // answer is then mapped by StatusCodeToRequestError to Unauthorized.
                if (token.Success)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
                }
            }

            // Network errors and cancellation are not caught here and reach the caller;
            // ApiBase.GetResourceAsync turns them into an Exception result.
            return await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// "?key=value&amp;..." with escaped values, or "" when nothing is left to send.
        /// </summary>
        private static string ToQueryString(IEnumerable<QueryParameter> queryParameters)
        {
            var pairs = new List<string>();

            // A null parameter list is treated as empty.
            foreach (var parameter in queryParameters ?? Enumerable.Empty<QueryParameter>())
            {
                // A string is itself IEnumerable of char, so it is kept whole instead of being
                // split into characters. A list value gives one pair per item; for example,
                // ("ids", new[] { 1, 2 }) becomes "ids=1&ids=2". A null parameter becomes a single
                // null value and is dropped below.
                var values = parameter?.Value is IEnumerable list && !(parameter.Value is string) ? list.Cast<object>() : new[] { parameter?.Value };

                // Null items inside a list are also skipped, so a list of only nulls adds nothing.
                foreach (var value in values.Where(value => value != null))
                {
                    // Both key and value are escaped; for example, the value "a b" is sent as
                    // "a%20b". Uri.EscapeDataString throws on a null key.
                    pairs.Add(Uri.EscapeDataString(parameter.Key) + "=" + Uri.EscapeDataString(ToQueryValue(value)));
                }
            }

            // Returns "" rather than a lone "?" when there is no pair left.
            return pairs.Count == 0 ? "" : "?" + string.Join("&", pairs);
        }

        /// <summary>
        /// The order of the cases matters. DateTime and Enum both implement IFormattable, so they
        /// must be matched before the general IFormattable case to get their own formats.
        /// </summary>
        private static string ToQueryValue(object value)
        {
            switch (value)
            {
                // bool is not IFormattable and would otherwise give "True" or "False" through
                // ToString.
                case bool flag: return flag ? "true" : "false";
                // The "o" round-trip format keeps the Kind: a UTC value ends in Z, a local one in
                // its offset, and an unspecified one has no suffix.
                case DateTime dateTime: return dateTime.ToString("o", CultureInfo.InvariantCulture);
                // "D" sends the underlying number; for example, an enum member with value 2 is
                // sent as 2 rather than by its name.
                case Enum enumValue: return enumValue.ToString("D");
                // Invariant culture keeps numbers stable; for example, 1.5 is sent as "1.5" even
                // when the current culture would write "1,5".
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                // Everything else, such as a string, uses its own ToString.
                default: return value.ToString();
            }
        }
    }
}
