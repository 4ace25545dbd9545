using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides notification management functionality through the API.
    /// </summary>
    public interface INotificationsApi
    {
        /// <summary>
        /// Creates and distributes a push notification to a (physical) server.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the server belongs to.</param>
        /// <param name="dto">The notification to send.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PushNotificationResponseDto>> SendPushNotificationAsync(int organisationId, PushNotificationDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a notification by its database ID.
        /// </summary>
        /// <param name="organisationId">ID of the organisationthe notification belongs to.</param>
        /// <param name="notificationId">ID of the notification to get.</param>
        /// <param name="options">Options used when getting the notification.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<NotificationDto>> GetNotificationAsync(int organisationId, int notificationId, NotificationsRequestOptions options,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of notifications.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the notifications belongs to.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of notifications to return.</param>
        /// <param name="options">Options used when getting the notifications.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of notifications by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetNotificationsAsync(
            int organisationId, int pageIndex, int pageSize, NotificationsRequestOptions options,
            NotificationsRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new notification in an organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to create the notification in.</param>
        /// <param name="dto">The notification data to create.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<NotificationDto>> AddNotificationAsync(int organisationId, AddNotificationDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates metadata of a given notification.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the notification belongs to.</param>
        /// <param name="notificationId">The ID of the notification to update.</param>
        /// <param name="dto">The notification metadata to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<NotificationDto>> UpdateNotificationAsync(int organisationId, int notificationId, UpdateNotificationDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a notification by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the notification belongs to.</param>
        /// <param name="notificationId">The ID of the notification to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteNotificationAsync(int organisationId, int notificationId, CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Removes a notification from the given users.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the notification belongs to.</param>
        /// <param name="notificationId">The ID of the notification to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteFromUsersAsync(int organisationId, int notificationId, CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Gets a system notification by its database ID.
        /// </summary>
        /// <param name="notificationId">ID of the notification to get.</param>
        /// <param name="options">Options used when getting the notification.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<NotificationDto>> GetSystemNotificationAsync(int notificationId,
            NotificationsRequestOptions options,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of system notifications.
        /// </summary>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of notifications to return.</param>
        /// <param name="options">Options used when getting the notifications.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of notifications by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetSystemNotificationsAsync(
            int pageIndex, int pageSize, NotificationsRequestOptions options,
            NotificationsRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new system notification.
        /// </summary>
        /// <param name="dto">The system notification data to create.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<NotificationDto>> AddSystemNotificationAsync(AddSystemNotificationDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates metadata of a given system notification.
        /// </summary>
        /// <param name="notificationId">The ID of the notification to update.</param>
        /// <param name="dto">The system notification metadata to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<NotificationDto>> UpdateSystemNotificationAsync(int notificationId, UpdateSystemNotificationDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a system notification by its ID.
        /// </summary>
        /// <param name="notificationId">The ID of the notification to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>

        Task<ApiRequestResult> DeleteSystemNotificationAsync(int notificationId, CancellationToken cancellationToken = default);
    }
}
