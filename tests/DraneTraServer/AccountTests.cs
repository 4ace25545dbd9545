/*
 * Exercises the account-side client classes against a StandIn server. These are authentication,
 * users, me, lock access, lock access logs and device tokens. The server is started afresh for
 * each test and disposed by await using, so every test starts from the same seeded data. That data
 * includes the signed-in user anna.berg with id 1, organisation 1, the units StandIn.MainEntrance
 * and StandIn.BikeStorage, and the device StandIn.DeviceId. Calls that depend on each other are
 * made in order, and the assertions follow at the end.
 */
using System.Text.RegularExpressions;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;
using GALNEREL.BelviDor.Communication;

namespace BackEnd.Tests.DraneTraServer;

/// <summary>003's sign-in, user and lock access classes against the server stand-in.</summary>
public class AccountTests
{
    [Fact]
    public async Task Tokens_are_requested_and_refreshed_and_passwords_reset_through_the_mailed_temporary_one_and_changed()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AuthenticationApi(server.Communication);
        RequestTokenDto Credentials(string password) => new() { UserNameOrEmail = "anna.berg@tellenor.example", Password = password, DeviceId = StandIn.DeviceId };

        // A wrong password is expected to come back as BadRequest, with a validation error under
        // the key "password".
        var wrong = await api.RequestTokenAsync(Credentials("wrong"));
        var token = (await api.RequestTokenAsync(Credentials("Door-2026!"))).Data;
        var refreshed = await api.RefreshAccessTokenAsync(new RefreshTokenDto { Token = token.Token, RefreshToken = token.RefreshToken });
        var forgot = await api.ForgotPasswordAsync(new ForgotPasswordDto { Email = "anna.berg@tellenor.example", OrganisationGuid = StandIn.Organisation });
        // Takes the temporary password from the single mail, as its first run of ten uppercase hex
        // digits.
        var temporary = Regex.Match(server.Mails.Single().Text, "[0-9A-F]{10}").Value;
        // The reset goes through a separate CommunicationService built from BaseUrl alone.
        var reset = await new AuthenticationApi(new CommunicationService(server.BaseUrl, null)).ResetPasswordAsync(new ResetPasswordDto { TempPassword = temporary, NewPassword = "Reset-2026!" });
        // CurrentPassword is the one just set by the reset, so this change only succeeds if the
        // reset came first.
        var changed = await api.ChangePasswordAsync(new ChangePasswordDto { CurrentPassword = "Reset-2026!", NewPassword = "Changed-2026!" });

