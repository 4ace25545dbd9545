/*
 * Client for the organisation endpoints of version 1.0 of the service API, built on ApiBase and an
 * injected ICommunicationService that does the HTTP work. Each method builds a resource path with
 * FormatResourceUrl, sends it through the communication service or the inherited GetResourceAsync,
 * and hands back an ApiRequestResult instead of letting failures escape. The write methods share
 * one shape: reject a null dto, send the request, return Ok on a success status, and otherwise map
 * the status code to a RequestError paired with the ValidationProblemDetails read from the
 * response body. The read methods turn options, filter and paging values into QueryParameter lists
 * through the two private ToQueryParameterList helpers, and their shorter overloads simply pass
 * null for whatever they omit.
 */
using DraneTra.ClientLibrary.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.Resources;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives
    #endregion

    /// <summary>
    ///     Implements the organisations api.
    /// </summary>
    public class OrganisationsApi : ApiBase, IOrganisationsApi
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="OrganisationsApi" /> class.
        /// </summary>
        /// <param name="communicationService">
        ///     Service object that will be responsible to communicate (HTTP) with the endpoints of the service application API.
        /// </param>
        public OrganisationsApi(ICommunicationService communicationService) :
            base(communicationService, new ApiVersion(1, 0))
        {
        }

        /// <inheritdoc cref="IOrganisationsApi.AddOrganisationAsync(AddOrganisationDto, CancellationToken)" />
        public async Task<ApiRequestResult<OrganisationDto>> AddOrganisationAsync(
            AddOrganisationDto dto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The null check sits before the try block, so this ArgumentNullException reaches the
            // caller directly instead of being folded into an Error result by the catch below.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Posts the new organisation to the collection path "organisations";
                // ConfigureAwait(false) keeps the continuation off any captured synchronisation
                // context.
                var responseMessage = await this.communicationService.PostAsJsonAsync(this.FormatResourceUrl("organisations"), dto, cancellationToken)
                                                .ConfigureAwait(false);
                if (responseMessage.IsSuccessStatusCode)
                {
                    // On a success status the response body is read as the created OrganisationDto
                    // and wrapped in an Ok result.
                    var resource = await responseMessage.DeserializeJsonContent<OrganisationDto>();
                    return ApiRequestResult<OrganisationDto>.Ok(resource);
                }

                // For a non-success status the code is mapped to a RequestError, and the body is
                // read as ValidationProblemDetails so the caller also receives the server's error
                // description.
                var requestError = responseMessage.StatusCodeToRequestError();
                var problemDetails = await responseMessage.DeserializeJsonContent<ValidationProblemDetails>()
                                                          .ConfigureAwait(false);
                return ApiRequestResult<OrganisationDto>.Error(requestError, problemDetails);
            }
            catch (Exception ex)
            {
                // Any exception raised inside the try, whether from sending, from reading the body
                // or an OperationCanceledException, is returned as an Error result carrying that
                // exception instead of being rethrown.
                return ApiRequestResult<OrganisationDto>.Error(ex);
            }
        }

        /// <inheritdoc cref="IOrganisationsApi.UpdateOrganisationAsync(int, UpdateOrganisationDto, CancellationToken)" />
        public async Task<ApiRequestResult<OrganisationDto>> UpdateOrganisationAsync(
            int id,
            UpdateOrganisationDto dto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // An update is sent as a POST to the item path, with the id filling the {0}
                // placeholder; for example, id 42 targets "organisations/42".
                var responseMessage = await this.communicationService.PostAsJsonAsync(this.FormatResourceUrl("organisations/{0}", id), dto, cancellationToken)
                                                .ConfigureAwait(false);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var resource = await responseMessage.DeserializeJsonContent<OrganisationDto>();
                    // A success status whose body deserializes to null is reported as
                    // ParseResponseError with no problem details, so this method never returns Ok
                    // carrying a null organisation.
                    if (resource == null)
                    {
                        return ApiRequestResult<OrganisationDto>.Error(RequestError.ParseResponseError, null);
                    }

                    return ApiRequestResult<OrganisationDto>.Ok(resource);
                }

                var requestError = responseMessage.StatusCodeToRequestError();
                var problemDetails = await responseMessage.DeserializeJsonContent<ValidationProblemDetails>()
                                                          .ConfigureAwait(false);
                return ApiRequestResult<OrganisationDto>.Error(requestError, problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult<OrganisationDto>.Error(ex);
            }
        }

        /// <inheritdoc cref="IOrganisationsApi.DeleteOrganisationAsync(int, CancellationToken)" />
        public async Task<ApiRequestResult> DeleteOrganisationAsync(int id,
                                                                    CancellationToken cancellationToken = default(CancellationToken))
        {
            // As in the other methods, everything after this point runs under the catch, so
            // transport failures come back as ApiRequestResult.Error(ex).
            try
            {
                // Sends a DELETE to the item path with no request body; nothing is read from the
                // response when the status is a success.
                var responseMessage = await this.communicationService.DeleteAsync(this.FormatResourceUrl("organisations/{0}", id), cancellationToken)
                                                .ConfigureAwait(false);

                if (responseMessage.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    var requestError = responseMessage.StatusCodeToRequestError();
                    var problemDetails = await responseMessage.DeserializeJsonContent<ValidationProblemDetails>()
                                                              .ConfigureAwait(false);

                    return ApiRequestResult.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <inheritdoc cref="IOrganisationsApi.ImportLicenceAsync(int, LicenceDataDto, CancellationToken)" />
        public async Task<ApiRequestResult> ImportLicenceAsync(int id, 
                                                               LicenceDataDto dto, 
                                                               CancellationToken cancellationToken = default(CancellationToken))
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // The licence data is posted to the "import-licence" sub-path of the organisation;
                // on success no content is read and a plain Ok is returned.
                var responseMessage = await this.communicationService.PostAsJsonAsync(this.FormatResourceUrl("organisations/{0}/import-licence", id), dto, cancellationToken)
                                                .ConfigureAwait(false);
                if (responseMessage.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = responseMessage.StatusCodeToRequestError();
                var problemDetails = await responseMessage.DeserializeJsonContent<ValidationProblemDetails>()
                                                          .ConfigureAwait(false);
                return ApiRequestResult.Error(requestError, problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <inheritdoc cref="IOrganisationsApi.RevokeLicenceAsync(int, CancellationToken)" />
        public async Task<ApiRequestResult> RevokeLicenceAsync(int id,
                                                               CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // The type argument object is given explicitly because a bare null leaves nothing
                // to infer it from; the request carries no payload, so the URL alone names the
                // action.
                var responseMessage = await this.communicationService
                                                .PostAsJsonAsync<object>(this.FormatResourceUrl("organisations/{0}/revoke-licence", id), null, cancellationToken)
                                                .ConfigureAwait(false);
                if (responseMessage.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = responseMessage.StatusCodeToRequestError();
                var problemDetails = await responseMessage.DeserializeJsonContent<ValidationProblemDetails>()
                                                          .ConfigureAwait(false);
                return ApiRequestResult.Error(requestError, problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <inheritdoc cref="IOrganisationsApi.GetOrganisationAsync(int, CancellationToken)" />
        public Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(int id,
                                                                            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passing null options makes ToQueryParameterList return an empty list, so neither
            // includeLicence nor includeMetaData is sent and the server's defaults apply.
            return this.GetOrganisationAsync(id, null, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetOrganisationAsync(int, OrganisationRequestOptions, CancellationToken)" />
        public async Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(int id,
                                                                                  OrganisationRequestOptions options,
                                                                                  CancellationToken cancellationToken = default(CancellationToken))
        {
            // The options become the includeLicence and includeMetaData query parameters; both are
            // opt-in on OrganisationRequestOptions.
            var queryParameters = this.ToQueryParameterList(options);
            // Sending the GET and turning the response into a result is left to GetResourceAsync,
            // which receives the formatted path and the query parameters.
            return await this.GetResourceAsync<OrganisationDto>(this.FormatResourceUrl("organisations/{0}", id), queryParameters, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetOrganisationAsync(Guid, CancellationToken)" />
        public Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(Guid guid, 
                                                                            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same as the int overload, but the organisation is addressed by its Guid and the
            // options are null.
            return this.GetOrganisationAsync(guid, null, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetOrganisationAsync(Guid, OrganisationRequestOptions, CancellationToken)" />
        public async Task<ApiRequestResult<OrganisationDto>> GetOrganisationAsync(Guid guid,
                                                                                  OrganisationRequestOptions options,
                                                                                  CancellationToken cancellationToken = default(CancellationToken))
        {
            var queryParameters = this.ToQueryParameterList(options);
            // Uses the same "organisations/{0}" template as the int overload, with the guid placed
            // in the path segment where the numeric id would otherwise go.
            return await this.GetResourceAsync<OrganisationDto>(this.FormatResourceUrl("organisations/{0}", guid), queryParameters, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetOrganisationsAsync(int, int, CancellationToken)" />
        public Task<ApiRequestResult<PageDto<OrganisationDto>>> GetOrganisationsAsync(int pageIndex, 
                                                                                      int pageSize, 
                                                                                      CancellationToken cancellationToken = default(CancellationToken))
        {
            // Short form for plain paging: options, filter and ordering are all passed as null.
            return this.GetOrganisationsAsync(pageIndex, pageSize, null, null, null, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetOrganisationsAsync(int, int, OrganisationRequestOptions, OrganisationRequestFilter, IEnumerable{OrderByParameter}, CancellationToken)" />
        public async Task<ApiRequestResult<PageDto<OrganisationDto>>> GetOrganisationsAsync(int pageIndex, 
                                                                                            int pageSize,
                                                                                            OrganisationRequestOptions options,
                                                                                            OrganisationRequestFilter filter,
                                                                                            IEnumerable<OrderByParameter> order,
                                                                                            CancellationToken cancellationToken = default(CancellationToken))
        {
            // pageIndex and pageSize are always added, while orderBy is built by the
            // ToQueryParameterValueString extension; order can be null when called from the
            // two-argument overload, so handling of a null sequence rests with that extension.
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString())
            };
            // The filter parameters are appended first and the option parameters after them; each
            // helper returns an empty list for null input, so AddRange never receives null.
            queryParameters.AddRange(this.ToQueryParameterList(filter));
            queryParameters.AddRange(this.ToQueryParameterList(options));

            // The page is deserialized as PageDto<OrganisationDto>, which carries the paging
            // counts alongside the Content sequence.
            return await this.GetResourceAsync<PageDto<OrganisationDto>>(this.FormatResourceUrl("organisations"), queryParameters, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.SetServerTokenAsync(int, PushNotificationServerTokenDto, CancellationToken)" />
        public async Task<ApiRequestResult> SetServerTokenAsync(int id,
                                                                PushNotificationServerTokenDto dto,
                                                                CancellationToken cancellationToken = default(CancellationToken))
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // The push-notification server token is posted to the "set-servertoken" sub-path,
                // following the same success and problem-details handling as the other write
                // calls.
                var responseMessage = await this.communicationService.PostAsJsonAsync(this.FormatResourceUrl("organisations/{0}/set-servertoken", id), dto, cancellationToken)
                                                .ConfigureAwait(false);
                if (responseMessage.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = responseMessage.StatusCodeToRequestError();
                var problemDetails = await responseMessage.DeserializeJsonContent<ValidationProblemDetails>()
                                                          .ConfigureAwait(false);
                return ApiRequestResult.Error(requestError, problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <inheritdoc cref="IOrganisationsApi.RevokeServerTokenAsync(int, CancellationToken)" />
        public async Task<ApiRequestResult> RevokeServerTokenAsync(int id,
                                                                   CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // Same empty-body POST as RevokeLicenceAsync, but aimed at the
                // "revoke-servertoken" sub-path.
                var responseMessage = await this.communicationService
                                                .PostAsJsonAsync<object>(this.FormatResourceUrl("organisations/{0}/revoke-servertoken", id), null, cancellationToken)
                                                .ConfigureAwait(false);
                if (responseMessage.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = responseMessage.StatusCodeToRequestError();
                var problemDetails = await responseMessage.DeserializeJsonContent<ValidationProblemDetails>()
                                                          .ConfigureAwait(false);
                return ApiRequestResult.Error(requestError, problemDetails);
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <inheritdoc cref="IOrganisationsApi.GetQrCodeAsync(int, CancellationToken)" />
        public async Task<ApiRequestResult<byte[]>> GetQrCodeAsync(int id,
                                                                   CancellationToken cancellationToken = default(CancellationToken))
        {
            // Delegates with null options, which sends no size parameter.
            return await this.GetQrCodeAsync(id, null, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetQrCodeAsync(int, Organisations.QrCodeRequestOptions, CancellationToken)" />
        public async Task<ApiRequestResult<byte[]>> GetQrCodeAsync(int id,
                                                                   Organisations.QrCodeRequestOptions options,
                                                                   CancellationToken cancellationToken = default(CancellationToken))
        {
            // With null options the list stays empty; otherwise a single "size" parameter from
            // options.Size is passed through Sanitise before the request is made.
            var queryParameters = options == null
                                      ? new List<QueryParameter>()
                                      : new List<QueryParameter>
                                        {
                                            new QueryParameter("size", options.Size)
                                        }.Sanitise();

            // The QR code is requested as a raw byte array from the "qrcode" sub-path of the
            // organisation.
            return await this.GetResourceAsync<byte[]>(this.FormatResourceUrl("organisations/{0}/qrcode", id), queryParameters, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetQrCodeAsync(Guid, CancellationToken)" />
        public async Task<ApiRequestResult<byte[]>> GetQrCodeAsync(Guid guid, 
                                                                   CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guid counterpart of the short QR code overload; it also passes null options.
            return await this.GetQrCodeAsync(guid, null, cancellationToken);
        }

        /// <inheritdoc cref="IOrganisationsApi.GetQrCodeAsync(Guid, Organisations.QrCodeRequestOptions, CancellationToken)" />
        public async Task<ApiRequestResult<byte[]>> GetQrCodeAsync(Guid guid,
                                                                   Organisations.QrCodeRequestOptions options,
                                                                   CancellationToken cancellationToken = default(CancellationToken))
        {
            // Builds the size parameter the same way as the int-based QR code overload.
            var queryParameters = options == null
                                      ? new List<QueryParameter>()
                                      : new List<QueryParameter>
                                        {
                                            new QueryParameter("size", options.Size)
                                        }.Sanitise();

            // Addresses the organisation by its Guid in the same "organisations/{0}/qrcode"
            // template.
            return await this.GetResourceAsync<byte[]>(this.FormatResourceUrl("organisations/{0}/qrcode", guid), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Turns the request options into query parameters, returning a new empty list for null so
        /// that callers can append or send the result without checking for null.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(OrganisationRequestOptions options)
        {
            if (options != null)
            {
                // Both nullable flags are added as they stand, and the finished list is passed
                // through Sanitise before it is returned.
                return new List<QueryParameter>
                       {
                           new QueryParameter("includeLicence", options.IncludeLicence),
                           new QueryParameter("includeMetaData", options.IncludeMetaData)
                       }.Sanitise();
            }

            return new List<QueryParameter>();
        }

        /// <summary>
        /// Turns the organisation filter into query parameters; FreeTextSearch is the only filter
        /// field and is sent under the name "search".
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(OrganisationRequestFilter filter)
        {
            if (filter != null)
            {
                // ToNullIfEmpty makes an empty search text behave like an unset one, so "" and
                // null reach Sanitise as the same value.
                return new List<QueryParameter>
                       {
                           new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty())
                       }.Sanitise();
            }

            // A null filter adds no parameters at all.
            return new List<QueryParameter>();
        }
    }
}
