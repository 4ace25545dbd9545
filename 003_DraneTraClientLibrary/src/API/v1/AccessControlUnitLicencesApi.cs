/*
 * Client for an organisation's access control unit licences: deleting one licence, reading licence
 * statistics, and reading a page of licences with an optional filter and sort order. Each call
 * builds a resource URL under organisation/{id}/AccessControlUnitLicences and goes either straight
 * through the communication service or through the inherited GetResourceAsync helper, with API
 * version 1.0 given to the base class. Deletion turns every failure into an ApiRequestResult error
 * instead of throwing. The filter is turned into query parameters and sanitised so that unset
 * criteria are left out of the request.
 */
using DraneTra.ClientLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessControlUnitLicencesApi : ApiBase, IAccessControlUnitLicencesApi
    {
        public AccessControlUnitLicencesApi(ICommunicationService communicationService)
            : base(communicationService, new ApiVersion(1, 0))
        {
        }

        /// <summary>
        /// Returns Ok for a success status code. Otherwise it maps the status code to a request
        /// error and reads the response body as validation details. Any exception, including one
        /// raised while reading that body, becomes an error result.
        /// </summary>
        public async Task<ApiRequestResult> DeleteAccessControlUnitLicenceAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService.DeleteAsync(FormatResourceUrl("organisation/{0}/AccessControlUnitLicences/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode == true)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();
                var validationResults = await response.DeserializeJsonContent<Resources.ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationResults);
            }
            catch (Exception exception)
            {
                return ApiRequestResult.Error(exception);
            }
        }

        public async Task<ApiRequestResult<AccessControlUnitLicenceStatisticsDto>> GetStatisticsAsync(int organisationId, CancellationToken cancellationToken = default)
        {
            return await this.GetResourceAsync<AccessControlUnitLicenceStatisticsDto>(FormatResourceUrl("organisation/{0}/AccessControlUnitLicences/statistics", organisationId), null, cancellationToken);
        }

        /// <summary>
        /// Convenience overload that sends no options, filter or ordering.
        /// </summary>
        public Task<ApiRequestResult<PageDto<AccessControlUnitLicenceDto>>> GetAccessControlUnitLicencesAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
        {
            return GetAccessControlUnitLicencesAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        /// <summary>
        /// The order list becomes one orderBy value, such as "Name_asc"; a null or empty list gives
        /// an empty string. Paging and ordering values are sent as given, and only the filter's
        /// parameters pass through Sanitise.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<AccessControlUnitLicenceDto>>> GetAccessControlUnitLicencesAsync(int organisationId, int pageIndex, int pageSize, AccessControlUnitLicenceRequestOptions options, AccessControlUnitLicenceRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize",pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString())
            };
            queryParameters.AddRange(ToQueryParameterList(filter));

            return await this.GetResourceAsync<PageDto<AccessControlUnitLicenceDto>>(FormatResourceUrl("organisation/{0}/AccessControlUnitLicences", organisationId), queryParameters, cancellationToken);
        }

        /// <summary>
        /// A null filter contributes no parameters. Empty strings are first turned to null, so they
        /// are treated the same as unset nullable members, and Sanitise removes every parameter
        /// whose Value is null.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AccessControlUnitLicenceRequestFilter filter)
        {
            if (filter != null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("systemId", filter.SystemId.ToNullIfEmpty()),
                    new QueryParameter("name", filter.Name.ToNullIfEmpty()),
                    new QueryParameter("isAssigned", filter.IsAssigned),
                    new QueryParameter("assignedAfter", filter.AssignedAfter),
                    new QueryParameter("assignedBefore", filter.AssignedBefore),
                    new QueryParameter("canRevokeAfter", filter.CanRevokeAfter),
                    new QueryParameter("canRevokeBefore", filter.CanRevokeBefore)
                }.Sanitise();
            }
            return new List<QueryParameter>();
        }
    }
}
