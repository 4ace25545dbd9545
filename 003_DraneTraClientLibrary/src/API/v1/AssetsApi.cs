/*
 * Creates, reads, lists, updates and deletes assets for an organisation over version 1.0 of the
 * API. Single and page reads go through ApiBase's GetResourceAsync, with query parameters built by
 * the two ToQueryParameterList overloads. Add, update and delete call the communication service
 * directly and share one pattern. A success status yields Ok, any other status yields Error with
 * the mapped RequestError and the body read as ValidationProblemDetails, and any exception inside
 * the try, cancellation included, yields Error(x) instead of propagating. A null DTO is the one
 * input that throws, and it does so before any request is sent.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AssetsApi : ApiBase, IAssetsApi
    {
        public AssetsApi(ICommunicationService communicationService)
            : base(communicationService, new ApiVersion(1, 0))
        {
        }

        /// <summary>
        /// Posts the DTO as JSON to the organisation's assets collection and reads a successful
        /// body as an AssetDto.
        /// </summary>
        public async Task<ApiRequestResult<AssetDto>> AddAssetAsync(
            int organisationId,
            AddAssetDto dto,
            CancellationToken cancellationToken = default)
        {
            // This check sits outside the try block, so the exception reaches the caller instead
            // of becoming an Error result.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService
                                   .PostAsJsonAsync(
                                       FormatResourceUrl("organisation/{0}/assets", organisationId),
                                       dto,
                                       cancellationToken)
                                   .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    // Whatever DeserializeJsonContent returns is wrapped directly in Ok.
                    return ApiRequestResult<AssetDto>.Ok(await response.DeserializeJsonContent<AssetDto>());
                }

                // On failure, the status code is mapped to a RequestError first and the body is
                // then read as ValidationProblemDetails. Both go into the result, so callers get
                // the error kind and any details the server sent.
                var requestError = response.StatusCodeToRequestError();
                var validationProblemDetails = await response
                       .DeserializeJsonContent<ValidationProblemDetails>()
                       .ConfigureAwait(false);

                return ApiRequestResult<AssetDto>.Error(requestError, validationProblemDetails);
            }
            catch (Exception x)
            {
                // Any exception from sending or reading is caught here, OperationCanceledException
                // from the token included, and returned as an error result rather than thrown.
                return ApiRequestResult<AssetDto>.Error(x);
            }
        }

        /// <summary>
        /// Sends DELETE to the single-asset URL. Success has no payload to return, so the
        /// non-generic ApiRequestResult is used, with the same failure handling as AddAssetAsync.
        /// </summary>
        public async Task<ApiRequestResult> DeleteAssetAsync(
            int organisationId,
            int id,
            CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService
                                   .DeleteAsync(
                                       FormatResourceUrl("organisation/{0}/assets/{1}", organisationId, id),
                                       cancellationToken)
                                   .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }

                var requestError = response.StatusCodeToRequestError();
                var validationProblemDetails = await response
                       .DeserializeJsonContent<ValidationProblemDetails>()
                       .ConfigureAwait(false);

                return ApiRequestResult.Error(requestError, validationProblemDetails);
            }
            catch (Exception x)
            {
                return ApiRequestResult.Error(x);
            }
        }

        /// <summary>
        /// Forwards with null options, which ToQueryParameterList turns into an empty parameter
        /// list.
        /// </summary>
        public Task<ApiRequestResult<AssetDto>> GetAssetAsync(
            int organisationId,
            int id,
            CancellationToken cancellationToken = default)
        {
            return GetAssetAsync(organisationId, id, null, cancellationToken);
        }

        public async Task<ApiRequestResult<AssetDto>> GetAssetAsync(
            int organisationId,
            int id,
            AssetRequestOptions options,
            CancellationToken cancellationToken = default)
        {
            // Only the include flags apply to a single asset; no filter, paging or order
            // parameters are sent.
            var queryParameters = ToQueryParameterList(options);

            return await GetResourceAsync<AssetDto>(
                FormatResourceUrl("organisation/{0}/assets/{1}", organisationId, id),
                queryParameters,
                cancellationToken);
        }

        /// <summary>
        /// Forwards with null options, filter and order, so only the paging parameters and orderBy
        /// lead the request.
        /// </summary>
        public Task<ApiRequestResult<PageDto<AssetDto>>> GetAssetsAsync(
            int organisationId,
            int pageIndex,
            int pageSize,
            CancellationToken cancellationToken = default)
        {
            return GetAssetsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<AssetDto>>> GetAssetsAsync(
            int organisationId,
            int pageIndex,
            int pageSize,
            AssetRequestOptions options,
            AssetRequestFilter filter,
            IEnumerable<OrderByParameter> order,
            CancellationToken cancellationToken = default)
        {
            // pageIndex, pageSize and orderBy always come first, whatever the filter and options
            // hold.
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };

            // Filter parameters are appended before the option flags. Each overload returns an
            // empty list for null input, so either argument may be null.
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<AssetDto>>(
                FormatResourceUrl("organisation/{0}/assets", organisationId),
                queryParameters,
                cancellationToken);
        }

        /// <summary>
        /// Posts the DTO as JSON to the single-asset URL organisation/{0}/assets/{1}; a null DTO
        /// throws before the try, as in AddAssetAsync.
        /// </summary>
        public async Task<ApiRequestResult<AssetDto>> UpdateAssetAsync(
            int organisationId,
            int id,
            UpdateAssetDto dto,
            CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService
                                   .PostAsJsonAsync(
                                       FormatResourceUrl("organisation/{0}/assets/{1}", organisationId, id),
                                       dto,
                                       cancellationToken)
                                   .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var updatedAsset = await response.DeserializeJsonContent<AssetDto>();
                    // A success status whose body deserializes to null becomes a
                    // ParseResponseError with no problem details, rather than Ok(null).
                    if (updatedAsset != null)
                    {
                        return ApiRequestResult<AssetDto>.Ok(updatedAsset);
                    }

                    return ApiRequestResult<AssetDto>.Error(RequestError.ParseResponseError, null);
                }

                // Failure handling is the same as in AddAssetAsync: the mapped status code plus
                // the body read as ValidationProblemDetails.
                var requestError = response.StatusCodeToRequestError();
                var validationProblemDetails = await response
                       .DeserializeJsonContent<ValidationProblemDetails>()
                       .ConfigureAwait(false);

                return ApiRequestResult<AssetDto>.Error(requestError, validationProblemDetails);
            }
            catch (Exception x)
            {
                // Exceptions, cancellation included, become an error result here instead of
                // propagating.
                return ApiRequestResult<AssetDto>.Error(x);
            }
        }

        /// <summary>
        /// Maps each nullable include flag to a parameter under its camel-cased name; unset flags
        /// go into Sanitise as null values.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AssetRequestOptions options)
        {
            if (options != null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("includeUser", options.IncludeUser),
                    new QueryParameter("includeLock", options.IncludeLock),
                    new QueryParameter("includeAssetGroups", options.IncludeAssetGroups),
                    new QueryParameter("includeMetaData", options.IncludeMetaData)
                }.Sanitise();
            }

            // Null options give an empty list, so callers can AddRange without checking.
            return new List<QueryParameter>();
        }

        /// <summary>
        /// Maps filter fields to query names: FreeTextSearch becomes search, UID becomes uid, and
        /// the others use camel case. Strings go through ToNullIfEmpty, while IsVerified and the
        /// date bounds pass as nullable values.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AssetRequestFilter filter)
        {
            if (filter != null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("uid", filter.UID.ToNullIfEmpty()),
                    new QueryParameter("data", filter.Data.ToNullIfEmpty()),
                    new QueryParameter("name", filter.Name.ToNullIfEmpty()),
                    new QueryParameter("description", filter.Description.ToNullIfEmpty()),
                    new QueryParameter("location", filter.Location.ToNullIfEmpty()),
                    new QueryParameter("isVerified", filter.IsVerified),
                    new QueryParameter("createdBy", filter.CreatedBy.ToNullIfEmpty()),
                    new QueryParameter("createdAfter", filter.CreatedAfter),
                    new QueryParameter("createdBefore", filter.CreatedBefore),
                    new QueryParameter("updatedBy", filter.UpdatedBy.ToNullIfEmpty()),
                    new QueryParameter("updatedAfter", filter.UpdatedAfter),
                    new QueryParameter("updatedBefore", filter.UpdatedBefore),
                }.Sanitise();
            }

            // A null filter gives an empty list, so both the single and page calls can append it
            // unconditionally.
            return new List<QueryParameter>();
        }
    }
}
