using DraneTra.ClientLibrary.Resources;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Read access to per-organisation usage statistics.
    /// </summary>
    public interface IStatisticsApi
    {
        /// <summary>
        /// Get organisation usage statistics
        /// </summary>
        /// <param name="organisationId">ORGANISATION ID</param>
        Task<ApiRequestResult<StatisticsDto>> GetUsageStatisticsAsync(int organisationId, CancellationToken cancellationToken = default);
    }
}
