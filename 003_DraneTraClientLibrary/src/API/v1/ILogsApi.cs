using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides log management functionality through the API.
    /// </summary>
    public interface ILogsApi
    {
        /// <summary>
        /// Gets information about a log entry identified by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the log entry belongs to.</param>
        /// <param name="id">The ID of the log entry to get information about.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<LogDto>> GetLogAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets information about a log entry identified by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the log entry belongs to.</param>
        /// <param name="id">The ID of the log entry to get information about.</param>
        /// <param name="options">Options used when getting the log entry.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<LogDto>> GetLogAsync(int organisationId, int id,
            LogRequestOptions options, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of organisation log entries.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the log entries from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of log entries to return.</param>
        /// <param name="order">Optional. The parameter to order the returned list of log entries by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<LogDto>>> GetLogsAsync(
            int organisationId, int pageIndex, int pageSize, IEnumerable<OrderByParameter> order = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of organisation log entries.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the log entries from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of log entries to return.</param>
        /// <param name="options">Options used when getting the log entries.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of log entries by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<LogDto>>> GetLogsAsync(
            int organisationId, int pageIndex, int pageSize,
            LogRequestOptions options, LogRequestFilter filter,
            IEnumerable<OrderByParameter> order = null,
            CancellationToken cancellationToken = default);
    }
}
