/*
 * Wraps one organisation's version 1.0 asset access rights endpoints in typed async calls that
 * return ApiRequestResult values instead of raw HTTP responses. Reads build a query parameter list
 * from paging values plus optional filter and options objects, then hand it to the base class
 * GetResourceAsync. Writes send through the shared communicationService and map the response
 * themselves. Every write follows one shape: on a success status it returns Ok. Otherwise it turns
 * the status into a RequestError and attaches the body read as ValidationProblemDetails. Any
 * exception thrown during the exchange becomes an Error result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.Extensions;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AssetAccessRightsApi : ApiBase, IAssetAccessRightsApi
    {
        /// <summary>
        /// Fixes API version 1.0 for the base class; the communication service passed in is the one
        /// every write below sends through.
        /// </summary>
        public AssetAccessRightsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0))
        { }

        /// <summary>
        /// Passes null for options, filter and order; the private helpers below turn the null
        /// options and filter into empty lists.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<AssetAccessRightDto>>> GetAssetAccessRightsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
        {
            return await GetAssetAccessRightsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        /// <summary>
        /// Example: organisationId 7, pageIndex 0 and pageSize 25 give a GET on the collection
        /// template with 7 in place of {0}. The query carries pageIndex, pageSize and orderBy
        /// first, then any filter parameters, then any option parameters.
        /// </summary>
        public async Task<ApiRequestResult<PageDto<AssetAccessRightDto>>> GetAssetAccessRightsAsync(int organisationId, int pageIndex, int pageSize, AssetAccessRightRequestOptions options, AssetAccessRightRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            var parameters = new List<QueryParameter> {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            // Filter parameters are appended before option parameters; both helpers return a new
            // empty list for null, so AddRange never receives null.
            parameters.AddRange(ToQueryParameterList(filter));
            parameters.AddRange(ToQueryParameterList(options));

            // The base class performs the GET and builds the ApiRequestResult, including its
            // handling of failures.
            return await GetResourceAsync<PageDto<AssetAccessRightDto>>(FormatResourceUrl("organisation/{0}/assetaccessrights", organisationId), parameters, cancellationToken);
        }

        /// <summary>
        /// Passes null options, so the item is fetched with no include parameters.
        /// </summary>
        public async Task<ApiRequestResult<AssetAccessRightDto>> GetAssetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            return await GetAssetAccessRightAsync(organisationId, id, null, cancellationToken);
        }

        public async Task<ApiRequestResult<AssetAccessRightDto>> GetAssetAccessRightAsync(int organisationId, int id, AssetAccessRightRequestOptions options, CancellationToken cancellationToken = default)
        {
            // Null options yield an empty list, so this single-item read then sends no query
            // parameters at all.
            var parameters = ToQueryParameterList(options);

            return await GetResourceAsync<AssetAccessRightDto>(FormatResourceUrl("organisation/{0}/assetaccessrights/{1}", organisationId, id), parameters, cancellationToken);
        }

        public async Task<ApiRequestResult<AssetAccessRightDto>> AddAssetAccessRightAsync(int organisationId, AddAssetAccessRightDto dto, CancellationToken cancellationToken = default)
        {
            // The null check sits outside the try, so a null dto reaches the caller as
            // ArgumentNullException instead of being folded into an Error result.
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Creation is sent as a POST of the dto serialised as JSON to the collection path.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/assetaccessrights", organisationId), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    // The success body is deserialised as AssetAccessRightDto and wrapped as Ok
                    // without checking the deserialised value for null.
                    return ApiRequestResult<AssetAccessRightDto>.Ok(await response.DeserializeJsonContent<AssetAccessRightDto>());
                }
                else
                {
                    // For a non-success status, the status code picks the RequestError and the
                    // body is read as ValidationProblemDetails so the server's problem description
                    // travels with the error.
                    var requestError = response.StatusCodeToRequestError();
                    var problemDetails = await response.DeserializeJsonContent<ClientLibrary.Resources.ValidationProblemDetails>().ConfigureAwait(false);

                    return ApiRequestResult<AssetAccessRightDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from sending, cancellation or deserialising end here as an Error
                // result carrying the exception. This includes a failed read of the problem
                // details, which then replaces the status-based error.
                return ApiRequestResult<AssetAccessRightDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult<AssetAccessRightDto>> UpdateAssetAccessRightAsync(int organisationId, int id, UpdateAssetAccessRightDto dto, CancellationToken cancellationToken = default)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Updates also go out as a POST with a JSON body, addressed to the item path that
                // includes both ids.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/assetaccessrights/{1}", organisationId, id), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var model = await response.DeserializeJsonContent<AssetAccessRightDto>();

                    // A success status whose body deserialises to null is reported as
                    // ParseResponseError with no problem details, so this method never returns Ok
                    // with a null model.
                    return model is null
                        ? ApiRequestResult<AssetAccessRightDto>.Error(RequestError.ParseResponseError, null)
                        : ApiRequestResult<AssetAccessRightDto>.Ok(model);
                }
                else
                {
                    var requestError = response.StatusCodeToRequestError();
                    var problemDetails = await response.DeserializeJsonContent<ClientLibrary.Resources.ValidationProblemDetails>().ConfigureAwait(false);

                    return ApiRequestResult<AssetAccessRightDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult<AssetAccessRightDto>.Error(ex);
            }
        }

        /// <summary>
        /// Sends a DELETE to the item path; a success status returns a plain Ok with no payload.
        /// </summary>
        public async Task<ApiRequestResult> DeleteAssetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await communicationService.DeleteAsync(FormatResourceUrl("organisation/{0}/assetaccessrights/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    var requestError = response.StatusCodeToRequestError();
                    var problemDetails = await response.DeserializeJsonContent<ClientLibrary.Resources.ValidationProblemDetails>().ConfigureAwait(false);

                    return ApiRequestResult.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> EnableAssetAccessRightdAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // Enabling posts with no body to the item's enable sub-path; the result carries
                // only success or an error.
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/assetaccessrights/{1}/enable", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    var requestError = response.StatusCodeToRequestError();
                    var problemDetails = await response.DeserializeJsonContent<ClientLibrary.Resources.ValidationProblemDetails>().ConfigureAwait(false);

                    return ApiRequestResult.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> DisableAssetAccessRightAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // Same flow as the enable call, posting to the disable sub-path instead.
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/assetaccessrights/{1}/disable", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult.Ok();
                }
                else
                {
                    var requestError = response.StatusCodeToRequestError();
                    var problemDetails = await response.DeserializeJsonContent<ClientLibrary.Resources.ValidationProblemDetails>().ConfigureAwait(false);

                    return ApiRequestResult.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Maps the nine include flags one to one onto query parameters and returns the Sanitise
        /// result. Null options give a new empty list that callers can AddRange without a null
        /// check.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AssetAccessRightRequestOptions options)
        {
            if (options is object)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("includeUsers", options.IncludeUsers),
                    new QueryParameter("includeUserCount", options.IncludeUserCount),
                    new QueryParameter("includeUserGroups", options.IncludeUserGroups),
                    new QueryParameter("includeUserGroupCount", options.IncludeUserGroupCount),
                    new QueryParameter("includeAssets", options.IncludeAssets),
                    new QueryParameter("includeAssetCount", options.IncludeAssetCount),
                    new QueryParameter("includeAssetGroups", options.IncludeAssetGroups),
                    new QueryParameter("includeAssetGroupCount", options.IncludeAssetGroupCount),
                    new QueryParameter("includeMetaData", options.IncludeMetaData),
                }.Sanitise();
            }
            else
            {
                return new List<QueryParameter>();
            }
        }

        /// <summary>
        /// The four text fields (FreeTextSearch sent as search, Name, CreatedBy and UpdatedBy) go
        /// through ToNullIfEmpty first. Flags, use count bounds and dates are passed to
        /// QueryParameter as they are.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AssetAccessRightRequestFilter filter)
        {
            if (filter is object)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("IsExpired", filter.IsExpired),
                    new QueryParameter("isDisabled", filter.IsDisabled),
                    new QueryParameter("useCountLesserThanOrEqual", filter.UseCountLesserThanOrEqual),
                    new QueryParameter("useCountGreaterThanOrEqual", filter.UseCountGreaterThanOrEqual),
                    new QueryParameter("name", filter.Name.ToNullIfEmpty()),
                    new QueryParameter("createdBy", filter.CreatedBy.ToNullIfEmpty()),
                    new QueryParameter("createdAfter", filter.CreatedAfter),
                    new QueryParameter("createdBefore", filter.CreatedBefore),
                    new QueryParameter("updatedBy", filter.UpdatedBy.ToNullIfEmpty()),
                    new QueryParameter("updatedAfter", filter.UpdatedAfter),
                    new QueryParameter("updatedBefore", filter.UpdatedBefore),
                }.Sanitise();
            }
            else
            {
                return new List<QueryParameter>();
            }
        }
    }
}
