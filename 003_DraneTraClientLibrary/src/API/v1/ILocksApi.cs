using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides locks (access control units) management functionality through the API.
    /// </summary>
    public interface ILocksApi
    {
        /// <summary>
        /// Gets information about an access control unit identified by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the access control unit belongs to.</param>
        /// <param name="id">The ID of the access control unit to get information about.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<LockDto>> GetLockAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets information about an access control unit identified by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the access control unit belongs to.</param>
        /// <param name="id">The ID of the access control unit to get information about.</param>
        /// <param name="options">Options used when getting the access control unit.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<LockDto>> GetLockAsync(int organisationId, int id,
            LockRequestOptions options, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of access control units in an organisation.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the access control units belong to.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of access control units to return.</param>
        /// <param name="order">Optional. The parameter to order the returned list of access control units by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<LockDto>>> GetLocksAsync(
            int organisationId, int pageIndex, int pageSize, IEnumerable<OrderByParameter> order = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of access control units in an organisation.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the access control units belong to.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of access control units to return.</param>
        /// <param name="options">Options used when getting the locks.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of access control units by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<LockDto>>> GetLocksAsync(
            int organisationId, int pageIndex, int pageSize, LockRequestOptions options,
            LockRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of extended lock states in an organisation.
        /// </summary>
        /// <param name="organisationGuid">The GUID of the organisation that the locks belong to.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of lock states to return.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameters to order the returned list of lock states by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<ExtendedLockStateDto>>> GetExtendedLockStatesAsync(
            Guid organisationGuid, int pageIndex, int pageSize, ExtendedLockStateRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the current state information about a physical lock by its ID.
        /// </summary>
        /// <param name="organisationGuid">GUID of the organisation the lock belongs to.</param>
        /// <param name="id">The ID of the lock to get.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<LockStateDto>> GetLockStateAsync(Guid organisationGuid, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates the metadata of a lock by its database ID.
        /// </summary>
        /// <param name="organisationGuid">GUID of the organisation the lock belongs to.</param>
        /// <param name="id">The ID of the lock to update.</param>
        /// <param name="dto">The lock state metdata to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> UpdateLockStateAsync(Guid organisationGuid, int id, UpdateLockStateDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates the metadata of a lock by its system ID and unit index.
        /// </summary>
        /// <param name="organisationGuid">GUID of the organisation the lock belongs to.</param>
        /// <param name="systemId">The system ID of the lock  to update.</param>
        /// <param name="index">The unit index of the lock to update.</param>
        /// <param name="dto">The lock state metdata to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> UpdateLockStateAsync(Guid organisationGuid, string systemId,
            byte index, UpdateLockStateDto dto, CancellationToken cancellationToken = default);
    }
}
