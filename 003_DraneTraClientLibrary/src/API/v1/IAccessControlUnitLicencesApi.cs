/*
 * Declares licence queries scoped by organisation: paged listing, deletion by id and statistics.
 * The short listing overload takes only paging, while the long one adds request options, a filter
 * and ordering. Every call returns an ApiRequestResult and accepts an optional cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAccessControlUnitLicencesApi
    {
        Task<ApiRequestResult<PageDto<AccessControlUnitLicenceDto>>> GetAccessControlUnitLicencesAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AccessControlUnitLicenceDto>>> GetAccessControlUnitLicencesAsync(int organisationId, int pageIndex, int pageSize, AccessControlUnitLicenceRequestOptions options, AccessControlUnitLicenceRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteAccessControlUnitLicenceAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AccessControlUnitLicenceStatisticsDto>> GetStatisticsAsync(int organisationId, CancellationToken cancellationToken = default);
    }
}
