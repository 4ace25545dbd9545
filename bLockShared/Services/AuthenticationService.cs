/*
 * Signs in to and out of an organisation's server and forwards password requests. SignInAsync
 * points the shared communication service at the organisation's API URL, installs a new
 * TokenService and acquires a token for the phone's device id; Organisation is set only on
 * success. SignOutAsync clears the tokens and synchronized data, then navigates to login.
 * ChangePasswordAsync relies on the URL and tokens from the last sign-in, while
 * ForgotPasswordAsync sets the URL itself.
 */
using bLockShared.Models;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;

namespace bLockShared.Services
{
    public interface IAuthenticationService
    {
        /// <summary>The organisation signed in to, null when signed out.</summary>
        OrganisationData? Organisation { get; }

        /// <summary>
        /// Signs in to the organisation's server: every API of the app then talks to it with the user's token.
        /// </summary>
        Task<AcquireTokenResult> SignInAsync(OrganisationData organisation, string userNameOrEmail, string password);

        /// <summary>Signs out: clears the tokens, forgets the signed-in user and returns to the login page.</summary>
        Task SignOutAsync();

        Task<ApiRequestResult> ChangePasswordAsync(string currentPassword, string newPassword);

        Task<ApiRequestResult> ForgotPasswordAsync(OrganisationData organisation, string email);
    }

    public class AuthenticationService : IAuthenticationService
    {
        private readonly ICommunicationService communicationService;
        private readonly IAuthenticationApi authenticationApi;
        private readonly IDeviceInfoService deviceInfoService;
        private readonly ISynchronizationService synchronizationService;

        public AuthenticationService(ICommunicationService communicationService, IAuthenticationApi authenticationApi, IDeviceInfoService deviceInfoService, ISynchronizationService synchronizationService)
        {
            this.communicationService = communicationService;
            this.authenticationApi = authenticationApi;
            this.deviceInfoService = deviceInfoService;
            this.synchronizationService = synchronizationService;
        }

        public OrganisationData? Organisation { get; private set; }

        public async Task<AcquireTokenResult> SignInAsync(OrganisationData organisation, string userNameOrEmail, string password)
        {
            // The base URL and token service are set before the token request and stay in place
            // even when it fails.
            communicationService.BaseUrl = organisation.ApiUrl;
            // Each sign-in makes a fresh TokenService that replaces the one from any earlier
            // sign-in.
            var tokenService = new TokenService(communicationService);
            communicationService.TokenService = tokenService;

            var result = await tokenService.AcquireAccessTokenAsync(organisation.Guid, userNameOrEmail, password, deviceInfoService.DeviceId);
            // A failed sign-in sets Organisation to null, even if an earlier sign-in had
            // succeeded.
            Organisation = result.Success ? organisation : null;
            return result;
        }

        public async Task SignOutAsync()
        {
            // TokenService is null when no sign-in was ever attempted; then only the local state
            // is cleared.
            if (communicationService.TokenService != null)
            {
                await communicationService.TokenService.ClearTokensAsync();
            }

            Organisation = null;
            synchronizationService.Clear();
            // A route starting with "//" is absolute in MAUI Shell, so the navigation stack is
            // replaced by the login page.
            await Shell.Current.GoToAsync("//LoginPage");
        }

        /// <summary>
        /// Sent with whatever base URL and token the last SignInAsync left on the communication
        /// service.
        /// </summary>
        public Task<ApiRequestResult> ChangePasswordAsync(string currentPassword, string newPassword) =>
            authenticationApi.ChangePasswordAsync(new ChangePasswordDto { CurrentPassword = currentPassword, NewPassword = newPassword });

        public Task<ApiRequestResult> ForgotPasswordAsync(OrganisationData organisation, string email)
        {
            // This changes the base URL for every API sharing the communication service, not only
            // for this request.
            communicationService.BaseUrl = organisation.ApiUrl;
            return authenticationApi.ForgotPasswordAsync(new ForgotPasswordDto { Email = email, OrganisationGuid = organisation.Guid });
        }
    }
}
