using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Defines an organisation role with its basic properties
    /// </summary>
    public class OrganisationRoleDto : ChangeTrackingDto
    {
        /// <summary>
        /// The organisation role id
        /// </summary>
        public int OrganisationRoleId { get; set; }

        /// <summary>
        /// The organisation role name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The organisation role description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The organisation which this organisation role belongs to
        /// </summary>
        public OrganisationDto Organisation { get; set; }

        /// <summary>
        /// A nested organisation summary that is only used by OrganisationRoleDto.
        /// </summary>
        public class OrganisationDto
        {
            /// <summary>
            /// The organisation's id
            /// </summary>
            public int OrganisationId { get; set; }

            /// <summary>
            /// The organisation's name
            /// </summary>
            public string Name { get; set; }
        }


        /// <summary>
        /// The privileges belonging to this organisation role
        /// </summary>
        public List<Privilege> Privileges { get; set; }
    }
}
