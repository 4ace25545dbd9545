using System.Collections.Concurrent;
using BackEnd.Tests.DraneTraServer;
using BelviDorLock;
using bLockPro_TELLENOR.Views;
using bLockShared.Localization;
using bLockShared.Models;
using bLockShared.Services;
using bLockShared.ViewModels;
using bLockShared.Views;
using CommunityToolkit.Mvvm.Input;
using DraneTra.ClientLibrary.API.v1;
using Microsoft.Maui.Controls;

namespace BackEnd.Tests.App;

/// <summary>
/// The quick tab and the lock pages against the lock stand-in, from behind the licence check. The radio is
/// process-wide and its locks never relock: the online tests open the Main entrance, the offline test the Bike
/// storage, the failing ones the Server room (which the user may not open).
/// </summary>
[Collection("App")]
public class LockTests
{
    /// <summary>
    /// The app's tile is matched by SystemId bytes. Single throws if the scan found the lock not
    /// once but none or several times.
    /// </summary>
    private static BleBelviDor Tile(QuickConnectPageViewModel quick, byte[] systemId) =>
        quick.BleCommunicationService.Locks.Single(l => l.SystemId.SequenceEqual(systemId));

    /// <summary>
    /// This reads the radio's device state rather than the app's tile, so a test can tell whether
    /// the lock itself opened.
    /// </summary>
    private static bool Unlocked(byte[] systemId) => BleRadio.Current.Devices.Single(d => d.SystemId.SequenceEqual(systemId)).IsUnlocked;

    /// <summary>The access logs the app posted to the server.</summary>
    private static async Task<List<LockAccessLogDto>> LogsAsync(StandIn server, RunningApp app) =>
        (await new LockAccessLogsApi(server.Communication).GetLockAccessLogsAsync(1, 0, 100)).Data.Content
            .Where(l => l.DeviceId.SequenceEqual(app.Get<IDeviceInfoService>().DeviceId)).ToList();

    [Fact]
    public async Task Quick_tab_of_the_unlicensed_user_shows_the_banner_hides_the_locks_and_banners_follow_the_radio()
    {
        using var app = new RunningApp();
        await using var server = await StandIn.StartAsync();
        await app.SignInAsync(server);
        var page = Assert.IsType<TellenorQuickConnectPage>(app.Shell.CurrentPage);
        var quick = (QuickConnectPageViewModel)page.BindingContext;
        // The banner is found by its localized text. Single fails if no label, or more than one,
        // carries that text.
        bool Shown(string key) => page.GetVisualTreeDescendants().OfType<Label>().Single(l => l.Text == AppResources.Get(key)).IsVisible;

        Assert.True(Shown("UserUnlicensed"));
        Assert.False(page.FindByName<RefreshView>("QuickViewRefresh").IsVisible);
        Assert.False(Shown("LocationServiceRequired"));
        // The radio is process-wide, so the finally restores location and power even when an
        // assertion fails. Without it, later tests would scan with Bluetooth off.
        try
        {
            BleRadio.Current.LocationServiceEnabled = false;
            BleRadio.Current.PowerOff = true;
            // The banners are only re-evaluated by a refresh, so the test runs one after changing
            // the radio.
            await quick.RefreshCommand.ExecuteAsync(null);
            Assert.True(Shown("LocationServiceRequired"));
            Assert.True(Shown("BluetoothOff"));
        }
        finally
        {
            BleRadio.Current.LocationServiceEnabled = true;
            BleRadio.Current.PowerOff = false;
        }
    }

    [Fact]
    public async Task Scan_lists_the_stand_in_locks_with_names_and_states_from_the_locks()
    {
        using var app = new RunningApp();
        await using var server = await StandIn.StartAsync();
        await app.SignInAsync(server);
        var quick = app.Get<QuickConnectPageViewModel>();

        await quick.RefreshCommand.ExecuteAsync(null);

        var front = Tile(quick, StandIn.MainEntrance);
        var bike = Tile(quick, StandIn.BikeStorage);
        var room = Tile(quick, StandIn.ServerRoom);
        Assert.Equal(3, quick.BleCommunicationService.Locks.Count);
        Assert.Equal(("Main entrance", "Front door", true, 3), (front.Name, front.Description, front.IsCurrentlyAccessible, front.RssiLevel));
        Assert.Equal(("Bike storage", "Bike room gate", true, 2), (bike.Name, bike.Description, bike.IsCurrentlyAccessible, bike.RssiLevel));
        Assert.Equal((null, false), (room.Name, room.IsCurrentlyAccessible));
        Assert.All(new[] { front, bike, room }, l =>
        {
            // Earlier tests may have unlocked these locks, and they never relock. The tile is
            // therefore compared with the radio, not with a fixed state.
            Assert.Equal(Unlocked(l.SystemId), l.IsUnlocked);
            Assert.False(l.IsOpen || l.LockIsTimedOut || l.BatteryEnabled);
        });
    }

