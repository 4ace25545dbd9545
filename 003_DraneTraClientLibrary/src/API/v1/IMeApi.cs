using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides functionality for managing the authenticated user's personal data.
    /// </summary>
    public interface IMeApi
    {
        /// <summary>
        /// Gets a paginated list of log entries related to the authenticated user's lock access history.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the log entries from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of log entries to return.</param>
        /// <param name="options">Options used when getting the log entries.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of log entries by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        [Obsolete("Use methods taking the organisation GUID instead.")]
        Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetMyLockAccessLogsAsync(int organisationId, int pageIndex, int pageSize, MyLockAccessLogRequestOptions options, MyLockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of log entries related to the authenticated user's lock access history.
        /// </summary>
        /// <param name="organisationGuid">The GUID of the organisation to get the log entries from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of log entries to return.</param>
        /// <param name="options">Options used when getting the log entries.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of log entries by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetMyLockAccessLogsAsync(Guid organisationGuid, int pageIndex, int pageSize, MyLockAccessLogRequestOptions options, MyLockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of notifications displayed to the authenticated user.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the notifications from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of notifications to return.</param>
        /// <param name="options">Options used when getting the notifications.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of notifications by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        [Obsolete("Use methods taking the organisation GUID instead.")]
        Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetMyNotificationsAsync(int organisationId, int pageIndex, int pageSize, MyNotificationsRequestOptions options, MyNotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of notifications displayed to the authenticated user.
        /// </summary>
        /// <param name="organisationGuid">The GUID of the organisation to get the notifications from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of notifications to return.</param>
        /// <param name="options">Options used when getting the notifications.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of notifications by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetMyNotificationsAsync(Guid organisationGuid, int pageIndex, int pageSize, MyNotificationsRequestOptions options, MyNotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets details about the authenticated user and their organisation roles.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the user belongs to.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        [Obsolete("Use methods taking the organisation GUID instead.")]
        Task<ApiRequestResult<MeDto>> GetMeAsync(int organisationId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets details about the authenticated user and their organisation roles.
        /// </summary>
        /// <param name="organisationGuid">The GUID of the organisation that the user belongs to.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<MeDto>> GetMeAsync(Guid organisationGuid,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Requests a command to acvtivate access control units as part of an unlocking request.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the user belongs to.</param>
        /// <param name="dto">The request containing the access control units to retrieve the command for.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        [Obsolete("Use methods taking the organisation GUID instead.")]
        Task<ApiRequestResult<LockAccessDto>> GetMyLockAccessCommandAsync(int organisationId, LockAccessRequestDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Requests a command to acvtivate access control units as part of an unlocking request.
        /// </summary>
        /// <param name="organisationGuid">The GUID of the organisation that the user belongs to.</param>
        /// <param name="dto">The request containing the access control units to retrieve the command for.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<LockAccessDto>> GetMyLockAccessCommandAsync(Guid organisationGuid,
            LockAccessRequestDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Requests access data for the specifed access control units, including keys and authentication credentials.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation that the user belongs to.</param>
        /// <param name="dto">The request containing the access control units to retrieve the data for.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        [Obsolete("Use methods taking the organisation GUID instead.")]
        Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> GetMyAccessDataAsync(int organisationId, AccessDataRequestDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Requests access data for the specifed access control units, including keys and authentication credentials.
        /// </summary>
        /// <param name="organisationGuid">The GUID of the organisation that the user belongs to.</param>
        /// <param name="dto">The request containing the access control units to retrieve the data for.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> GetMyAccessDataAsync(Guid organisationGuid,
            AccessDataRequestDto dto, CancellationToken cancellationToken = default);
    }
}
