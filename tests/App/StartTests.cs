/*
 * Checks that a fresh start can resolve each type in Registered from the app's service provider
 * and ends on the login page. The list must be kept in step with the registrations by hand, since
 * a type missing from it is never checked.
 */
using bLockPro_TELLENOR.ViewModels;
using bLockPro_TELLENOR.Views;
using bLockShared.Popups;
using bLockShared.Services;
using bLockShared.ViewModels;
using bLockShared.Views;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API;
using DraneTra.ClientLibrary.API.v1;

namespace BackEnd.Tests.App;

[Collection("App")]
public class StartTests
{
    /// <summary>Every type that MauiProgram registers.</summary>
    private static readonly Type[] Registered =
    {
        typeof(ICommunicationService), typeof(IAccessControlUnitsApi), typeof(IAuthenticationApi), typeof(IClientSettingsApi),
        typeof(IDeviceTokensApi), typeof(ILocksApi), typeof(ILockAccessApi), typeof(ILockAccessLogsApi), typeof(IMeApi),
        typeof(INotificationsApi), typeof(IOrganisationsApi), typeof(IServerInfoApi), typeof(IUsersApi),
        typeof(IApplicationSettings), typeof(IAuthenticationService), typeof(IDeviceInfoService), typeof(ISettingsService),
        typeof(ISynchronizationService), typeof(IBleCommunicationService), typeof(BaseServices),
        typeof(LoginPage), typeof(LoginPageViewModel), typeof(AccountPage), typeof(AccountPageViewModel),
        typeof(OwnUserGroupsPage), typeof(OwnUserGroupsPageViewModel), typeof(OwnUserRolesPage), typeof(OwnUserRolesPageViewModel),
        typeof(OwnAccessLogsPage), typeof(OwnAccessLogsPageViewModel), typeof(OwnAccessibleLocksListPage), typeof(OwnAccessibleLocksListPageViewModel),
        typeof(OwnAccessibleLocksDetailsPage), typeof(OwnAccessibleLocksDetailsPageViewModel), typeof(SettingsPage), typeof(SettingsPageViewModel),
        typeof(NearbyLocksPage), typeof(NearbyLocksPageViewModel), typeof(TellenorQuickConnectPage), typeof(QuickConnectPageViewModel),
        typeof(DeviceSettingsPage), typeof(DeviceSettingsPageViewModel), typeof(LockAccessPage), typeof(LockAccessPageViewModel),
        typeof(NotificationPage), typeof(NotificationPageViewModel), typeof(BlankBlePage), typeof(BlankBlePageViewModel),
        typeof(PrivacyPolicyGalnerelEN), typeof(AboutPopupViewModel), typeof(ForgotPasswordPopupViewModel), typeof(ChangePasswordPopupViewModel),
    };

    [Fact]
    public void StartResolvesEveryRegistrationAndShowsTheLoginPage()
    {
        using var app = new RunningApp();

        // GetService returns null for an unregistered type instead of throwing, and Assert.All
        // reports every failing type, not just the first. Resolving also constructs each service,
        // so a failing constructor fails the test.
        Assert.All(Registered, type => Assert.NotNull(app.Application.Services.GetService(type)));
        Assert.Equal("//LoginPage", app.Shell.CurrentState.Location.ToString());
        // Both the route and the page type are checked, so a different page on the same route also
        // fails.
        Assert.IsType<LoginPage>(app.Shell.CurrentPage);
    }
}
