using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides user management functionality through the API.
    /// </summary>
    public interface IUsersApi
    {
        /// <summary>
        /// Adds a new user in an organisation.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="dto">The user data to create.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserDto>> AddUserAsync(int organisationId, CreateUserDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a user by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Disables a user by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to disable.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DisableUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Enables a user by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to enable.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> EnableUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets details about the authenticated user and their organisation roles.
        /// </summary>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        [Obsolete]
        Task<ApiRequestResult<MeDto>> GetMeAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a user by its ID.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to get information about.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserDto>> GetUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a user by its ID.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to get information about.</param>
        /// <param name="options">Options used when getting the user.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserDto>> GetUserAsync(int organisationId, int id, UserRequestOptions options, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of users within a given organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to get the users from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of users to return.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<UserDto>>> GetUsersAsync(
            int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of users within a given organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to get the users from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of users to return.</param>
        /// <param name="options">Options used when getting the users.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of users by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<UserDto>>> GetUsersAsync(
            int organisationId, int pageIndex, int pageSize, UserRequestOptions options,
            UserRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Marks user as hidden, preventing modifications and access.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to hide.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> HideUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Re-sends an invitation email to notify the user of its account and guide them to complete the registration procedure.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to re-send the invitation email to.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> ResendInvitationToUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets roles of the specified user by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to set the roles of.</param>
        /// <param name="dto">The list of role IDs to set. This list overrides the previously set roles.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> SetOrganisationRolesAsync(int organisationId, int id, SetOrganisationRolesDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unhides a user.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to unhide.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> UnhideUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the organisation ownership to a specified user.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to give ownership.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> AssignOrganisationOwnership(int organisationId, int id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates the specified user by ID.
        /// </summary>
        /// <param name="organisationId">The database ID of the organisation the user belongs to.</param>
        /// <param name="id">The database ID of the user to update.</param>
        /// <param name="dto">The user data to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<UserDto>> UpdateUserAsync(int organisationId, int id, UpdateUserDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Assigns a free licence to the specified user.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to assign the licence to.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> AssignLicenceToUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Revokes the user license from the specified user.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the user belongs to.</param>
        /// <param name="id">The ID of the user to revoke the licence from.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> RevokeLicenceFromUserAsync(int organisationId, int id, CancellationToken cancellationToken = default);
    }
}
