using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Represents v1 version of the Lock Group web API.
    /// </summary>
    public class LockGroupsApi
        : ApiBase, ILockGroupsApi
    {
        /// <summary>
        /// Constructs v1 version of the Lock Group web API wrapper.
        /// </summary>
        /// <param name="communicationService">The communication service instance.</param>
        public LockGroupsApi(ICommunicationService communicationService)
            : base(communicationService, new ApiVersion(major: 1, minor: 0))
        {
        }

        /// <summary>
        /// Asynchronously tells the remote service to add a new lock group to the specified organisation.
        /// </summary>
        /// <param name="organisationId">The identifier of the organisation.</param>
        /// <param name="dto">The DTO instance containing add parameters.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        public async Task<ApiRequestResult<LockGroupDto>> AddLockGroupAsync(int organisationId, AddLockGroupDto dto,
            CancellationToken cancellationToken = default)
        {
            // A null DTO is rejected before any request is sent, so this is the one argument error
            // that reaches the caller as an exception instead of an error result.
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            // Every failure after the argument check, including transport errors and cancellation,
            // comes back as an error result rather than an exception.
            try
            {
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/lockgroups", organisationId), dto, cancellationToken)
                        .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.DeserializeJsonContent<LockGroupDto>();

                    // As on the update path, a success status with no parsable body is reported
                    // as a parse error, so Ok here always carries a group.
                    return content != null
                            ? ApiRequestResult<LockGroupDto>.Ok(content)
                            : ApiRequestResult<LockGroupDto>.Error(RequestError.ParseResponseError);
                }

                // The status code is mapped to an error before the body is read, so the error kind
                // is kept even when the body holds no problem details.
                var error = response.StatusCodeToRequestError();
                var errorContent = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult<LockGroupDto>.Error(error, errorContent);
            }
            catch(Exception ex)
            {
                return ApiRequestResult<LockGroupDto>.Error(ex);
            }
        }

        /// <summary>
        /// Asynchronously tells the remote service to update an existing lock group in the specified organisation.
        /// </summary>
        /// <param name="organisationId">The identifier of the organisation.</param>
        /// <param name="id">The identifier of the group that need to be updated.</param>
        /// <param name="dto">The DTO instance containing update parameters.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        public async Task<ApiRequestResult<LockGroupDto>> UpdateLockGroupAsync(int organisationId, int id, UpdateLockGroupDto dto,
            CancellationToken cancellationToken = default)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            try
            {
                // Updates are sent with POST to the group's own URL, not PUT or PATCH.
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/lockgroups/{1}", organisationId, id), dto, cancellationToken)
                        .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.DeserializeJsonContent<LockGroupDto>();

                    // A success status with no parsable body is reported as a parse error, so Ok
                    // here always carries a group.
                    return content != null
                            ? ApiRequestResult<LockGroupDto>.Ok(content)
                            : ApiRequestResult<LockGroupDto>.Error(RequestError.ParseResponseError);
                }

                var error = response.StatusCodeToRequestError();
                var errorContent = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult<LockGroupDto>.Error(error, errorContent);
            }
            catch(Exception ex)
            {
                return ApiRequestResult<LockGroupDto>.Error(ex);
            }
        }

        /// <summary>
        /// Asynchronously tells remote service to delete an existing lock group.
        /// </summary>
        /// <param name="organisationId">The identifier of the organisation.</param>
        /// <param name="id">The identifier of the group to be deleted.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        public async Task<ApiRequestResult> DeleteLockGroupAsync(int organisationId, int id,
            CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService.DeleteAsync(
                    FormatResourceUrl("organisation/{0}/lockgroups/{1}", organisationId, id), cancellationToken)
                        .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var error = response.StatusCodeToRequestError();
                // A failed delete still tries to read validation problem details, which is how the
                // server explains refusals.
                var errorContent = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult.Error(error, errorContent);
            }
            catch(Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Asynchronously tells the remote service to extract an existing lock group from the specified organisation.
        /// </summary>
        /// <param name="organisationId">The identifier of the organisation.</param>
        /// <param name="id">The identifier of the group to retrieve.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        public Task<ApiRequestResult<LockGroupDto>> GetLockGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Passing null options adds no include flags, so the server's default composition is
            // used.
            return GetLockGroupAsync(organisationId, id, options: null, cancellationToken);
        }

        /// <summary>
        /// Asynchronously tells the remote service to extract an existing lock group from the specified organisation.
        /// </summary>
        /// <param name="organisationId">The identifier of the organisation.</param>
        /// <param name="id">The identifier of the group to retrieve.</param>
        /// <param name="options">An optional parameter object that specifies the request response's composition in details.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        public async Task<ApiRequestResult<LockGroupDto>> GetLockGroupAsync(int organisationId, int id, LockGroupRequestOptions options,
            CancellationToken cancellationToken = default)
        {
            var parameters = ToQueryParameterList(options);

            // The options become query parameters only; the group identifier and organisation go
            // in the path.
            return await GetResourceAsync<LockGroupDto>(FormatResourceUrl("organisation/{0}/lockgroups/{1}", organisationId, id),
                parameters, cancellationToken);
        }

        /// <summary>
        /// Asynchronously tells the remote service to extract a list of existing lock groups from the specified organisation.
        /// </summary>
        /// <param name="organisationId">The identifier of the organisation.</param>
        /// <param name="pageIndex">Zero-based page index.</param>
        /// <param name="pageSize">Number of items to return.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        public Task<ApiRequestResult<PageDto<LockGroupDto>>> GetLockGroupsAsync(int organisationId, int pageIndex, int pageSize,
            CancellationToken cancellationToken = default)
        {
            return GetLockGroupsAsync(organisationId, pageIndex, pageSize, options: null, filter: null, order: null, cancellationToken);
        }

        /// <summary>
        /// Asynchronously tells the remote service to extract a list of existing lock groups from the specified organisation.
        /// </summary>
        /// <param name="organisationId">The identifier of the organisation.</param>
        /// <param name="pageIndex">Zero-based page index.</param>
        /// <param name="pageSize">Number of items to return.</param>
        /// <param name="options">An optional parameter object that specifies the request response's composition in details.</param>
        /// <param name="filter">An optional parameter object that allows to filter the list result.</param>
        /// <param name="order">An optional parameter object that allows to define the sorting rules for the list result.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        public async Task<ApiRequestResult<PageDto<LockGroupDto>>> GetLockGroupsAsync(int organisationId, int pageIndex, int pageSize,
            LockGroupRequestOptions options, LockGroupRequestFilter filter, IEnumerable<OrderByParameter> order = null,
            CancellationToken cancellationToken = default)
        {
            // The orderBy parameter is always added, even when order is null; it relies on the
            // extension accepting null and on Sanitise dropping the empty value.
            var parameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            // Filter parameters come before option parameters, so a name used by both would appear
            // twice in the query.
            parameters.AddRange(ToQueryParameterList(filter));
            parameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<LockGroupDto>>(
                FormatResourceUrl("organisation/{0}/lockgroups", organisationId), parameters, cancellationToken);
        }

        /// <summary>
        /// Null options yield an empty list, so the caller can always AddRange the result.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(LockGroupRequestOptions options)
        {
            // Sanitise runs on the built list, so flags left null are dropped and never sent as
            // empty values.
            return options != null
                ? new List<QueryParameter>
                {
                    new QueryParameter("includeAccessRights", options.IncludeAccessRights),
                    new QueryParameter("includeLocks", options.IncludeLocks),
                    new QueryParameter("includeMetaData", options.IncludeMetaData)
                }.Sanitise()
                : new List<QueryParameter>();
        }

        private List<QueryParameter> ToQueryParameterList(LockGroupRequestFilter filter)
        {
            // Empty text fields are turned into null first, so an empty string does not filter on
            // "" but is left out.
            return filter != null
                ? new List<QueryParameter>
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
                }.Sanitise()
                : new List<QueryParameter>();
        }
    }
}
