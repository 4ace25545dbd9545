/*
 * Runs the login page: on appearing it loads the organisations from the application settings,
 * picks one and fills in the kept user name. Login signs in through the authentication service,
 * synchronizes user and access data, then keeps or clears the credentials and shows the tabs. When
 * the server can't be reached, a sign-in matching the kept one falls back to the data kept at the
 * last synchronization. BiometricLogin fills in the kept credentials after a fingerprint check and
 * runs Login, and an imported invitation file reloads the organisation list through the messenger.
 */
using bLockShared.Localization;
using bLockShared.Messages;
using bLockShared.Models;
using bLockShared.Popups;
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DraneTra.ClientLibrary;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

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
            // The weak messenger calls Receive on each imported invitation without keeping this
            // view model alive.
            WeakReferenceMessenger.Default.Register(this);
        }

        public bool ErrorMessageVisible => !string.IsNullOrEmpty(ErrorMessage);

        public void Receive(InviteFileImportedMessage message) => LoadOrganisations();

        private ISettingsService SettingsService => BaseServices.SettingsService;

        /// <summary>A sign-in kept with RememberMe, for the finger and for a server that can't be reached.</summary>
        private bool HasKeptSignIn => SettingsService.RememberMe && SettingsService.Password != null;

        /// <summary>
        /// Each change of the check box is written to the settings at once, before any sign-in
        /// succeeds.
        /// </summary>
        partial void OnRememberMeChanged(bool value) => SettingsService.RememberMe = value;

        [RelayCommand]
        private async Task Appearing()
        {
            // Settings are loaded once; later appearances reuse the organisations already loaded.
            if (!applicationSettings.OrganisationsLoaded)
            {
                applicationSettings.LoadSettings();
            }

            // The page appears again when a popup over it closes: the organisation picked stays.
            var picked = SelectedOrganisation;
            LoadOrganisations();
            // If the earlier choice was deleted meanwhile, or nothing was picked, the default
            // chosen by LoadOrganisations stays.
            SelectedOrganisation = Organisations.Contains(picked) ? picked : SelectedOrganisation;

            // The kept user name is shown; the password is typed again or given by the finger.
            RememberMe = SettingsService.RememberMe;
            if (RememberMe && SettingsService.UserName != null)
            {
                Username = SettingsService.UserName;
            }

            // The password field is cleared on every appearance, even when a kept password exists.
            Password = "";
            // The finger button is offered only when a kept sign-in exists and the device reports
            // fingerprint support.
            EnableBiometricAuthentication = HasKeptSignIn && await CrossFingerprint.Current.IsAvailableAsync();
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
            // No organisations shows the none-found message; the picker appears only with two or
            // more.
            NoOrganisationFound = list.Count == 0;
            OrganisationPickerVisible = list.Count > 1;
            // Selection order: the organisation of a kept sign-in, then the favourite, then the
            // first; with an empty list the selection is null.
            SelectedOrganisation = list.FirstOrDefault(o => HasKeptSignIn && o.LocalIdentifier == SettingsService.OrganisationIdentifier)
                ?? list.FirstOrDefault(o => o.IsFavorite) ?? list.FirstOrDefault();
        }

        [RelayCommand]
        private async Task Login()
        {
            // A user name of only spaces counts as missing; the password is only checked for being
            // empty.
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
                // The fallback needs all four: a failed sign-in, a failure raised as an exception
                // rather than a server answer, typed credentials matching the kept ones for this
                // organisation, and kept data that loads; otherwise the normal failure path
                // follows.
                if (!result.Success && result.ApiRequestError == RequestError.Exception && IsKeptSignIn(SelectedOrganisation)
                    && BaseServices.SynchronizationService.LoadKeptData(SelectedOrganisation))
                {
                    // The server can't be reached: the kept sign-in runs from the data kept at its last synchronization.
                    await ShowTabsAsync();
                    return;
                }

                if (!result.Success)
                {
                    // The server's validation detail is preferred, then its title, then a generic
                    // message.
                    ErrorMessage = result.ValidationResults?.Detail ?? result.ValidationResults?.Title ?? AppResources.Get("LoginPage_LoginFailed");
                    return;
                }

                // A sign-in whose synchronization fails counts as failed, and the credentials are
                // not kept.
                if (!await BaseServices.SynchronizationService.SynchronizeAsync(SelectedOrganisation))
                {
                    ErrorMessage = AppResources.Get("LoginPage_LoginFailed");
                    return;
                }

                // Without RememberMe the kept user name, password and organisation are cleared,
                // which ends any earlier kept sign-in.
                SettingsService.UserName = RememberMe ? Username : null;
                SettingsService.Password = RememberMe ? Password : null;
                SettingsService.OrganisationIdentifier = RememberMe ? SelectedOrganisation.LocalIdentifier : null;
                await ShowTabsAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Offline use must be enabled in ServiceHelper; the user name compares case-insensitively
        /// and the password exactly.
        /// </summary>
        private bool IsKeptSignIn(OrganisationData organisation) => ServiceHelper.UseOfflineMode && HasKeptSignIn && SettingsService.Password == Password
            && string.Equals(SettingsService.UserName, Username, StringComparison.OrdinalIgnoreCase) && SettingsService.OrganisationIdentifier == organisation.LocalIdentifier;

        private static async Task ShowTabsAsync()
        {
            // The tabs start hidden, and a hidden tab can't be navigated to.
            (Shell.Current as IAppShellBase)?.UpdateTabs();
            await Shell.Current.GoToAsync("//tabs/quick");
        }

        [RelayCommand]
        private async Task RequestPassword()
        {
            if (SelectedOrganisation == null)
            {
                ErrorMessage = AppResources.Get("NoOrganisation");
                return;
            }

            var popup = ServiceHelper.GetService<ForgotPasswordPopupViewModel>();
            popup.Organisation = SelectedOrganisation;
            await Shell.Current.Navigation.PushModalAsync(new ForgotPasswordPopup(popup));
        }

        [RelayCommand]
        private Task Settings() => Shell.Current.GoToAsync("SettingsPage");

        [RelayCommand]
        private async Task BiometricLogin()
        {
            // Found by the kept organisation identifier; null when that organisation is gone,
            // which counts as no kept sign-in below.
            var organisation = Organisations.FirstOrDefault(o => o.LocalIdentifier == SettingsService.OrganisationIdentifier);
            if (!await CrossFingerprint.Current.IsAvailableAsync())
            {
                ErrorMessage = AppResources.Get("LoginPage_BiometricUnavailable");
                return;
            }

            if (!HasKeptSignIn || organisation == null)
            {
                ErrorMessage = AppResources.Get("LoginPage_NoKeptSignIn");
                return;
            }

            var finger = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration(AppResources.Get("LoginPage_LoginButton"), AppResources.Get("LoginPage_BiometricReason")));
            if (!finger.Authenticated)
            {
                ErrorMessage = finger.ErrorMessage ?? AppResources.Get("LoginPage_LoginFailed");
                return;
            }

            SelectedOrganisation = organisation;
            Username = SettingsService.UserName ?? "";
            Password = SettingsService.Password ?? "";
            // Login still signs in against the server with these credentials, and its offline
            // fallback applies because they match the kept ones.
            await Login();
        }
    }
}
