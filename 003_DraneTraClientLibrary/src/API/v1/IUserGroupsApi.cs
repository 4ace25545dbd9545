using DraneTra.ClientLibrary.Resources;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides user group management functionality through the API.
    /// </summary>
    public interface IUserGroupsApi
    {
        /// <summary>
        /// Adds a new user group to an organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to add the user group to.</param>
        /// <param name="dto">The user group data.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserGroupDto>> AddUserGroupAsync(int organisationId, AddUserGroupDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a user group identified by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user group belongs to.</param>
        /// <param name="id">The database ID of the user group to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteUserGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a user group by its database ID.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the user belongs to.</param>
        /// <param name="id">The database ID of the user group to get information about. Must be an ID of a user group in the specified organisation.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserGroupDto>> GetUserGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a user group by its database ID.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the user belongs to.</param>
        /// <param name="id">The database ID of the user group to get information about. Must be an ID of a user group in the specified organisation.</param>
        /// <param name="options">Options used when getting the user group.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserGroupDto>> GetUserGroupAsync(int organisationId, int id, UserGroupRequestOptions options, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of user groups within a given organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to get the user groups from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of user groups to return.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<UserGroupDto>>> GetUserGroupsAsync(
            int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of user groups within a given organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to get the user groups from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of user groups to return.</param>
        /// <param name="options">Options used when getting the user groups.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of user groups by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<UserGroupDto>>> GetUserGroupsAsync(
            int organisationId, int pageIndex, int pageSize, UserGroupRequestOptions options,
            UserGroupRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates metadata of a given user group.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user group belongs to.</param>
        /// <param name="id">The ID of the user group to update.</param>
        /// <param name="dto">The user group metadata to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserGroupDto>> UpdateUserGroupAsync(int organisationId, int id, UpdateUserGroupDto dto, CancellationToken cancellationToken = default);
    }
}
