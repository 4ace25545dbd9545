using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Request body for the calling user's access data: the access control units to fetch it for.
    /// </summary>
    public class AccessDataRequestDto
    {
        public List<int> AccessControlUnitIds { get; set; }
    }

    /// <summary>
    /// Filter for the calling user's notifications; the same fields as NotificationsRequestFilter.
    /// </summary>
    public class MyNotificationsRequestFilter : NotificationsRequestFilter
    {
    }

    /// <summary>
    /// Include flags for the calling user's notifications; the same as NotificationsRequestOptions.
    /// </summary>
    public class MyNotificationsRequestOptions : NotificationsRequestOptions
    {
    }

    /// <summary>
    /// Version 1.0 client for the calling user's own data under "organisation/{0}/me". Each call
    /// takes the organisation by Guid or, obsolete, by id; both go into the same path.
    /// </summary>
    public class MeApi : ApiBase, IMeApi
    {
        public MeApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        public Task<ApiRequestResult<MeDto>> GetMeAsync(int organisationId, CancellationToken cancellationToken = default) => GetMe(organisationId, cancellationToken);

        public Task<ApiRequestResult<MeDto>> GetMeAsync(Guid organisationGuid, CancellationToken cancellationToken = default) => GetMe(organisationGuid, cancellationToken);

        public Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetMyLockAccessLogsAsync(int organisationId, int pageIndex, int pageSize, MyLockAccessLogRequestOptions options, MyLockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
            => GetMyLockAccessLogs(organisationId, pageIndex, pageSize, filter, order, cancellationToken);

        public Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetMyLockAccessLogsAsync(Guid organisationGuid, int pageIndex, int pageSize, MyLockAccessLogRequestOptions options, MyLockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
            => GetMyLockAccessLogs(organisationGuid, pageIndex, pageSize, filter, order, cancellationToken);

        public Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetMyNotificationsAsync(int organisationId, int pageIndex, int pageSize, MyNotificationsRequestOptions options, MyNotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
            => GetMyNotifications(organisationId, pageIndex, pageSize, options, filter, order, cancellationToken);

        public Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetMyNotificationsAsync(Guid organisationGuid, int pageIndex, int pageSize, MyNotificationsRequestOptions options, MyNotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
            => GetMyNotifications(organisationGuid, pageIndex, pageSize, options, filter, order, cancellationToken);

        public Task<ApiRequestResult<LockAccessDto>> GetMyLockAccessCommandAsync(int organisationId, LockAccessRequestDto dto, CancellationToken cancellationToken = default)
            => PostAsync<LockAccessRequestDto, LockAccessDto>("organisation/{0}/me/lockaccess/request-key", organisationId, dto, cancellationToken);

        public Task<ApiRequestResult<LockAccessDto>> GetMyLockAccessCommandAsync(Guid organisationGuid, LockAccessRequestDto dto, CancellationToken cancellationToken = default)
            => PostAsync<LockAccessRequestDto, LockAccessDto>("organisation/{0}/me/lockaccess/request-key", organisationGuid, dto, cancellationToken);

        public Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> GetMyAccessDataAsync(int organisationId, AccessDataRequestDto dto, CancellationToken cancellationToken = default)
            => PostAsync<AccessDataRequestDto, List<AccessControlUnitAccessDto>>("organisation/{0}/me/lockaccess/request-access-data", organisationId, dto, cancellationToken);

        public Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> GetMyAccessDataAsync(Guid organisationGuid, AccessDataRequestDto dto, CancellationToken cancellationToken = default)
            => PostAsync<AccessDataRequestDto, List<AccessControlUnitAccessDto>>("organisation/{0}/me/lockaccess/request-access-data", organisationGuid, dto, cancellationToken);

        private async Task<ApiRequestResult<MeDto>> GetMe(object organisation, CancellationToken cancellationToken)
        {
            return await GetResourceAsync<MeDto>(FormatResourceUrl("organisation/{0}/me", organisation), cancellationToken);
        }

        /// <summary>
        /// The options hold nothing yet, so only paging, order and the filter are sent.
        /// </summary>
        private async Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetMyLockAccessLogs(object organisation, int pageIndex, int pageSize, MyLockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken)
        {
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            queryParameters.AddRange(LockAccessLogsApi.ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<LockAccessLogDto>>(FormatResourceUrl("organisation/{0}/me/lockaccesslogs", organisation), queryParameters, cancellationToken);
        }

        private async Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetMyNotifications(object organisation, int pageIndex, int pageSize, MyNotificationsRequestOptions options, MyNotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken)
        {
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            if (filter != null)
            {
                queryParameters.AddRange(new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("createdBy", filter.CreatedBy.ToNullIfEmpty()),
                    new QueryParameter("createdAfter", filter.CreatedAfter),
                    new QueryParameter("createdBefore", filter.CreatedBefore),
                    new QueryParameter("updatedBy", filter.UpdatedBy.ToNullIfEmpty()),
                    new QueryParameter("updatedAfter", filter.UpdatedAfter),
                    new QueryParameter("updatedBefore", filter.UpdatedBefore)
                }.Sanitise());
            }

            if (options != null)
            {
                queryParameters.AddRange(new List<QueryParameter>
                {
                    new QueryParameter("includeUsers", options.IncludeUsers),
                    new QueryParameter("includeChangeTrackingInformation", options.IncludeChangeTrackingInformation),
                    new QueryParameter("includeMetaData", options.IncludeMetaData)
                }.Sanitise());
            }

            return await GetResourceAsync<PageDto<PagedNotificationDto>>(FormatResourceUrl("organisation/{0}/me/notifications", organisation), queryParameters, cancellationToken);
        }

        /// <summary>
        /// POSTs the body with the token, as LockAccessApi does; throws only for a null dto.
        /// </summary>
        private async Task<ApiRequestResult<TResult>> PostAsync<TBody, TResult>(string format, object organisation, TBody dto, CancellationToken cancellationToken)
        {
            if (dto is null)
                throw new ArgumentNullException(nameof(dto));

            try
            {
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl(format, organisation), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult<TResult>.Ok(await response.DeserializeJsonContent<TResult>());

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<TResult>.Error(error, problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<TResult>.Error(ex);
            }
        }
    }
}
