using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary
{
    internal static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Reads the body as JSON; an empty body gives null and a body that is not JSON throws.
        /// </summary>
        internal static async Task<T> DeserializeJsonContent<T>(this HttpResponseMessage response)
        {
            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// As DeserializeJsonContent, but a body that is not JSON gives default.
        /// </summary>
        internal static async Task<T> TryDeserializeJsonContent<T>(this HttpResponseMessage response)
        {
            try
            {
                return await response.DeserializeJsonContent<T>().ConfigureAwait(false);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        internal static RequestError StatusCodeToRequestError(this HttpResponseMessage response)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.BadRequest: return RequestError.BadRequest;
                case HttpStatusCode.Unauthorized: return RequestError.Unauthorized;
                case HttpStatusCode.Forbidden: return RequestError.Forbidden;
                case HttpStatusCode.NotFound: return RequestError.ResourceNotFound;
                case HttpStatusCode.InternalServerError: return RequestError.InternalServerError;
                default: return RequestError.Unknown;
            }
        }
    }
}
