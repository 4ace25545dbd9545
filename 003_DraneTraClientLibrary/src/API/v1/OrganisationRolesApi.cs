/*
 * Wraps the version 1 organisation role endpoints under
 * organisation/{organisationId}/organisationRoles, plus the organisation-independent
 * organisationRoles/privileges list. Reads go through the inherited GetResourceAsync, with paging,
 * ordering, filter and include options turned into QueryParameter lists by two private
 * ToQueryParameterList overloads. Add, update and delete call communicationService directly and
 * translate the response into an ApiRequestResult, returning thrown exceptions as error results.
 * The shorter Get overloads delegate to the full ones with null options, filter and order, so
 * defaulting happens in the helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Declares no fields; the constructor hands the communicationService and version 1.0 to
    /// ApiBase.
    /// </summary>
    public class OrganisationRolesApi : ApiBase, IOrganisationRolesApi
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OrganisationRolesApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        /// <summary>
        /// Get all privileges
        /// </summary>
        public async Task<ApiRequestResult<List<PrivilegeInfoDto>>> GetPrivilegesAsync(CancellationToken cancellationToken = default)
        {
            // Not scoped to an organisation and takes no query parameters, so it uses the
            // GetResourceAsync overload without a parameter list.
            return await GetResourceAsync<List<PrivilegeInfoDto>>(FormatResourceUrl("organisationRoles/privileges"), cancellationToken);
        }

        /// <summary>
        /// Add a new Organisation Role
        /// </summary>
        public async Task<ApiRequestResult<OrganisationRoleDto>> AddOrganisationRoleAsync(int organisationId, AddOrganisationRoleDto dto, CancellationToken cancellationToken = default)
        {
            // Thrown outside the try block, so a null dto faults the returned task with
            // ArgumentNullException instead of producing an error result.
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                HttpResponseMessage response = await communicationService
                    .PostAsJsonAsync(FormatResourceUrl($"organisation/{organisationId}/organisationRoles"), dto, cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    // Whatever DeserializeJsonContent returns is wrapped in Ok, including null;
                    // UpdateOrganisationRoleAsync handles that case differently.
                    return ApiRequestResult<OrganisationRoleDto>.Ok(await response.DeserializeJsonContent<OrganisationRoleDto>());
                }

                RequestError error = response.StatusCodeToRequestError();
                ValidationProblemDetails problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult<OrganisationRoleDto>.Error(error, problem);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<OrganisationRoleDto>.Error(ex);
            }
        }

        /// <summary>
        /// Update an existing Organisation Role
        /// </summary>
        public async Task<ApiRequestResult<OrganisationRoleDto>> UpdateOrganisationRoleAsync(int organisationId, int id, UpdateOrganisationRoleDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                // The update is a POST to the role's own URL, e.g.
                // organisation/3/organisationRoles/9 for organisationId 3 and id 9.
                HttpResponseMessage response = await communicationService
                    .PostAsJsonAsync(FormatResourceUrl($"organisation/{organisationId}/organisationRoles/{id}"), dto, cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    OrganisationRoleDto organisationRole = await response.DeserializeJsonContent<OrganisationRoleDto>();
                    // A success status whose body deserializes to null is reported as
                    // RequestError.ParseResponseError with no problem details, so this method only
                    // returns Ok with a non-null role.
                    if (organisationRole != null)
                    {
                        return ApiRequestResult<OrganisationRoleDto>.Ok(organisationRole);
                    }

                    return ApiRequestResult<OrganisationRoleDto>.Error(RequestError.ParseResponseError, null);
                }

                RequestError error = response.StatusCodeToRequestError();
                ValidationProblemDetails problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult<OrganisationRoleDto>.Error(error, problem);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<OrganisationRoleDto>.Error(ex);
            }
        }

        /// <summary>
        /// Delete an existing Organisation Role
        /// </summary>
        public async Task<ApiRequestResult> DeleteOrganisationRoleAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // DELETE with no body; success yields the non-generic Ok, failure pairs the mapped
                // status with any ValidationProblemDetails from the body, and any exception
                // becomes Error(ex).
                HttpResponseMessage response = await communicationService
                    .DeleteAsync(FormatResourceUrl($"organisation/{organisationId}/organisationRoles/{id}"), cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                RequestError error = response.StatusCodeToRequestError();
                ValidationProblemDetails problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult.Error(error, problem);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Get an existing Organisation Role
        /// </summary>
        public Task<ApiRequestResult<OrganisationRoleDto>> GetOrganisationRoleAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Returns the inner task directly rather than awaiting it; null options makes
            // ToQueryParameterList return an empty list, so no include flags are sent.
            return GetOrganisationRoleAsync(organisationId, id, null, cancellationToken);
        }

        /// <summary>
        /// Get an existing Organisation Role
        /// </summary>
        public async Task<ApiRequestResult<OrganisationRoleDto>> GetOrganisationRoleAsync(int organisationId, int id, OrganisationRoleRequestOptions options, CancellationToken cancellationToken = default)
        {
            var queryParameters = ToQueryParameterList(options);
            return await GetResourceAsync<OrganisationRoleDto>(FormatResourceUrl($"organisation/{organisationId}/organisationRoles/{id}"), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Retrieve a paged collection of organisation roles
        /// </summary>
        public Task<ApiRequestResult<PageDto<OrganisationRoleDto>>> GetOrganisationRolesAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
        {
            // Passes null for options, filter and order; the helpers turn the first two into empty
            // lists, and order reaches ToQueryParameterValueString as null.
            return GetOrganisationRolesAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        /// <summary>
        /// Retrieve a paged collection of organisation roles
        /// </summary>
        public async Task<ApiRequestResult<PageDto<OrganisationRoleDto>>> GetOrganisationRolesAsync(int organisationId, int pageIndex, int pageSize, OrganisationRoleRequestOptions options, OrganisationRoleRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            // Paging and orderBy are added first without Sanitise; filter parameters follow, then
            // options, the same order NotificationsApi uses.
            var queryParameters = new List<QueryParameter>()
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString())
            };

            // AddRange needs non-null lists, which is why both helpers return an empty list for
            // null input.
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<OrganisationRoleDto>>(FormatResourceUrl($"organisation/{organisationId}/organisationRoles"), queryParameters, cancellationToken);
        }


        /// <summary>
        /// Converts the options to a list of <see cref="QueryParameter"/>s
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(OrganisationRoleRequestOptions options)
        {
            // Unlike the NotificationsApi helpers these are private instance methods, though they
            // read no instance state.
            if (options == null)
            {
                return new List<QueryParameter>();
            }

            // Sends includePrivileges and includeMetaData as their nullable values, then runs the
            // list through Sanitise.
            return new List<QueryParameter>()
            {
                new QueryParameter("includePrivileges", options.IncludePrivileges),
                new QueryParameter("includeMetaData", options.IncludeMetaData)
            }
            .Sanitise();
        }

        /// <summary>
        /// Converts the filter to a list of <see cref="QueryParameter"/>s
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(OrganisationRoleRequestFilter filter)
        {
            if (filter == null)
            {
                return new List<QueryParameter>();
            }

            // Adds name and description to the fields the notification filter sends; strings go
            // through ToNullIfEmpty, date bounds pass unchanged, and FreeTextSearch is sent as
            // search.
            return new List<QueryParameter>()
            {
                new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),

                new QueryParameter("name", filter.Name.ToNullIfEmpty()),
                new QueryParameter("description", filter.Description.ToNullIfEmpty()),

                new QueryParameter("createdBy", filter.CreatedBy.ToNullIfEmpty()),
                new QueryParameter("createdAfter", filter.CreatedAfter),
                new QueryParameter("createdBefore", filter.CreatedBefore),

                new QueryParameter("updatedBy", filter.UpdatedBy.ToNullIfEmpty()),
                new QueryParameter("updatedAfter", filter.UpdatedAfter),
                new QueryParameter("updatedBefore", filter.UpdatedBefore)
            }
            .Sanitise();
        }
    }
}
