/*
 * Page view model that passes its base services, authentication service and application settings
 * to the shared base class. Its constructor then calls an Initialize method whose body is empty.
 */
using bLockShared.Resources;
using bLockShared.Services;
using bLockShared.ViewModels;

namespace bLockPro_TELLENOR.ViewModels
{
    public class LoginPageViewModel : LoginPageViewModelBase
    {
        public LoginPageViewModel(BaseServices baseServices, IAuthenticationService authenticationService, IApplicationSettings applicationSettings) : base(baseServices, authenticationService, applicationSettings)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
