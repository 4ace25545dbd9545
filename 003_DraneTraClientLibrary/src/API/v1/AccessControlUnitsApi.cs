/*
 * Wraps the version 1.0 access control unit HTTP endpoints as typed async calls that return
 * ApiRequestResult values. Each write or command method sends its DTO through the shared
 * communicationService by POST, PATCH or DELETE. It maps a success status to Ok, a failure status
 * to Error with the converted RequestError plus the body read as ValidationProblemDetails, and any
 * thrown exception to Error(ex). Read methods build QueryParameter lists, using private
 * ToQueryParameterList overloads for options and filters, and hand them to the inherited
 * GetResourceAsync. Every URL comes from FormatResourceUrl filling an organisation-rooted
 * template.
 */
using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessControlUnitsApi : ApiBase, IAccessControlUnitsApi
    {
        /// <summary>
        /// Passes ApiVersion 1.0 to the base class together with the communication service; the
        /// class keeps no other state of its own.
        /// </summary>
        public AccessControlUnitsApi(ICommunicationService communicationService)
            : base(communicationService, new ApiVersion(1, 0))
        {
        }

        /// <summary>
        /// Creates a unit by POSTing the DTO as JSON to the organisation's accesscontrolunits
        /// collection. A null dto throws ArgumentNullException before the try, so it reaches the
        /// caller as an exception rather than an Error result. Any exception thrown after that
        /// point, whatever its type, is caught and returned as Error(ex); if cancelling the token
        /// throws, that also comes back as an Error result instead of a throw.
        /// </summary>
        public async Task<ApiRequestResult<AccessControlUnitDto>> AddAccessControlUnitAsync(int organisationId, AddAccessControlUnitDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits", organisationId),
                    dto,
                    cancellationToken
                    ).ConfigureAwait(false);

                // IsSuccessStatusCode is true for 2xx codes; the body is deserialized into the
                // unit and wrapped in Ok.
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<AccessControlUnitDto>.Ok(await response.DeserializeJsonContent<AccessControlUnitDto>());
                }

                // On failure the status code is mapped to a RequestError first, and then the body
                // is read as ValidationProblemDetails so that server validation details travel
                // with it. If reading that body throws, the catch below returns Error(ex) and the
                // mapped RequestError is lost. Every request method below repeats this failure
                // pattern.
                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult<AccessControlUnitDto>.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<AccessControlUnitDto>.Error(ex);
            }
        }

        /// <summary>
        /// Sends the changed unit as JSON by POST to the unit's own URL and adds updateKeys as a
        /// query parameter. The flag is sent whether it is true or false. The query list is built
        /// before the try.
        /// </summary>
        public async Task<ApiRequestResult<AccessControlUnitDto>> UpdateAccessControlUnitAsync(int organisationId, int id, UpdateAccessControlUnitDto dto, bool updateKeys, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("updateKeys", updateKeys)
            };

            try
            {
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}", organisationId, id),
                    dto,
                    queryParameters,
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var result = await response.DeserializeJsonContent<AccessControlUnitDto>();

                    // If deserialization yields null, the call is reported as ParseResponseError,
                    // so an Ok from this method always carries a unit.
                    if (result == null)
                    {
                        return ApiRequestResult<AccessControlUnitDto>.Error(RequestError.ParseResponseError);
                    }

                    return ApiRequestResult<AccessControlUnitDto>.Ok(result);
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult<AccessControlUnitDto>.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<AccessControlUnitDto>.Error(ex);
            }
        }

        /// <summary>
        /// Issues an HTTP DELETE on the unit's URL; success carries no payload, so the non-generic
        /// ApiRequestResult is used.
        /// </summary>
        public async Task<ApiRequestResult> DeleteAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService.DeleteAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}", organisationId, id),
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Posts key material and a device id for one unit. On success it returns the parsed
        /// HardwareConfigurationDataDto, which holds a RequestValidationGuid and a command byte
        /// array.
        /// </summary>
        public async Task<ApiRequestResult<HardwareConfigurationDataDto>> RequestHardwareConfigurationAsync(int organisationId, int id, RequestHardwareConfigurationDataDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/request-hardware-configuration", organisationId, id),
                    dto,
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<HardwareConfigurationDataDto>.Ok(await response.DeserializeJsonContent<HardwareConfigurationDataDto>());
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult<HardwareConfigurationDataDto>.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<HardwareConfigurationDataDto>.Error(ex);
            }
        }

        /// <summary>
        /// Same flow as RequestHardwareConfigurationAsync, but posts to request-hardware-dispose.
        /// On success it returns a RequestValidationGuid and two command byte arrays.
        /// </summary>
        public async Task<ApiRequestResult<HardwareDisposeDataDto>> RequestHardwareDisposeAsync(int organisationId, int id, RequestHardwareDisposeDataDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/request-hardware-dispose", organisationId, id),
                    dto,
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<HardwareDisposeDataDto>.Ok(await response.DeserializeJsonContent<HardwareDisposeDataDto>());
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult<HardwareDisposeDataDto>.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<HardwareDisposeDataDto>.Error(ex);
            }
        }

        /// <summary>
        /// Posts the RequestGuid wrapper to validate-hardware-change. Only the status matters,
        /// because no response body is read on success.
        /// </summary>
        public async Task<ApiRequestResult> ValidateHardwareChangeAsync(int organisationId, int id, ValidateHardwareChangeDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/validate-hardware-change", organisationId, id),
                    dto,
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Mirrors ValidateHardwareChangeAsync, but targets the invalidate-hardware-change action.
        /// </summary>
        public async Task<ApiRequestResult> InvalidateHardwareChangeAsync(int organisationId, int id, ValidateHardwareChangeDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PostAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/invalidate-hardware-change", organisationId, id),
                    dto,
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Sends a POST with no body through PostAsync, since the unit and the action are fully
        /// given by the URL. There is no dto argument, and so no null check.
        /// </summary>
        public async Task<ApiRequestResult> AssignLicenceToAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService.PostAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/assign-licence", organisationId, id),
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Counterpart of the assign call: a POST with no body to revoke-licence, with the same
        /// result mapping.
        /// </summary>
        public async Task<ApiRequestResult> RevokeLicenceFromAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService.PostAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/revoke-licence", organisationId, id),
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Convenience overload: null options make ToQueryParameterList return an empty list, so no
        /// include flags are sent.
        /// </summary>
        public Task<ApiRequestResult<AccessControlUnitDto>> GetAccessControlUnitAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            return GetAccessControlUnitAsync(organisationId, id, null, cancellationToken);
        }

        /// <summary>
        /// Reads go through the inherited GetResourceAsync with the URL and query list. This method
        /// has no try/catch of its own, so any mapping of errors or exceptions is left to
        /// GetResourceAsync.
        /// </summary>
        public async Task<ApiRequestResult<AccessControlUnitDto>> GetAccessControlUnitAsync(int organisationId, int id, AccessControlUnitRequestOptions options, CancellationToken cancellationToken = default)
        {
            // The overload is chosen by the declared type AccessControlUnitRequestOptions. A bare
            // null literal passed to ToQueryParameterList would be ambiguous among the three
            // private overloads.
            var queryParameters = ToQueryParameterList(options);

            return await GetResourceAsync<AccessControlUnitDto>(
                FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}", organisationId, id),
                queryParameters,
                cancellationToken);
        }

        /// <summary>
        /// Delegates with null options, filter and order. A null order is still passed to
        /// ToQueryParameterValueString, which as an extension method can receive a null receiver.
        /// </summary>
        public Task<ApiRequestResult<PageDto<AccessControlUnitDto>>> GetAccessControlUnitsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
        {
            return GetAccessControlUnitsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        /// <summary>
        /// Builds the page query in a fixed order: pageIndex, pageSize, orderBy, then the filter
        /// parameters, then the option flags. For example, page 2 of size 50 with only Name set in
        /// the filter gives pageIndex 2, pageSize 50, orderBy, the name entry and then any include
        /// flags.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<AccessControlUnitDto>>> GetAccessControlUnitsAsync(int organisationId, int pageIndex, int pageSize, AccessControlUnitRequestOptions options, AccessControlUnitRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            // Each helper returns an empty list for a null argument, so AddRange never receives
            // null here.
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<AccessControlUnitDto>>(
                FormatResourceUrl("organisation/{0}/accesscontrolunits", organisationId),
                queryParameters,
                cancellationToken);
        }

        /// <summary>
        /// Maps each of the five include flags on the options to a named query parameter and passes
        /// the list through Sanitise before returning it. A null options object yields a new empty
        /// list instead.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AccessControlUnitRequestOptions options)
        {
            if (options == null)
            {
                return new List<QueryParameter>();
            }

            return new List<QueryParameter>
            {
                new QueryParameter("includeKeys", options.IncludeKeys),
                new QueryParameter("includeChangeTrackingInformation", options.IncludeChangeTrackingInformation),
                new QueryParameter("includeMetaData", options.IncludeMetaData),
                new QueryParameter("includeLocks", options.IncludeLocks),
                new QueryParameter("includeLicenceInformation", options.IncludeLicenceInformation)
            }.Sanitise();
        }

        /// <summary>
        /// String fields go through ToNullIfEmpty before wrapping, while IsLicensed and the four
        /// date bounds are passed as they are; the list then goes through Sanitise. FreeTextSearch
        /// is sent under the name search, and Color under color.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AccessControlUnitRequestFilter filter)
        {
            if (filter == null)
            {
                return new List<QueryParameter>();
            }

            return new List<QueryParameter>
            {
                new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                new QueryParameter("systemId", filter.SystemId.ToNullIfEmpty()),
                new QueryParameter("name", filter.Name.ToNullIfEmpty()),
                new QueryParameter("address", filter.Address.ToNullIfEmpty()),
                new QueryParameter("tags", filter.Tags.ToNullIfEmpty()),
                new QueryParameter("color", filter.Color.ToNullIfEmpty()),
                new QueryParameter("isLicensed", filter.IsLicensed),
                new QueryParameter("createdBy", filter.CreatedBy.ToNullIfEmpty()),
                new QueryParameter("createdAfter", filter.CreatedAfter),
                new QueryParameter("createdBefore", filter.CreatedBefore),
                new QueryParameter("updatedBy", filter.UpdatedBy.ToNullIfEmpty()),
                new QueryParameter("updatedAfter", filter.UpdatedAfter),
                new QueryParameter("updatedBefore", filter.UpdatedBefore)
            }.Sanitise();
        }

        /// <summary>
        /// The state endpoints address the organisation by Guid rather than by int id. The Guid
        /// fills the same {0} slot of the URL template, and a null query list is passed, so no
        /// parameters are sent.
        /// </summary>
        public async Task<ApiRequestResult<AccessControlUnitStateDto>> GetAccessControlUnitStateAsync(Guid organisationGuid, int id, CancellationToken cancellationToken = default)
        {
            return await GetResourceAsync<AccessControlUnitStateDto>(
                FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/state", organisationGuid, id),
                null,
                cancellationToken);
        }

        /// <summary>
        /// PATCHes the unit's state with a timestamp and an optional battery level. Success returns
        /// Ok without reading the body.
        /// </summary>
        public async Task<ApiRequestResult> UpdateAccessControlUnitStateAsync(Guid organisationGuid, int id, UpdateAccessControlUnitStateDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PatchAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/{1}/state", organisationGuid, id),
                    dto,
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Overload that addresses the unit by its systemId string under by-systemid instead of by
        /// numeric id. The string is handed to FormatResourceUrl as it is.
        /// </summary>
        public async Task<ApiRequestResult> UpdateAccessControlUnitStateAsync(Guid organisationGuid, string systemId, UpdateAccessControlUnitStateDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PatchAsJsonAsync(
                    FormatResourceUrl("organisation/{0}/accesscontrolunits/by-systemid/{1}/state", organisationGuid, systemId),
                    dto,
                    cancellationToken
                    ).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();

                var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
                    .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Lists key log entries under the organisation's keyLogs path, which has no unit id in it.
        /// Paging and orderBy come first, followed by the filter parameters.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<AccessControlUnitKeyLogDto>>> GetAccessControlUnitKeyLogsAsync(Guid organisationGuid, int pageIndex, int pageSize, AccessControlUnitKeyLogRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            queryParameters.AddRange(ToQueryParameterList(filter));

            return await GetResourceAsync<PageDto<AccessControlUnitKeyLogDto>>(
                FormatResourceUrl("organisation/{0}/accesscontrolunits/keyLogs", organisationGuid),
                queryParameters,
                cancellationToken);
        }

        /// <summary>
        /// Uses short parameter names (sId, updA, updB, kType, updT), unlike the unit filter.
        /// TimestampUtcAfter goes to updA and TimestampUtcBefore to updB.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AccessControlUnitKeyLogRequestFilter filter)
        {
            if (filter == null)
            {
                return new List<QueryParameter>();
            }

            var parameters = new List<QueryParameter>
            {
                new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                new QueryParameter("sId", filter.SystemId.ToNullIfEmpty()),
                new QueryParameter("key", filter.Key.ToNullIfEmpty()),
                new QueryParameter("updA", filter.TimestampUtcAfter),
                new QueryParameter("updB", filter.TimestampUtcBefore),
            };

            // Each selected key type becomes its own kType entry, with its value cast to short, so
            // two selected types give two parameters with the same kType name. UpdateTypes are
            // expanded the same way under updT.
            if (filter?.KeyTypes != null)
            {
                parameters.AddRange(filter.KeyTypes.Select(s => new QueryParameter("kType", (short)s)));
            }

            if (filter?.UpdateTypes != null)
            {
                parameters.AddRange(filter.UpdateTypes.Select(s => new QueryParameter("updT", (short)s)));
            }

            // Sanitise runs once over the combined list, after the repeated entries have been
            // appended.
            return parameters.Sanitise();
        }
    }
}
