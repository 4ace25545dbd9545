using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the detail data transfer object of a server user object.
    /// </summary>
    public class ServerUserDto : ChangeTrackingDto
    {
        /// <summary>
        ///     Gets or sets the ID of the user.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        ///     Gets or sets the email of the user.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        ///     Gets or sets the username of the user.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        ///     Gets or sets the first name of the user.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        ///     Gets or sets the last name of the user.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the user is disabled.
        /// </summary>
        public bool IsDisabled { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the user is a fixed system user.
        /// </summary>
        public bool IsFixedSystemUser { get; set; }

        /// <summary>
        ///     Gets or sets concatinated tags as a string.
        /// </summary>
        public string Tags { get; set; }

        /// <summary>
        ///     Gets or sets the assigned roles.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Roles { get; set; }

        /// <summary>
        ///     Gets or sets the managed organisations.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<OrganisationDto> ManagedOrganisations { get; set; }

        #region Nested Types

        /// <summary>
        ///     Represents the data transfer object of an organisation object.
        /// </summary>
        public class OrganisationDto
        {
            #region Properties

            /// <summary>
            ///     Gets or sets the ID of the organisation.
            /// </summary>
            public int OrganisationId { get; set; }

            /// <summary>
            ///     Gets or sets the name of the organisation.
            /// </summary>
            public string Name { get; set; }

            #endregion
        }

        #endregion
    }
}
