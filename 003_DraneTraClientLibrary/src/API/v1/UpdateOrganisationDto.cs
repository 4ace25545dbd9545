using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the data transfer object to update an organisation.
    /// </summary>
    public class UpdateOrganisationDto
    {
        /// <summary>
        ///     Gets or sets the name of the organisation.
        /// </summary>
        public string Name { get; set; }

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
        public List<byte[]> AdditionalLogosData { get; set; } = new List<byte[]>();

        /// <summary>
        ///     Gets or sets a value indicating whether this organisation has a custom subdomain.
        /// </summary>
        public bool HasCustomSubdomain { get; set; }
    }
}
