using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the detail data transfer object of an organisation object.
    /// </summary>
    public class OrganisationDto : ChangeTrackingDto
    {
        /// <summary>
        ///     Gets or sets the ID of the organisation.
        /// </summary>
        public int OrganisationId { get; set; }

        /// <summary>
        ///     Gets or sets the name of the organisation.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the application level guid of the organisation.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        ///     Gets or sets the highlight color (lighter) of the organisation.
        /// </summary>
        public string HighlightColorLighter { get; set; }

        /// <summary>
        ///     Gets or sets the highlight color (light) of the organisation.
        /// </summary>
        public string HighlightColorLight { get; set; }

        /// <summary>
        ///     Gets or sets the highlight color (base) of the organisation.
        /// </summary>
        public string HighlightColorBase { get; set; }

        /// <summary>
        ///     Gets or sets the highlight color (dark) of the organisation.
        /// </summary>
        public string HighlightColorDark { get; set; }

        /// <summary>
        ///     Gets or sets the highlight color (darker) of the organisation.
        /// </summary>
        public string HighlightColorDarker { get; set; }

        /// <summary>
        ///     Gets or sets the full (or legal) name of the organisation.
        /// </summary>
        public string OrganisationFullName { get; set; }

        /// <summary>
        ///     Gets or sets the address of the organisation.
        /// </summary>
        public string OrganisationAddress { get; set; }

        /// <summary>
        ///     Gets or sets the email address of the organisation.
        /// </summary>
        public string OrganisationEmail { get; set; }

        /// <summary>
        ///     Gets or sets the website of the organisation.
        /// </summary>
        public string OrganisationWebsite { get; set; }

        /// <summary>
        ///     Gets or sets the data of the logo of the organisation.
        /// </summary>
        public byte[] LogoData { get; set; }

        /// <summary>
        ///     Gets or sets the data of additional logos of the organisation.
        /// </summary>
        public List<byte[]> AdditionalLogosData { get; set; }

        /// <summary>
        ///     Gets or sets the licence settings of the organisation.
        /// </summary>
        public OrganisationLicenceDto Licence { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this organisation has a custom subdomain.
        /// </summary>
        public bool HasCustomSubdomain { get; set; }

        #region Nested Types

        /// <summary>
        ///     Represents the data transfer object of a licence object of an organisation.
        /// </summary>
        public class OrganisationLicenceDto
        {
            #region Properties

            /// <summary>
            ///     Gets or sets the maximum user count of the licence.
            /// </summary>
            public int MaxUserCount { get; set; }

            /// <summary>
            ///     Gets or sets the maximum access control unit count of the licence.
            /// </summary>
            public int MaxAccessControlUnitCount { get; set; }

            /// <summary>
            ///     Gets or sets the expiration date (in UTC) of the licence.
            /// </summary>
            public DateTime ExpirationDateUtc { get; set; }

            /// <summary>
            ///     Gets or sets the expiration extension of the licence.
            /// </summary>
            public TimeSpan ExpirationExtension { get; set; }

            /// <summary>
            ///     Gets or sets the licence holder of the licence.
            /// </summary>
            public LicenceHolderDto LicenceHolder { get; set; }

            /// <summary>
            ///     Gets or sets a value indicating whether the map service has been enabled for this licence.
            /// </summary>
            public bool MapServiceEnabled { get; set; }

            /// <summary>
            ///     Gets or sets a value indicating whether the network can be linked to active directory with this licence.
            /// </summary>
            public bool CanLinkToActiveDirectory { get; set; }

            /// <summary>
            ///     Gets or sets the minimum duration, in which the network was licenced for a user.
            /// </summary>
            public TimeSpan UserMinimumLicenceDuration { get; set; }

            /// <summary>
            ///     Gets or sets the minimum duration, in which the network was licenced for an access control unit.
            /// </summary>
            public TimeSpan AccessControlUnitMinimumLicenceDuration { get; set; }

            #endregion
        }

        /// <summary>
        ///     Represents the data transfer object of a holder object of a licence object.
        /// </summary>
        public class LicenceHolderDto
        {
            #region Properties

            /// <summary>
            ///     Gets or sets the first name of the licence holder.
            /// </summary>
            public string FirstName { get; set; }

            /// <summary>
            ///     Gets or sets the last name of the licence holder.
            /// </summary>
            public string LastName { get; set; }

            /// <summary>
            ///     Gets or sets the email of the licence holder.
            /// </summary>
            public string Email { get; set; }

            /// <summary>
            ///     Gets or sets the company name of the licence holder.
            /// </summary>
            public string CompanyName { get; set; }

            /// <summary>
            ///     Gets or sets the address of the licence holder.
            /// </summary>
            public string Address { get; set; }

            #endregion
        }

        #endregion
    }
}
