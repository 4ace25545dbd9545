using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Manages access rights (gathering of locks and users that are granted access).
    /// </summary>
    public class AccessRightsApi : ApiBase, IAccessRightsApi
    {
        ///<summary>Initializes a new instance of the <see cref="AccessRightsApi" /> class.</summary>
        public AccessRightsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        /// <summary>
        /// Adds a new access right (gathering of locks and users that are granted access) to an organisation.
        /// </summary>
        /// <param name="organisationId">Organisation to add the access right to.</param>
        /// <param name="dto">Request body, access right to add.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result with the created access right as payload on success.</returns>
        public async Task<ApiRequestResult<AccessRightDto>> AddAccessRightAsync(int organisationId, AddAccessRightDto dto, CancellationToken cancellationToken = default)
        {
            // The null check sits outside the try block, so a missing body reaches the caller as
            // an ArgumentNullException instead of being folded into an error result.
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            // Any exception from sending the request or reading the response is caught below and
            // returned as an error result, so callers check the result rather than catching.
            try
            {
                var response = await communicationService
                .PostAsJsonAsync(FormatResourceUrl("organisation/{0}/accessrights", organisationId), dto, cancellationToken)
                .ConfigureAwait(false);

                // Only a success status leads to reading the body as an access right. Every other
                // status falls through to the error path.
                if (response.IsSuccessStatusCode)
                {
                    var resource = await response.DeserializeJsonContent<AccessRightDto>();
                    return ApiRequestResult<AccessRightDto>.Ok(resource);
                }

                // On failure the status code gives the error kind, and the body is read as
                // validation problem details to carry the server's field messages.
                var requestError = response.StatusCodeToRequestError();
                var error = await response.TryDeserializeJsonContent<ValidationProblemDetails>()
                .ConfigureAwait(false);
                return ApiRequestResult<AccessRightDto>.Error(requestError, error);
            }
            catch (Exception ex)
            {
                // The exception itself travels in the result, so the cause is still available to
                // callers even though nothing is thrown.
                return ApiRequestResult<AccessRightDto>.Error(ex);
            }
        }

        /// <summary>
        /// Updates an access right (gathering of locks and users that are granted access) for an organisation.
        /// </summary>
        /// <param name="organisationId">Organisation the access right exists in.</param>
        /// <param name="id">Id of the access right to update.</param>
        /// <param name="dto">Request body, parameters to update the access right with.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result with the updated access right as payload on success.</returns>
        public async Task<ApiRequestResult<AccessRightDto>> UpdateAccessRightAsync(int organisationId, int id, UpdateAccessRightDto dto, CancellationToken cancellationToken = default)
        {
            // As with adding, a null body is rejected before the request and is thrown rather than
            // returned as a result.
            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            try
            {
                var response = await communicationService
                .PostAsJsonAsync(FormatResourceUrl("organisation/{0}/accessrights/{1}", organisationId, id), dto, cancellationToken)
                .ConfigureAwait(false);

                // Success returns the updated access right from the response body.
                if (response.IsSuccessStatusCode)
                {
                    var resource = await response.DeserializeJsonContent<AccessRightDto>();
                    return ApiRequestResult<AccessRightDto>.Ok(resource);
                }

                var requestError = response.StatusCodeToRequestError();
                var error = await response.DeserializeJsonContent<ValidationProblemDetails>()
                .ConfigureAwait(false);
                return ApiRequestResult<AccessRightDto>.Error(requestError, error);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<AccessRightDto>.Error(ex);
            }
        }

        /// <summary>
        /// Deletes an access right (gathering of locks and users that are granted access) in an organisation.
        /// </summary>
        /// <param name="organisationId">Organisation the access right exists in.</param>
        /// <param name="id">Id of the access right to delete.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result without payload.</returns>
        public async Task<ApiRequestResult> DeleteAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Delete sends no body, so there is nothing to validate first. Only the organisation
            // and id select the resource.
            try
            {
                var response = await communicationService
                .DeleteAsync(FormatResourceUrl("organisation/{0}/accessrights/{1}", organisationId, id), cancellationToken)
                .ConfigureAwait(false);

                // Success carries no payload, and the body is not read on this path.
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();
                var error = await response.DeserializeJsonContent<ValidationProblemDetails>()
                .ConfigureAwait(false);
                return ApiRequestResult.Error(requestError, error);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Enables an access right (prevent it from being denied due to not being valid, runs out of uses, etc).
        /// </summary>
        /// <param name="organisationId">Organisation the access right exists in.</param>
        /// <param name="id">Id of the access right to enable.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result without payload.</returns>
        public async Task<ApiRequestResult> EnableAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Enable is a bodiless POST to the enable sub-resource of the access right.
            try
            {
                var response = await communicationService
                .PostAsync(FormatResourceUrl("organisation/{0}/accessrights/{1}/enable", organisationId, id), cancellationToken)
                .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();
                var error = await response.DeserializeJsonContent<ValidationProblemDetails>()
                .ConfigureAwait(false);
                return ApiRequestResult.Error(requestError, error);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Disables an access right (prevent it from being granted due to not being valid, runs out of uses, etc).
        /// </summary>
        /// <param name="organisationId">Organisation the access right exists in.</param>
        /// <param name="id">Id of the access right to disable.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result without payload.</returns>
        public async Task<ApiRequestResult> DisableAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Disable mirrors enable, differing only in the disable sub-resource.
            try
            {
                var response = await communicationService
                .PostAsync(FormatResourceUrl("organisation/{0}/accessrights/{1}/disable", organisationId, id), cancellationToken)
                .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();
                var error = await response.DeserializeJsonContent<ValidationProblemDetails>()
                .ConfigureAwait(false);
                return ApiRequestResult.Error(requestError, error);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Retrieves information about an access right (gathering of locks and users that are granted access) by its id.
        /// </summary>
        /// <param name="organisationId">Organisation to retrieve access right for.</param>
        /// <param name="id">Id of the access right to retrieve.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result with access right as payload on success.</returns>
        public Task<ApiRequestResult<AccessRightDto>> GetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Passing null options adds no include parameters, so the access right comes back
            // without the optional extra details.
            return GetAccessRightAsync(organisationId, id, null, cancellationToken);
        }

        /// <summary>
        /// Retrieves information about an access right (gathering of locks and users that are granted access) by its id.
        /// </summary>
        /// <param name="organisationId">Organisation to retrieve access right for.</param>
        /// <param name="id">Id of the access right to retrieve.</param>
        /// <param name="options">Allows for options, such as including extra information.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result with access right as payload on success.</returns>
        public async Task<ApiRequestResult<AccessRightDto>> GetAccessRightAsync(
        int organisationId,
        int id,
        AccessRightRequestOptions options,
        CancellationToken cancellationToken = default)
        {
            // A null options object yields an empty list, so the request then carries no query
            // parameters at all.
            var queryParameters = ToQueryParameterList(options);

            return await GetResourceAsync<AccessRightDto>(
                FormatResourceUrl("organisation/{0}/accessrights/{1}", organisationId, id),
                queryParameters, cancellationToken)
            .ConfigureAwait(false);
        }

        /// <summary>
        /// Retrieves a page of access rights (gathering of locks and users that are granted access).
        /// </summary>
        /// <param name="organisationId">Organisation to retrieve access rights for.</param>
        /// <param name="pageIndex">Which page to fetch, zero based.</param>
        /// <param name="pageSize">Number of items per page</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result with page of access rights as payload on success.</returns>
        public Task<ApiRequestResult<PageDto<AccessRightDto>>> GetAccessRightsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
        {
            // Null options, filter and order are forwarded, so only paging and ordering parameters
            // are built from this overload.
            return GetAccessRightsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        /// <summary>
        /// Retrieves a page of access rights (gathering of locks and users that are granted access).
        /// </summary>
        /// <param name="organisationId">Organisation to retrieve access rights for.</param>
        /// <param name="pageIndex">Which page to fetch, zero based.</param>
        /// <param name="pageSize">Number of items per page</param>
        /// <param name="options">Allows for options, such as including extra information.</param>
        /// <param name="filter">Filters the result, can take concrete values or ranges and multiple can be combined</param>
        /// <param name="order">List of order_by parameters - fields to order the results by.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Request result with page of access rights as payload on success.</returns>
        public async Task<ApiRequestResult<PageDto<AccessRightDto>>> GetAccessRightsAsync(
        int organisationId,
        int pageIndex,
        int pageSize,
        AccessRightRequestOptions options,
        AccessRightRequestFilter filter,
        IEnumerable<OrderByParameter> order,
        CancellationToken cancellationToken = default)
        {
            // Paging and ordering come first, and the filter and option parameters are appended
            // after them. The page index is zero based, so 0 fetches the first page.
            var queryParameters = new List<QueryParameter>()
            {
            new QueryParameter("pageIndex", pageIndex),
            new QueryParameter("pageSize", pageSize),
            new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            // Both helper methods return an empty list for null input, so these AddRange calls
            // need no null checks of their own.
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<AccessRightDto>>(
                FormatResourceUrl("organisation/{0}/accessrights", organisationId),
                queryParameters, cancellationToken)
            .ConfigureAwait(false);
        }

        /// <summary>
        /// Turns each include flag into a query parameter named after the flag, with the list
        /// passed through Sanitise before it is returned.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AccessRightRequestOptions options)
        {
            // A null options object means no extra details were asked for. An empty list keeps
            // callers free of null checks.
            if (options == null)
            {
                return new List<QueryParameter>();
            }

            return new List<QueryParameter>()
            {
            new QueryParameter("includeUsers", options.IncludeUsers),
            new QueryParameter("includeUserCount", options.IncludeUserCount),
            new QueryParameter("includeUserGroups", options.IncludeUserGroups),
            new QueryParameter("includeUserGroupCount", options.IncludeUserGroupCount),
            new QueryParameter("includeLocks", options.IncludeLocks),
            new QueryParameter("includeLockCount", options.IncludeLockCount),
            new QueryParameter("includeLockGroups", options.IncludeLockGroups),
            new QueryParameter("includeLockGroupCount", options.IncludeLockGroupCount),
            new QueryParameter("includeMetaData", options.IncludeMetaData),
            }.Sanitise();
        }

        /// <summary>
        /// Turns a filter into query parameters. Text filters pass through ToNullIfEmpty, so an
        /// empty string is handled the same as an unset value.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AccessRightRequestFilter filter)
        {
            // With no filter the list starts empty, but lock indices are still checked afterwards
            // through the null-conditional access below.
            var result = filter == null
            ? new List<QueryParameter>()
            : new List<QueryParameter>()
            {
            new QueryParameter(
            "search",
            filter.FreeTextSearch.ToNullIfEmpty()),
            new QueryParameter(
            "IsExpired",
            filter.IsExpired),
            new QueryParameter(
            "isDisabled",
            filter.IsDisabled),
            new QueryParameter(
            "useCountLesserThanOrEqual",
            filter.UseCountLesserThanOrEqual),
            new QueryParameter(
            "useCountGreaterThanOrEqual",
            filter.UseCountGreaterThanOrEqual),
            new QueryParameter(
            "name",
            filter.Name.ToNullIfEmpty()),
            new QueryParameter(
            "lockDescription",
            filter.LockDescription.ToNullIfEmpty()),
            new QueryParameter(
            "lockName",
            filter.LockName.ToNullIfEmpty()),
            new QueryParameter(
            "userFullName",
            filter.UserFullName.ToNullIfEmpty()),
            new QueryParameter(
            "createdBy",
            filter.CreatedBy.ToNullIfEmpty()),
            new QueryParameter(
            "createdAfter",
            filter.CreatedAfter),
            new QueryParameter(
            "createdBefore",
            filter.CreatedBefore),
            new QueryParameter(
            "updatedBy",
            filter.UpdatedBy.ToNullIfEmpty()),
            new QueryParameter(
            "updatedAfter",
            filter.UpdatedAfter),
            new QueryParameter(
            "updatedBefore",
            filter.UpdatedBefore),
            }.Sanitise();

            // The null-conditional access covers both a null filter and a null list. The list
            // starts empty, but the property has a public setter and can be set to null.
            if (filter?.LockIndices != null)
            {
                // Each lock index becomes its own repeated "lockIndex" parameter. For example,
                // indices 2 and 5 give lockIndex=2 and lockIndex=5. These are added after Sanitise
                // has run on the other filter parameters.
                result.AddRange(filter.LockIndices.Select(lockIndex => new QueryParameter("lockIndex", lockIndex)));
            }

            return result;
        }
    }
}
