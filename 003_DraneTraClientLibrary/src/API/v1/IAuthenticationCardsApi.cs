#nullable enable

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Methods for interacting with authentication cards through v1 of the GALNEREL-Lock API.
	/// </summary>
	/// <remarks>
	/// Authentication cards within an organisation.
	/// </remarks>
	public interface IAuthenticationCardsApi
	{
		/// <summary>
		/// Add a new authentication card.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation in which to add the authentication card.</param>
		/// <param name="dto">Contains the settings of the authentication card that will be added.</param>
		/// <param name="cancellationToken"></param>
		Task<ApiRequestResult<AuthenticationCardDto>> AddAuthenticationCardAsync(int organisationId, AddAuthenticationCardDto dto, CancellationToken cancellationToken = default);
		
		/// <summary>
		/// Delete an authentication card.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation that contains the authentication card.</param>
		/// <param name="id">The ID of the authentication card to retrieve.</param>
		/// <param name="cancellationToken"></param>
		Task<ApiRequestResult> DeleteAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);
		
		/// <summary>
		/// Disable an authentication card.
		/// </summary>
		/// <remarks>
		/// Disable and enable keep the card stored, while delete removes it.
		/// </remarks>
		/// <param name="organisationId">The ID of the organisation that contains the authentication card.</param>
		/// <param name="id">The ID of the authentication card to retrieve.</param>
		/// <param name="cancellationToken"></param>
		Task<ApiRequestResult> DisableAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);
		
		/// <summary>
		/// Enable an authentication card.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation that contains the authentication card.</param>
		/// <param name="id">The ID of the authentication card to retrieve.</param>
		/// <param name="cancellationToken"></param>
		Task<ApiRequestResult> EnableAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);
		
		/// <summary>
		/// Retrieve an authentication card by its ID.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation that contains the authentication card.</param>
		/// <param name="id">The ID of the authentication card to retrieve.</param>
		/// <param name="cancellationToken"></param>
		Task<ApiRequestResult<AuthenticationCardDto>> GetAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default);

		/// <summary>
		/// Retrieve an authentication card by its ID.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation that contains the authentication card.</param>
		/// <param name="id">The ID of the authentication card to retrieve.</param>
		/// <param name="options">Handles any optional parameters related to the request for eager loading.</param>
		/// <param name="cancellationToken"></param>
		/// <remarks>
		/// options controls what is included in the returned card.
		/// </remarks>
		Task<ApiRequestResult<AuthenticationCardDto>> GetAuthenticationCardAsync(int organisationId, int id, AuthenticationCardRequestOptions? options, CancellationToken cancellationToken = default);

		/// <summary>
		/// Retrieve a page of authentication cards.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation in which to lookup the authentication cards.</param>
		/// <param name="pageIndex">The zero-based index of the page of authentication cards to retrieve.</param>
		/// <param name="pageSize">The size of the page of authentication cards to retrieve.</param>
		/// <param name="cancellationToken"></param>
		Task<ApiRequestResult<PageDto<AuthenticationCardDto>>> GetAuthenticationCardsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);
		
		/// <summary>
		/// Retrieve a page of authentication cards.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation in which to lookup the authentication cards.</param>
		/// <param name="pageIndex">The zero-based index of the page of authentication cards to retrieve.</param>
		/// <param name="pageSize">The size of the page of authentication cards to retrieve.</param>
		/// <param name="options">Handles any optional parameters related to the request for eager loading.</param>
		/// <param name="filter">Handles any filtering that should be done on the resulting set of authentication cards.</param>
		/// <param name="cancellationToken"></param>
		/// <remarks>
		/// Paged listing with filter and sort order.
		/// </remarks>
		Task<ApiRequestResult<PageDto<AuthenticationCardDto>>> GetAuthenticationCardsAsync(int organisationId, int pageIndex, int pageSize, AuthenticationCardRequestOptions? options, AuthenticationCardRequestFilter? filter, IEnumerable<OrderByParameter>? order, CancellationToken cancellationToken = default);

		/// <summary>
		/// Update an authentication card, changing either its user association or description.
		/// </summary>
		/// <param name="organisationId">The ID of the organisation that contains the authentication card.</param>
		/// <param name="id">The ID of the authentication card to retrieve.</param>
		/// <param name="dto">Contains the settings of the authentication card that will be updated.</param>
		/// <param name="cancellationToken"></param>
		Task<ApiRequestResult<AuthenticationCardDto>> UpdateAuthenticationCardAsync(int organisationId, int id, UpdateAuthenticationCardDto dto, CancellationToken cancellationToken = default);
	}
}
