using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Add a new organisation
    /// </summary>
    public class AddOrganisationDto
    {
        /// <summary>
        /// The name of the organisation.
        /// This may also be used to locate an organisation using its custom URL
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Lighter highlight colour
        /// </summary>
        public string HighlightColorLighter { get; set; }

        /// <summary>
        /// Light highlight colour
        /// </summary>
        public string HighlightColorLight { get; set; }

        /// <summary>
        /// Base highlight colour
        /// </summary>
        public string HighlightColorBase { get; set; }

        /// <summary>
        /// Dark highlight colour
        /// </summary>
        public string HighlightColorDark { get; set; }

        /// <summary>
        /// Darker highlight colour
        /// </summary>
        public string HighlightColorDarker { get; set; }

        /// <summary>
        /// The organisation's full name
        /// </summary>
        public string OrganisationFullName { get; set; }

        /// <summary>
        /// The organisation's address
        /// </summary>
        public string OrganisationAddress { get; set; }

        /// <summary>
        /// The organisation's email
        /// </summary>
        public string OrganisationEmail { get; set; }

        /// <summary>
        /// The organisation's website
        /// </summary>
        public string OrganisationWebsite { get; set; }

        /// <summary>
        /// The organisation's logo data
        /// </summary>
        /// <remarks>Base 64 encoded</remarks>
        public byte[] LogoData { get; set; }

        /// <summary>
        /// Additional logos to upload
        /// </summary>
        /// <remarks>Base 64 encoded</remarks>
        public List<byte[]> AdditionalLogosData { get; set; } = new List<byte[]>();

        /// <summary>
        /// If TRUE then this organisation can use a sub domain to be accessible
        /// </summary>
        public bool HasCustomSubdomain { get; set; }
    }
}
