/*
 * Tests how the app takes in organisation invitations (from a file the app is opened with, from
 * files listed on the settings page and from QR-code JSON), how it deletes them, how sign-in
 * updates an organisation's details, and how favourites are reloaded from UserSettings.json. Each
 * test builds its own RunningApp, so each gets its own HOME folder. In a fresh home the expected
 * lists start with "TELLENOR Deployment", the organisation present before any import. The "App"
 * collection keeps these tests from running in parallel with the other app tests.
 */
using System.IO.Compression;
using BackEnd.Tests.DraneTraServer;
using bLockPro_TELLENOR.ViewModels;
using bLockShared.Models;
using bLockShared.Services;
using bLockShared.Tools;
using bLockShared.ViewModels;
using bLockShared.Views;
using Newtonsoft.Json;

namespace BackEnd.Tests.App;

[Collection("App")]
public class OrganisationTests
{
    /// <summary>
    /// Invitation JSON with the fields an import reads. Tests make failing or changed variants by
    /// text replacement, such as blanking the ApiUrl value or changing the name while the Guid and
    /// ApiUrl stay the same.
    /// </summary>
    private const string Invitation = "{\"Guid\":\"F78085F0-6192-40A1-B029-9448316E3E2D\",\"Name\":\"Stand-in\",\"ApiUrl\":\"http://127.0.0.1:5080/api\",\"ApiRev\":\"1.0\",\"HubsUrl\":\"http://127.0.0.1:5080/hubs\"}";

    /// <summary>An invitation file as the organisation hands it out: a zip holding the entry, through DataObfuscator.</summary>
    private static string InvitationFile(string folder, string json, string entry = "data.json")
    {
        using var zip = new MemoryStream();
        // leaveOpen is true so the MemoryStream survives the archive's disposal. The archive must
        // be disposed, at the end of this using, before zip.ToArray() runs, or the zip is not
        // complete.
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        using (var writer = new StreamWriter(archive.CreateEntry(entry).Open()))
        {
            writer.Write(json);
        }

        // A fresh GUID name lets several invitation files share one folder, as in the
        // settings-page test.
        var path = Path.Combine(folder, Guid.NewGuid() + ".invite");
        File.WriteAllBytes(path, DataObfuscator.Deobfuscate(zip.ToArray()));
        return path;
    }

    [Fact]
    public void OpeningAnInvitationFileShowsTheSuccessToastAndTheLoginPageListsBothOrganisations()
    {
        // The toast is checked as a line written to Console.Out, so the console is captured here
        // and restored in the finally block even when an assertion fails.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        var invitation = InvitationFile(Path.GetTempPath(), Invitation);
        try
        {
            // Passing the path makes RunningApp give the activity an ActionView intent on the file
            // before it is created, as when a user opens the file with the app.
            using var app = new RunningApp(invitation);

            Assert.Contains("[toast] The invitation was imported.", output.ToString());
            var login = app.Get<LoginPageViewModel>();
            Assert.Equal(new[] { "TELLENOR Deployment", "Stand-in" }, login.Organisations.Select(o => o.Name));
            Assert.True(login.OrganisationPickerVisible);
        }
        finally
        {
            Console.SetOut(console);
            File.Delete(invitation);
        }
    }

    [Fact]
    public void TheSettingsPageCountsImportedAndFailedInvitationFiles()
    {
        using var app = new RunningApp();
        var settings = app.Get<SettingsPageViewModel>();
        // One file stores the right JSON under "other.json" instead of "data.json", and the next
        // has an empty ApiUrl. Both must fail, while the first file in the list must import.
        var noData = InvitationFile(app.Home, Invitation, "other.json");
        var noApiUrl = InvitationFile(app.Home, Invitation.Replace("http://127.0.0.1:5080/api", ""));

        // The files are given one per line. One success and two failures produce "1 imported, 2
        // failed.", and only the good file adds an organisation.
        settings.InvitationFiles = $"{InvitationFile(app.Home, Invitation)}\n{noData}\n{noApiUrl}";
        settings.ImportInvitationFilesCommand.Execute(null);

        Assert.Equal("1 imported, 2 failed.", settings.ImportResult);
        Assert.Equal(new[] { "TELLENOR Deployment", "Stand-in" }, settings.Organisations.Select(o => o.Name));
    }

