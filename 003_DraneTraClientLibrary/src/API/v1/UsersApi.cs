/*
 * Defines the request and response shapes for users of an organisation, and a version 1.0 client
 * that sends them through the injected communication service. Write calls either post a DTO as
 * JSON or post with no body. A success status becomes an Ok result; any other status becomes an
 * error built from the status code plus validation problem details read from the body. Exceptions
 * raised while sending or reading are caught and returned as error results, but a null DTO throws
 * before the try. Reads go through GetResourceAsync, and two ToQueryParameterList overloads
 * flatten filter and option objects into query parameters.
 */
using DraneTra.ClientLibrary.Extensions;
using DraneTra.ClientLibrary.Resources;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Body posted by AddUserAsync. Role and group ids are plain integer sequences, and
    /// SendInvitationEmail and AssignLicence are non-nullable flags, so they are false unless set.
    /// </summary>
    public class CreateUserDto
    {
        public string Email { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public IEnumerable<int> OrganisationRoleIds { get; set; }
        public IEnumerable<int> UserGroupIds { get; set; }
        public bool SendInvitationEmail { get; set; }
        public string Tags { get; set; }
        public bool AssignLicence { get; set; }
    }

    /// <summary>
    /// Shape returned by GetMeAsync for the current caller. UserId is nullable here, unlike in
    /// UserDto, and the nested types below are separate from the same-named types inside UserDto.
    /// </summary>
    public class MeDto
    {
        public int? UserId { get; set; }
        public bool IsExternalUser { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public OrganisationDto Organisation { get; set; }
        public List<OrganisationRoleDto> OrganisationRoles { get; set; }
        public string Tags { get; set; }
        public bool IsLicensed { get; set; }
        public UserLicence Licence { get; set; }
        public bool IsOwner { get; set; }
        public string ExternalUserId { get; set; }
        public List<UserGroupDto> UserGroups { get; set; }
        public List<AccessRightGroupDto> AccessRightGroups { set; get; }

        /// <summary>
        /// Unlike the role type nested in UserDto, this one also carries a list of Privilege
        /// values.
        /// </summary>
        public class OrganisationRoleDto
        {
            public int OrganisationRoleId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public List<Privilege> Privileges { get; set; }
        }

        /// <summary>
        /// Only the id and name of the caller's organisation are held.
        /// </summary>
        public class OrganisationDto
        {
            public int OrganisationId { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Each group carries its own list of roles, separate from the roles listed directly on
        /// MeDto.
        /// </summary>
        public class UserGroupDto
        {
            public int UserGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public List<OrganisationRoleDto> OrganisationRoles { get; set; }
        }

        public class AccessRightGroupDto
        {
            public int AccessRightGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// The caller's licence times are held as non-nullable DateTime values, one each for
        /// acquisition, earliest revocation and expiry.
        /// </summary>
        public class UserLicence
        {
            public DateTime AcquisitionTimeUtc { get; set; }
            public DateTime EarliestRevokationTimeUtc { get; set; }
            public DateTime ExpirationTimeUtc { get; set; }
        }
    }


    /// <summary>
    /// Body for SetOrganisationRolesAsync, holding only the role ids.
    /// </summary>
    public class SetOrganisationRolesDto
    {
        public IEnumerable<int> OrganisationRoleIds { get; set; }
    }

    /// <summary>
    /// Body posted by UpdateUserAsync. Unlike CreateUserDto, it has no invitation or licence flags.
    /// </summary>
    public class UpdateUserDto
    {
        public string Email { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Tags { get; set; }

        public IEnumerable<int> OrganisationRoleIds { get; set; }
        public IEnumerable<int> UserGroupIds { get; set; }
    }

    /// <summary>
    /// Shape returned for a single user, for each entry in a page of users, and by add and update.
    /// It extends ChangeTrackingDto and nests its own organisation, group, access-right group, role
    /// and licence types.
    /// </summary>
    public class UserDto : ChangeTrackingDto
    {
        public int UserId { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsFixedSystemUser { get; set; }
        public int AccessRightsCount { get; set; }
        public int UserGroupCount { get; set; }
        public bool IsActive { get; set; }
        public string Tags { get; set; }
        public bool IsLicensed { get; set; }
        public UserLicence Licence { get; set; }
        public bool IsOwner { get; set; }

        public OrganisationDto Organisation { get; set; }
        public List<OrganisationRoleDto> OrganisationRoles { get; set; }
        public List<UserGroupDto> UserGroups { get; set; }
        public List<AccessRightGroupDto> AccessRightGroups { get; set; }

        /// <summary>
        /// These nested types are distinct from the same-named ones inside MeDto, so an instance of
        /// one cannot be assigned to a field of the other without copying.
        /// </summary>
        public class OrganisationDto
        {
            public int OrganisationId { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Groups here carry no role list, unlike the group type inside MeDto.
        /// </summary>
        public class UserGroupDto
        {
            public int UserGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class AccessRightGroupDto
        {
            public int AccessRightGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Roles here have no Privileges list, unlike the role type inside MeDto.
        /// </summary>
        public class OrganisationRoleDto
        {
            public int OrganisationRoleId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Holds the same three times as the licence type inside MeDto, but is a separate type.
        /// </summary>
        public class UserLicence
        {
            public DateTime AcquisitionTimeUtc { get; set; }
            public DateTime EarliestRevokationTimeUtc { get; set; }
            public DateTime ExpirationTimeUtc { get; set; }
        }
    }

    /// <summary>
    /// Filter for GetUsersAsync. Nullable booleans and dates let each field stay unset, and empty
    /// strings are handled like null when the query is built.
    /// </summary>
    public class UserRequestFilter
    {
        public string FreeTextSearch { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsDisabled { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Tags { get; set; }
        public string Email { get; set; }
        public bool? IsOwner { get; set; }
        public bool? IsLicensed { get; set; }

        public string UserGroup { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedAfter { get; set; }
        public DateTime? CreatedBefore { get; set; }

        public string UpdatedBy { get; set; }
        public DateTime? UpdatedAfter { get; set; }
        public DateTime? UpdatedBefore { get; set; }
    }

    /// <summary>
    /// Include switches sent by both GetUserAsync and GetUsersAsync. Each is nullable, and an unset
    /// switch still becomes a parameter holding null before Sanitise.
    /// </summary>
    public class UserRequestOptions
    {
        public bool? IncludeOrganisationRoles { get; set; }
        public bool? IncludeUserGroups { get; set; }
        public bool? IncludeLicenceInformation { get; set; }
        public bool? IncludeChangeTrackingInformation { get; set; }
        public bool? IncludeMetaData { get; set; }
    }

    /// <summary>
    /// Every call builds its URL with FormatResourceUrl from the organisation id and, where
    /// present, the user id, against the version set in the constructor.
    /// </summary>
    public class UsersApi : ApiBase, IUsersApi
    {
        public UsersApi(ICommunicationService communicationService) : base(communicationService, new ApiVersion(1, 0)) { }

        public async Task<ApiRequestResult<MeDto>> GetMeAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Takes no organisation id; the users/me path is fixed and no query parameters are
            // passed.
            return await GetResourceAsync<MeDto>(FormatResourceUrl("users/me"), cancellationToken);
        }

        public async Task<ApiRequestResult<UserDto>> AddUserAsync(int organisationId, CreateUserDto dto, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The null check sits outside the try, so a null DTO throws ArgumentNullException to
            // the caller instead of becoming an error result.
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Posts the DTO as JSON to the organisation's users collection, so organisation 3
                // gives organisation/3/users.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/users", organisationId), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult<UserDto>.Ok(await response.DeserializeJsonContent<UserDto>());

                // Any non-success status keeps both the error derived from the status code and the
                // problem details read from the body.
                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<UserDto>.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                // Exceptions from sending, or from reading either kind of body, become an error
                // result, so callers inspect the result rather than catch.
                return ApiRequestResult<UserDto>.Error(ex);
            }
        }

        /// <summary>
        /// Update posts the changed fields to the user's own URL and returns the user as the reply
        /// describes it.
        /// </summary>
        public async Task<ApiRequestResult<UserDto>> UpdateUserAsync(int organisationId, int id, UpdateUserDto dto, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (dto is null)
            {
                // As in AddUserAsync, a null DTO throws before any request is made.
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                // Organisation 3 and user 8 give organisation/3/users/8.
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/users/{1}", organisationId, id), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return ApiRequestResult<UserDto>.Ok(await response.DeserializeJsonContent<UserDto>());
                }

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult<UserDto>.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult<UserDto>.Error(ex);
            }
        }

        /// <summary>
        /// Sends DELETE to the same URL that update posts to; a success carries no data.
        /// </summary>
        public async Task<ApiRequestResult> DeleteUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.DeleteAsync(FormatResourceUrl("organisation/{0}/users/{1}", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// The enable, disable, hide, unhide, resend-invitation, licence and ownership calls each
        /// post with no body to a sub-path of the user's URL. They differ only in that last
        /// segment.
        /// </summary>
        public async Task<ApiRequestResult> EnableUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // The action is the final path segment, so organisation 3 and user 8 give
                // organisation/3/users/8/enable.
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/enable", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Follows the same steps as EnableUserAsync, posting to the disable segment.
        /// </summary>
        public async Task<ApiRequestResult> DisableUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/disable", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Posts the role ids as JSON to the setroles segment. A null DTO throws before the try, as
        /// in add and update.
        /// </summary>
        public async Task<ApiRequestResult> SetOrganisationRolesAsync(int organisationId, int id, SetOrganisationRolesDto dto, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            try
            {
                var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("organisation/{0}/users/{1}/setroles", organisationId, id), dto, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Hide and unhide follow the same bodyless post pattern, returning Ok with no data on
        /// success.
        /// </summary>
        public async Task<ApiRequestResult> HideUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/hide", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> UnhideUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/unhide", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Posts to resend-invitation. On failure, any problem details in the reply are passed back
        /// in the result.
        /// </summary>
        public async Task<ApiRequestResult> ResendInvitationToUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/resend-invitation", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Assign and revoke licence differ only in their final segment. Any validation details the
        /// server returns on failure reach the caller through the result.
        /// </summary>
        public async Task<ApiRequestResult> AssignLicenceToUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/assign-licence", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public async Task<ApiRequestResult> RevokeLicenceFromUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/revoke-licence", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this method has no Async suffix, yet it is awaited and returns a
        /// task in the same way. It posts to assign-organisation-ownership.
        /// </summary>
        public async Task<ApiRequestResult> AssignOrganisationOwnership(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var response = await communicationService.PostAsync(FormatResourceUrl("organisation/{0}/users/{1}/assign-organisation-ownership", organisationId, id), cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return ApiRequestResult.Ok();

                var error = response.StatusCodeToRequestError();
                var problemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>().ConfigureAwait(false);
                return ApiRequestResult.Error(error, problemDetails);
            }
            catch (System.Exception ex)
            {
                return ApiRequestResult.Error(ex);
            }
        }

        public Task<ApiRequestResult<UserDto>> GetUserAsync(int organisationId, int id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Delegates with null options, which produce an empty query list.
            return GetUserAsync(organisationId, id, null, cancellationToken);
        }

        public async Task<ApiRequestResult<UserDto>> GetUserAsync(int organisationId, int id, UserRequestOptions options, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the include options become query parameters for a single user; no paging or
            // filter applies.
            var queryParameters = ToQueryParameterList(options);
            return await GetResourceAsync<UserDto>(FormatResourceUrl("organisation/{0}/users/{1}", organisationId, id), queryParameters, cancellationToken);
        }

        public Task<ApiRequestResult<PageDto<UserDto>>> GetUsersAsync(int organisationId, int pageIndex, int pageSize, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Delegates with options, filter and order all null, so the filter and options
            // contribute no parameters.
            return this.GetUsersAsync(organisationId, pageIndex, pageSize, options: null, filter: null, order: null, cancellationToken: cancellationToken);
        }

        public async Task<ApiRequestResult<PageDto<UserDto>>> GetUsersAsync(int organisationId, int pageIndex, int pageSize, UserRequestOptions options, UserRequestFilter filter, IEnumerable<OrderByParameter> order, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Paging and order come first, then filter values, then include options, all in one
            // shared query list.
            var queryParameters = new List<QueryParameter>
            {
                new QueryParameter("pageIndex", pageIndex),
                new QueryParameter("pageSize", pageSize),
                new QueryParameter("orderBy", order.ToQueryParameterValueString())
            };
            queryParameters.AddRange(ToQueryParameterList(filter));
            queryParameters.AddRange(ToQueryParameterList(options));

            return await GetResourceAsync<PageDto<UserDto>>(FormatResourceUrl("organisation/{0}/users", organisationId), queryParameters, cancellationToken);
        }

        /// <summary>
        /// Maps each include switch to a parameter of the matching name. A null switch still gets
        /// an entry holding null before the list reaches Sanitise.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(UserRequestOptions options)
        {
            if (options is not null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("includeOrganisationRoles", options.IncludeOrganisationRoles ),
                    new QueryParameter("includeUserGroups", options.IncludeUserGroups ),
                    new QueryParameter("includeLicenceInformation", options.IncludeLicenceInformation ),
                    new QueryParameter("includeChangeTrackingInformation", options.IncludeChangeTrackingInformation ),
                    new QueryParameter("includeMetaData", options.IncludeMetaData ),
                }.Sanitise();
            }

            // Null options give an empty list, so callers can pass it straight to AddRange or to
            // GetResourceAsync.
            return new List<QueryParameter>();
        }

        /// <summary>
        /// Text filters pass through ToNullIfEmpty, so FirstName "" and FirstName null both yield a
        /// null value. Booleans and dates go in as their nullable values.
        /// </summary>
        private List<QueryParameter> ToQueryParameterList(UserRequestFilter filter)
        {
            if (filter is not null)
            {
                return new List<QueryParameter>
                {
                    new QueryParameter("search", filter.FreeTextSearch.ToNullIfEmpty()),
                    new QueryParameter("isActive",  filter.IsActive  ),
                    new QueryParameter("isDisabled",  filter.IsDisabled  ),
                    new QueryParameter("userName",  filter.UserName.ToNullIfEmpty()  ),
                    new QueryParameter("firstName", filter.FirstName.ToNullIfEmpty() ),
                    new QueryParameter("lastName",  filter.LastName.ToNullIfEmpty()  ),
                    new QueryParameter("tags",  filter.Tags.ToNullIfEmpty()  ),
                    new QueryParameter("email",  filter.Email.ToNullIfEmpty()  ),
                    new QueryParameter("isOwner", filter.IsOwner ),
                    new QueryParameter("isLicensed", filter.IsLicensed ),

                    new QueryParameter("userGroup", filter.UserGroup.ToNullIfEmpty()  ),
                    new QueryParameter("createdBy", filter.CreatedBy.ToNullIfEmpty()  ),
                    new QueryParameter("createdAfter", filter.CreatedAfter  ),
                    new QueryParameter("createdBefore", filter.CreatedBefore ),
                    new QueryParameter("updatedBy", filter.UpdatedBy.ToNullIfEmpty()  ),
                    new QueryParameter("updatedAfter", filter.UpdatedAfter ),
                    new QueryParameter("updatedBefore", filter.UpdatedBefore  ),
                }.Sanitise();
            }

            // A null filter adds no parameters to the query.
            return new List<QueryParameter>();
        }
    }
}
