/*
 * Declares reading and updating the Azure Active Directory connector of an organisation; neither
 * call takes a connector id, and update returns the connector DTO.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IConnectorsApi
    {
        Task<ApiRequestResult<AzureActiveDirectoryConnectorDto>> GetAzureActiveDirectoryConnectorAsync(int organisationId, CancellationToken cancellationToken = default);
        Task<ApiRequestResult<AzureActiveDirectoryConnectorDto>> UpdateAzureActiveDirectoryConnectorAsync(int organisationId, UpdateAzureActiveDirectoryConnectorDto dto, CancellationToken cancellationToken = default);
    }
}
