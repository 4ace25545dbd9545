/*
 * Client for one organisation's Azure Active Directory connector. It reads the connector with a
 * GET through the base class and updates it by posting JSON to the same resource path. Both calls
 * hand back an ApiRequestResult instead of throwing when the server or transport fails.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using DraneTra.ClientLibrary.Resources;

    using System.Threading;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    public class ConnectorsApi : ApiBase, IConnectorsApi
    {
        /// <summary>
        /// Binds this client to API version 1.0 and to the shared communication service held by the
        /// base.
        /// </summary>
        public ConnectorsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0))
        {
        }

        public async Task<ApiRequestResult<AzureActiveDirectoryConnectorDto>> GetAzureActiveDirectoryConnectorAsync(int organisationId, CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<AzureActiveDirectoryConnectorDto>(FormatResourceUrl("organisation/{0}/connectors/AzureActiveDirectory", organisationId), cancellationToken).ConfigureAwait(false);
        }

        public async Task<ApiRequestResult<AzureActiveDirectoryConnectorDto>> UpdateAzureActiveDirectoryConnectorAsync(int organisationId, UpdateAzureActiveDirectoryConnectorDto dto, CancellationToken cancellationToken = default)
        {
            // A null body throws here, outside the try, so the exception reaches the caller
            // instead of becoming an error result.
            if (dto is null)
                throw new ArgumentNullException(nameof(dto));

            try
            {
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/connectors/AzureActiveDirectory", organisationId), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    // On success, the response body is read as the connector DTO and wrapped in
                    // Ok.
                    return ApiRequestResult<AzureActiveDirectoryConnectorDto>.Ok(await response.DeserializeJsonContent<AzureActiveDirectoryConnectorDto>());
                }
                else
                {
                    // On failure, the status code maps to a RequestError and the body is read as
                    // validation problem details. Both go into the error result.
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<AzureActiveDirectoryConnectorDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                // Every exception raised inside the try, including cancellation through the token,
                // comes back as an error result and is not rethrown.
                return ApiRequestResult<AzureActiveDirectoryConnectorDto>.Error(ex);
            }
        }
    }
}
