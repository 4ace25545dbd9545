/*
 * Declares organisation-scoped asset operations: add, get by id, page, update and delete, each
 * returning an ApiRequestResult. Single and paged reads have overloads that add
 * AssetRequestOptions, and the paged one also takes an AssetRequestFilter and ordering.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAssetsApi
    {
        /// <summary>
        /// Add takes an AddAssetDto and returns an AssetDto, while update takes a separate
        /// UpdateAssetDto type.
        /// </summary>
        Task<ApiRequestResult<AssetDto>> AddAssetAsync(
            int organisationId, AddAssetDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete returns a result with no body.
        /// </summary>
        Task<ApiRequestResult> DeleteAssetAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetDto>> GetAssetAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetDto>> GetAssetAsync(int organisationId, int id, AssetRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AssetDto>>> GetAssetsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AssetDto>>> GetAssetsAsync(int organisationId, int pageIndex, int pageSize, AssetRequestOptions options, AssetRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetDto>> UpdateAssetAsync(int organisationId, int id, UpdateAssetDto dto, CancellationToken cancellationToken = default);
    }
}
