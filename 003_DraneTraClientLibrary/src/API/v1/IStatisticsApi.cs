using DraneTra.ClientLibrary.Resources;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides statistics management functionality through the API.
    /// </summary>
    /// <remarks>
    /// Read access to per-organisation usage statistics.
    /// </remarks>
    public interface IStatisticsApi
    {
        /// <summary>
        /// Gets usage statistics of an organisation.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the statistics of.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<StatisticsDto>> GetUsageStatisticsAsync(int organisationId, CancellationToken cancellationToken = default);
    }
}