        Assert.Equal(RequestError.BadRequest, wrong.RequestError);
        Assert.Contains("password", wrong.ValidationResults.Errors.Keys);
        Assert.Equal(("anna.berg", 3600), (token.UserName, token.ExpiresIn));
        Assert.NotEqual(token.Token, refreshed.Data.Token);
        Assert.True(forgot.Succeeded && reset.Succeeded && changed.Succeeded);
    }

    [Fact]
    public async Task Users_are_added_found_changed_disabled_and_deleted()
    {
        await using var server = await StandIn.StartAsync();
        var api = new UsersApi(server.Communication);

        var me = (await api.GetMeAsync()).Data;
        // The new user gets role 1 and group 1, which the answer names "Lock user" and "Facility
        // staff".
        var added = (await api.AddUserAsync(1, new CreateUserDto { Email = "ben.holm@tellenor.example", UserName = "ben.holm", FirstName = "Ben", LastName = "Holm", OrganisationRoleIds = new[] { 1 }, UserGroupIds = new[] { 1 } })).Data;
        await api.DisableUserAsync(1, added.UserId);
        // The update sends no disabled flag, yet Ben is still disabled afterwards (asserted
        // below), so the update keeps that state.
        await api.UpdateUserAsync(1, added.UserId, new UpdateUserDto { Email = added.Email, UserName = added.UserName, FirstName = "Benjamin", LastName = "Holm", OrganisationRoleIds = new[] { 1 } });
        // "HOLM" matches "Holm", so the search ignores case. Total 1 shows Ben is the only match.
        var found = (await api.GetUsersAsync(1, 0, 1, null, new UserRequestFilter { FreeTextSearch = "HOLM" }, null)).Data;

        Assert.Equal((1, "anna.berg"), (me.UserId, me.UserName));
        Assert.Equal(("Lock user", "Facility staff"), (added.OrganisationRoles.Single().Name, added.UserGroups.Single().Name));
        var ben = Assert.Single(found.Content);
        Assert.Equal((1, "Benjamin", true), (found.Total, ben.FirstName, ben.IsDisabled));
        Assert.True((await api.DeleteUserAsync(1, added.UserId)).Succeeded);
    }

    [Fact]
    public async Task Me_gives_the_user_their_notifications_logs_access_data_and_keys()
    {
        await using var server = await StandIn.StartAsync();
        var me = new MeApi(server.Communication);
        // Logs an unlock at the main entrance first, so the user's own log list has an entry to
        // return.
        await new LockAccessLogsApi(server.Communication).AddLockAccessLogAsync(1, new AddLockAccessLogDto { Timestamp = DateTime.UtcNow, Action = LockAccessAction.Unlocked, LockSystemId = StandIn.MainEntrance, AccessRightId = 1, DeviceId = StandIn.DeviceId });

        var user = (await me.GetMeAsync(StandIn.Organisation)).Data;
        var notifications = (await me.GetMyNotificationsAsync(StandIn.Organisation, 0, 10, null, null, null)).Data;
        var logs = (await me.GetMyLockAccessLogsAsync(StandIn.Organisation, 0, 10, null, null, null)).Data;
        // Units 2 and 3 are requested, but only unit 2 comes back, holding the bike room gate
        // under access right 1.
        var access = (await me.GetMyAccessDataAsync(StandIn.Organisation, new AccessDataRequestDto { AccessControlUnitIds = new() { 2, 3 } })).Data;
        var key = (await me.GetMyLockAccessCommandAsync(StandIn.Organisation, new LockAccessRequestDto { LockSystemId = StandIn.BikeStorage, DeviceId = StandIn.DeviceId })).Data;

        Assert.Equal(("anna.berg", "Facility staff"), (user.UserName, user.UserGroups.Single().Name));
        Assert.Equal("Welcome", notifications.Content.Single().Title);
        Assert.Equal(("Front door", "anna.berg"), (logs.Content.Single().Lock.Description, logs.Content.Single().User.UserName));
        var unit = Assert.Single(access);
        Assert.Equal((2, "Bike room gate", 1), (unit.AccessControlUnitId, unit.Locks.Single().Description, unit.Locks.Single().AccessRightId));
        Assert.Equal(1, key.AccessRightId);
    }

    [Fact]
    public async Task A_key_and_the_offline_access_data_arrive_as_command_bytes()
    {
        await using var server = await StandIn.StartAsync();
        var api = new LockAccessApi(server.Communication);

        var key = (await api.RequestKeyAsync(new LockAccessRequestDto { LockSystemId = StandIn.MainEntrance, LockIndex = 0, DeviceId = StandIn.DeviceId })).Data;
        var offline = (await api.RequestOfflineAccessDataAsync()).Data;

        // Each command travels as Command, Flags, Data: SetOfflineParameters install-encrypted, Unlock offline-encrypted.
        Assert.Equal((1, 0x0B, (byte)LockCommandFlags.InstallEncrypted, (byte)LockCommandFlags.OfflineEncrypted), (key.AccessRightId, key.SetParametersCommand[0], key.SetParametersCommand[1], key.UnlockCommand[1]));
        // Offline access data covers units 1 and 2, in that order.
        Assert.Equal(new[] { 1, 2 }, offline.Select(u => u.AccessControlUnitId));
    }

    [Fact]
    public async Task A_lock_access_log_names_the_user_lock_and_unit_and_is_found_again()
    {
        await using var server = await StandIn.StartAsync();
        var api = new LockAccessLogsApi(server.Communication);

        var added = (await api.AddLockAccessLogAsync(1, new AddLockAccessLogDto { Timestamp = DateTime.UtcNow, Action = LockAccessAction.Opened, LockSystemId = StandIn.BikeStorage, AccessRightId = 1, DeviceId = StandIn.DeviceId })).Data;
        var got = (await api.GetLockAccessLogAsync(1, added.LockAccessLogId)).Data;
        // "bike" finds the entry through the lock or unit name, since the entry itself holds no
        // text.
        var found = (await api.GetLockAccessLogsAsync(1, 0, 10, null, new LockAccessLogRequestFilter { FreeTextSearch = "bike" }, null)).Data;

        Assert.Equal((LockAccessAction.Opened, "anna.berg", "Bike room gate", "Bike storage"), (got.Action, got.User.UserName, got.Lock.Description, got.AccessControlUnit.Name));
        // Assert.Equal compares these byte arrays element by element.
        Assert.Equal(StandIn.DeviceId, got.DeviceId);
        Assert.Equal(StandIn.BikeStorage, got.AccessControlUnit.SystemId);
        Assert.Equal(added.LockAccessLogId, found.Content.Single().LockAccessLogId);
    }

    [Fact]
    public async Task A_device_is_registered_its_token_updated_and_revoked()
    {
        await using var server = await StandIn.StartAsync();
        var api = new DeviceTokensApi(server.Communication);

        // Registration names organisation 1; the update and revoke identify the device by DeviceId
        // and its current push token.
        var registered = await api.RegisterDeviceAsync(1, new RegisterDeviceDto { DeviceId = StandIn.DeviceId, DeviceToken = "push-1" });
        var updated = await api.UpdateTokenAsync(new UpdateDeviceTokenDto { DeviceId = StandIn.DeviceId, DeviceToken = "push-2" });
        var revoked = await api.RevokeTokenAsync(new RevokeDeviceTokenDto { DeviceId = StandIn.DeviceId, DeviceToken = "push-2" });

        Assert.True(registered.Succeeded && updated.Succeeded && revoked.Succeeded);
    }
}
