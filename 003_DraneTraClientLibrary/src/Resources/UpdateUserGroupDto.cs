/*
 * Body that UpdateUserGroupAsync POSTs to an existing group; it has the same seven members as
 * AddUserGroupDto but is a separate type.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.Resources
{
    public class UpdateUserGroupDto
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string ExternalId { get; set; }

        public IEnumerable<int> UserIds { get; set; }

        public IEnumerable<int> AccessRightIds { get; set; }

        public IEnumerable<int> AccessRightGroupIds { get; set; }

        public IEnumerable<int> OrganisationRolesIds { get; set; }
     }
}
