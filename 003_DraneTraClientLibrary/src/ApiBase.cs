using DraneTra.ClientLibrary.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// Base of every API class: holds the communication service and builds versioned resource
    /// paths such as "v1/organisation/5/users".
    /// </summary>
    public abstract class ApiBase
    {
        protected readonly ICommunicationService communicationService;
        private readonly ApiVersion apiVersion;

        protected ApiBase(ICommunicationService communicationService, ApiVersion apiVersion)
        {
            this.communicationService = communicationService;
            this.apiVersion = apiVersion;
        }

        /// <summary>
        /// Formats the path with invariant culture and puts "v{major}/" before it.
        /// </summary>
        protected string FormatResourceUrl(string format, params object[] args)
        {
            return $"v{apiVersion.Major}/" + string.Format(CultureInfo.InvariantCulture, format, args);
        }

        protected Task<ApiRequestResult<T>> GetResourceAsync<T>(string resource, CancellationToken cancellationToken = default)
        {
            return GetResourceAsync<T>(resource, null, cancellationToken);
        }

        /// <summary>
        /// GETs the resource with the token; a success is read as T, any other status is mapped to
        /// a RequestError with the problem details of the body, and an exception is returned as
        /// an error result.
        /// </summary>
        protected async Task<ApiRequestResult<T>> GetResourceAsync<T>(string resource, IEnumerable<QueryParameter> parameters, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService.GetAsync(resource, parameters, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<T>.Ok(await response.DeserializeJsonContent<T>().ConfigureAwait(false));
                }

                var problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<T>.Error(response.StatusCodeToRequestError(), problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<T>.Error(ex);
            }
        }
    }
}
