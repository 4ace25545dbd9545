/*
 * Gives the calling user their own records within one organisation: a MeDto, their lock access
 * logs, their notifications, lock access commands and access data for chosen access control units.
 * Reads build query parameters and go through GetResourceAsync, borrowing the filter encoders of
 * LockAccessLogsApi and NotificationsApi so the own endpoints get the same parameter names as the
 * organisation-wide ones. The POST calls check the dto, post it as JSON and map the status,
 * validation details or exception into an ApiRequestResult. Every method exists twice, keyed by
 * int id or Guid, with otherwise identical bodies.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using DraneTra.ClientLibrary.Extensions;
    using DraneTra.ClientLibrary.Resources;

    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Request body for the calling user's access data: the access control units to fetch it for.
    /// </summary>
    public class AccessDataRequestDto
    {
        /// <summary>
        /// The unit ids travel as a JSON list in the POST body, not as query parameters.
        /// </summary>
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
        /// <summary>
        /// Passes version 1.0 to the base class like the other v1 clients.
        /// </summary>
        public MeApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0))
        {
        }

        public async Task<ApiRequestResult<MeDto>> GetMeAsync(int organisationId, CancellationToken cancellationToken = default)
        {
            // Unlike the POST methods below, this has no dto check or try block; it returns
            // whatever GetResourceAsync returns.
            return await GetResourceAsync<MeDto>(FormatResourceUrl("organisation/{0}/me", organisationId), cancellationToken);
        }

        /// <summary>
        /// Guid overload; GetResourceAsync receives the same path shape, keyed by the Guid.
        /// </summary>
        public async Task<ApiRequestResult<MeDto>> GetMeAsync(Guid organisationGuid, CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<MeDto>(FormatResourceUrl("organisation/{0}/me", organisationGuid), cancellationToken);
        }

        /// <summary>
        /// The options hold nothing yet, so only paging, order and the filter are sent.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetMyLockAccessLogsAsync(int organisationId, int pageIndex, int pageSize, MyLockAccessLogRequestOptions options, MyLockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            // Built in the same order as LockAccessLogsApi builds its organisation-wide query;
            // pageIndex 1 and pageSize 20 give parameters pageIndex 1 and pageSize 20, then one
            // orderBy value for the whole order sequence.
            List<QueryParameter> queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            // The filter is typed MyLockAccessLogRequestFilter, but LockAccessLogRequestFilter
            // derives from it; passing one here would also send its userFullName and userId, since
            // the encoder checks the runtime type.
            queryParameters.AddRange(LockAccessLogsApi.ToQueryParameterList(filter));

            // The path adds me before lockaccesslogs, e.g. organisation 7 gives
            // organisation/7/me/lockaccesslogs.
            return await GetResourceAsync<PageDto<LockAccessLogDto>>(FormatResourceUrl("organisation/{0}/me/lockaccesslogs", organisationId), queryParameters, cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetMyLockAccessLogsAsync(Guid organisationGuid, int pageIndex, int pageSize, MyLockAccessLogRequestOptions options, MyLockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            // Same query as the int overload; only the organisation key in the path differs.
            List<QueryParameter> queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            queryParameters.AddRange(LockAccessLogsApi.ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<LockAccessLogDto>>(FormatResourceUrl("organisation/{0}/me/lockaccesslogs", organisationGuid), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Filter and options are sent as NotificationsApi sends them.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetMyNotificationsAsync(int organisationId, int pageIndex, int pageSize, MyNotificationsRequestOptions options, MyNotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            List<QueryParameter> queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            // Filter parameters are appended first, then option parameters, both after paging and
            // order.
            queryParameters.AddRange(NotificationsApi.ToQueryParameterList(filter));
            queryParameters.AddRange(NotificationsApi.ToQueryParameterList(options));

            // The int id fills the path's {0} slot, e.g. 7 gives organisation/7/me/notifications.
            return await GetResourceAsync<PageDto<PagedNotificationDto>>(FormatResourceUrl("organisation/{0}/me/notifications", organisationId), queryParameters, cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetMyNotificationsAsync(Guid organisationGuid, int pageIndex, int pageSize, MyNotificationsRequestOptions options, MyNotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            // Same query as the int overload, built in the same order.
            List<QueryParameter> queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            queryParameters.AddRange(NotificationsApi.ToQueryParameterList(filter));
            queryParameters.AddRange(NotificationsApi.ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<PagedNotificationDto>>(FormatResourceUrl("organisation/{0}/me/notifications", organisationGuid), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Throws only for a null dto, as LockAccessApi does; other failures are returned as error
        /// results.
        /// </summary>
        public async Task<ApiRequestResult<LockAccessDto>> GetMyLockAccessCommandAsync(int organisationId, LockAccessRequestDto dto, CancellationToken cancellationToken = default)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Posts the LockAccessRequestDto to request-key; on success the body is read as a
                // LockAccessDto, and any exception during that read is caught below like a
                // transport failure.
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/me/lockaccess/request-key", organisationId), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<LockAccessDto>.Ok(await response.DeserializeJsonContent<LockAccessDto>());
                }
                else
                {
                    // A failed status maps to a RequestError and any validation problem details
                    // are attached, so the caller gets both the status category and the server's
                    // field messages in one result.
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<LockAccessDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                // This includes cancellation: a cancelled token ends in an error result, not a
                // thrown exception.
                return ApiRequestResult<LockAccessDto>.Error(ex);
            }
        }

        /// <summary>
        /// Guid twin of the method above, with the same check, path shape and result mapping.
        /// </summary>
        public async Task<ApiRequestResult<LockAccessDto>> GetMyLockAccessCommandAsync(Guid organisationGuid, LockAccessRequestDto dto, CancellationToken cancellationToken = default)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // The Guid goes into the same request-key path, taking the place of 7 in
                // organisation/7/me/lockaccess/request-key.
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/me/lockaccess/request-key", organisationGuid), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<LockAccessDto>.Ok(await response.DeserializeJsonContent<LockAccessDto>());
                }
                else
                {
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<LockAccessDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                // Same catch-all as the int overload.
                return ApiRequestResult<LockAccessDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> GetMyAccessDataAsync(int organisationId, AccessDataRequestDto dto, CancellationToken cancellationToken = default)
        {
            // Thrown before the try block, so a null dto is the only input that escapes as an
            // exception instead of an error result.
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Fetches access data for all unit ids in the dto in one POST; the reply is a list
                // of AccessControlUnitAccessDto, each carrying the lock commands described on that
                // type.
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/me/lockaccess/request-access-data", organisationId), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<List<AccessControlUnitAccessDto>>.Ok(await response.DeserializeJsonContent<List<AccessControlUnitAccessDto>>());
                }
                else
                {
                    // Same error mapping as the request-key call.
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<List<AccessControlUnitAccessDto>>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult<List<AccessControlUnitAccessDto>>.Error(ex);
            }
        }

        /// <summary>
        /// Guid twin of GetMyAccessDataAsync; only the path key differs.
        /// </summary>
        public async Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> GetMyAccessDataAsync(Guid organisationGuid, AccessDataRequestDto dto, CancellationToken cancellationToken = default)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // request-access-data, like request-key, sits under me/lockaccess.
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/me/lockaccess/request-access-data", organisationGuid), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<List<AccessControlUnitAccessDto>>.Ok(await response.DeserializeJsonContent<List<AccessControlUnitAccessDto>>());
                }
                else
                {
                    // Status and problem details are combined exactly as in the int overload.
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<List<AccessControlUnitAccessDto>>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult<List<AccessControlUnitAccessDto>>.Error(ex);
            }
        }
    }
}
