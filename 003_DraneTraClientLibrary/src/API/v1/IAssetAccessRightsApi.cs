/*
 * Declares organisation-scoped asset access right operations: add, get, page, update, delete, and
 * disable or enable. Each call takes the organisation id first, then the item id or paging values.
 * Calls with a body yield an AssetAccessRightDto or a page of them inside ApiRequestResult;
 * delete, disable and enable yield no body.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAssetAccessRightsApi
    {
        Task<ApiRequestResult<AssetAccessRightDto>> AddAssetAccessRightAsync(int organisationId, AddAssetAccessRightDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteAssetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetAccessRightDto>> GetAssetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetAccessRightDto>> GetAssetAccessRightAsync(int organisationId, int id, AssetAccessRightRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AssetAccessRightDto>>> GetAssetAccessRightsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Beyond pageIndex and pageSize, this overload adds request options, a filter and an
        /// ordering.
        /// </summary>
        Task<ApiRequestResult<PageDto<AssetAccessRightDto>>> GetAssetAccessRightsAsync(int organisationId, int pageIndex, int pageSize, AssetAccessRightRequestOptions options, AssetAccessRightRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetAccessRightDto>> UpdateAssetAccessRightAsync(int organisationId, int id, UpdateAssetAccessRightDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Disable and its enable counterpart below take only the id and return no body.
        /// </summary>
        Task<ApiRequestResult> DisableAssetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> EnableAssetAccessRightdAsync(int organisationId, int id, CancellationToken cancellationToken = default);
    }
}
