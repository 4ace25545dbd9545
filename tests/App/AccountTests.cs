using BackEnd.Tests.DraneTraServer;
using bLockPro_TELLENOR.Views;
using bLockShared.Popups;
using bLockShared.Services;
using bLockShared.ViewModels;
using bLockShared.Views;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;
using Microsoft.Maui.Controls;
using Plugin.LocalNotification;
using Plugin.LocalNotification.EventArgs;

namespace BackEnd.Tests.App;

[Collection("App")]
public class AccountTests
{
    [Fact]
    public async Task AccountTabShowsTheSignedInUserAndAbout()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);

        await app.Shell.GoToAsync("//tabs/account");

        // The view model is taken from the page Shell is showing, not from the container, so the
        // test checks what is bound to the screen.
        var account = Assert.IsType<AccountPage>(app.Shell.CurrentPage).BindingContext as AccountPageViewModel;
        // A tuple puts all four fields in one assertion, so a failure reports every value at once.
        Assert.Equal(("Anna Berg", "anna.berg@tellenor.example", "TELLENOR (server stand-in)", "Your user has no licence."),
            (account!.Name, account.Email, account.Organisation, account.Licence));
        // About pushes a modal popup. Its Close command must pop it again, which is why the modal
        // stack is empty afterwards.
        await account.AboutCommand.ExecuteAsync(null);
        var about = Assert.IsType<AboutPopup>(app.Shell.Navigation.ModalStack.Last()).BindingContext as AboutPopupViewModel;
        await about!.CloseCommand.ExecuteAsync(null);
        Assert.Empty(app.Shell.Navigation.ModalStack);
    }

    [Theory]
    [InlineData("OwnUserGroupsPage", "Facility staff")]
    [InlineData("OwnUserRolesPage", "Lock user")]
    public async Task GroupsAndRolesPagesShowTheUsersOwn(string route, string expected)
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);

        await app.Get<AccountPageViewModel>().NavigateCommand.ExecuteAsync(route);

        // The list to compare is chosen by the type of the bound view model. Any other page gives
        // null, which fails the Equal against the one-name array.
        var shown = app.Shell.CurrentPage.BindingContext switch
        {
            OwnUserGroupsPageViewModel groups => groups.UserGroups.Select(g => g.Name),
            OwnUserRolesPageViewModel roles => roles.OrganisationRoles.Select(r => r.Name),
            _ => null,
        };
        Assert.Equal(new[] { expected }, shown);
    }

    [Fact]
    public async Task AccessLogsPageShowsTheUsersLogsAPageAtATime()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);
        // The loop runs PageSize + 1 times (i from 0 through PageSize), so one page fills and one
        // log is left over. If PageSize were 20, there would be 21 logs: the first page shows 20
        // with HasMore true, and More brings the count to 21 with HasMore false.
        for (var i = 0; i <= OwnAccessLogsPageViewModel.PageSize; i++)
        {
            // The device id is the app's own, so each log counts as this user's access from this
            // phone.
            var added = await app.Get<ILockAccessLogsApi>().AddLockAccessLogAsync(1, new AddLockAccessLogDto
            {
                Timestamp = DateTime.UtcNow, Action = LockAccessAction.Unlocked, LockSystemId = StandIn.MainEntrance, DeviceId = app.Get<IDeviceInfoService>().DeviceId,
            });
            Assert.True(added.Succeeded);
        }

        await app.Get<AccountPageViewModel>().NavigateCommand.ExecuteAsync("OwnAccessLogsPage");
        var logs = Assert.IsType<OwnAccessLogsPage>(app.Shell.CurrentPage).BindingContext as OwnAccessLogsPageViewModel;
        // Appearing starts the first page load. Awaiting its ExecutionTask keeps the assertions
        // from reading Logs while it is still empty.
        await logs!.AppearingCommand.ExecutionTask!;

        Assert.Equal((OwnAccessLogsPageViewModel.PageSize, true), (logs.Logs.Count, logs.HasMore));
        await logs.LoadMoreCommand.ExecuteAsync(null);
        Assert.Equal((OwnAccessLogsPageViewModel.PageSize + 1, false), (logs.Logs.Count, logs.HasMore));
        Assert.All(logs.Logs, log => Assert.Equal(("Front door", "anna.berg"), (log.Lock.Description, log.User.UserName)));
    }

    [Fact]
    public async Task MoreCannotRunWhileTheAccessLogsPageLoadsItsFirstPageAgain()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);
        var log = new AddLockAccessLogDto { Timestamp = DateTime.UtcNow, Action = LockAccessAction.Unlocked, LockSystemId = StandIn.MainEntrance, DeviceId = app.Get<IDeviceInfoService>().DeviceId };
        // The PageSize + 1 logs are posted at once rather than in order, since only their number
        // matters here.
        await Task.WhenAll(Enumerable.Range(0, OwnAccessLogsPageViewModel.PageSize + 1).Select(_ => app.Get<ILockAccessLogsApi>().AddLockAccessLogAsync(1, log)));
        await app.Get<AccountPageViewModel>().NavigateCommand.ExecuteAsync("OwnAccessLogsPage");
        var page = Assert.IsType<OwnAccessLogsPage>(app.Shell.CurrentPage);
        var logs = (OwnAccessLogsPageViewModel)page.BindingContext;
        await logs.AppearingCommand.ExecutionTask!;
        // The page's content is a CollectionView whose footer is the More button. Clicking that
        // button goes through its Command binding, as a tap would.
        var more = (Button)((CollectionView)page.Content).Footer;
        more.BindingContext = logs; // as the screen gives the list's footer
        var communication = app.Get<ICommunicationService>();
        // The gate wraps the current token service and goes in only after the first page has
        // loaded. From here on, each silent token request of the user waits for Answer.
        var slow = new SlowServer(communication.TokenService);
        communication.TokenService = slow;

        // The page appears again, and More is tapped while the server is still sending the first page.
        var again = logs.AppearingCommand.ExecuteAsync(null);
        ((IButtonController)more).SendClicked();
        // Releasing Answer lets the held reload request, and any request queued behind it, reach
        // the server.
        slow.Answer.SetResult();
        await again;
        await logs.LoadMoreCommand.ExecutionTask!;

        // With both commands finished, the list must hold exactly one page with more left. The tap
        // during the reload must not have added a second page or doubled entries.
        Assert.Equal((OwnAccessLogsPageViewModel.PageSize, true), (logs.Logs.Count, logs.HasMore));
    }

    [Fact]
    public async Task NotificationsTabShowsTheUsersNotifications()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);

        await app.Shell.GoToAsync("//tabs/notifications");
        var notifications = Assert.IsType<NotificationPage>(app.Shell.CurrentPage).BindingContext as NotificationPageViewModel;
        // The notification list is loaded on appearing, so its task is awaited before the titles
        // are read.
        await notifications!.AppearingCommand.ExecutionTask!;

        Assert.Equal(new[] { "Welcome" }, notifications.Notifications.Select(n => n.Title));
    }

    [Fact]
    public async Task AccessibleLocksPagesShowTheLocksTheUserMayOpenAndOnesDetails()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);

        await app.Get<AccountPageViewModel>().NavigateCommand.ExecuteAsync("OwnAccessibleLocksListPage");
        var list = Assert.IsType<OwnAccessibleLocksListPage>(app.Shell.CurrentPage).BindingContext as OwnAccessibleLocksListPageViewModel;
        Assert.Equal(new[] { "Front door", "Bike room gate" }, list!.Locks.Select(l => l.Lock.Description));

        await list.ShowDetailsCommand.ExecuteAsync(list.Locks[0]);
        var details = Assert.IsType<OwnAccessibleLocksDetailsPage>(app.Shell.CurrentPage).BindingContext as OwnAccessibleLocksDetailsPageViewModel;
        Assert.Equal(("Main entrance", Convert.ToHexString(StandIn.MainEntrance)), (details!.AccessibleLock!.Unit.Name, details.AccessibleLock.SystemId));
    }

    [Fact]
    public async Task SignOutForgetsTheUserAndReturnsToTheLoginPage()
    {
        await using var server = await StandIn.StartAsync();
        using var app = new RunningApp();
        await app.SignInAsync(server);

        // Signing out must do three things: return to the login page, clear the kept user, and
        // leave the API unable to authenticate. A call made afterwards gets Unauthorized rather
        // than data.
        await app.Get<AccountPageViewModel>().SignOutCommand.ExecuteAsync(null);

        Assert.IsType<LoginPage>(app.Shell.CurrentPage);
        Assert.Null(app.Get<ISynchronizationService>().CurrentUser);
        Assert.Equal(RequestError.Unauthorized, (await app.Get<IMeApi>().GetMeAsync(StandIn.Organisation)).RequestError);
    }

    [Theory]
    [InlineData(true, false, true)]
    [InlineData(false, true, true)]
    [InlineData(false, false, false)]
    public async Task TapOrDismissalOfANotificationCancelsAndClearsThem(bool tapped, bool dismissed, bool cleared)
    {
        // No server is started. The app alone handles the tap event, through the handler it hooks
        // on the static notification centre.
        using var app = new RunningApp();
        var center = LocalNotificationCenter.Current;
        // The request scheduled an hour ahead lands in the pending list, and the one with no
        // schedule lands in the delivered list. The centre is shared by the whole process, so the
        // checks look for these two instances, not at list sizes.
        var pending = new NotificationRequest { NotificationId = 1, Schedule = new NotificationRequestSchedule { NotifyTime = DateTime.Now.AddHours(1) } };
        var shown = new NotificationRequest { NotificationId = 2 };
        await center.Show(pending);
        await center.Show(shown);

        // The rows cover a tap, a dismissal, and an event that is neither. Only the last must
        // leave both notifications in place.
        center.OnNotificationActionTapped(new NotificationActionEventArgs { IsTapped = tapped, IsDismissed = dismissed });

        Assert.Equal(!cleared, (await center.GetPendingNotificationList()).Contains(pending));
        Assert.Equal(!cleared, (await center.GetDeliveredNotificationList()).Contains(shown));
    }

    /// <summary>A slow server: each request of the signed-in user waits for Answer before it goes out.</summary>
    private sealed class SlowServer : ITokenService
    {
        private readonly ITokenService tokens;

        public SlowServer(ITokenService tokens)
        {
            this.tokens = tokens;
        }

        public TaskCompletionSource Answer { get; } = new();

        /// <summary>
        /// Only this overload waits. The forceRefresh overload and ClearTokensAsync pass straight
        /// through. Once Answer is set, every later call goes out at once.
        /// </summary>
        public async Task<AcquireTokenResult> AcquireAccessTokenSilentlyAsync(CancellationToken cancellationToken = default)
        {
            await Answer.Task;
            return await tokens.AcquireAccessTokenSilentlyAsync(cancellationToken);
        }

        public Task<AcquireTokenResult> AcquireAccessTokenSilentlyAsync(bool forceRefresh, CancellationToken cancellationToken = default) =>
            tokens.AcquireAccessTokenSilentlyAsync(forceRefresh, cancellationToken);

        public Task ClearTokensAsync() => tokens.ClearTokensAsync();
    }
}
