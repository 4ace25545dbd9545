using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides organisation role management functionality through the API.
    /// </summary>
    public interface IOrganisationRolesApi
    {
        /// <summary>
        /// Adds a new organisation role to an organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to add the organisation role to.</param>
        /// <param name="dto">The organisation role data.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationRoleDto>> AddOrganisationRoleAsync(int organisationId, AddOrganisationRoleDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes an organisation role identified by its ID.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the organisation role belongs to.</param>
        /// <param name="id">The database ID of the organisation role to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteOrganisationRoleAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets an organisation role by its database ID.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the user belongs to.</param>
        /// <param name="id">The database ID of the organisation role to get information about. Must be an ID of a role in the specified organisation.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationRoleDto>> GetOrganisationRoleAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets an organisation role by its database ID.
        /// </summary>
        /// <param name="organisationId">ID of the organisation the user belongs to.</param>
        /// <param name="id">The database ID of the organisation role to get information about. Must be an ID of a role in the specified organisation.</param>
        /// <param name="options">Options used when getting the organisation role.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationRoleDto>> GetOrganisationRoleAsync(int organisationId, int id, OrganisationRoleRequestOptions options, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of organisation roles within a given organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to get the roles from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of organisation roles to return.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<OrganisationRoleDto>>> GetOrganisationRolesAsync(
            int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of organisation roles within a given organisation.
        /// </summary>
        /// <param name="organisationId">ID of the organisation to get the roles from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of organisation roles to return.</param>
        /// <param name="options">Options used when getting the organisation roles.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of organisation roles by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<OrganisationRoleDto>>> GetOrganisationRolesAsync(
            int organisationId, int pageIndex, int pageSize, OrganisationRoleRequestOptions options,
            OrganisationRoleRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets descriptions of all available privileges from the server.
        /// </summary>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<List<PrivilegeInfoDto>>> GetPrivilegesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates metadata of a given organisation role.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the role belongs to.</param>
        /// <param name="id">The ID of the organisation role to update.</param>
        /// <param name="dto">The organisation role metadata to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationRoleDto>> UpdateOrganisationRoleAsync(int organisationId, int id, UpdateOrganisationRoleDto dto, CancellationToken cancellationToken = default);
    }
}
