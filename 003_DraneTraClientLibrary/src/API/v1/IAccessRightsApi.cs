/*
 * Declares organisation-scoped access right operations: add, get, page, update, delete, and enable
 * or disable by id. Reads come as a plain overload and one with AccessRightRequestOptions, and the
 * paged variant also takes a filter and an ordering list. Add and update return an AccessRightDto;
 * the rest return a body-less ApiRequestResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAccessRightsApi
    {
        Task<ApiRequestResult<AccessRightDto>> AddAccessRightAsync(int organisationId, AddAccessRightDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Disable and enable are separate calls that act on the id alone, with no DTO.
        /// </summary>
        Task<ApiRequestResult> DisableAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> EnableAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AccessRightDto>> GetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AccessRightDto>> GetAccessRightAsync(int organisationId, int id, AccessRightRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AccessRightDto>>> GetAccessRightsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// order is a sequence of OrderByParameter, so more than one sort key can be passed.
        /// </summary>
        Task<ApiRequestResult<PageDto<AccessRightDto>>> GetAccessRightsAsync(int organisationId, int pageIndex, int pageSize, AccessRightRequestOptions options, AccessRightRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AccessRightDto>> UpdateAccessRightAsync(int organisationId, int id, UpdateAccessRightDto dto, CancellationToken cancellationToken = default);
    }
}
