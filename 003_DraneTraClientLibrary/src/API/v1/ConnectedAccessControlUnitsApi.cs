/*
 * Reads the connected access control units of one organisation through v1 of the API, either one
 * unit by its ulong serial number or a page of units. Both calls hand the request and its error
 * mapping to ApiBase.GetResourceAsync, so neither posts data or checks status codes itself.
 */
#nullable enable

using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

using DraneTra.ClientLibrary.Resources;
using DraneTra.ClientLibrary.Extensions;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <inheritdoc cref="IConnectedAccessControlUnitsApi"/>
	/// <seealso cref="ApiBase" />
	/// <seealso cref="IConnectedAccessControlUnitsApi" />
	public class ConnectedAccessControlUnitsApi : ApiBase, IConnectedAccessControlUnitsApi
	{
		/// <inheritdoc />
		public ConnectedAccessControlUnitsApi(ICommunicationService communicationService)
			: base(communicationService, new ApiVersion(1))
		{
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult<ConnectedAccessControlUnitDto>> GetConnectedAccessControlUnitAsync(int organisationId, ulong serialNumber, CancellationToken cancellationToken = default)
		{
			// The serialNumber fills {1} of the path, and null is passed explicitly for the query
			// parameters.
			return await GetResourceAsync<ConnectedAccessControlUnitDto>(FormatResourceUrl("organisation/{0}/connectedaccesscontrolunits/{1}", organisationId, serialNumber), null, cancellationToken);
		}

		/// <inheritdoc />
		public async Task<ApiRequestResult<PageDto<ConnectedAccessControlUnitDto>>> GetConnectedAccessControlUnitsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
		{
			// Only pageIndex and pageSize are sent; this listing takes no ordering, filter or
			// options.
			var queryParameters = new List<QueryParameter>
			{
				new QueryParameter("pageIndex", pageIndex),
				new QueryParameter("pageSize", pageSize),
			};

			return await GetResourceAsync<PageDto<ConnectedAccessControlUnitDto>>(FormatResourceUrl("organisation/{0}/connectedaccesscontrolunits", organisationId), queryParameters, cancellationToken);
		}
	}
}