    [Fact]
    public async Task Selecting_a_tile_shows_its_lock_whose_open_button_unlocks_it_with_the_server_key_and_logs_it()
    {
        using var app = new RunningApp();
        await using var server = await StandIn.StartAsync();
        await app.SignInAsync(server);
        var quickPage = (TellenorQuickConnectPage)app.Shell.CurrentPage;
        var quick = (QuickConnectPageViewModel)quickPage.BindingContext;
        await quick.RefreshCommand.ExecuteAsync(null);

        // Setting the selection is what triggers ShowDetailsCommand. Awaiting its ExecutionTask
        // waits for navigation to the lock page to finish.
        quickPage.FindByName<CollectionView>("QuickView").SelectedItem = Tile(quick, StandIn.MainEntrance);
        await quick.ShowDetailsCommand.ExecutionTask!;
        var lockPage = Assert.IsType<LockAccessPage>(app.Shell.CurrentPage);
        var buttons = lockPage.GetVisualTreeDescendants().OfType<Button>().ToList();
        // This relies on the open button being the first button in the page's visual tree; the
        // command runs with the parameter the page bound to it.
        await ((IAsyncRelayCommand)buttons[0].Command).ExecuteAsync(buttons[0].CommandParameter);

        // An empty ErrorMessage means the open reported no error.
        Assert.Equal(("Main entrance", true, ""), (quick.SelectedLock!.Name, quick.SelectedLock.IsUnlocked, quick.ErrorMessage));
        Assert.True(Unlocked(StandIn.MainEntrance));
        var log = Assert.Single(await LogsAsync(server, app));
        Assert.Equal(LockAccessAction.Unlocked, log.Action);
        Assert.Equal(StandIn.MainEntrance, log.AccessControlUnit.SystemId);

        // The second button leads to the device settings page. Its module info is loaded on
        // appearing, hence the await on that task.
        await ((IAsyncRelayCommand)buttons[1].Command).ExecuteAsync(null);
        var settings = (DeviceSettingsPageViewModel)Assert.IsType<DeviceSettingsPage>(app.Shell.CurrentPage).BindingContext;
        await settings.AppearingCommand.ExecutionTask!;
        Assert.Equal("BelviDor", settings.ModuleInfo?.ModuleTypeName);
    }

