using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Update an organisation role
    /// </summary>
    public class UpdateOrganisationRoleDto
    {
        /// <summary>
        /// The name of the organisation role
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The description of the organisation role
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The privileges for this organisation role
        /// </summary>
        public IEnumerable<Privilege> Privileges { get; set; }
    }
}
