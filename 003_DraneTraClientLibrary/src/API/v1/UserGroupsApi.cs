/*
 * Wraps the user-group endpoints, all nested under organisation/{organisationId}/usergroups, as
 * typed async calls. Reads build a query parameter list (paging and ordering first, then filter,
 * then include options) and go through ApiBase.GetResourceAsync. Writes call the communication
 * service directly, return Ok on a success status, and otherwise return the mapped RequestError
 * with the body read as ValidationProblemDetails. A null DTO throws before any request, while
 * exceptions raised during a request are returned as error results.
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
    public class UserGroupsApi : ApiBase, IUserGroupsApi
    {
        /// <summary>
        /// Pins requests to API version 1.0; no other state is held.
        /// </summary>
        public UserGroupsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }
        public async Task<ApiRequestResult<UserGroupDto>> AddUserGroupAsync(int organisationId, AddUserGroupDto dto, CancellationToken cancellationToken = default)
        {
            // Outside the try block, so a null dto throws ArgumentNullException rather than
            // becoming an error result.
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                // Creates a group by POSTing the DTO as JSON to the organisation's usergroups
                // collection.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/usergroups", organisationId), dto,
                                cancellationToken).ConfigureAwait(false);

                // Unlike UpdateUserGroupAsync, the deserialised group is not tested for null
                // before being wrapped in Ok.
                if (response.IsSuccessStatusCode) { return ApiRequestResult<UserGroupDto>.Ok(await response.DeserializeJsonContent<UserGroupDto>()); }

                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<UserGroupDto>.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<UserGroupDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult<UserGroupDto>> UpdateUserGroupAsync(int organisationId, int id, UpdateUserGroupDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                // Update is a POST to the item path; organisation 3 and group 8 give
                // organisation/3/usergroups/8.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/usergroups/{1}", organisationId, id), dto,
                                cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var userGroup = await response.DeserializeJsonContent<UserGroupDto>();

                    // A success status whose body yields no group is reported as
                    // ParseResponseError with no validation details, so an Ok from this method
                    // always carries a value.
                    if (userGroup != null) { return ApiRequestResult<UserGroupDto>.Ok(userGroup); }
                    else { return ApiRequestResult<UserGroupDto>.Error(RequestError.ParseResponseError, null); }
                }

                // Non-success path: the status is mapped first, then the body is read as
                // ValidationProblemDetails.
                var error = response.StatusCodeToRequestError();
                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<UserGroupDto>.Error(error, validationProblemDetails);
            }
            catch (Exception ex)
            {
                // Send, read and cancellation exceptions are all returned as error results instead
                // of thrown.
                return ApiRequestResult<UserGroupDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult> DeleteUserGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // Both IDs go into the path and no body is sent; the result carries only success
                // or the error.
                var response = await communicationService.DeleteAsync(FormatResourceUrl("organisation/{0}/usergroups/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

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
        /// Short form with null options, which become an empty list, so no include flags are sent.
        /// </summary>
        public Task<ApiRequestResult<UserGroupDto>> GetUserGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default) =>
            GetUserGroupAsync(organisationId, id, null, cancellationToken);

        public async Task<ApiRequestResult<UserGroupDto>> GetUserGroupAsync(int organisationId, int id, UserGroupRequestOptions options, CancellationToken cancellationToken = default)
        {
            // Null options give an empty list; otherwise the include flags go on the single-group
            // request.
            var queryParameters = ToQueryParameterList(options);
            return await GetResourceAsync<UserGroupDto>(FormatResourceUrl("organisation/{0}/usergroups/{1}", organisationId, id), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Short form that passes null options, filter and ordering.
        /// </summary>
        public Task<ApiRequestResult<PageDto<UserGroupDto>>> GetUserGroupsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default) =>
            GetUserGroupsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);

        public async Task<ApiRequestResult<PageDto<UserGroupDto>>> GetUserGroupsAsync(int organisationId, int pageIndex, int pageSize, UserGroupRequestOptions options, UserGroupRequestFilter filter, IEnumerable<OrderByParameter> order,
                                                                                                        CancellationToken cancellationToken = default)
        {
            // Paging leads the query, e.g. pageIndex 0 and pageSize 20, then the order argument
            // under the key orderBy; these entries are not passed through Sanitise.
            var queryParameters = new List<QueryParameter>
                {
                    new QueryParameter("pageIndex", pageIndex),
                    new QueryParameter("pageSize", pageSize),
                    new QueryParameter("orderBy", order.ToQueryParameterValueString())
                };

            // Filter parameters come before include options; both helpers return an empty list for
            // null.
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<UserGroupDto>>(FormatResourceUrl("organisation/{0}/usergroups", organisationId), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Five include flags map one to one onto include* parameters and the list goes through
        /// Sanitise; null options give an empty list.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(UserGroupRequestOptions options)
        {
            if (options != null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("includeOrganisationRoles", options.IncludeOrganisationRoles),
                    new QueryParameter("includeUsers", options.IncludeUsers),
                    new QueryParameter("includeAccessRights", options.IncludeAccessRights),
                    new QueryParameter("includeAccessRightGroups", options.IncludeAccessRightGroups),
                    new QueryParameter("includeMetaData", options.IncludeMetaData)
                }.Sanitise();
            }
            else { return new List<QueryParameter>(); }
        }

        /// <summary>
        /// Ten filter fields become parameters, with FreeTextSearch sent as search; string fields
        /// pass through ToNullIfEmpty, the nullable DateTime bounds go in as they are, and the list
        /// then goes through Sanitise.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(UserGroupRequestFilter filter)
        {
            if (filter != null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("name", filter.Name.ToNullIfEmpty()),
                    new QueryParameter("description", filter.Description.ToNullIfEmpty()),
                    new QueryParameter("externalId", filter.ExternalId.ToNullIfEmpty()),
                    new QueryParameter("createdBy", filter.CreatedBy.ToNullIfEmpty()),
                    new QueryParameter("createdAfter", filter.CreatedAfter),
                    new QueryParameter("createdBefore", filter.CreatedBefore),
                    new QueryParameter("updatedBy", filter.UpdatedBy.ToNullIfEmpty()),
                    new QueryParameter("updatedAfter", filter.UpdatedAfter),
                    new QueryParameter("updatedBefore", filter.UpdatedBefore)
                }.Sanitise();
            }
            else { return new List<QueryParameter>(); }
        }
    }
}
