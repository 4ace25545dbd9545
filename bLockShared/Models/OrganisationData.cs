/*
 * Holds one organisation's server addresses, colours, logo path and contact details as observable
 * properties, together with the shape of an invitation and of the settings file. The public
 * constructor fills every field except the favourite flag. The private parameterless constructor
 * is the one Newtonsoft uses when reading JSON: it chains to the public one with empty strings and
 * Guid.Empty, and the JSON reader then sets each property. OrganisationInviteData carries a
 * smaller set: it has no local identifier, colours or logo path. ApplicationSettings wraps the
 * list of organisations.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace bLockShared.Models
{
    /// <summary>
    /// An organisation the app can sign in to: its server, its look and its local folder.
    /// </summary>
    public partial class OrganisationData : ObservableObject
    {
        /// <summary>
        /// The parameter organisationName fills the short Name, and organisationFullName fills the
        /// OrganisationName property, so the two names land in fields whose names don't match the
        /// parameters.
        /// </summary>
        public OrganisationData(string localIdentifier, Guid organisationGuid, string organisationName, string apiUrl, string apiRev, string hubsUrl,
            string tintHex, string primary1Hex, string primary2Hex, string contrast1Hex, string contrast2Hex, string logoMainPath,
            string organisationFullName, string organisationAddress, string organisationEmail, string organisationWebsite)
        {
            this.localIdentifier = localIdentifier;
            guid = organisationGuid;
            name = organisationName;
            this.apiUrl = apiUrl;
            this.apiRev = apiRev;
            this.hubsUrl = hubsUrl;
            this.tintHex = tintHex;
            this.primary1Hex = primary1Hex;
            this.primary2Hex = primary2Hex;
            this.contrast1Hex = contrast1Hex;
            this.contrast2Hex = contrast2Hex;
            this.logoMainPath = logoMainPath;
            this.organisationName = organisationFullName;
            this.organisationAddress = organisationAddress;
            this.organisationEmail = organisationEmail;
            this.organisationWebsite = organisationWebsite;
        }

        /// <summary>
        /// For reading the settings file: each property is set by its name there.
        /// </summary>
        [JsonConstructor]
        private OrganisationData() : this("", Guid.Empty, "", "", "", "", "", "", "", "", "", "", "", "", "", "")
        {
        }

        /// <summary>
        /// Each [ObservableProperty] field gets a generated public property (LocalIdentifier, Guid
        /// and so on) that raises PropertyChanged on a change. LocalIdentifier is the kind of value
        /// AppFolder.OrganisationPath turns into the organisation's own folder.
        /// </summary>
        [ObservableProperty] private string localIdentifier;
        /// <summary>
        /// AuthenticationService sends this Guid as the organisation's id when acquiring a token
        /// and when asking for a temporary password.
        /// </summary>
        [ObservableProperty] private Guid guid;
        [ObservableProperty] private string name;
        /// <summary>
        /// On sign-in and on forgot-password, this becomes the communication service's BaseUrl.
        /// </summary>
        [ObservableProperty] private string apiUrl;
        [ObservableProperty] private string apiRev;
        [ObservableProperty] private string hubsUrl;
        [ObservableProperty] private string tintHex;
        [ObservableProperty] private string primary1Hex;
        [ObservableProperty] private string primary2Hex;
        [ObservableProperty] private string contrast1Hex;
        [ObservableProperty] private string contrast2Hex;
        [ObservableProperty] private string logoMainPath;
        /// <summary>The organisation's full name.</summary>
        [ObservableProperty] private string organisationName;
        [ObservableProperty] private string organisationAddress;
        [ObservableProperty] private string organisationEmail;
        [ObservableProperty] private string organisationWebsite;
        /// <summary>
        /// The constructor doesn't set this, so a newly built organisation starts as not favourite.
        /// </summary>
        [ObservableProperty] private bool isFavorite;
    }

    /// <summary>
    /// The content of an invitation (data.json of a .invite file, or a QR code's JSON).
    /// </summary>
    public class OrganisationInviteData
    {
        /// <summary>
        /// Guid.Empty when the invitation gives no Guid.
        /// </summary>
        public Guid Guid { get; set; }
        /// <summary>
        /// Each string defaults to "", so a key missing from the invitation JSON leaves an empty
        /// string rather than null.
        /// </summary>
        public string Name { get; set; } = "";
        public string ApiUrl { get; set; } = "";
        public string ApiRev { get; set; } = "";
        public string HubsUrl { get; set; } = "";
        public string OrganisationName { get; set; } = "";
        public string OrganisationAddress { get; set; } = "";
        public string OrganisationEmail { get; set; } = "";
        public string OrganisationWebsite { get; set; } = "";
    }

    /// <summary>
    /// The settings file (UserSettings.json) as it is read back.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Starts as an empty list, so a file without an Organisations entry gives no organisations
        /// rather than null.
        /// </summary>
        public IEnumerable<OrganisationData> Organisations { get; set; } = new List<OrganisationData>();
    }
}
