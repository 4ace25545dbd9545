/*
 * Wraps the three device push-token calls: registering a token under an organisation, and revoking
 * or updating it by device. Each method checks its dto, POSTs it as JSON through the shared
 * communication service to a path built by FormatResourceUrl, and turns the outcome into an
 * ApiRequestResult: an empty success, a failed status with its mapped RequestError and any
 * validation problem details, or a caught exception.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using DraneTra.ClientLibrary.Resources;

    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Registers a device with its push token in an organisation.
    /// </summary>
    public class RegisterDeviceDto
    {
        /// <summary>
        /// DeviceId is raw bytes; the three request types share these same two fields and differ
        /// only in the endpoint they are posted to.
        /// </summary>
        public byte[] DeviceId { get; set; }
        public string DeviceToken { get; set; }
    }

    /// <summary>
    /// Names the device whose push token is revoked.
    /// </summary>
    public class RevokeDeviceTokenDto
    {
        public byte[] DeviceId { get; set; }
        public string DeviceToken { get; set; }
    }

    /// <summary>
    /// Replaces the push token of a registered device.
    /// </summary>
    public class UpdateDeviceTokenDto
    {
        public byte[] DeviceId { get; set; }
        public string DeviceToken { get; set; }
    }

    /// <summary>
    /// Version 1.0 client for device tokens; revoke and update are not scoped to an organisation.
    /// Each call POSTs its body with the token and returns no data; it throws only for a null dto.
    /// </summary>
    public class DeviceTokensApi : ApiBase, IDeviceTokensApi
    {
        /// <summary>
        /// Passes version 1.0 to the base class, which every request of this client then uses.
        /// </summary>
        public DeviceTokensApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0))
        {
        }

        public async Task<ApiRequestResult> RegisterDeviceAsync(int organisationId, RegisterDeviceDto dto, CancellationToken cancellationToken = default)
        {
            // The check sits outside the try block, so its ArgumentNullException reaches the
            // caller; moved inside, the catch below would turn it into an error result.
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // The organisation id fills the {0} slot, e.g. 42 gives
                // organisation/42/devicetokens as the resource part.
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/devicetokens", organisationId), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    // The response body of a successful call is not read.
                    return ApiRequestResult.Ok();
                }
                else
                {
                    RequestError requestError = response.StatusCodeToRequestError();
                    // The RequestError comes from the status code alone; the body is read
                    // afterwards only for validation problem details, and both are passed on
                    // together.
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown in the try block, including an OperationCanceledException
                // from the cancellation token, is returned as an error result rather than
                // rethrown.
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> RevokeTokenAsync(RevokeDeviceTokenDto dto, CancellationToken cancellationToken = default)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("devicetokens/revoke"), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> UpdateTokenAsync(UpdateDeviceTokenDto dto, CancellationToken cancellationToken = default)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Same handling as RevokeTokenAsync; only the path and dto type differ.
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("devicetokens/update"), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }
    }
}
