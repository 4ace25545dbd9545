/*
 * Wraps the v1 client setting endpoints of one organisation, under the
 * organisations/{0}/clientsettings path, as async calls returning ApiRequestResult values. Add and
 * update post the DTO as JSON and return the stored ClientSettingDto. Delete checks only the
 * status, and reads go through ApiBase.GetResourceAsync. HTTP failures become a RequestError with
 * any ValidationProblemDetails from the body, and exceptions inside each try become error results.
 */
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
	/// <inheritdoc cref="IClientSettingsApi"/>
	public class ClientSettingsApi : ApiBase, IClientSettingsApi
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientSettingsApi"/> class, using the provided communication service to make requests against v1 of the GALNEREL-Lock API.
		/// </summary>
		/// <param name="communicationService"></param>
		public ClientSettingsApi(ICommunicationService communicationService)
			: base(communicationService, new ApiVersion(1))
		{
		}

		/// <inheritdoc/>
		public async Task<ApiRequestResult<ClientSettingDto>> AddAsync(int organisationId, AddClientSettingDto dto, CancellationToken cancellationToken = default)
		{
			// Validated before the try, so a null dto surfaces as ArgumentNullException rather
			// than as an error result.
			if (dto == null)
			{
				throw new ArgumentNullException(nameof(dto));
			}

			try
			{
				// The path uses organisations in the plural, unlike the authentication card
				// routes; e.g. organisationId 7 fills {0} of organisations/{0}/clientsettings.
				var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisations/{0}/clientsettings", organisationId), dto, cancellationToken).ConfigureAwait(false);
				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult<ClientSettingDto>.Ok(await response
						.DeserializeJsonContent<ClientSettingDto>());
				}

				var requestError = response.StatusCodeToRequestError();
				// The error body is read with TryDeserializeJsonContent here, whereas UpdateAsync
				// and DeleteAsync use DeserializeJsonContent.
				var validationProblemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult<ClientSettingDto>.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				// Any exception inside the try, cancellation included, is returned as an error
				// result instead of thrown.
				return ApiRequestResult<ClientSettingDto>.Error(e);
			}
		}
		/// <inheritdoc/>
		public async Task<ApiRequestResult<ClientSettingDto>> UpdateAsync(int organisationId, int id, UpdateClientSettingDto dto, CancellationToken cancellationToken = default)
		{
			if (dto == null)
			{
				throw new ArgumentNullException(nameof(dto));
			}

			try
			{
				// Updating posts to the setting's own URL, the same one GetAsync and DeleteAsync
				// address, with both Key and Value in the body.
				var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisations/{0}/clientsettings/{1}", organisationId, id), dto, cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult<ClientSettingDto>.Ok(await response
						.DeserializeJsonContent<ClientSettingDto>());
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult<ClientSettingDto>.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult<ClientSettingDto>.Error(e);
			}
		}

		/// <inheritdoc/>
		public async Task<ApiRequestResult> DeleteAsync(int organisationId, int id, CancellationToken cancellationToken = default)
		{
			try
			{
				// Success carries no body, so only the status code is checked.
				var response = await communicationService.DeleteAsync(FormatResourceUrl("organisations/{0}/clientsettings/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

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

		/// <inheritdoc/>
		public async Task<ApiRequestResult<ClientSettingDto>> GetAsync(int organisationId, int id, CancellationToken cancellationToken = default)
		{
			// Uses the GetResourceAsync overload without a query parameter list, since a single
			// setting takes none.
			return await GetResourceAsync<ClientSettingDto>(FormatResourceUrl("organisations/{0}/clientsettings/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);
		}

		/// <inheritdoc/>

		public Task<ApiRequestResult<PageDto<PagedClientSettingDto>>> GetPageAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
		{
			// The null passed as order is forwarded to ToQueryParameterValueString in the full
			// overload.
			return GetPageAsync(organisationId, pageIndex, pageSize, null, cancellationToken);
		}

		/// <inheritdoc/>
		public async Task<ApiRequestResult<PageDto<PagedClientSettingDto>>> GetPageAsync(int organisationId, int pageIndex, int pageSize, IEnumerable<OrderByParameter>? order, CancellationToken cancellationToken = default)
		{
			// Only paging and ordering are sent, and this listing has no filter or include
			// options; e.g. pageIndex 2 and pageSize 10 give (pageIndex, 2) and (pageSize, 10)
			// plus an orderBy pair built from order.
			var queryParameters = new List<QueryParameter>
			{
				new QueryParameter("pageIndex", pageIndex),
				new QueryParameter("pageSize", pageSize),
				new QueryParameter("orderBy", order.ToQueryParameterValueString()),
			};

			return await GetResourceAsync<PageDto<PagedClientSettingDto>>(FormatResourceUrl("organisations/{0}/clientsettings", organisationId), queryParameters, cancellationToken).ConfigureAwait(false);
		}
	}
}
