/*
 * Tests signing in against a StandIn server started per test: a successful sign-in, refused ones,
 * a forgotten or changed password, biometric sign-in with a kept sign-in, and sign-ins that run
 * from kept data when the server cannot be reached. The Shell location ("//tabs/quick" or
 * "//LoginPage") shows where each attempt ended. NotificationsTabVisible tells online runs, where
 * the tab shows, from offline ones, where it is hidden. Tests that keep data across two app starts
 * move the HOME contents aside and put them back through prepareHome.
 */
using System.Text.RegularExpressions;
using BackEnd.Tests.DraneTraServer;
using bLockPro_TELLENOR.ViewModels;
using bLockShared.Localization;
using bLockShared.Popups;
using bLockShared.Services;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;
using Microsoft.Maui.Controls;
using Plugin.Fingerprint;

namespace BackEnd.Tests.App;

[Collection("App")]
public class SignInTests
{
    /// <summary>
    /// Single throws unless the shell has exactly one TabBar and it has exactly one tab with the
    /// route "notifications".
    /// </summary>
    private static bool NotificationsTabVisible(RunningApp app) => app.Shell.Items.OfType<TabBar>().Single().Items.Single(t => t.Route == "notifications").IsVisible;

    [Fact]
    public async Task SignInReachesTheQuickTabWithTheUserAndAccessDataLoaded()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();

        await app.SignInAsync(server);

