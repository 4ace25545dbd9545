using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides server user management functionality through the API.
    /// </summary>
    public interface IServerUsersApi
    {
        /// <summary>
        /// Adds a new server user.
        /// </summary>
        /// <param name="dto">The user data to create.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<ServerUserDto>> AddServerUserAsync(CreateServerUserDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a server user by its ID.
        /// </summary>
        /// <param name="id">The ID of the server user to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteServerUserAsync(int id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Disables a server user by its ID.
        /// </summary>
        /// <param name="id">The ID of the user to disable.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DisableServerUserAsync(int id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Enables a server user by its ID.
        /// </summary>
        /// <param name="id">The ID of the user to enable.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> EnableServerUserAsync(int id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets details about the authenticated server user.
        /// </summary>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<ServerUserDto>> GetMeAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a user by its ID.
        /// </summary>
        /// <param name="id">The ID of the user to get information about.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<ServerUserDto>> GetServerUserAsync(int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a user by its ID.
        /// </summary>
        /// <param name="id">The ID of the user to get information about.</param>
        /// <param name="options">Options used when getting the user.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<ServerUserDto>> GetServerUserAsync(int id, ServerUserRequestOptions options,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of users.
        /// </summary>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of users to return.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<ServerUserDto>>> GetServerUsersAsync(
            int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of users.
        /// </summary>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of users to return.</param>
        /// <param name="options">Options used when getting the users.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="orderBy">Optional. The parameters to order the returned list of users by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<ServerUserDto>>> GetServerUsersAsync(
            int pageIndex, int pageSize, ServerUserRequestOptions options,
            ServerUserRequestFilter filter, IEnumerable<OrderByParameter> orderBy,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates the specified user by ID.
        /// </summary>
        /// <param name="id">The database ID of the user to update.</param>
        /// <param name="dto">The user data to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<ServerUserDto>> UpdateServerUserAsync(int id, UpdateServerUserDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the organisations managed by the server user with the given ID, using the
        /// organisation IDs carried in the DTO. Unlike the other update calls in this interface, it
        /// returns no DTO on success. Callers see only the plain request result, so they need a
        /// separate get call to read the user's state afterwards. The cancellation token defaults
        /// to none, the same as every other method here.
        /// </summary>
        Task<ApiRequestResult> SetManagedOrganisationsAsync(int id, OrganisationIdsDto dto,
            CancellationToken cancellationToken = default);
    }
}
