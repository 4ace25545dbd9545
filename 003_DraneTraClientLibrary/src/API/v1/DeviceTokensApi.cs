using DraneTra.ClientLibrary.Resources;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Registers a device with its push token in an organisation.
    /// </summary>
    public class RegisterDeviceDto
    {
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
    /// Each call POSTs its body with the token and returns no data.
    /// </summary>
    public class DeviceTokensApi : ApiBase, IDeviceTokensApi
    {
        public DeviceTokensApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        public Task<ApiRequestResult> RegisterDeviceAsync(int organisationId, RegisterDeviceDto dto, CancellationToken cancellationToken = default)
            => PostAsync(FormatResourceUrl("organisation/{0}/devicetokens", organisationId), dto, cancellationToken);

        public Task<ApiRequestResult> RevokeTokenAsync(RevokeDeviceTokenDto dto, CancellationToken cancellationToken = default)
            => PostAsync(FormatResourceUrl("devicetokens/revoke"), dto, cancellationToken);

        public Task<ApiRequestResult> UpdateTokenAsync(UpdateDeviceTokenDto dto, CancellationToken cancellationToken = default)
            => PostAsync(FormatResourceUrl("devicetokens/update"), dto, cancellationToken);

        private async Task<ApiRequestResult> PostAsync<T>(string resource, T dto, CancellationToken cancellationToken)
        {
            if (dto is null)
                throw new ArgumentNullException(nameof(dto));

            try
            {
                var response = await communicationService.PostAsJsonAsync(resource, dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }
    }
}
