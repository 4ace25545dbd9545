/*
 * Declares management of access control units within an organisation: create, read, page, update
 * and delete, plus hardware configuration and dispose requests, hardware change validation, and
 * licence assignment. Most calls address the organisation by an int id, while the state and key
 * log calls take a Guid instead, so a caller needs both identifiers. Single-item reads and pages
 * come in a short overload and one that adds request options, and the long paged overload also
 * takes a filter and ordering. Results are wrapped in ApiRequestResult, generic only when a body
 * is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAccessControlUnitsApi
    {
        Task<ApiRequestResult<AccessControlUnitDto>> AddAccessControlUnitAsync(int organisationId, AddAccessControlUnitDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> DeleteAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AccessControlUnitDto>> GetAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AccessControlUnitDto>> GetAccessControlUnitAsync(int organisationId, int id, AccessControlUnitRequestOptions options, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AccessControlUnitDto>>> GetAccessControlUnitsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<PageDto<AccessControlUnitDto>>> GetAccessControlUnitsAsync(int organisationId, int pageIndex, int pageSize, AccessControlUnitRequestOptions options, AccessControlUnitRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes the same ValidateHardwareChangeDto type as ValidateHardwareChangeAsync and returns
        /// no body.
        /// </summary>
        Task<ApiRequestResult> InvalidateHardwareChangeAsync(int organisationId, int id, ValidateHardwareChangeDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes a RequestHardwareConfigurationDataDto for the unit with this id and yields a
        /// HardwareConfigurationDataDto.
        /// </summary>
        Task<ApiRequestResult<HardwareConfigurationDataDto>> RequestHardwareConfigurationAsync(int organisationId, int id, RequestHardwareConfigurationDataDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes a RequestHardwareDisposeDataDto for the unit with this id and yields a
        /// HardwareDisposeDataDto.
        /// </summary>
        Task<ApiRequestResult<HardwareDisposeDataDto>> RequestHardwareDisposeAsync(int organisationId, int id, RequestHardwareDisposeDataDto dto, CancellationToken cancellationToken = default);

        /// <summary>Update AccessControlUnit.</summary>
        Task<ApiRequestResult<AccessControlUnitDto>> UpdateAccessControlUnitAsync(int organisationId, int id, UpdateAccessControlUnitDto dto, bool updateKeys, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> ValidateHardwareChangeAsync(int organisationId, int id, ValidateHardwareChangeDto dto, CancellationToken cancellationToken = default);
        /// <summary>
        /// Licence assignment and revocation take only the unit id; the caller names no licence.
        /// </summary>
        Task<ApiRequestResult> AssignLicenceToAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default);
        Task<ApiRequestResult> RevokeLicenceFromAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default);

        #region MoveData and Logging

        /// <summary>Gets the state.</summary>
        /// <param name="id">The databaseId of the AccessControlUnit.</param>
        /// <returns>The state.</returns>
        Task<ApiRequestResult<AccessControlUnitStateDto>> GetAccessControlUnitStateAsync(Guid organisationGuid, int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// The two overloads identify the unit either by its int database id or by a string system
        /// id.
        /// </summary>
        Task<ApiRequestResult> UpdateAccessControlUnitStateAsync(Guid organisationGuid, int id, UpdateAccessControlUnitStateDto dto, CancellationToken cancellationToken = default);
        Task<ApiRequestResult> UpdateAccessControlUnitStateAsync(Guid organisationGuid, string systemId, UpdateAccessControlUnitStateDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Key log pages take a filter and ordering but, unlike the other pages here, no request
        /// options.
        /// </summary>
        Task<ApiRequestResult<PageDto<AccessControlUnitKeyLogDto>>> GetAccessControlUnitKeyLogsAsync(
            Guid organisationGuid,
            int pageIndex,
            int pageSize,
            AccessControlUnitKeyLogRequestFilter filter,
            IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        #endregion
    }
}
