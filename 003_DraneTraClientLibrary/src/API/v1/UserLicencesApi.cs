/*
 * Wraps the version 1.0 user-licence endpoints of an organisation on top of ApiBase and the
 * injected communication service. Deleting a licence sends an HTTP DELETE and turns the reply into
 * an ApiRequestResult. Statistics and the paged listing go through GetResourceAsync instead. The
 * listing puts the paging and ordering query parameters first, then appends any filter values.
 * ToQueryParameterList turns those filter values into named parameters and passes the list through
 * Sanitise.
 */
using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public class UserLicencesApi : ApiBase, IUserLicencesApi
    {
        public UserLicencesApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        public async Task<ApiRequestResult> DeleteUserLicenceAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // The organisation and licence ids fill the two placeholders in order, so
                // organisation 5 and licence 12 give organisation/5/UserLicences/12.
                var response = await communicationService.DeleteAsync(FormatResourceUrl("organisation/{0}/UserLicences/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                // On a non-success status, the error kind comes from the status code and the body
                // is read as validation problem details, so the caller gets both in one result.
                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                // Any exception, whether from sending, from cancellation or from reading the body,
                // is returned inside the result rather than thrown.
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult<UserLicenceStatisticsDto>> GetStatisticsAsync(int organisationId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passes null for the query parameters, so the organisation id in the path is the only
            // input to the request.
            return await GetResourceAsync<UserLicenceStatisticsDto>(FormatResourceUrl("organisation/{0}/UserLicences/statistics", organisationId), null, cancellationToken);
        }

        public Task<ApiRequestResult<PageDto<UserLicenceDto>>> GetUserLicencesAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Delegates to the full overload with options, filter and order all null, so the
            // filter adds nothing to the query.
            return this.GetUserLicencesAsync(organisationId, pageIndex, pageSize, options: null, filter: null, order: null, cancellationToken: cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<UserLicenceDto>>> GetUserLicencesAsync(int organisationId, int pageIndex, int pageSize, UserLicenceRequestOptions options, UserLicenceRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default(CancellationToken))
        {
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString())
            };

            // Filter values follow the paging and ordering entries; a null filter contributes an
            // empty list.
            queryParameters.AddRange(ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<UserLicenceDto>>(FormatResourceUrl("organisation/{0}/UserLicences", organisationId), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Maps each filter property to a named query parameter. Text fields go through
        /// ToNullIfEmpty, so an empty string and an unset value are carried the same way before the
        /// list reaches Sanitise.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(UserLicenceRequestFilter filter)
        {
            if (filter is not null)
            {
                return new List<QueryParameter>
                { 
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()) ,
                    new QueryParameter("userName", filter.UserName.ToNullIfEmpty() ),
                    new QueryParameter("firstName",filter.FirstName.ToNullIfEmpty() ),
                    new QueryParameter("lastName",filter.LastName.ToNullIfEmpty() ), 
                    new QueryParameter("email",filter.Email.ToNullIfEmpty() ),
                    new QueryParameter("isAssigned", filter.IsAssigned ),
                    new QueryParameter("assignedAfter", filter.AssignedAfter ),
                    new QueryParameter("assignedBefore", filter.AssignedBefore) ,
                    new QueryParameter("canRevokeAfter", filter.CanRevokeAfter ) ,
                    new QueryParameter("canRevokeBefore", filter.CanRevokeBefore),
                }.Sanitise();
            }

            // Returning an empty list rather than null lets the caller pass the result straight to
            // AddRange.
            return new List<QueryParameter>();
        }
    }
}
