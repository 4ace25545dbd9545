using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Authentication cards within an organisation.
    /// </summary>
    public interface IAuthenticationCardsApi
    {
        Task<ApiRequestResult<AuthenticationCardDto>> AddAuthenticationCardAsync(int organisationId, AddAuthenticationCardDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AuthenticationCardDto>> GetAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// options controls what is included in the returned card.
        /// </summary>
        Task<ApiRequestResult<AuthenticationCardDto>> GetAuthenticationCardAsync(int organisationId, int id, AuthenticationCardRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AuthenticationCardDto>>> GetAuthenticationCardsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Paged listing with filter and sort order.
        /// </summary>
        Task<ApiRequestResult<PageDto<AuthenticationCardDto>>> GetAuthenticationCardsAsync(int organisationId, int pageIndex, int pageSize, AuthenticationCardRequestOptions options, AuthenticationCardRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AuthenticationCardDto>> UpdateAuthenticationCardAsync(int organisationId, int id, UpdateAuthenticationCardDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Disable and enable keep the card stored, while delete removes it.
        /// </summary>
        Task<ApiRequestResult> DisableAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> EnableAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);
    }
}
