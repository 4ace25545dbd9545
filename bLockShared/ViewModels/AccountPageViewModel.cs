/*
 * Shows the signed-in user's name, email, organisation and licence, and offers commands to
 * navigate, sign out, or open the change-password and about popups. All four texts are computed
 * from Me, which is read from the synchronization service's current user each time the page
 * appears.
 */
using bLockShared.Localization;
using bLockShared.Popups;
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DraneTra.ClientLibrary.API.v1;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The account tab: the signed-in user, sign out, change password, about, and the pages of the user's own data.
    /// </summary>
    public partial class AccountPageViewModel : BaseViewModel
    {
        private readonly IAuthenticationService authenticationService;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Name), nameof(Email), nameof(Organisation), nameof(Licence))]
        private MeDto? me;

        public AccountPageViewModel(BaseServices baseServices, IAuthenticationService authenticationService) : base(baseServices)
        {
            this.authenticationService = authenticationService;
        }

        /// <summary>
        /// A missing first or last name leaves a space at one end, which Trim removes; with no user
        /// both parts are empty and the result is an empty string.
        /// </summary>
        public string Name => $"{Me?.FirstName} {Me?.LastName}".Trim();

        public string Email => Me?.Email ?? "";

        public string Organisation => Me?.Organisation?.Name ?? "";

        /// <summary>
        /// The cases are checked in order: no user gives an empty string; an unlicensed user gives
        /// the unlicensed text; a licensed user without licence details gives the plain licensed
        /// text; otherwise the expiry, stored in UTC, is converted to local time and put into the
        /// format string.
        /// </summary>
        public string Licence => Me == null ? ""
            : !Me.IsLicensed ? AppResources.Get("UserUnlicensed")
            : Me.Licence == null ? AppResources.Get("AccountPage_Licensed")
            : string.Format(AppResources.Get("AccountPage_LicensedUntil"), Me.Licence.ExpirationTimeUtc.ToLocalTime());

        /// <summary>
        /// Read again on every appearance, so a sign-in or synchronization since the last visit
        /// shows; when signed out Me becomes null and every text is empty.
        /// </summary>
        [RelayCommand]
        private void Appearing() => Me = BaseServices.SynchronizationService.CurrentUser?.Me;

        /// <summary>Opens a page of the user's own data (OwnUserGroupsPage, ..., SettingsPage, PrivacyPolicyGalnerelEN).</summary>
        [RelayCommand]
        private Task Navigate(string route) => Shell.Current.GoToAsync(route);

        [RelayCommand]
        private Task SignOut() => authenticationService.SignOutAsync();

        [RelayCommand]
        private Task ChangePassword() =>
            Shell.Current.Navigation.PushModalAsync(new ChangePasswordPopup(ServiceHelper.GetService<ChangePasswordPopupViewModel>()));

        [RelayCommand]
        private Task About() => Shell.Current.Navigation.PushModalAsync(new AboutPopup(ServiceHelper.GetService<AboutPopupViewModel>()));
    }
}
