using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API
{
    /// <summary>
    /// Calls go to the "Info" resource using API version 1.0.
    /// </summary>
    public class ServerInfoApi : ApiBase, IServerInfoApi
    {
        public ServerInfoApi(ICommunicationService communicationService)
            : base(communicationService, new ApiVersion(1, 0))
        {
        }

        public async Task<ApiRequestResult<ServerInfoDto>> GetInfoAsync(CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<ServerInfoDto>("Info", cancellationToken);
        }
    }

    /// <summary>
    /// Contains information about the server that the client application is connected to.
    /// </summary>
    public class ServerInfoDto
    {
        /// <summary>
        /// Version number of the service.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Api information.
        /// </summary>
        public ApiInfo Api { get; set; }

        /// <summary>
        /// Information about all available hub interfaces.
        /// </summary>
        public List<HubInfo> Hubs { get; set; } = new List<HubInfo>();

        /// <summary>
        /// Describes the API endpoint that the server advertises.
        /// </summary>
        public class ApiInfo
        {
            /// <summary>
            /// Api version.
            /// </summary>
            public string Version { get; set; }

            /// <summary>
            ///  The URI that can be used to access the api.
            /// </summary>
            public string Uri { get; set; }
        }

        /// <summary>
        /// Describes one hub endpoint that the server advertises.
        /// </summary>
        public class HubInfo
        {
            /// <summary>
            /// The hub name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// The URL that can be used to access the hub.
            /// </summary>
            public string Uri { get; set; }
        }
    }
}
