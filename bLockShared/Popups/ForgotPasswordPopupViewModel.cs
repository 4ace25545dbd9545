/*
 * Backs the forgot-password page. Send asks the selected organisation's server to mail a temporary
 * password, shows the server's detail or a translated fallback on failure, and on success shows a
 * toast and closes the modal. It works before any sign-in, because the service points the API at
 * the organisation itself. IsBusy is always lowered in finally.
 */
using bLockShared.Models;
using bLockShared.Services;
using bLockShared.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace bLockShared.Popups
{
    /// <summary>
    /// Asks the organisation's server to mail a temporary password to the e-mail address.
    /// </summary>
    public partial class ForgotPasswordPopupViewModel : BaseViewModel
    {
        private readonly IAuthenticationService authenticationService;

        [ObservableProperty] private string email = "";
        [ObservableProperty] private string errorMessage = "";

        public ForgotPasswordPopupViewModel(BaseServices baseServices, IAuthenticationService authenticationService) : base(baseServices)
        {
            this.authenticationService = authenticationService;
        }

        /// <summary>The organisation selected on the login page.</summary>
        public OrganisationData? Organisation { get; set; }

        [RelayCommand]
        private async Task Send()
        {
            IsBusy = true;
            try
            {
                // Organisation must be set before Send runs, because the null-forgiving operator
                // assumes it is. Spaces around the address are trimmed before sending.
                var result = await authenticationService.ForgotPasswordAsync(Organisation!, Email.Trim());
                // Same rule as on the change-password page: a success clears the message,
                // otherwise the server's detail or the translated fallback is shown.
                ErrorMessage = result.Succeeded ? "" : result.ValidationResults?.Detail ?? Localization.AppResources.Get("ForgotPasswordPopup_Failed");
                if (result.Succeeded)
                {
                    MessageService.ShortAlertKey("ForgotPasswordPopup_Sent");
                    await Shell.Current.Navigation.PopModalAsync();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        [RelayCommand]
        private Task Cancel() => Shell.Current.Navigation.PopModalAsync();
    }
}
