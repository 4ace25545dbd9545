/*
 * Declares an HTTP request layer: each call takes a resource string and returns the raw
 * HttpResponseMessage, so status checks and body parsing fall to the caller. Methods cover GET,
 * PUT, POST, PATCH and DELETE, most in four overloads that add query parameters, a withoutToken
 * flag, or both. BaseUrl and TokenService are settable properties, so they can be assigned or
 * swapped after construction.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary
{
    public interface ICommunicationService
    {
        /// <summary>
        /// Settable and kept apart from the per-call resource strings, so it can be assigned after
        /// construction and changed between calls.
        /// </summary>
        string BaseUrl { get; set; }

        /// <summary>
        /// Holds an ITokenService, the type that offers silent access token acquisition and token
        /// clearing.
        /// </summary>
        ITokenService TokenService { get; set; }

        /// <summary>
        /// The bodiless GET takes only a resource and an optional QueryParameter sequence; neither
        /// overload has a withoutToken flag.
        /// </summary>
        Task<HttpResponseMessage> GetAsync(string resource, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> GetAsync(string resource, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default);

        /// <summary>
        /// GetWithJsonAsync takes a value of any type T as data alongside the GET resource.
        /// </summary>
        Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default);

        /// <summary>
        /// Overloads with withoutToken let the caller set that flag for one request; the other
        /// overloads don't expose it.
        /// </summary>
        Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> GetWithJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default);

        /// <summary>
        /// GetWithJsonAsync, PUT, POST and PATCH follow the same four-overload pattern: data only,
        /// plus withoutToken, plus query parameters, or plus both.
        /// </summary>
        Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PutAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PostAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PatchAsJsonAsync<T>(string resource, T data, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default);

        /// <summary>
        /// PostAsync covers POST with no data argument, in the same four-overload pattern.
        /// </summary>
        Task<HttpResponseMessage> PostAsync(string resource, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PostAsync(string resource, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PostAsync(string resource, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> PostAsync(string resource, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default);

        /// <summary>
        /// DeleteAsync takes no data argument, again with the same four overloads.
        /// </summary>
        Task<HttpResponseMessage> DeleteAsync(string resource, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> DeleteAsync(string resource, bool withoutToken, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> DeleteAsync(string resource, IEnumerable<QueryParameter> queryParameters, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> DeleteAsync(string resource, IEnumerable<QueryParameter> queryParameters, bool withoutToken, CancellationToken cancellationToken = default);
    }
}
