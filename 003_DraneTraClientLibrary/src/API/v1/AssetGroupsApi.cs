/*
 * Holds the request and query types for asset groups and the AssetGroupsApi client that sends them
 * to one organisation's version 1.0 endpoints. AddAssetGroupDto and UpdateAssetGroupDto are the
 * JSON bodies for create and update. AssetGroupRequestFilter and AssetGroupRequestOptions are
 * turned into query parameters by private helpers for the list and single-item reads. Reads go
 * through the base class GetResourceAsync. Writes send through communicationService and map
 * non-success statuses to a RequestError plus ValidationProblemDetails, and any thrown exception
 * to an Error result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DraneTra.ClientLibrary.Extensions;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Serialised whole as the JSON body of the create POST in AddAssetGroupAsync.
    /// </summary>
    public class AddAssetGroupDto
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// A lazily built sequence is only enumerated when the dto is serialised at send time, not
        /// when the dto is filled.
        /// </summary>
        public IEnumerable<int> AssetIds { get; set; }
    }

    /// <summary>
    /// Body of the update POST; it has the same three members as AddAssetGroupDto.
    /// </summary>
    public class UpdateAssetGroupDto
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public IEnumerable<int> AssetIds { get; set; }
    }

    /// <summary>
    /// Each member maps to one query parameter in the filter helper below; FreeTextSearch is sent
    /// under the key search.
    /// </summary>
    public class AssetGroupRequestFilter
    {
        public string FreeTextSearch { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string CreatedBy { get; set; }

        /// <summary>
        /// Creation and update times each come as an After/Before pair, so either end of a range
        /// can be left null.
        /// </summary>
        public DateTime? CreatedAfter { get; set; }

        public DateTime? CreatedBefore { get; set; }

        public string UpdatedBy { get; set; }

        public DateTime? UpdatedAfter { get; set; }

        public DateTime? UpdatedBefore { get; set; }
    }

    /// <summary>
    /// Nullable flags give three states, true, false and unset, and each maps to one include
    /// parameter.
    /// </summary>
    public class AssetGroupRequestOptions
    {
        public bool? IncludeAssets { get; set; }

        public bool? IncludeAssetAccessRights { get; set; }

        public bool? IncludeMetaData { get; set; }
    }

    public class AssetGroupsApi : ApiBase, IAssetGroupsApi
    {
        /// <summary>
        /// Fixes API version 1.0 for the base class; every write below sends through the
        /// communication service given here.
        /// </summary>
        public AssetGroupsApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0))
        { }

        public async Task<ApiRequestResult<PageDto<AssetGroupDto>>> GetAssetGroupsAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default)
        {
            // Passes null options, filter and order; the helpers turn null options and filter into
            // empty lists.
            return await GetAssetGroupsAsync(organisationId, pageIndex, pageSize, null, null, null, cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<AssetGroupDto>>> GetAssetGroupsAsync(int organisationId, int pageIndex, int pageSize, AssetGroupRequestOptions options, AssetGroupRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default)
        {
            // Paging and orderBy come first in the query, followed by filter and then option
            // parameters.
            var parameters = new List<QueryParameter> {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString()),
            };
            // Both helpers return a new empty list for null input, so AddRange never receives
            // null.
            parameters.AddRange(ToQueryParameterList(filter));
            parameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<AssetGroupDto>>(FormatResourceUrl("organisation/{0}/assetgroups", organisationId), parameters, cancellationToken);
        }

        public async Task<ApiRequestResult<AssetGroupDto>> GetAssetGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            return await GetAssetGroupAsync(organisationId, id, null, cancellationToken);
        }

        public async Task<ApiRequestResult<AssetGroupDto>> GetAssetGroupAsync(int organisationId, int id, AssetGroupRequestOptions options, CancellationToken cancellationToken = default)
        {
            // Null options give an empty list, so the single-group read then sends no query
            // parameters.
            var parameters = ToQueryParameterList(options);

            return await GetResourceAsync<AssetGroupDto>(FormatResourceUrl("organisation/{0}/assetgroups/{1}", organisationId, id), parameters, cancellationToken);
        }

        public async Task<ApiRequestResult<AssetGroupDto>> AddAssetGroupAsync(int organisationId, AddAssetGroupDto dto, CancellationToken cancellationToken = default)
        {
            // Checked before the try, so a null dto surfaces as ArgumentNullException rather than
            // an Error result.
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Creation posts the dto as JSON to the organisation's asset group collection.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/assetgroups", organisationId), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    // The deserialised group is wrapped as Ok without a null check on the value.
                    return ApiRequestResult<AssetGroupDto>.Ok(await response.DeserializeJsonContent<AssetGroupDto>());
                }
                else
                {
                    // A non-success status picks the RequestError, and the body is read as
                    // ValidationProblemDetails to go with it.
                    var requestError = response.StatusCodeToRequestError();
                    var problemDetails = await response.DeserializeJsonContent<ClientLibrary.Resources.ValidationProblemDetails>().ConfigureAwait(false);

                    return ApiRequestResult<AssetGroupDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                // Any exception during sending or reading, including cancellation or a failed
                // problem-details read, becomes an Error result here.
                return ApiRequestResult<AssetGroupDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult<AssetGroupDto>> UpdateAssetGroupAsync(int organisationId, int id, UpdateAssetGroupDto dto, CancellationToken cancellationToken = default)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Updates are also a POST with a JSON body, sent to the item path with both ids.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/assetgroups/{1}", organisationId, id), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var model = await response.DeserializeJsonContent<AssetGroupDto>();

                    // A success body that deserialises to null becomes ParseResponseError with no
                    // problem details instead of Ok.
                    return model is null
                        ? ApiRequestResult<AssetGroupDto>.Error(RequestError.ParseResponseError, null)
                        : ApiRequestResult<AssetGroupDto>.Ok(model);
                }
                else
                {
                    var requestError = response.StatusCodeToRequestError();
                    var problemDetails = await response.DeserializeJsonContent<ClientLibrary.Resources.ValidationProblemDetails>().ConfigureAwait(false);

                    return ApiRequestResult<AssetGroupDto>.Error(requestError, problemDetails);
                }
            }
            catch (Exception ex)
            {
                return ApiRequestResult<AssetGroupDto>.Error(ex);
            }
        }

        public async Task<ApiRequestResult> DeleteAssetGroupAsync(int organisationId, int id, CancellationToken cancellationToken = default)
        {
            try
            {
                // DELETE on the item path; success returns Ok with no payload.
                var response = await communicationService.DeleteAsync(FormatResourceUrl("organisation/{0}/assetgroups/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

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
        /// Maps the three include flags onto query parameters and returns the Sanitise result, or
        /// an empty list for null.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AssetGroupRequestOptions options)
        {
            if (options is object)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("includeAssets", options.IncludeAssets),
                    new QueryParameter("includeAssetAccessRights", options.IncludeAssetAccessRights),
                    new QueryParameter("includeMetaData", options.IncludeMetaData),
                }.Sanitise();
            }
            else
            {
                return new List<QueryParameter>();
            }
        }

        /// <summary>
        /// The five text fields (search, name, description, createdBy and updatedBy) pass through
        /// ToNullIfEmpty first, while the four dates are passed as they are.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(AssetGroupRequestFilter filter)
        {
            if (filter is object)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),

                    new QueryParameter("name", filter.Name.ToNullIfEmpty()),
                    new QueryParameter("description", filter.Description.ToNullIfEmpty()),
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
