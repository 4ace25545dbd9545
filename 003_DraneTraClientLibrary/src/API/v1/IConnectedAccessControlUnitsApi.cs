/*
 * Declares reads of connected access control units for an organisation: one by its ulong serial
 * number, or a page without options, filter or ordering.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IConnectedAccessControlUnitsApi
    {
        Task<ApiRequestResult<ConnectedAccessControlUnitDto>> GetConnectedAccessControlUnitAsync(int organisationId, ulong serialNumber, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<ConnectedAccessControlUnitDto>>> GetConnectedAccessControlUnitsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);
    }
}
