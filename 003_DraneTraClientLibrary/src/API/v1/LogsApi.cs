/*
 * Client wrapper for the v1 log endpoints. It fetches one log entry or a page of entries for an
 * organisation through ApiBase.GetResourceAsync. A page request sends pageIndex, pageSize and
 * orderBy, then any filter terms for free text and a time window.
 */
using DraneTra.ClientLibrary.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public class LogsApi : ApiBase, ILogsApi
    {
        /// <summary>
        /// Passes version 1.0 to ApiBase, together with the communication service that carries
        /// every request.
        /// </summary>
        public LogsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(major: 1, minor: 0))
        {
        }

        public Task<ApiRequestResult<LogDto>> GetLogAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            // Forwards to the options overload with null options and the same cancellation token.
            return GetLogAsync(organisationId, id, options: null, cancellationToken: cancellationToken);
        }

        public async Task<ApiRequestResult<LogDto>> GetLogAsync(int organisationId, int id, LogRequestOptions options, CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<LogDto>(FormatResourceUrl("organisation/{0}/logs/{1}", organisationId, id), null, cancellationToken);
        }

        public Task<ApiRequestResult<PageDto<LogDto>>> GetLogsAsync(int organisationId, int pageIndex, int pageSize,
            IEnumerable<OrderByParameter> order = null, CancellationToken cancellationToken = default)
        {
            // Forwards order but sets filter to null, so only paging and ordering reach the
            // server.
            return GetLogsAsync(organisationId, pageIndex, pageSize, options: null, filter: null, order: order, cancellationToken: cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<LogDto>>> GetLogsAsync(int organisationId, int pageIndex, int pageSize,
            LogRequestOptions options, LogRequestFilter filter, IEnumerable<OrderByParameter> order = null,
            CancellationToken cancellationToken = default)
        {
            // order may be null. ToQueryParameterValueString is an extension method, so it is
            // still called on a null reference.
            var parameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            parameters.AddRange(ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<LogDto>>(
                FormatResourceUrl("organisation/{0}/logs", organisationId), parameters, cancellationToken);
        }

        /// <summary>
        /// A null filter yields an empty list. Otherwise empty search text goes through
        /// ToNullIfEmpty, After and Before are sent as given, and the list goes through Sanitise.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(LogRequestFilter filter)
        {
            return filter != null
                ? new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("after", filter.After),
                    new QueryParameter("before", filter.Before),
                }.Sanitise()
                : new List<QueryParameter>();
        }
    }
}
