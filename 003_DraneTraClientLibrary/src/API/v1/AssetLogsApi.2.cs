/*
 * Reads asset log entries for an organisation, either one entry by id or one page at a time,
 * through the GetResourceAsync helper inherited from ApiBase; the constructor fixes the API
 * version at 1.0. The page call puts paging and ordering parameters first and then appends what
 * ToQueryParameterList builds from the filter. There, scalar filter fields are collected into one
 * list that goes through Sanitise. Each element of the Action, LogLevels, ErrorTypes and
 * LockIndices lists is then appended as its own repeated parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.Extensions;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AssetLogsApi : ApiBase, IAssetLogsApi
    {
        public AssetLogsApi(ICommunicationService communicationService)
            : base(communicationService, new ApiVersion(1, 0))
        {
        }

        /// <summary>
        /// Convenience overload that forwards to the four-argument version with null options.
        /// </summary>
        public Task<ApiRequestResult<AssetLogDto>> GetAssetLogAsync(
            int organisationId,
            int id,
            CancellationToken cancellationToken = default)
        {
            return GetAssetLogAsync(organisationId, id, null, cancellationToken);
        }

        /// <summary>
        /// The {0} and {1} in the template take organisationId and id, so organisation 7 and log 42
        /// fill it to organisation/7/assetlogs/42.
        /// </summary>
        public async Task<ApiRequestResult<AssetLogDto>> GetAssetLogAsync(
            int organisationId,
            int id,
            AssetLogRequestOptions options,
            CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<AssetLogDto>(
                FormatResourceUrl("organisation/{0}/assetlogs/{1}", organisationId, id),
                cancellationToken);
        }

        /// <summary>
        /// Forwards with null options, filter and order; a null filter adds no parameters, as
        /// ToQueryParameterList shows.
        /// </summary>
        public Task<ApiRequestResult<PageDto<AssetLogDto>>> GetAssetLogsAsync(
            int organisationId,
            int pageIndex,
            int pageSize,
            CancellationToken cancellationToken = default)
        {
            return GetAssetLogsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<AssetLogDto>>> GetAssetLogsAsync(
            int organisationId,
            int pageIndex,
            int pageSize,
            AssetLogRequestOptions options,
            AssetLogRequestFilter filter,
            IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default)
        {
            // pageIndex, pageSize and orderBy always lead the list; the orderBy value comes from
            // the order sequence's ToQueryParameterValueString extension.
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            // Filter-derived parameters are appended after the paging ones; for a null filter this
            // adds nothing.
            queryParameters.AddRange(ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<AssetLogDto>>(
                FormatResourceUrl("organisation/{0}/assetlogs", organisationId),
                queryParameters,
                cancellationToken);
        }

        /// <summary>
        /// Works in two stages: scalar fields first, in a fixed order, then one entry for each
        /// element of each list field.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AssetLogRequestFilter filter)
        {
            // A null filter gives an empty list. Otherwise, strings pass through ToNullIfEmpty and
            // the scalar set goes through Sanitise. The list fields are appended afterwards, so
            // their entries never pass through Sanitise.
            var queryParameters = filter == null
                ? new List<QueryParameter>()
                : new List<QueryParameter>
                  {
                      new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                      new QueryParameter("lockDescription", filter.LockDescription.ToNullIfEmpty()),
                      new QueryParameter("assetUID", filter.AssetUID.ToNullIfEmpty()),
                      new QueryParameter("assetName", filter.AssetName.ToNullIfEmpty()),
                      new QueryParameter("assetDescription", filter.AssetDescription.ToNullIfEmpty()),
                      new QueryParameter("cardUID", filter.CardUID.ToNullIfEmpty()),
                      new QueryParameter("cardDescription", filter.CardDescription.ToNullIfEmpty()),
                      new QueryParameter(
                          "accessControlUnitName",
                          filter.AccessControlUnitName.ToNullIfEmpty()),
                      new QueryParameter("systemId", filter.SystemId.ToNullIfEmpty()),
                      new QueryParameter("userFullName", filter.UserFullName.ToNullIfEmpty()),

                      new QueryParameter("after", filter.After),
                      new QueryParameter("before", filter.Before),
                      new QueryParameter("accessControlUnitId", filter.AccessControlUnitId),
                      new QueryParameter("assetId", filter.AssetId),
                      new QueryParameter("lockId", filter.LockId),
                      new QueryParameter("userId", filter.UserId)
                  }.Sanitise();

            // The null-conditional read makes each list block a no-op when filter is null, so the
            // method then returns the empty list.
            var actions = filter?.Action;
            if (actions != null)
            {
                // One parameter named action per element, cast to short: an Action list with two
                // values adds two entries, both named action.
                queryParameters.AddRange(actions.Select(action => new QueryParameter("action", (short)action)));
            }

            var logLevels = filter?.LogLevels;
            if (logLevels != null)
            {
                // The double cast narrows each value to ushort and then reinterprets it as short.
                // Values up to 32767 keep their number, while in an unchecked context 40000 is
                // sent as -25536. The name here is plural, logLevels.
                queryParameters.AddRange(
                    logLevels.Select(action => new QueryParameter("logLevels", (short)(ushort)action)));
            }

            var errorTypes = filter?.ErrorTypes;
            if (errorTypes != null)
            {
                // Same ushort-to-short conversion as the log levels, with one errorTypes entry per
                // element.
                queryParameters.AddRange(
                    errorTypes.Select(action => new QueryParameter("errorTypes", (short)(ushort)action)));
            }

            var lockIndices = filter?.LockIndices;
            if (lockIndices != null)
            {
                // Lock indices are added without a cast, each under the singular name lockIndex.
                queryParameters.AddRange(lockIndices.Select(lockIndex => new QueryParameter("lockIndex", lockIndex)));
            }

            // Order in the result: sanitised scalars, then actions, log levels, error types and
            // lock indices.
            return queryParameters;
        }
    }
}
