/*
 * Wraps the server-user endpoints as typed async calls over an ICommunicationService. Reads go
 * through ApiBase.GetResourceAsync with a query parameter list built from paging values, an
 * optional filter and optional include options. Writes call the communication service directly and
 * turn the HTTP response into an ApiRequestResult. Each write follows one shape: a success status
 * yields Ok; any other status yields the mapped RequestError plus the body read as
 * ValidationProblemDetails; an exception thrown during the request is caught and returned as an
 * error result instead of propagating.
 */
using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Holds no state of its own; every method builds its path and parameters from its arguments
    /// alone.
    /// </summary>
    public class ServerUsersApi : ApiBase, IServerUsersApi
    {
        /// <summary>
        /// Fixes the API version at 1.0 for this class and hands the communication service to
        /// ApiBase, where the write methods reach it through the inherited communicationService
        /// member.
        /// </summary>
        public ServerUsersApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        /// <summary>
        /// Short form that passes null options, which become an empty parameter list, so no include
        /// flags are added to the query.
        /// </summary>
        public Task<ApiRequestResult<ServerUserDto>> GetServerUserAsync(int id, CancellationToken cancellationToken = default) =>
            GetServerUserAsync(id, null, cancellationToken);

        /// <summary>
        /// Reads the fixed path serverUsers/me with no query parameters, so unlike
        /// GetServerUserAsync no include options can be passed here.
        /// </summary>
        public async Task<ApiRequestResult<ServerUserDto>> GetMeAsync(CancellationToken cancellationToken = default) =>
            await GetResourceAsync<ServerUserDto>(FormatResourceUrl("serverUsers/me"), null, cancellationToken);

        public async Task<ApiRequestResult<ServerUserDto>> GetServerUserAsync(int id, ServerUserRequestOptions options, CancellationToken cancellationToken = default)
        {
            // Null options give an empty list, not null. The id fills the {0} slot of the
            // template, so id 42 gives serverUsers/42.
            var queryParameters = ToQueryParameterList(options);
            return await GetResourceAsync<ServerUserDto>(FormatResourceUrl("serverUsers/{0}", id), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Short form with no options, filter or ordering; null filter and options add nothing,
        /// while the null orderBy is still handed to ToQueryParameterValueString.
        /// </summary>
        public Task<ApiRequestResult<PageDto<ServerUserDto>>> GetServerUsersAsync(int pageIndex, int pageSize, CancellationToken cancellationToken = default) =>
            GetServerUsersAsync(pageIndex, pageSize, null, null, null, cancellationToken);

        public async Task<ApiRequestResult<PageDto<ServerUserDto>>> GetServerUsersAsync(int pageIndex, int pageSize, ServerUserRequestOptions options,
            ServerUserRequestFilter filter, IEnumerable<OrderByParameter> orderBy, CancellationToken cancellationToken = default)
        {
            // Paging and ordering always lead the list in this order, e.g. pageIndex 2 and
            // pageSize 50 come first, followed by orderBy; unlike the filter and option lists,
            // these three entries are not passed through Sanitise.
            var queryParameters = new List<QueryParameter>
                {
                    new QueryParameter("pageIndex", pageIndex),
                    new QueryParameter("pageSize", pageSize),
                    new QueryParameter("orderBy", orderBy.ToQueryParameterValueString())
                };

            // Filter parameters are added before include options; each helper returns an empty
            // list for null, so AddRange never receives null.
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<ServerUserDto>>(FormatResourceUrl("serverUsers"), queryParameters, cancellationToken);
        }

        public async Task<ApiRequestResult<ServerUserDto>> AddServerUserAsync(CreateServerUserDto dto, CancellationToken cancellationToken = default)
        {
            // The check sits outside the try block, so a null dto reaches the caller as
            // ArgumentNullException instead of being folded into an error result.
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                // Creates a user by sending the DTO as JSON in a POST to the collection path
                // serverUsers.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("serverUsers"), dto, cancellationToken).ConfigureAwait(false);

                // On success the body is read as the created ServerUserDto and wrapped in Ok.
                if (response.IsSuccessStatusCode) { return ApiRequestResult<ServerUserDto>.Ok(await response.DeserializeJsonContent<ServerUserDto>()); }

                // On failure the status code is mapped to a RequestError first, then the body is
                // read as ValidationProblemDetails so both travel back together in the result.
                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<ServerUserDto>.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                // Exceptions from sending, reading the body or cancellation all end here, so
                // callers check the result rather than catching.
                return ApiRequestResult<ServerUserDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult<ServerUserDto>> UpdateServerUserAsync(int id, UpdateServerUserDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                // Update is sent as a POST to the item path serverUsers/{id}; the reply is handled
                // the same way as in AddServerUserAsync.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("serverUsers/{0}", id), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode) { return ApiRequestResult<ServerUserDto>.Ok(await response.DeserializeJsonContent<ServerUserDto>()); }

                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<ServerUserDto>.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<ServerUserDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult> DeleteServerUserAsync(int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // Delete sends no body and reads none on success, so the non-generic Ok carries no
                // payload.
                var response = await communicationService.DeleteAsync(FormatResourceUrl("serverUsers/{0}", id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode) { return ApiRequestResult.Ok(); }

                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> EnableServerUserAsync(int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // A POST with no body to the enable sub-path of the user; the result holds only
                // success or the error.
                var response = await communicationService.PostAsync(FormatResourceUrl("serverUsers/{0}/enable", id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode) { return ApiRequestResult.Ok(); }

                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> DisableServerUserAsync(int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // Same as EnableServerUserAsync apart from the disable sub-path.
                var response = await communicationService.PostAsync(FormatResourceUrl("serverUsers/{0}/disable", id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode) { return ApiRequestResult.Ok(); }

                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> SetManagedOrganisationsAsync(int id, OrganisationIdsDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                // Sends the organisation ID set with PUT to serverUsers/{id}/managedorganisations,
                // whereas removal below uses POST on a separate sub-path.
                var response = await communicationService.PutAsJsonAsync(FormatResourceUrl("serverUsers/{0}/managedorganisations", id), dto, cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode) { return ApiRequestResult.Ok(); }

                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> RemoveOrganisationsFromManagerAsync(int id, OrganisationIdsDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                // Takes the same OrganisationIdsDto as SetManagedOrganisationsAsync but POSTs it
                // to the remove-multiple sub-path.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("serverUsers/{0}/managedorganisations/remove-multiple", id), dto,
                    cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode) { return ApiRequestResult.Ok(); }

                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Maps four include flags one to one onto include* parameters and passes the list through
        /// Sanitise; null options yield an empty list so callers can append it directly.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(ServerUserRequestOptions options)
        {
            if (options != null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("includeRoles", options.IncludeRoles),
                    new QueryParameter("includeManagedOrganisations", options.IncludeManagedOrganisations),
                    new QueryParameter("includeChangeTrackingInformation", options.IncludeChangeTrackingInformation),
                    new QueryParameter("includeMetaData", options.IncludeMetaData)
                }.Sanitise();
            }
            else { return new List<QueryParameter>(); }
        }

        /// <summary>
        /// Thirteen filter fields become parameters, with FreeTextSearch sent under the key search;
        /// the fields wrapped in ToNullIfEmpty go through it before wrapping, the rest go in as
        /// they are, and the whole list then goes through Sanitise.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(ServerUserRequestFilter filter)
        {
            if (filter != null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("search",        filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("isDisabled",    filter.IsDisabled),
                    new QueryParameter("userName",      filter.UserName.ToNullIfEmpty()),
                    new QueryParameter("firstName",     filter.FirstName.ToNullIfEmpty()),
                    new QueryParameter("lastName",      filter.LastName.ToNullIfEmpty()),
                    new QueryParameter("tags",          filter.Tags.ToNullIfEmpty()),
                    new QueryParameter("email",         filter.Email.ToNullIfEmpty()),
                    new QueryParameter("createdBy",     filter.CreatedBy.ToNullIfEmpty()),
                    new QueryParameter("createdAfter",  filter.CreatedAfter),
                    new QueryParameter("createdBefore", filter.CreatedBefore),
                    new QueryParameter("updatedBy",     filter.UpdatedBy.ToNullIfEmpty()),
                    new QueryParameter("updatedAfter",  filter.UpdatedAfter),
                    new QueryParameter("updatedBefore", filter.UpdatedBefore)
                }.Sanitise();
            }
            else { return new List<QueryParameter>(); }
        }
    }
}