    [Fact]
    public async Task Offline_a_lock_unlocks_with_the_kept_access_data()
    {
        using var app = new RunningApp();
        OrganisationData organisation;
        // The server is disposed right after sign-in. Every later step must work from the access
        // data the app kept, which LoadKeptData must report as loaded.
        await using (var server = await StandIn.StartAsync())
        {
            organisation = await app.SignInAsync(server);
        }

        Assert.True(app.Get<ISynchronizationService>().LoadKeptData(organisation));
        var quick = app.Get<QuickConnectPageViewModel>();
        await quick.RefreshCommand.ExecuteAsync(null);

        await quick.OpenCommand.ExecuteAsync(Tile(quick, StandIn.BikeStorage));

        Assert.Equal((true, ""), (Tile(quick, StandIn.BikeStorage).IsUnlocked, quick.ErrorMessage));
        Assert.True(Unlocked(StandIn.BikeStorage));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task A_lock_the_user_may_not_open_stays_locked_and_says_why(bool offline)
    {
        using var app = new RunningApp();
        await using var server = await StandIn.StartAsync();
        var organisation = await app.SignInAsync(server);
        // The || short-circuits. The online row never loads kept data, and the offline row must
        // load it successfully.
        Assert.True(!offline || app.Get<ISynchronizationService>().LoadKeptData(organisation));
        var quick = app.Get<QuickConnectPageViewModel>();
        await quick.RefreshCommand.ExecuteAsync(null);

        await quick.OpenCommand.ExecuteAsync(Tile(quick, StandIn.ServerRoom));

        Assert.Equal((false, AppResources.Get("LockNoAccess")), (Tile(quick, StandIn.ServerRoom).IsUnlocked, quick.ErrorMessage));
        Assert.False(Unlocked(StandIn.ServerRoom));
        // A refused open must post no access log for this device.
        Assert.Empty(await LogsAsync(server, app));
    }

    [Fact]
    public async Task Cancel_stops_the_connection_in_progress()
    {
        using var app = new RunningApp();
        await using var server = await StandIn.StartAsync();
        await app.SignInAsync(server);
        var quick = app.Get<QuickConnectPageViewModel>();
        await quick.RefreshCommand.ExecuteAsync(null);
        // The state is taken before the attempt because an earlier test may already have unlocked
        // the Main entrance.
        var wasUnlocked = Unlocked(StandIn.MainEntrance);

        // The open is not awaited. IsBusyQuick being true straight away shows the command is still
        // running when Cancel comes.
        var open = quick.OpenCommand.ExecuteAsync(Tile(quick, StandIn.MainEntrance));
        Assert.True(quick.IsBusyQuick);
        await quick.CancelConnectionCommand.ExecuteAsync(null);
        await open;

        Assert.Equal((false, AppResources.Get("LockOpenCancelled")), (quick.IsBusyQuick, quick.ErrorMessage));
        Assert.Equal(wasUnlocked, Unlocked(StandIn.MainEntrance));
        Assert.Empty(await LogsAsync(server, app));
    }

    [Fact]
    public async Task A_cancel_once_the_unlock_went_out_leaves_the_lock_opened_and_logged()
    {
        using var app = new RunningApp();
        await using var server = await StandIn.StartAsync();
        await app.SignInAsync(server);
        var quick = app.Get<QuickConnectPageViewModel>();
        await quick.RefreshCommand.ExecuteAsync(null);
        var steps = new Steps();

        // Start runs the command up to its first await under Steps. From then on, each
        // continuation waits in the queue until the test runs it.
        var open = steps.Start(() => quick.OpenCommand.ExecuteAsync(Tile(quick, StandIn.MainEntrance)));
        steps.RunNext(); // the key came and the offline parameters went out
        steps.RunNext(); // the lock took them and the unlock went out
        // The cancel comes after the unlock has gone out. The lock must end open and logged, with
        // no error shown.
        await quick.CancelConnectionCommand.ExecuteAsync(null);
        steps.RunUntil(open);

        Assert.Equal((true, ""), (Tile(quick, StandIn.MainEntrance).IsUnlocked, quick.ErrorMessage));
        Assert.Equal(LockAccessAction.Unlocked, Assert.Single(await LogsAsync(server, app)).Action);
    }

    /// <summary>
    /// A context of the test's own for the code started in it: what that code posts back runs a step at a time, when
    /// the test says, so a tap can fall between two answers of a lock.
    /// </summary>
    private sealed class Steps : SynchronizationContext
    {
        /// <summary>
        /// Posted continuations queue here instead of running on the thread pool.
        /// </summary>
        private readonly BlockingCollection<Action> posted = new();

        /// <summary>
        /// Only Post is overridden. A synchronous Send still runs at once through the base class.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => posted.Add(() => d(state));

        public Task Start(Func<Task> start)
        {
            Task started = null;
            // The context is set while start runs, so its awaits capture Steps and post their
            // continuations back into the queue.
            Run(() => started = start());
            return started;
        }

        public void RunNext()
        {
            // The test fails if nothing is posted within ten seconds, rather than blocking for
            // ever.
            Assert.True(posted.TryTake(out var next, TimeSpan.FromSeconds(10)));
            Run(next);
        }

        public void RunUntil(Task task)
        {
            // This drains one posted step at a time until the task completes. If the task waits on
            // something that never posts, RunNext fails after its ten seconds.
            while (!task.IsCompleted)
            {
                RunNext();
            }
        }

        private void Run(Action action)
        {
            // The previous context is restored in the finally, so the test thread does not stay on
            // Steps after a step runs or throws.
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}
