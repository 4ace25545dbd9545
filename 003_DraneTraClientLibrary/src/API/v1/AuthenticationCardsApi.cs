/*
 * Wraps the v1 authentication card endpoints of one organisation as async calls that return
 * ApiRequestResult values instead of throwing for HTTP or transport failures. Write calls post
 * JSON or empty bodies through the shared communicationService. A non-success status becomes a
 * RequestError plus any ValidationProblemDetails found in the body. Reads go through
 * ApiBase.GetResourceAsync. Paging, ordering, filter and include options are flattened into
 * QueryParameter lists by the two private ToQueryParameterList overloads, and the shorter public
 * overloads delegate to the full ones with nulls.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <inheritdoc cref="IAuthenticationCardsApi" />
	public class AuthenticationCardsApi : ApiBase, IAuthenticationCardsApi
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationCardsApi"/> class, using the provided communication service to make requests against v1 of the GALNEREL-Lock API.
		/// </summary>
		/// <param name="communicationService"></param>
		public AuthenticationCardsApi(ICommunicationService communicationService)
			: base(communicationService, new ApiVersion(1))
		{
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult<AuthenticationCardDto>> AddAuthenticationCardAsync(int organisationId, AddAuthenticationCardDto dto, CancellationToken cancellationToken = default)
		{
			// Checked before the try block, so a null dto reaches the caller as
			// ArgumentNullException rather than as an error result.
			if (dto == null) throw new ArgumentNullException(nameof(dto));

			try
			{
				// Uses the PostAsJsonAsync overload without the boolean flag that the
				// AuthenticationApi token and password calls pass as true.
				var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/authenticationcards", organisationId), dto, cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult<AuthenticationCardDto>.Ok(await response
						.DeserializeJsonContent<AuthenticationCardDto>());
				}

				// Reached only for a non-success status: the status picks the RequestError, and
				// the body is then read as ValidationProblemDetails so any problem details travel
				// back with it.
				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult<AuthenticationCardDto>.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				// Any exception thrown inside the try, an OperationCanceledException included, is
				// returned as an error result instead of propagating.
				return ApiRequestResult<AuthenticationCardDto>.Error(e);
			}
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult> DeleteAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default)
		{
			try
			{
				// Deletion is an HTTP DELETE on the card's own URL; e.g. organisationId 3 and id
				// 42 fill {0} and {1} of organisation/{0}/authenticationcards/{1}.
				var response = await communicationService.DeleteAsync(FormatResourceUrl("organisation/{0}/authenticationcards/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult.Ok();
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult.Error(e);
			}
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult> DisableAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default)
		{
			try
			{
				var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/authenticationcards/{1}/disable", organisationId, id), cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult.Ok();
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult.Error(e);
			}
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult> EnableAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default)
		{
			try
			{
				// Mirrors DisableAuthenticationCardAsync with the enable sub-path; success carries
				// no body, so only the status is checked.
				var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/authenticationcards/{1}/enable", organisationId, id), cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult.Ok();
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult.Error(e);
			}
		}


		/// <inheritdoc />
		public Task<ApiRequestResult<AuthenticationCardDto>> GetAuthenticationCardAsync(int organisationId, int id, CancellationToken cancellationToken = default)
		{
			// Null options make ToQueryParameterList return an empty list, so no include flags are
			// sent.
			return GetAuthenticationCardAsync(organisationId, id, null, cancellationToken);
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult<AuthenticationCardDto>> GetAuthenticationCardAsync(int organisationId, int id, AuthenticationCardRequestOptions? options, CancellationToken cancellationToken = default)
		{
			// options is typed AuthenticationCardRequestOptions?, which selects the matching
			// private overload; a bare null literal here would be ambiguous between the two
			// ToQueryParameterList overloads and would not compile.
			var queryParameters = ToQueryParameterList(options);

			return await GetResourceAsync<AuthenticationCardDto>(FormatResourceUrl("organisation/{0}/authenticationcards/{1}", organisationId, id), queryParameters, cancellationToken);
		}


		/// <inheritdoc />
		public Task<ApiRequestResult<PageDto<AuthenticationCardDto>>> GetAuthenticationCardsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
		{
			// Nulls for options, filter and order leave only the paging pairs and an orderBy pair
			// built from a null sequence.
			return GetAuthenticationCardsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult<PageDto<AuthenticationCardDto>>> GetAuthenticationCardsAsync(int organisationId, int pageIndex, int pageSize, AuthenticationCardRequestOptions? options, AuthenticationCardRequestFilter? filter, IEnumerable<OrderByParameter>? order, CancellationToken cancellationToken = default)
		{
			// Paging and ordering come first, then filter values, then include flags; e.g.
			// pageIndex 0 and pageSize 25 give the pairs (pageIndex, 0) and (pageSize, 25) ahead
			// of the rest. A null order is legal here because ToQueryParameterValueString is
			// called as an extension method.
			var queryParameters = new List<QueryParameter>
			{
				new QueryParameter("pageIndex", pageIndex),
				new QueryParameter("pageSize", pageSize),
				new QueryParameter("orderBy", order.ToQueryParameterValueString()),
			};
			// A null filter or null options add nothing, since both overloads return an empty list
			// for null.
			queryParameters.AddRange(ToQueryParameterList(filter));
			queryParameters.AddRange(ToQueryParameterList(options));

			return await GetResourceAsync<PageDto<AuthenticationCardDto>>(FormatResourceUrl("organisation/{0}/authenticationcards", organisationId), queryParameters, cancellationToken);
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult<AuthenticationCardDto>> UpdateAuthenticationCardAsync(int organisationId, int id, UpdateAuthenticationCardDto dto, CancellationToken cancellationToken = default)
		{
			if (dto == null) throw new ArgumentNullException(nameof(dto));

			try
			{
				// Updates by POST to the same URL that GetAuthenticationCardAsync reads from,
				// sending the whole UpdateAuthenticationCardDto as JSON.
				var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/authenticationcards/{1}", organisationId, id), dto, cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					var authCardDto = await response.DeserializeJsonContent<AuthenticationCardDto>();
					// A success status whose body deserializes to null is reported as
					// ParseResponseError rather than as an Ok result holding null.
					if (authCardDto != null)
					{
						return ApiRequestResult<AuthenticationCardDto>.Ok(authCardDto);
					}
					else
					{
						return ApiRequestResult<AuthenticationCardDto>.Error(RequestError.ParseResponseError);
					}
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult<AuthenticationCardDto>.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult<AuthenticationCardDto>.Error(e);
			}
		}

		/// <summary>
		/// Returns a new list in every case, so callers can AddRange it into their own list; both
		/// include flags are added before Sanitise runs.
		/// </summary>
		List<QueryParameter> ToQueryParameterList(AuthenticationCardRequestOptions? options)
		{
			if (options != null)
			{
				return new List<QueryParameter>()
				{
					new QueryParameter("includeUser",  options.IncludeUser),
					new QueryParameter("includeMetaData", options.IncludeMetaData)
				}.Sanitise();
			}
			else
			{
				return new List<QueryParameter>();
			}
		}

		/// <summary>
		/// Each filter field maps to one query name, with FreeTextSearch sent as search.
		/// FreeTextSearch, UID, Data, Description, CreatedBy and UpdatedBy pass through
		/// ToNullIfEmpty, while the other fields go in as they stand before the list goes through
		/// Sanitise.
		/// </summary>
		List<QueryParameter> ToQueryParameterList(AuthenticationCardRequestFilter? filter)
		{
			if (filter != null)
			{
				return new List<QueryParameter>()
				{
					new QueryParameter("search",  filter.FreeTextSearch.ToNullIfEmpty()),
					new QueryParameter("uid",  filter.UID.ToNullIfEmpty()),
					new QueryParameter("data",  filter.Data.ToNullIfEmpty()),
					new QueryParameter("description",  filter.Description.ToNullIfEmpty()),
					new QueryParameter("isDisabled",  filter.IsDisabled),
					new QueryParameter("userId",  filter.UserId),
					new QueryParameter("userDisplayName",  filter.UserDisplayName),
					new QueryParameter("createdBy",  filter.CreatedBy.ToNullIfEmpty()),
					new QueryParameter("createdAfter",  filter.CreatedAfter),
					new QueryParameter("createdBefore", filter.CreatedBefore),
					new QueryParameter("updatedBy",  filter.UpdatedBy.ToNullIfEmpty()),
					new QueryParameter("updatedAfter",  filter.UpdatedAfter),
					new QueryParameter("updatedBefore",  filter.UpdatedBefore),
				}.Sanitise();
			}
			else
			{
				return new List<QueryParameter>();
			}
		}
	}
}