    [Fact]
    public void AQrCodeImportReplacesTheOrganisationAndKeepsItTheFavourite()
    {
        using var app = new RunningApp();
        var settings = app.Get<SettingsPageViewModel>();

        // Import, mark the new organisation as favourite, then import again with the same Guid and
        // ApiUrl under a new name. Assert.Single then proves the entry was replaced rather than
        // added, and that the favourite flag carried over.
        settings.ImportQrCodeCommand.Execute(Invitation);
        settings.FavoriteCommand.Execute(settings.Organisations.Last());
        settings.ImportQrCodeCommand.Execute(Invitation.Replace("Stand-in", "Renamed"));

        Assert.Equal("The invitation was imported.", settings.ImportResult);
        var imported = Assert.Single(settings.Organisations, o => o.ApiUrl == "http://127.0.0.1:5080/api");
        Assert.Equal("Renamed", imported.Name);
        Assert.True(imported.IsFavorite);
    }

    [Fact]
    public async Task DeletingAnOrganisationRemovesItsFolderAndItFromTheLoginPage()
    {
        using var app = new RunningApp();
        var login = app.Get<LoginPageViewModel>();
        // The import goes straight through IApplicationSettings before the settings page opens, so
        // the page lists the new organisation when it appears.
        Assert.True(app.Get<IApplicationSettings>().TryToImportQrCode(Invitation));
        await login.SettingsCommand.ExecuteAsync(null);
        var settings = (SettingsPageViewModel)Assert.IsType<SettingsPage>(app.Shell.CurrentPage).BindingContext;
        var imported = settings.Organisations.Last();

        settings.DeleteOrganisationCommand.Execute(imported);
        // Navigating back to the login page is what lets the login list be checked after the
        // delete.
        await app.Shell.GoToAsync("..");

        // The deletion must remove the organisation's folder, drop it from the login list and
        // remove its name from the saved UserSettings.json.
        Assert.False(Directory.Exists(AppFolder.OrganisationPath(imported.LocalIdentifier)));
        Assert.Equal(new[] { "TELLENOR Deployment" }, login.Organisations.Select(o => o.Name));
        Assert.DoesNotContain("Stand-in", File.ReadAllText(Path.Combine(AppFolder.Path, "UserSettings.json")));
    }

    [Fact]
    public async Task SigningInTakesTheDetailsOfTheOrganisationSignedInToFromTheServer()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();

        var signedIn = await app.SignInAsync(server);

        Assert.Equal(("TELLENOR (server stand-in)", "Example Fittings GmbH & Co. KG"), (signedIn.Name, signedIn.OrganisationName));
        Assert.Equal(new[] { "TELLENOR Deployment", "TELLENOR (server stand-in)" }, app.Get<IApplicationSettings>().Organisations.Select(o => o.Name));
    }

    [Fact]
    public void ReloadingUserSettingsKeepsOnlyTheFirstFavourite()
    {
        // Every organisation except "A" is marked favourite, so the saved file holds two
        // favourites, B and C, before the app starts.
        OrganisationData Organisation(string name) =>
            new(name, Guid.NewGuid(), name, "http://127.0.0.1:5080/api", "1.0", "http://127.0.0.1:5080/hubs", "", "", "", "", "", "logo_main.png", "", "", "", "") { IsFavorite = name != "A" };

        // prepareHome writes the settings file before MainApplication starts, so the app reads it
        // during startup.
        using var app = new RunningApp(prepareHome: home =>
        {
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(home, "Documents")).FullName, "UserSettings.json"),
                JsonConvert.SerializeObject(new ApplicationSettings { Organisations = new[] { Organisation("A"), Organisation("B"), Organisation("C") } }));
        });

        var login = app.Get<LoginPageViewModel>();
        // Only the first favourite, B, survives. It is also selected, and the cleared flag on C is
        // written back to the file checked below.
        Assert.Equal(new[] { false, true, false }, login.Organisations.Select(o => o.IsFavorite));
        Assert.Equal("B", login.SelectedOrganisation.Name);
        var kept = JsonConvert.DeserializeObject<ApplicationSettings>(File.ReadAllText(Path.Combine(AppFolder.Path, "UserSettings.json")));
        Assert.Equal(new[] { false, true, false }, kept.Organisations.Select(o => o.IsFavorite));
    }
}
