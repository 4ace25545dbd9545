using DraneTra.ClientLibrary.Resources;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides user licence management functionality through the API.
    /// </summary>
    public interface IUserLicencesApi
    {
        /// <summary>
        /// Gets a paginated list of user licences of an organisation.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the licences from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of user licences to return.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<UserLicenceDto>>> GetUserLicencesAsync(
            int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of user licences of an organisation.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the licences from.</param>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of user licences to return.</param>
        /// <param name="options">Options used when getting the user licences.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of user licences by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<UserLicenceDto>>> GetUserLicencesAsync(
            int organisationId, int pageIndex, int pageSize, UserLicenceRequestOptions options, UserLicenceRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a given user licence.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation the licence belongs to.</param>
        /// <param name="id">The ID of the licence to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteUserLicenceAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets statistical information about user licences up until exaggerated future dates in all categories.
        /// </summary>
        /// <param name="organisationId">The ID of the organisation to get the licenece statistics of.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        Task<ApiRequestResult<UserLicenceStatisticsDto>> GetStatisticsAsync(int organisationId,
            CancellationToken cancellationToken = default);
    }
}
