/*
 * Declares organisation-scoped lock group operations: add, get, page, update and delete. Get and
 * page each have a short overload and a long one with LockGroupRequestOptions, and add and update
 * return a LockGroupDto.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface ILockGroupsApi
    {
        Task<ApiRequestResult<LockGroupDto>> AddLockGroupAsync(
            int organisationId, AddLockGroupDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteLockGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<LockGroupDto>> GetLockGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<LockGroupDto>> GetLockGroupAsync(int organisationId, int id, LockGroupRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<LockGroupDto>>> GetLockGroupsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Only here does order have a null default, so a caller can omit it when passing options
        /// and filter; this interface doesn't define how null is handled.
        /// </summary>
        Task<ApiRequestResult<PageDto<LockGroupDto>>> GetLockGroupsAsync(int organisationId, int pageIndex, int pageSize, LockGroupRequestOptions options, LockGroupRequestFilter filter, IEnumerable<OrderByParameter> order = null, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<LockGroupDto>> UpdateLockGroupAsync(
            int organisationId, int id, UpdateLockGroupDto dto, CancellationToken cancellationToken = default);
    }
}
