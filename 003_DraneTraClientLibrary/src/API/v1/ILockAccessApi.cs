/*
 * Declares key requests from a LockAccessRequestDto and fetching offline access data as a list of
 * AccessControlUnitAccessDto, neither scoped by organisation id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface ILockAccessApi
    {
        Task<ApiRequestResult<LockAccessDto>> RequestKeyAsync(LockAccessRequestDto dto, CancellationToken cancellationToken = default);
        Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> RequestOfflineAccessDataAsync(CancellationToken cancellationToken = default);
    }
}
