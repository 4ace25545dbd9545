/*
 * Client for lock access: it posts a key request and requests offline access data. Each call posts
 * to a lockaccess path and, on success, reads the JSON body as its result. On failure it pairs the
 * RequestError mapped from the status code with problem details read by TryDeserializeJsonContent.
 * Any exception inside the try, cancellation included, comes back as an error result. Only a null
 * request body throws.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using DraneTra.ClientLibrary.Resources;

    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    public class LockAccessApi : ApiBase, ILockAccessApi
    {
        public LockAccessApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0))
        {
        }

        public async Task<ApiRequestResult<LockAccessDto>> RequestKeyAsync(LockAccessRequestDto dto, CancellationToken cancellationToken = default)
        {
            // This check runs before the try, so the ArgumentNullException reaches the caller.
            if (dto is null)
                throw new ArgumentNullException(nameof(dto));

            try
            {
                // The request DTO is sent as the JSON body. The response body, deserialized as a
                // LockAccessDto, carries the command bytes.
                HttpResponseMessage response = await communicationService.PostAsJsonAsync(FormatResourceUrl("lockaccess/request-key"), dto, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<LockAccessDto>.Ok(await response.DeserializeJsonContent<LockAccessDto>());
                }
                else
                {
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<LockAccessDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult<LockAccessDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult<List<AccessControlUnitAccessDto>>> RequestOfflineAccessDataAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                // Posts with no body. The whole response is read as one list of access entries.
                HttpResponseMessage response = await communicationService.PostAsync(FormatResourceUrl("lockaccess/request-offline-access-data"), cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<List<AccessControlUnitAccessDto>>.Ok(await response.DeserializeJsonContent<List<AccessControlUnitAccessDto>>());
                }
                else
                {
                    RequestError requestError = response.StatusCodeToRequestError();
                    ValidationProblemDetails problemDetails = await response.TryDeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                    return ApiRequestResult<List<AccessControlUnitAccessDto>>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                // Cancellation through the token also lands here and is returned as an error, not
                // rethrown.
                return ApiRequestResult<List<AccessControlUnitAccessDto>>.Error(ex);
            }
        }
    }
}