        var sync = app.Get<ISynchronizationService>();
        Assert.Equal("//tabs/quick", app.Shell.CurrentState.Location.ToString());
        // After an online sign-in the user must be loaded as unlicensed, with offline mode off.
        Assert.Equal(("anna.berg", true, false), (sync.CurrentUser.Me.UserName, sync.CurrentUser.IsUnlicensed, sync.OfflineModus));
        Assert.Equal(2, sync.AccessData.Count);
        Assert.True(NotificationsTabVisible(app));
    }

    /// <summary>
    /// The blank user name gets no server error. A null serverError makes the assertion expect the
    /// localised LoginPage_CredentialsMissing text instead.
    /// </summary>
    [Theory]
    [InlineData("anna.berg", "wrong", "The user name, e-mail or password is wrong.")]
    [InlineData(" ", "Door-2026!", null)]
    public async Task AFailedSignInShowsWhyAndStaysOnTheLoginPage(string userName, string password, string serverError)
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();

        await app.SignInAsync(server, userName, password);

        var login = app.Get<LoginPageViewModel>();
        Assert.Equal(serverError ?? AppResources.Get("LoginPage_CredentialsMissing"), login.ErrorMessage);
        Assert.True(login.ErrorMessageVisible);
        Assert.Equal("//LoginPage", app.Shell.CurrentState.Location.ToString());
        // A refused sign-in must leave no current user behind.
        Assert.Null(app.Get<ISynchronizationService>().CurrentUser);
    }

    [Fact]
    public async Task ForgotPasswordMailsATemporaryPasswordToSignInWith()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        // Signing in with a wrong password still selects the organisation and fills in the user
        // name, which the forgotten-password flow starts from.
        await app.SignInAsync(server, password: "forgotten");
        var login = app.Get<LoginPageViewModel>();

        await login.RequestPasswordCommand.ExecuteAsync(null);
        // RequestPasswordCommand must push exactly one modal, a ForgotPasswordPopup whose
        // BindingContext is its view model.
        var popup = (ForgotPasswordPopupViewModel)Assert.IsType<ForgotPasswordPopup>(Assert.Single(app.Shell.Navigation.ModalStack)).BindingContext;
        popup.Email = "anna.berg@tellenor.example";
        await popup.SendCommand.ExecuteAsync(null);

        Assert.Empty(app.Shell.Navigation.ModalStack);
        // The server keeps the mails it sends. The temporary password is the word after "temporary
        // password" in the mail to the address entered in the popup.
        login.Password = Regex.Match(server.Mails.Single(m => m.To == popup.Email).Text, "temporary password (\\w+)").Groups[1].Value;
        await login.LoginCommand.ExecuteAsync(null);
        Assert.Equal("//tabs/quick", app.Shell.CurrentState.Location.ToString());
    }

    [Fact]
    public async Task ChangePasswordThenSignOutSignsInOnlyWithTheNewPassword()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);
        var change = app.Get<ChangePasswordPopupViewModel>();
        await app.Shell.Navigation.PushModalAsync(new ChangePasswordPopup(change));

        (change.CurrentPassword, change.NewPassword) = ("not-mine", "Gate-2027!");
        await change.ChangeCommand.ExecuteAsync(null);
        Assert.Equal("The current password is wrong.", change.ErrorMessage);
        change.CurrentPassword = "Door-2026!";
        await change.ChangeCommand.ExecuteAsync(null);
        Assert.Empty(app.Shell.Navigation.ModalStack);

        await app.Get<IAuthenticationService>().SignOutAsync();
        Assert.Equal("//LoginPage", app.Shell.CurrentState.Location.ToString());
        Assert.Null(app.Get<ISynchronizationService>().CurrentUser);
        // After sign-out a direct API call for the same organisation gets Unauthorized, so the
        // session is no longer usable.
        Assert.Equal(RequestError.Unauthorized, (await app.Get<IMeApi>().GetMeAsync(StandIn.Organisation)).RequestError);

        // The old password must now be refused and leave the app on the login page.
        await app.SignInAsync(server);
        Assert.Equal("//LoginPage", app.Shell.CurrentState.Location.ToString());
        await app.SignInAsync(server, password: "Gate-2027!");
        Assert.Equal("//tabs/quick", app.Shell.CurrentState.Location.ToString());
    }

    [Fact]
    public async Task BiometricSignInUsesTheKeptSignInOnceTheReaderAcceptsTheFinger()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        var login = app.Get<LoginPageViewModel>();
        // RememberMe is set before signing in so that the sign-in is kept for the biometric path
        // below.
        login.RememberMe = true;
        await app.SignInAsync(server);
        await app.Get<IAuthenticationService>().SignOutAsync();

        // After sign-out the kept user name stays, the password is cleared, and biometric sign-in
        // stays off while no reader is available.
        Assert.Equal(("anna.berg", "", false), (login.Username, login.Password, login.EnableBiometricAuthentication));
        await login.BiometricLoginCommand.ExecuteAsync(null);
        Assert.Equal(AppResources.Get("LoginPage_BiometricUnavailable"), login.ErrorMessage);

        // ReaderAvailable is static and shared by all tests, so it is reset in finally.
        // AppearingCommand must run again for the view model to see the reader.
        CrossFingerprint.ReaderAvailable = true;
        try
        {
            await login.AppearingCommand.ExecuteAsync(null);
            Assert.True(login.EnableBiometricAuthentication);
            await login.BiometricLoginCommand.ExecuteAsync(null);
        }
        finally
        {
            CrossFingerprint.ReaderAvailable = false;
        }

        Assert.Equal("//tabs/quick", app.Shell.CurrentState.Location.ToString());
        Assert.Equal("anna.berg", app.Get<ISynchronizationService>().CurrentUser.Me.UserName);
    }

    [Fact]
    public async Task AStartWithTheServerDownRunsFromTheKeptAccessData()
    {
        var kept = Path.Combine(Path.GetTempPath(), "backend-kept-" + Guid.NewGuid());
        var server = await StandIn.StartAsync();
        using (var first = new RunningApp())
        {
            first.Get<LoginPageViewModel>().RememberMe = true;
            await first.SignInAsync(server);
            // Home is moved aside so the first app's Dispose does not delete the kept data. An
            // empty folder is recreated because Dispose deletes Home recursively.
            Directory.Move(first.Home, kept);
            Directory.CreateDirectory(first.Home);
        }

        // The server is stopped before the second start, so that sign-in cannot reach it.
        await server.DisposeAsync();
        // The fresh empty home is replaced by the first run's folder, so the second app starts
        // with its settings and kept data.
        using var app = new RunningApp(prepareHome: home => { Directory.Delete(home); Directory.Move(kept, home); });
        var login = app.Get<LoginPageViewModel>();
        login.SelectedOrganisation = login.Organisations.Last();

        // Offline, the password is checked against the kept sign-in, so a wrong one fails with
        // LoginPage_LoginFailed.
        login.Password = "not-kept";
        await login.LoginCommand.ExecuteAsync(null);
        Assert.Equal(("//LoginPage", AppResources.Get("LoginPage_LoginFailed")), (app.Shell.CurrentState.Location.ToString(), login.ErrorMessage));
        login.Password = "Door-2026!";
        await login.LoginCommand.ExecuteAsync(null);

        var sync = app.Get<ISynchronizationService>();
        Assert.Equal("//tabs/quick", app.Shell.CurrentState.Location.ToString());
        // Offline mode is on and the two access data entries come from the kept data.
        Assert.Equal(("anna.berg", true, 2), (sync.CurrentUser.Me.UserName, sync.OfflineModus, sync.AccessData.Count));
        Assert.False(NotificationsTabVisible(app));
    }

    [Fact]
    public async Task RememberMeSelectsTheKeptOrganisationAtTheNextStart()
    {
        await using var server = await StandIn.StartAsync();
        var kept = Path.Combine(Path.GetTempPath(), "backend-kept-" + Guid.NewGuid());
        using (var first = new RunningApp())
        {
            first.Get<LoginPageViewModel>().RememberMe = true;
            await first.SignInAsync(server);
            // Only the Documents folder is taken, so the first app's Dispose still finds Home to
            // delete.
            Directory.Move(Path.Combine(first.Home, "Documents"), kept);
        }

        using var app = new RunningApp(prepareHome: home => Directory.Move(kept, Path.Combine(home, "Documents")));
        var login = app.Get<LoginPageViewModel>();
        // The next start must select the kept organisation by its ApiUrl and fill in the kept user
        // name. The server is still running here.
        Assert.Equal(("anna.berg", server.BaseUrl), (login.Username, login.SelectedOrganisation?.ApiUrl));
        login.Password = "Door-2026!";
        await login.LoginCommand.ExecuteAsync(null);
        Assert.Equal("//tabs/quick", app.Shell.CurrentState.Location.ToString());
    }

    [Fact]
    public async Task TheNotificationsTabHidesWhenTheNextSignInRunsFromTheKeptData()
    {
        using var app = new RunningApp();
        var login = app.Get<LoginPageViewModel>();
        login.RememberMe = true;
        // The server is disposed at the end of this block, so the next sign-in on the same app
        // cannot reach it.
        await using (var server = await StandIn.StartAsync())
        {
            await app.SignInAsync(server);
            Assert.True(NotificationsTabVisible(app));
            await app.Get<IAuthenticationService>().SignOutAsync();
        }

        // The user name is still set from the earlier sign-in, so only the password is given
        // again.
        login.Password = "Door-2026!";
        await login.LoginCommand.ExecuteAsync(null);
        Assert.Equal(("//tabs/quick", true), (app.Shell.CurrentState.Location.ToString(), app.Get<ISynchronizationService>().OfflineModus));
        Assert.False(NotificationsTabVisible(app));
    }
}
