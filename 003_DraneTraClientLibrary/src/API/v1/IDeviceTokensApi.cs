/*
 * Declares device registration under an organisation and revoking or updating a device token; only
 * registration takes an organisation id, and none returns a body.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IDeviceTokensApi
    {
        Task<ApiRequestResult> RegisterDeviceAsync(int organisationId, RegisterDeviceDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> RevokeTokenAsync(RevokeDeviceTokenDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> UpdateTokenAsync(UpdateDeviceTokenDto dto, CancellationToken cancellationToken = default);
    }
}
