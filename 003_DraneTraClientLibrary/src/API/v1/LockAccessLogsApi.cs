/*
 * Reads and writes lock access logs over HTTP. Adding an entry POSTs the dto and returns the
 * stored entry as the server sends it back; single and paged reads go through the base class's
 * GetResourceAsync. The paged read builds paging and ordering parameters itself and appends the
 * filter parameters from ToQueryParameterList, which MeApi also calls, so both endpoints encode
 * filters the same way.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using DraneTra.ClientLibrary.Extensions;
    using DraneTra.ClientLibrary.Resources;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Version 1.0 client for lock access logs of an organisation; unlike asset logs, clients add
    /// entries too.
    /// </summary>
    public class LockAccessLogsApi : ApiBase, ILockAccessLogsApi
    {
        public LockAccessLogsApi(ICommunicationService communicationService)
            : base(communicationService, new ApiVersion(1, 0))
        {
        }

        public async Task<ApiRequestResult<LockAccessLogDto>> AddLockAccessLogAsync(int organisationId, AddLockAccessLogDto dto, CancellationToken cancellationToken = default)
        {
            // Thrown before the try block, so it is the one failure not returned as an error
            // result.
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/lockaccesslogs", organisationId), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    // Deserializing the returned entry happens inside the try, so any exception it
                    // raises comes back as an error result rather than escaping.
                    return ApiRequestResult<LockAccessLogDto>.Ok(await response.DeserializeJsonContent<LockAccessLogDto>());
                }
                else
                {
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<LockAccessLogDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult<LockAccessLogDto>.Error(ex);
            }
        }

        public Task<ApiRequestResult<LockAccessLogDto>> GetLockAccessLogAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Delegates with null options, which is harmless because the longer overload never
            // reads them.
            return GetLockAccessLogAsync(organisationId, id, null, cancellationToken);
        }

        /// <summary>
        /// The options hold nothing yet, so they are not sent.
        /// </summary>
        public async Task<ApiRequestResult<LockAccessLogDto>> GetLockAccessLogAsync(int organisationId, int id, LockAccessLogRequestOptions options, CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<LockAccessLogDto>(FormatResourceUrl("organisation/{0}/lockaccesslogs/{1}", organisationId, id), cancellationToken);
        }

        public Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetLockAccessLogsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
        {
            // Passes null for options, filter and order; a null filter contributes no parameters,
            // so only the paging and orderBy parameters are built.
            return GetLockAccessLogsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<LockAccessLogDto>>> GetLockAccessLogsAsync(int organisationId, int pageIndex, int pageSize, LockAccessLogRequestOptions options, LockAccessLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            // Paging and order always come first, e.g. pageIndex 0 and pageSize 50 give parameters
            // pageIndex 0 and pageSize 50; orderBy is the whole order sequence rendered as one
            // value.
            List<QueryParameter> queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            // Filter parameters are appended after paging, and the options are not passed on.
            queryParameters.AddRange(ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<LockAccessLogDto>>(FormatResourceUrl("organisation/{0}/lockaccesslogs", organisationId), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Also used by MeApi for the own logs; the user fields are sent only for a
        /// LockAccessLogRequestFilter. Each action and lock index is its own repeated parameter.
        /// </summary>
        internal static List<QueryParameter> ToQueryParameterList(MyLockAccessLogRequestFilter filter)
        {
            // A null filter gives an empty list rather than null, so callers can AddRange the
            // result without a check.
            if (filter == null)
            {
                return new List<QueryParameter>();
            }

            // Every scalar field gets a parameter even when its value is null; the string fields
            // go through ToNullIfEmpty first, and the whole list goes through Sanitise before the
            // repeated parameters are added.
            List<QueryParameter> queryParameters = new List<QueryParameter>
            {
                new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                new QueryParameter("lockDescription", filter.LockDescription.ToNullIfEmpty()),
                new QueryParameter("accessControlUnitName", filter.AccessControlUnitName.ToNullIfEmpty()),
                new QueryParameter("systemId", filter.SystemId.ToNullIfEmpty()),
                new QueryParameter("userFullName", (filter as LockAccessLogRequestFilter)?.UserFullName.ToNullIfEmpty()),
                new QueryParameter("after", filter.After),
                new QueryParameter("before", filter.Before),
                new QueryParameter("accessControlUnitId", filter.AccessControlUnitId),
                new QueryParameter("lockId", filter.LockId),
                new QueryParameter("userId", (filter as LockAccessLogRequestFilter)?.UserId)
            }.Sanitise();

            if (filter.Action != null)
            {
                // Each action is cast to short, so the enum goes out as its numeric value, not its
                // name. These and the lock indices are added after Sanitise and so do not pass
                // through it.
                queryParameters.AddRange(filter.Action.Select(action => new QueryParameter("action", (short)action)));
            }

            // An empty list adds nothing, and a null list is skipped by this check.
            if (filter.LockIndices != null)
            {
                queryParameters.AddRange(filter.LockIndices.Select(lockIndex => new QueryParameter("lockIndex", lockIndex)));
            }

            return queryParameters;
        }
    }
}
