/*
 * Describes the organisation list: loading and saving it, updating an entry from server data,
 * importing invitations from files or QR code text, and creating an organisation's folder or
 * deleting it.
 */
using bLockShared.Models;
using DraneTra.ClientLibrary.API.v1;
using System.Collections.ObjectModel;

namespace bLockShared.Services
{
    /// <summary>
    /// The organisations the app knows, kept in the app's settings file.
    /// </summary>
    public interface IApplicationSettings
    {
        ObservableCollection<OrganisationData> Organisations { get; }
        bool OrganisationsLoaded { get; }
        bool InitFailure { get; }
        void LoadSettings();
        void SaveSettings();
        void UpdateOrganisationFromServer(OrganisationDto organisation);
        /// <summary>
        /// Counts of imported and failed files come back through the two out parameters.
        /// </summary>
        void TryImportInvitationFiles(string[] files, out int successfull, out int failed);
        bool TryImportInvitationFile(string filePath);
        bool TryToImportQrCode(string code);
        bool CreateOrExistsOrganisationDirectory();
        void DeleteOrganisation(OrganisationData organisation);
    }
}
