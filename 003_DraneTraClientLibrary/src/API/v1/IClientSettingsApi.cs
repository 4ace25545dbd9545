/*
 * Declares organisation-scoped client setting operations: add, get, page, update and delete, each
 * taking the organisation id first. Single reads and writes use ClientSettingDto, while pages hold
 * PagedClientSettingDto instead.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IClientSettingsApi
    {
        Task<ApiRequestResult<ClientSettingDto>> AddAsync(
          int organisationId, AddClientSettingDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteAsync(
          int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<ClientSettingDto>> GetAsync(
          int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<PagedClientSettingDto>>> GetPageAsync(
          int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike most paged calls here, the long overload adds only ordering, with no options or
        /// filter.
        /// </summary>
        Task<ApiRequestResult<PageDto<PagedClientSettingDto>>> GetPageAsync(
          int organisationId, int pageIndex, int pageSize, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<ClientSettingDto>> UpdateAsync(
          int organisationId, int id, UpdateClientSettingDto dto, CancellationToken cancellationToken = default);
    }
}
