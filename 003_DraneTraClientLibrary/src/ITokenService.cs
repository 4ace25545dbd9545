/*
 * Declares silent access token acquisition, with an overload adding a forceRefresh flag, and
 * asynchronous clearing of tokens, which takes no cancellation token.
 */
using DraneTra.ClientLibrary.API.v1;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary
{
    public interface ITokenService
    {
        Task<AcquireTokenResult> AcquireAccessTokenSilentlyAsync(CancellationToken cancellationToken = default);
        Task<AcquireTokenResult> AcquireAccessTokenSilentlyAsync(bool forceRefresh, CancellationToken cancellationToken = default);
        Task ClearTokensAsync();
    }
}
