/*
 * Client wrapper for the v1 lock endpoints. It reads single locks and pages of locks by integer
 * organisation id, reads lock states by organisation Guid, and patches a lock's state either by
 * lock id or by access-control-unit system id plus lock index. Read methods build a QueryParameter
 * list from paging, ordering, filter and options, then hand it with a formatted URL to
 * ApiBase.GetResourceAsync. Write methods call the communication service directly and turn the
 * HTTP response, or any exception, into an ApiRequestResult.
 */
using DraneTra.ClientLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public class LocksApi : ApiBase, ILocksApi
    {
        /// <summary>
        /// Passes version 1.0 to ApiBase, together with the communication service that carries
        /// every request.
        /// </summary>
        public LocksApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(major: 1, minor: 0))
        {
        }

        public Task<ApiRequestResult<LockDto>> GetLockAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Forwards to the options overload with null options, which turns into an empty
            // parameter list.
            return GetLockAsync(organisationId, id, options: null, cancellationToken);
        }

        public async Task<ApiRequestResult<LockDto>> GetLockAsync(int organisationId, int id, LockRequestOptions options, CancellationToken cancellationToken = default)
        {
            var parameters = ToQueryParameterList(options);

            return await GetResourceAsync<LockDto>(FormatResourceUrl("organisation/{0}/locks/{1}", organisationId, id),
                parameters, cancellationToken);
        }

        /// <summary>
        /// Forwards order but sets options and filter to null, so only paging and ordering are
        /// sent.
        /// </summary>
        public Task<ApiRequestResult<PageDto<LockDto>>> GetLocksAsync(int organisationId, int pageIndex, int pageSize,
            IEnumerable<OrderByParameter> order = null, CancellationToken cancellationToken = default)
        {
            return GetLocksAsync(organisationId, pageIndex, pageSize, options: null, filter: null, order: order, cancellationToken: cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<LockDto>>> GetLocksAsync(int organisationId, int pageIndex, int pageSize,
            LockRequestOptions options, LockRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            var parameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            parameters.AddRange(ToQueryParameterList(filter));
            parameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<LockDto>>(
                FormatResourceUrl("organisation/{0}/locks", organisationId), parameters, cancellationToken);
        }

        /// <summary>
        /// Only includeMetaData is mapped here. A non-null options object goes through Sanitise; a
        /// null one yields a fresh empty list.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(LockRequestOptions options)
        {
            return options != null
                ? new List<QueryParameter>
                {
                    new QueryParameter("includeMetaData", options.IncludeMetaData)
                }.Sanitise()
                : new List<QueryParameter>();
        }

        /// <summary>
        /// Empty search and description strings are passed through ToNullIfEmpty before the list is
        /// sanitised.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(LockRequestFilter filter)
        {
            return filter != null
                ? new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("description", filter.Description.ToNullIfEmpty()),
                }.Sanitise()
                : new List<QueryParameter>();
        }

        /// <summary>
        /// Keyed by organisation Guid instead of an int id, and it takes no options object.
        /// Example: pageIndex 2 and pageSize 50 on organisation/{guid}/locks/states become
        /// pageIndex=2 and pageSize=50, followed by orderBy and the filter entries.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<ExtendedLockStateDto>>> GetExtendedLockStatesAsync(Guid organisationGuid, int pageIndex, int pageSize,
            ExtendedLockStateRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            var parameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            parameters.AddRange(ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<ExtendedLockStateDto>>(
                FormatResourceUrl("organisation/{0}/locks/states", organisationGuid), parameters, cancellationToken);
        }

        /// <summary>
        /// Scalar criteria are listed first and the repeated keys are appended after them. Sanitise
        /// then runs once, at the end, over the whole list. This includes the repeated entries, and
        /// also the empty list built for a null filter.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(ExtendedLockStateRequestFilter filter)
        {
            var parameters = filter != null
                ? new List<QueryParameter>
                {
                    new QueryParameter("search",    filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("id",       filter.LockId),
                    new QueryParameter("desc",      filter.LockDescription.ToNullIfEmpty()),
                    new QueryParameter("updN", filter.UpdatedByDisplayName.ToNullIfEmpty()),
                    new QueryParameter("updA", filter.UpdatedAfter),
                    new QueryParameter("updB", filter.UpdatedBefore),
                    new QueryParameter("aId",  filter.AccessControlUnitId),
                    new QueryParameter("aSid",  filter.AccessControlUnitSystemIdHex.ToNullIfEmpty()),
                    new QueryParameter("aName",  filter.AccessControlUnitName.ToNullIfEmpty()),
                    new QueryParameter("aAddr",  filter.AccessControlUnitAddress.ToNullIfEmpty()),
                    new QueryParameter("aUpdN",  filter.AccessControlUnitUpdatedByDisplayName.ToNullIfEmpty()),
                    new QueryParameter("aUpdA",  filter.AccessControlUnitUpdatedAfter),
                    new QueryParameter("aUpdB",  filter.AccessControlUnitUpdatedBefore),
                }
                : new List<QueryParameter>();

            // The null-conditional checks skip every block when filter is null, so a null filter
            // adds nothing. Each selected state adds its own cSt entry cast to short:
            // {ClosedAndLocked, OpenOrUnlocked} gives cSt=1 and cSt=2.
            if(filter?.CombinedStates != null)
                parameters.AddRange(filter.CombinedStates.Select(s => new QueryParameter("cSt", (short) s)));

            if(filter?.UnlockStates != null)
                parameters.AddRange(filter.UnlockStates.Select(s => new QueryParameter("uSt", (short) s)));

            if(filter?.OpenStates != null)
                parameters.AddRange(filter.OpenStates.Select(s => new QueryParameter("oSt", (short) s)));

            if(filter?.LockIndices != null)
                parameters.AddRange(filter.LockIndices.Select(lockIndex => new QueryParameter("idx", lockIndex)));

            if(filter?.BatteryLevels != null)
                parameters.AddRange(filter.BatteryLevels.Select(x => new QueryParameter("blvl", (short) x)));

            return parameters.Sanitise();
        }

        /// <summary>
        /// Passes null for parameters rather than an empty list; the request goes to
        /// organisation/{guid}/locks/{id}/state.
        /// </summary>
        public async Task<ApiRequestResult<LockStateDto>> GetLockStateAsync(Guid organisationGuid, int id, CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<LockStateDto>(
                FormatResourceUrl("organisation/{0}/locks/{1}/state", organisationGuid, id),
                parameters: null, 
                cancellationToken);
        }

        /// <summary>
        /// The null check sits outside the try. In an async method the ArgumentNullException is
        /// stored in the returned task and surfaces on await, instead of being turned into an error
        /// result.
        /// </summary>
        public async Task<ApiRequestResult> UpdateLockStateAsync(Guid organisationGuid, int id, UpdateLockStateDto dto, CancellationToken cancellationToken = default)
        {
            if(dto == null)
                throw new ArgumentNullException(nameof(dto));
            
            try
            {
                // Sends dto as a JSON PATCH body to the lock's state resource, addressed by lock
                // id.
                var response = await communicationService.PatchAsJsonAsync(
                        FormatResourceUrl("organisation/{0}/locks/{1}/state", organisationGuid, id),
                        dto,
                        cancellationToken)
                    .ConfigureAwait(false);

                // On success the response body is not read; only Ok is returned.
                if(response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    // On failure, the status code is mapped to a RequestError and the body is read
                    // as ValidationProblemDetails, so the caller gets both.
                    var error = response.StatusCodeToRequestError();
                    var errorContent = await response.DeserializeJsonContent<Resources.ValidationProblemDetails>()
                        .ConfigureAwait(false);

                    return ApiRequestResult.Error(error, errorContent);
                }
            }
            catch(Exception ex)
            {
                // Every exception, including OperationCanceledException from a cancelled token, is
                // returned as an error result rather than rethrown.
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Addresses the lock through its access control unit's system id string and the lock's
        /// byte index, so no lock id is needed.
        /// </summary>
        public async Task<ApiRequestResult> UpdateLockStateAsync(Guid organisationGuid, string systemId, byte index, UpdateLockStateDto dto, CancellationToken cancellationToken = default)
        {
            if(dto == null)
                throw new ArgumentNullException(nameof(dto));

            try
            {
                // In an interpolated string the doubled braces become literal {0}, {1} and {2},
                // which FormatResourceUrl fills with organisationGuid, systemId and index. For
                // example, systemId "AB12" and index 3 give
                // .../by-systemid/AB12/locks/by-index/3/state.
                var response = await communicationService.PatchAsJsonAsync(
                        FormatResourceUrl($"organisation/{{0}}/accesscontrolunits/by-systemid/{{1}}/locks/by-index/{{2}}/state", organisationGuid, systemId, index),
                        dto, cancellationToken)
                    .ConfigureAwait(false);

                if(response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    var error = response.StatusCodeToRequestError();
                    var errorContent = await response.DeserializeJsonContent<Resources.ValidationProblemDetails>()
                        .ConfigureAwait(false);

                    return ApiRequestResult.Error(error, errorContent);
                }
            }
            catch(Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }
    }
}
