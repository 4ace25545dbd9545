using bLockShared.Localization;
using bLockShared.Messages;
using bLockShared.Models;
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The login page: the organisations to sign in to, the user's credentials and the sign-in.
    /// </summary>
    public partial class LoginPageViewModelBase : BaseViewModel, IRecipient<InviteFileImportedMessage>
    {
        protected readonly IAuthenticationService authenticationService;
        protected readonly IApplicationSettings applicationSettings;

        [ObservableProperty] private IEnumerable<OrganisationData> organisations = new List<OrganisationData>();
        [ObservableProperty] private OrganisationData? selectedOrganisation;
        [ObservableProperty] private bool noOrganisationFound;
        [ObservableProperty] private bool organisationPickerVisible;
        [ObservableProperty] private string username = "";
        [ObservableProperty] private string password = "";
        [ObservableProperty] private bool rememberMe;
        [ObservableProperty] private bool enableBiometricAuthentication;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ErrorMessageVisible))]
        private string errorMessage = "";

        public LoginPageViewModelBase(BaseServices baseServices, IAuthenticationService authenticationService, IApplicationSettings applicationSettings) : base(baseServices)
        {
            this.authenticationService = authenticationService;
            this.applicationSettings = applicationSettings;
            WeakReferenceMessenger.Default.Register(this);
        }

        public bool ErrorMessageVisible => !string.IsNullOrEmpty(ErrorMessage);

        public void Receive(InviteFileImportedMessage message) => LoadOrganisations();

        [RelayCommand]
        private void Appearing()
        {
            if (!applicationSettings.OrganisationsLoaded)
            {
                applicationSettings.LoadSettings();
            }

            LoadOrganisations();
        }

        [RelayCommand]
        private void Disappearing()
        {
            ErrorMessage = "";
        }

        private void LoadOrganisations()
        {
            var list = applicationSettings.Organisations.ToList();
            Organisations = list;
            NoOrganisationFound = list.Count == 0;
            OrganisationPickerVisible = list.Count > 1;
            SelectedOrganisation = list.FirstOrDefault(o => o.IsFavorite) ?? list.FirstOrDefault();
        }

        [RelayCommand]
        private async Task Login()
        {
            if (string.IsNullOrWhiteSpace(Username) || string.IsNullOrEmpty(Password))
            {
                ErrorMessage = AppResources.Get("LoginPage_CredentialsMissing");
                return;
            }

            if (SelectedOrganisation == null)
            {
                ErrorMessage = AppResources.Get("NoOrganisation");
                return;
            }

            IsBusy = true;
            ErrorMessage = "";
            try
            {
                var result = await authenticationService.SignInAsync(SelectedOrganisation, Username, Password);
                if (!result.Success)
                {
                    ErrorMessage = result.ValidationResults?.Detail ?? result.ValidationResults?.Title ?? AppResources.Get("LoginPage_LoginFailed");
                    return;
                }

                if (!await BaseServices.SynchronizationService.SynchronizeAsync(SelectedOrganisation))
                {
                    ErrorMessage = AppResources.Get("LoginPage_LoginFailed");
                    return;
                }

                // The tabs start hidden, and a hidden tab can't be navigated to.
                (Shell.Current as IAppShellBase)?.UpdateTabs();
                await Shell.Current.GoToAsync("//tabs/quick");
            }
            finally
            {
                IsBusy = false;
            }
        }

        [RelayCommand]
        private Task RequestPassword() => Task.CompletedTask;

        [RelayCommand]
        private Task Settings() => Shell.Current.GoToAsync("SettingsPage");

        [RelayCommand]
        private Task BiometricLogin() => Task.CompletedTask;
    }
}
