/*
 * Declares lock access log operations for an organisation: add a log from AddLockAccessLogDto,
 * read one by id, or page them. There is no update or delete here, and the add call returns a
 * LockAccessLogDto.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface ILockAccessLogsApi
    {
        Task<ApiRequestResult<LockAccessLogDto>> AddLockAccessLogAsync(
            int organisationId, AddLockAccessLogDto dto, CancellationToken cancellationToken = default);
        Task<ApiRequestResult<LockAccessLogDto>> GetLockAccessLogAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// This overload takes the same LockAccessLogRequestOptions type as the long paged read
        /// below.
        /// </summary>
        Task<ApiRequestResult<LockAccessLogDto>> GetLockAccessLogAsync(int organisationId, int id, LockAccessLogRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetLockAccessLogsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetLockAccessLogsAsync(int organisationId, int pageIndex, int pageSize, LockAccessLogRequestOptions options, LockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);
    }
}
