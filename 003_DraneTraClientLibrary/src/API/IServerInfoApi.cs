/*
 * Declares one call that fetches server information, wrapped in an ApiRequestResult.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API
{
    public interface IServerInfoApi
    {
        Task<ApiRequestResult<ServerInfoDto>> GetInfoAsync(CancellationToken cancellationToken = default);
    }
}
