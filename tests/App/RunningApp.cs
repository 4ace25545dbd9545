using Android.Content;
using Android.Runtime;
using BackEnd.Tests.DraneTraServer;
using bLockPro_TELLENOR;
using bLockPro_TELLENOR.ViewModels;
using bLockShared.Models;
using bLockShared.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace BackEnd.Tests.App;

/// <summary>
/// Tests of the running app share its static state (the app, the window, HOME), so they run one at a time.
/// </summary>
[CollectionDefinition("App", DisableParallelization = true)]
public class AppCollection
{
}

/// <summary>
/// Starts the app as the Android system does, MainApplication and then MainActivity, with HOME at a folder of its
/// own; disposing leaves the app (the window stops).
/// </summary>
internal sealed class RunningApp : IDisposable
{
    public RunningApp(string invitePath = null, Action<string> prepareHome = null)
    {
        Home = Directory.CreateTempSubdirectory("backend-app-").FullName;
        Environment.SetEnvironmentVariable("HOME", Home);
        prepareHome?.Invoke(Home);
        Application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        Application.OnCreate();
        Activity = new MainActivity();
        if (invitePath != null)
        {
            Activity.Intent = new Intent(Intent.ActionView, Android.Net.Uri.FromFile(new Java.IO.File(invitePath)));
        }

        Activity.PerformCreate(null);
    }

    public string Home { get; }

    public MainApplication Application { get; }

    public MainActivity Activity { get; }

    public Shell Shell => (Shell)Activity.Window.Page;

    public T Get<T>() => Application.Services.GetRequiredService<T>();

    /// <summary>
    /// Imports the server stand-in's organisation from a QR code's JSON and signs in on the login page, as a
    /// user would.
    /// </summary>
    public async Task<OrganisationData> SignInAsync(StandIn server, string userName = "anna.berg", string password = "Door-2026!")
    {
        var settings = Get<IApplicationSettings>();
        Assert.True(settings.TryToImportQrCode(
            $"{{\"Guid\":\"{StandIn.Organisation}\",\"Name\":\"Stand-in\",\"ApiUrl\":\"{server.BaseUrl}\",\"ApiRev\":\"1.0\",\"HubsUrl\":\"{server.BaseUrl}/hubs\"}}"));
        var login = Get<LoginPageViewModel>();
        login.AppearingCommand.Execute(null);
        login.SelectedOrganisation = settings.Organisations.Last();
        login.Username = userName;
        login.Password = password;
        await login.LoginCommand.ExecuteAsync(null);
        return login.SelectedOrganisation;
    }

    public void Dispose()
    {
        Activity.Stop();
        Directory.Delete(Home, true);
    }
}
