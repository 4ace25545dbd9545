using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.API.v1.Organisations;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Provides organisation management functionality through the API.
    /// </summary>
    public interface IOrganisationsApi
    {
        /// <summary>
        /// Adds a new organisation.
        /// </summary>
        /// <param name="dto">The organisation data to create.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationDto>> AddOrganisationAsync(AddOrganisationDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes an organisation identified by its ID.
        /// </summary>
        /// <param name="id">The database ID of the organisation to delete.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> DeleteOrganisationAsync(int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets an organisation by its database ID.
        /// </summary>
        /// <param name="id">The database ID of the organisation to get information about.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets an organisation by its database ID.
        /// </summary>
        /// <param name="id">The database ID of the organisation to get information about.</param>
        /// <param name="options">Options used when getting the organisation.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(int id, OrganisationRequestOptions options, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets an organisation by its GUID.
        /// </summary>
        /// <param name="guid">The GUID of the organisation to get information about.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(Guid guid,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets an organisation by its GUID.
        /// </summary>
        /// <param name="guid">The GUID of the organisation to get information about.</param>
        /// <param name="options">Options used when getting the organisation.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(Guid guid, OrganisationRequestOptions options,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of organisations.
        /// </summary>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of organisations to return.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<OrganisationDto>>> GetOrganisationsAsync(
            int pageIndex, int pageSize, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a paginated list of organisations.
        /// </summary>
        /// <param name="pageIndex">The index of the page to select (0-based).</param>
        /// <param name="pageSize">The maximum number of organisations to return.</param>
        /// <param name="options">Options used when getting the organisations.</param>
        /// <param name="filter">Optional filter to apply to the request.</param>
        /// <param name="order">Optional. The parameter to order the returned list of organisations by.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<PageDto<OrganisationDto>>> GetOrganisationsAsync(
            int pageIndex, int pageSize, OrganisationRequestOptions options,
            OrganisationRequestFilter filter, IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates an organisation.
        /// </summary>
        /// <param name="id">The ID of the organisation to update.</param>
        /// <param name="dto">The organisation metadata to update.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<OrganisationDto>> UpdateOrganisationAsync(int id, UpdateOrganisationDto dto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Imports licensing information to an organisation. 
        /// Intended to automate licensing operations from external sources.
        /// </summary>
        /// <param name="id">System ID of the organisation to import the licence data to.</param>
        /// <param name="dto">The licence data to import.</param>
        /// <returns></returns>
        Task<ApiRequestResult> ImportLicenceAsync(int id, LicenceDataDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the push notification server token of an organisation.
        /// </summary>
        /// <param name="id">The ID of the organisation to set the server token of.</param>
        /// <param name="dto">The push notification server token object to set.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> SetServerTokenAsync(int id, PushNotificationServerTokenDto dto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Revokes the push notification keys from the backend.
        /// </summary>
        /// <param name="id">The ID of the organisation to revoke the keys of.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult> RevokeServerTokenAsync(int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the QR code of the given organisation to identify it when adding a new physical server to the system.
        /// </summary>
        /// <param name="id">The ID of the organisation.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<byte[]>> GetQrCodeAsync(int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the QR code of the given organisation to identify it when adding a new physical server to the system.
        /// </summary>
        /// <param name="id">The ID of the organisation.</param>
        /// <param name="options">Options used when exporting the QR code.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<byte[]>> GetQrCodeAsync(int id, QrCodeRequestOptions options, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the QR code of the given organisation to identify it when adding a new physical server to the system.
        /// </summary>
        /// <param name="guid">The GUID of the organisation.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<byte[]>> GetQrCodeAsync(Guid guid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the QR code of the given organisation to identify it when adding a new physical server to the system.
        /// </summary>
        /// <param name="guid">The GUID of the organisation.</param>
        /// <param name="options">Options used when exporting the QR code.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns></returns>
        Task<ApiRequestResult<byte[]>> GetQrCodeAsync(Guid guid, QrCodeRequestOptions options, CancellationToken cancellationToken = default);
    }
}
