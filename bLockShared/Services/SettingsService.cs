using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System.ComponentModel;

namespace bLockShared.Services
{
    /// <summary>
    /// The app's own settings.
    /// </summary>
    public interface ISettingsService : INotifyPropertyChanged
    {
        /// <summary>Keep the user name and the sign-in for the next start.</summary>
        bool RememberMe { get; set; }

        string? UserName { get; set; }

        /// <summary>The kept sign-in's password; kept only with RememberMe.</summary>
        string? Password { get; set; }

        /// <summary>The organisation (LocalIdentifier) of the kept sign-in.</summary>
        string? OrganisationIdentifier { get; set; }

        byte[]? DeviceId { get; set; }
    }

    /// <summary>
    /// Keeps the settings in AppSettings.json beside the organisations' settings file; every change is saved.
    /// </summary>
    public partial class SettingsService : ObservableObject, ISettingsService
    {
        private static string FilePath => Path.Combine(AppFolder.Path, "AppSettings.json");

        [ObservableProperty] private bool rememberMe;
        [ObservableProperty] private string? userName;
        [ObservableProperty] private string? password;
        [ObservableProperty] private string? organisationIdentifier;
        [ObservableProperty] private byte[]? deviceId;

        public SettingsService()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    JsonConvert.PopulateObject(File.ReadAllText(FilePath), this);
                }
            }
            catch
            {
                // A damaged file gives the defaults.
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            try
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
            }
            catch
            {
                // Not saved; the setting holds for this run.
            }
        }
    }
}
