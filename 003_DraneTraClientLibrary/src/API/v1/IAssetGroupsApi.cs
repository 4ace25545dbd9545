/*
 * Declares organisation-scoped asset group operations: add from AddAssetGroupDto, get by id, page,
 * update from UpdateAssetGroupDto, and delete. Get and page each have a short overload and a long
 * one taking AssetGroupRequestOptions, with the page version also taking a filter and ordering.
 * Every call accepts an optional cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAssetGroupsApi
    {
        Task<ApiRequestResult<AssetGroupDto>> AddAssetGroupAsync(int organisationId, AddAssetGroupDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteAssetGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetGroupDto>> GetAssetGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetGroupDto>> GetAssetGroupAsync(int organisationId, int id, AssetGroupRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AssetGroupDto>>> GetAssetGroupsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AssetGroupDto>>> GetAssetGroupsAsync(int organisationId, int pageIndex, int pageSize, AssetGroupRequestOptions options, AssetGroupRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        /// <summary>
        /// Update is keyed by both organisation id and item id and returns the AssetGroupDto
        /// wrapped in a result.
        /// </summary>
        Task<ApiRequestResult<AssetGroupDto>> UpdateAssetGroupAsync(int organisationId, int id, UpdateAssetGroupDto dto, CancellationToken cancellationToken = default);
    }
}
