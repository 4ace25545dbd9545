using bLockShared.Localization;
using bLockShared.Models;
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The settings page: the organisations (delete, favourite, import from invitation files or a QR code) and the app's
    /// own settings.
    /// </summary>
    public partial class SettingsPageViewModel : BaseViewModel
    {
        [ObservableProperty] private string invitationFiles = "";
        [ObservableProperty] private string importResult = "";

        public SettingsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        public ObservableCollection<OrganisationData> Organisations => BaseServices.ApplicationSettings.Organisations;

        public ISettingsService Settings => BaseServices.SettingsService;

        [RelayCommand]
        private void DeleteOrganisation(OrganisationData organisation) => BaseServices.ApplicationSettings.DeleteOrganisation(organisation);

        /// <summary>Makes the organisation the favourite (the one the login page selects), or no longer.</summary>
        [RelayCommand]
        private void Favorite(OrganisationData organisation)
        {
            foreach (var item in Organisations)
            {
                item.IsFavorite = item == organisation && !item.IsFavorite;
            }
        }

        /// <summary>Imports the invitation files whose paths are given, one a line, as a file picker hands them.</summary>
        [RelayCommand]
        private void ImportInvitationFiles()
        {
            var files = InvitationFiles.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            BaseServices.ApplicationSettings.TryImportInvitationFiles(files, out int successfull, out int failed);
            ImportResult = string.Format(AppResources.Get("SettingsPage_ImportResult"), successfull, failed);
        }

        /// <summary>Imports the invitation a scanned QR code holds.</summary>
        [RelayCommand]
        private void ImportQrCode(string code) =>
            ImportResult = AppResources.Get(BaseServices.ApplicationSettings.TryToImportQrCode(code) ? "FileImportSuccess" : "FileImportFail");
    }
}
