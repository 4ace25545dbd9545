/*
 * Shapes a user group as the server returns it, with id, name, description and external id on top
 * of the inherited ChangeTrackingDto fields. Its lists hold slim nested types for linked users,
 * roles, access rights and access right groups, each carrying only ids, names and a few more
 * fields.
 */
using DraneTra.ClientLibrary.API.v1;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.Resources
{
    /// <summary>
    /// A user group; the lists are filled only when the request options ask for them.
    /// </summary>
    public class UserGroupDto : ChangeTrackingDto
    {
        public int UserGroupId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ExternalId { get; set; }

        public List<UserDto> Users { get; set; }

        public List<OrganisationRoleDto> OrganisationRoles { get; set; }

        public List<AccessRightDto> AccessRights { get; set; }

        public List<AccessRightGroupDto> AccessRightGroups { get; set; }

        /// <summary>
        /// A separate type from UserLicenceDto.UserDto even though the fields match, so values of
        /// one cannot be assigned to the other without copying.
        /// </summary>
        public class UserDto
        {
            public int UserId { get; set; }
            public string Email { get; set; }
            public string UserName { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
        }

        public class OrganisationRoleDto
        {
            public int OrganisationRoleId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class AccessRightDto
        {
            public int AccessRightId { get; set; }
            public string Name { get; set; }
        }

        public class AccessRightGroupDto
        {
            public int AccessRightGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }
    }
}
