/*
 * Body that AddUserGroupAsync POSTs as JSON to create a group: name, description and external ID,
 * plus ID lists for users, access rights, access right groups and organisation roles.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.Resources
{
    public class AddUserGroupDto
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
