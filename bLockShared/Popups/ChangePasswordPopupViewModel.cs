/*
 * Backs the change-password page. Change sends the current and new password through the
 * authentication service. On failure it shows the server's detail or a translated fallback. On
 * success it updates a kept password, shows a toast and closes the modal. IsBusy is raised around
 * the call and lowered in finally, even when the call throws.
 */
using bLockShared.Services;
using bLockShared.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace bLockShared.Popups
{
    /// <summary>
    /// Changes the signed-in user's password on the server; a kept sign-in keeps the new one.
    /// </summary>
    public partial class ChangePasswordPopupViewModel : BaseViewModel
    {
        private readonly IAuthenticationService authenticationService;

        [ObservableProperty] private string currentPassword = "";
        [ObservableProperty] private string newPassword = "";
        [ObservableProperty] private string errorMessage = "";

        public ChangePasswordPopupViewModel(BaseServices baseServices, IAuthenticationService authenticationService) : base(baseServices)
        {
            this.authenticationService = authenticationService;
        }

        [RelayCommand]
        private async Task Change()
        {
            IsBusy = true;
            try
            {
                var result = await authenticationService.ChangePasswordAsync(CurrentPassword, NewPassword);
                // A success clears the message. A failure shows the server's validation detail, or
                // the translated fallback when there are no validation results or they carry no
                // detail.
                ErrorMessage = result.Succeeded ? "" : result.ValidationResults?.Detail ?? Localization.AppResources.Get("ChangePasswordPopup_Failed");
                if (result.Succeeded)
                {
                    // A null password means no sign-in is kept. Only a kept one is replaced, so
                    // the next automatic sign-in uses the new password, and SettingsService writes
                    // the change to its file.
                    if (BaseServices.SettingsService.Password != null)
                    {
                        BaseServices.SettingsService.Password = NewPassword;
                    }

                    MessageService.ShortAlertKey("ChangePasswordPopup_Changed");
                    // The page closes only on success, so after a failure it stays open showing
                    // the error.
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
