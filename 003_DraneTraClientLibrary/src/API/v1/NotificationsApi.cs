/*
 * Wraps the version 1 notification endpoints, both those under
 * organisation/{organisationId}/notifications and the system-wide ones under notifications. Read
 * methods build a list of QueryParameter values and hand it, with the resource URL, to the
 * inherited GetResourceAsync. Add, update, push and delete methods call communicationService
 * directly and turn the HttpResponseMessage into an ApiRequestResult themselves: a success status
 * deserializes the expected DTO, a failure status pairs a RequestError from the status code with a
 * ValidationProblemDetails read from the body, and exceptions become error results. The two static
 * ToQueryParameterList overloads are shared by the organisation and system read methods.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Declares no fields of its own; every request goes through the communicationService handed to
    /// ApiBase, and the constructor binds each instance to API version 1.0 there.
    /// </summary>
    public class NotificationsApi : ApiBase, INotificationsApi
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        /// <summary>
        /// Send a push notification
        /// </summary>
        public async Task<ApiRequestResult<PushNotificationResponseDto>> SendPushNotificationAsync(int organisationId, PushNotificationDto dto, CancellationToken cancellationToken = default)
        {
            // Because the method is async, this exception is stored in the returned task and
            // surfaces when the caller awaits it; it sits outside the try block, so unlike
            // transport failures it is not converted into an error result.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // The catch below takes every Exception, so anything thrown by the send or by
            // deserializing, including an OperationCanceledException raised for the token, comes
            // back as an error result rather than propagating.
            try
            {
                // Posts dto as JSON to the push endpoint after FormatResourceUrl; for
                // organisationId 7 the relative path is
                // organisation/7/notifications/sendpushnotification.
                var response = await communicationService
                    .PostAsJsonAsync(FormatResourceUrl($"organisation/{organisationId}/notifications/sendpushnotification"), dto, cancellationToken)
                    .ConfigureAwait(false);

                // Any 2xx status counts as success; the body is then read as
                // PushNotificationResponseDto, whose Success and Failure counts and FailedUsers
                // list describe the delivery.
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<PushNotificationResponseDto>.Ok(await response.DeserializeJsonContent<PushNotificationResponseDto>());
                }

                // On a non-success status the code is mapped to a RequestError first, then the
                // body is read as ValidationProblemDetails so that server validation messages
                // travel with the error in the same result.
                var error = response.StatusCodeToRequestError();
                var problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult<PushNotificationResponseDto>.Error(error, problem);
            }
            catch (Exception ex)
            {
                // The exception is kept inside the result, so callers must inspect the result
                // rather than rely on try/catch for network or cancellation failures.
                return ApiRequestResult<PushNotificationResponseDto>.Error(ex);
            }
        }

        /// <summary>
        /// Get a notification
        /// </summary>
        public async Task<ApiRequestResult<NotificationDto>> GetNotificationAsync(int organisationId, int notificationId, NotificationsRequestOptions options, CancellationToken cancellationToken = default)
        {
            // A null options object yields an empty list, so the request then carries no include
            // flags.
            var queryParameters = ToQueryParameterList(options);
            return await GetResourceAsync<NotificationDto>(FormatResourceUrl($"organisation/{organisationId}/notifications/{notificationId}"), queryParameters, cancellationToken);
        }
        /// <summary>
        /// Retrieve a paged collection of notifications
        /// </summary>
        public async Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetNotificationsAsync(int organisationId, int pageIndex, int pageSize, NotificationsRequestOptions options, NotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            // Paging and ordering come first and are added without Sanitise; for pageIndex 0 and
            // pageSize 25 both values are always sent. ToQueryParameterValueString is an extension
            // method, so it is invoked even if order is null and that case is left to the
            // extension.
            var queryParameters = new List<QueryParameter>()
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString())
            };

            // Filter parameters follow paging, then include options; each helper returns an empty
            // list rather than null, which matters because List.AddRange throws
            // ArgumentNullException on a null argument.
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            // Organisation-scoped list endpoint; GetSystemNotificationsAsync builds the identical
            // parameter list but targets notifications without the organisation prefix.
            return await GetResourceAsync<PageDto<PagedNotificationDto>>(FormatResourceUrl($"organisation/{organisationId}/notifications"), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Add a notification
        /// </summary>
        public async Task<ApiRequestResult<NotificationDto>> AddNotificationAsync(int organisationId, AddNotificationDto dto, CancellationToken cancellationToken = default)
        {
            // Same null guard and response handling as SendPushNotificationAsync, but the dto is
            // posted to the notifications collection itself and the created notification is read
            // back as NotificationDto.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                HttpResponseMessage response = await communicationService
                    .PostAsJsonAsync(FormatResourceUrl($"organisation/{organisationId}/notifications"), dto, cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<NotificationDto>.Ok(await response.DeserializeJsonContent<NotificationDto>());
                }

                RequestError error = response.StatusCodeToRequestError();
                ValidationProblemDetails problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult<NotificationDto>.Error(error, problem);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<NotificationDto>.Error(ex);
            }
        }

        /// <summary>
        /// Update a notification
        /// </summary>
        public async Task<ApiRequestResult<NotificationDto>> UpdateNotificationAsync(int organisationId, int notificationId, UpdateNotificationDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Updates are sent with POST to the item URL, not PUT, so this differs from
                // AddNotificationAsync only in the notificationId segment and the DTO type.
                HttpResponseMessage response = await communicationService
                    .PostAsJsonAsync(FormatResourceUrl($"organisation/{organisationId}/notifications/{notificationId}"), dto, cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<NotificationDto>.Ok(await response.DeserializeJsonContent<NotificationDto>());
                }

                RequestError error = response.StatusCodeToRequestError();
                ValidationProblemDetails problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult<NotificationDto>.Error(error, problem);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<NotificationDto>.Error(ex);
            }
        }

        /// <summary>
        /// Delete a notification
        /// </summary>
        public async Task<ApiRequestResult> DeleteNotificationAsync(int organisationId, int notificationId, CancellationToken cancellationToken = default)
        {
            try
            {
                // Sends an HTTP DELETE with no body; on success there is no payload to read, so
                // the non-generic ApiRequestResult.Ok() is returned.
                HttpResponseMessage response = await communicationService
                    .DeleteAsync(FormatResourceUrl($"organisation/{organisationId}/notifications/{notificationId}"), cancellationToken)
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
        /// Sends DELETE to the removefromusers sub-resource of a notification rather than to the
        /// notification itself, with the same status and exception handling as
        /// DeleteNotificationAsync.
        /// </summary>
        public async Task<ApiRequestResult> DeleteFromUsersAsync(int organisationId, int notificationId, CancellationToken cancellationToken = default)
        {
            try
            {
                HttpResponseMessage response = await communicationService
                    .DeleteAsync(FormatResourceUrl($"organisation/{organisationId}/notifications/{notificationId}/removefromusers"), cancellationToken)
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
        /// Get a system notification
        /// </summary>
        public async Task<ApiRequestResult<NotificationDto>> GetSystemNotificationAsync(int notificationId, NotificationsRequestOptions options, CancellationToken cancellationToken = default)
        {
            // System notifications use the same options mapping as organisation notifications, but
            // the URL has no organisation segment, e.g. notifications/12 for notificationId 12.
            var queryParameters = ToQueryParameterList(options);
            return await GetResourceAsync<NotificationDto>(FormatResourceUrl($"notifications/{notificationId}"), queryParameters, cancellationToken);
        }
        /// <summary>
        /// Retrieve a paged collection of system notifications
        /// </summary>
        public async Task<ApiRequestResult<PageDto<PagedNotificationDto>>> GetSystemNotificationsAsync(int pageIndex, int pageSize, NotificationsRequestOptions options, NotificationsRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            var queryParameters = new List<QueryParameter>()
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString())
            };

            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<PagedNotificationDto>>(FormatResourceUrl($"notifications"), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Add a system notification
        /// </summary>
        public async Task<ApiRequestResult<NotificationDto>> AddSystemNotificationAsync(AddSystemNotificationDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Posts AddSystemNotificationDto to the system notifications collection; apart
                // from the URL and DTO type this follows AddNotificationAsync.
                HttpResponseMessage response = await communicationService
                    .PostAsJsonAsync(FormatResourceUrl($"notifications"), dto, cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<NotificationDto>.Ok(await response.DeserializeJsonContent<NotificationDto>());
                }

                RequestError error = response.StatusCodeToRequestError();
                ValidationProblemDetails problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult<NotificationDto>.Error(error, problem);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<NotificationDto>.Error(ex);
            }
        }

        /// <summary>
        /// Update a system notification
        /// </summary>
        public async Task<ApiRequestResult<NotificationDto>> UpdateSystemNotificationAsync(int notificationId, UpdateSystemNotificationDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Like UpdateNotificationAsync, the system update is a POST to
                // notifications/{notificationId}.
                HttpResponseMessage response = await communicationService
                    .PostAsJsonAsync(FormatResourceUrl($"notifications/{notificationId}"), dto, cancellationToken)
                    .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<NotificationDto>.Ok(await response.DeserializeJsonContent<NotificationDto>());
                }

                RequestError error = response.StatusCodeToRequestError();
                ValidationProblemDetails problem = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);

                return ApiRequestResult<NotificationDto>.Error(error, problem);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<NotificationDto>.Error(ex);
            }
        }

        /// <summary>
        /// Delete a system notification
        /// </summary>
        public async Task<ApiRequestResult> DeleteSystemNotificationAsync(int notificationId, CancellationToken cancellationToken = default)
        {
            try
            {
                // The same notifications/{notificationId} URL serves GetSystemNotificationAsync
                // and UpdateSystemNotificationAsync; only the HTTP method differs.
                HttpResponseMessage response = await communicationService
                    .DeleteAsync(FormatResourceUrl($"notifications/{notificationId}"), cancellationToken)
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
        /// Converts the options to a list of <see cref="QueryParameter"/>s
        /// </summary>
        internal static List<QueryParameter> ToQueryParameterList(NotificationsRequestOptions options)
        {
            // Both helpers are internal static and overloaded on the argument type, so a call
            // resolves by the compile-time type of its argument; a null options object contributes
            // no parameters.
            if (options == null)
            {
                return new List<QueryParameter>();
            }

            // Each nullable flag is wrapped as-is under its camel-cased query name in the fixed
            // order includeUsers, includeChangeTrackingInformation, includeMetaData, and the whole
            // list then passes through Sanitise before being returned.
            return new List<QueryParameter>()
            {
                new QueryParameter("includeUsers", options.IncludeUsers),
                new QueryParameter("includeChangeTrackingInformation", options.IncludeChangeTrackingInformation),
                new QueryParameter("includeMetaData", options.IncludeMetaData)
            }
            .Sanitise();
        }


        /// <summary>
        /// Converts the filter to a list of <see cref="QueryParameter"/>s
        /// </summary>
        internal static List<QueryParameter> ToQueryParameterList(NotificationsRequestFilter filter)
        {
            if (filter == null)
            {
                return new List<QueryParameter>();
            }

            // String criteria go through ToNullIfEmpty before Sanitise, while the DateTime? bounds
            // are passed unchanged; FreeTextSearch is sent under the name search, not
            // freeTextSearch.
            return new List<QueryParameter>()
           {
               new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),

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
