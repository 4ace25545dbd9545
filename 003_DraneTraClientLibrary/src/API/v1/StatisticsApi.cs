/*
 * Reads an organisation's usage statistics from organisation/{id}/statistics through
 * GetResourceAsync with no query parameters; organisation 7 gives organisation/7/statistics.
 */
using DraneTra.ClientLibrary.Resources;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public class StatisticsApi : ApiBase, IStatisticsApi
    {
        public StatisticsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }


        public async Task<ApiRequestResult<StatisticsDto>> GetUsageStatisticsAsync(int organisationId, CancellationToken cancellationToken = default) =>
            await GetResourceAsync<StatisticsDto>(FormatResourceUrl("organisation/{0}/statistics", organisationId), null, cancellationToken);
    }
}
