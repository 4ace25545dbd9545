/*
 * Declares read-only access to asset logs within an organisation: one log by id or a page of logs,
 * each with an overload that adds request options. Only the paged overload also takes an
 * AssetLogRequestFilter and ordering; there is no add, update or delete here.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAssetLogsApi
    {
        Task<ApiRequestResult<AssetLogDto>> GetAssetLogAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AssetLogDto>> GetAssetLogAsync(int organisationId, int id, AssetLogRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AssetLogDto>>> GetAssetLogsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AssetLogDto>>> GetAssetLogsAsync(int organisationId, int pageIndex, int pageSize, AssetLogRequestOptions options, AssetLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);
    }
}
