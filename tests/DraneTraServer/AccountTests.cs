using System.Text.RegularExpressions;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API;
using DraneTra.ClientLibrary.API.v1;
using GALNEREL.BelviDor.Communication;
using GALNEREL.BelviDor.Services;

namespace BackEnd.Tests.DraneTraServer;

/// <summary>003's sign-in, user and lock access classes against the server stand-in.</summary>
public class AccountTests
{
    [Fact]
    public async Task Server_info_names_the_api_address()
    {
        await using var server = await StandIn.StartAsync();

        var info = await new ServerInfoApi(server.Communication).GetInfoAsync();

        Assert.Equal((server.BaseUrl, "1.0"), (info.Data.Api.Uri, info.Data.Api.Version));
    }

    [Fact]
    public async Task Passwords_are_checked_reset_through_the_mailed_temporary_one_and_changed_and_a_refresh_token_serves_once()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AuthenticationApi(server.Communication);
        RequestTokenDto Credentials(string password) => new() { UserNameOrEmail = "anna.berg@tellenor.example", Password = password, DeviceId = StandIn.DeviceId };

        var wrong = await api.RequestTokenAsync(Credentials("wrong"));
        var token = (await api.RequestTokenAsync(Credentials("Door-2026!"))).Data;
        var refreshed = await api.RefreshAccessTokenAsync(new RefreshTokenDto { Token = token.Token, RefreshToken = token.RefreshToken });
        var again = await api.RefreshAccessTokenAsync(new RefreshTokenDto { Token = token.Token, RefreshToken = token.RefreshToken });

        Assert.Equal(RequestError.BadRequest, wrong.RequestError);
        Assert.Contains("password", wrong.ValidationResults.Errors.Keys);
        Assert.Equal(("anna.berg", 3600), (token.UserName, token.ExpiresIn));
        Assert.NotEqual(token.Token, refreshed.Data.Token);
        Assert.Equal(RequestError.BadRequest, again.RequestError);

        Assert.True((await api.ForgotPasswordAsync(new ForgotPasswordDto { Email = "anna.berg@tellenor.example", OrganisationGuid = StandIn.Organisation })).Succeeded);
        var temporary = Regex.Match(server.Mails.Single(m => m.To == "anna.berg@tellenor.example").Text, "[0-9A-F]{10}").Value;
        Assert.Equal(RequestError.BadRequest, (await api.ResetPasswordAsync(new ResetPasswordDto { TempPassword = "0000000000", NewPassword = "x" })).RequestError);
        Assert.True((await api.ResetPasswordAsync(new ResetPasswordDto { TempPassword = temporary, NewPassword = "Reset-2026!" })).Succeeded);
        Assert.Equal(RequestError.BadRequest, (await api.ChangePasswordAsync(new ChangePasswordDto { CurrentPassword = "Door-2026!", NewPassword = "x" })).RequestError);
        Assert.True((await api.ChangePasswordAsync(new ChangePasswordDto { CurrentPassword = "Reset-2026!", NewPassword = "Changed-2026!" })).Succeeded);
        Assert.False((await api.RequestTokenAsync(Credentials("Door-2026!"))).Succeeded);
        Assert.True((await api.RequestTokenAsync(Credentials("Changed-2026!"))).Succeeded);
    }

    [Fact]
    public async Task Users_are_invited_found_changed_disabled_and_deleted_but_get_no_licence_and_need_a_token()
    {
        await using var server = await StandIn.StartAsync();
        var api = new UsersApi(server.Communication);
        CreateUserDto Ben(int roleId) => new() { Email = "ben.holm@tellenor.example", UserName = "ben.holm", FirstName = "Ben", LastName = "Holm", OrganisationRoleIds = new[] { roleId }, UserGroupIds = new[] { 1 }, SendInvitationEmail = true };

        var anonymous = await new UsersApi(new CommunicationService(server.BaseUrl, null)).GetMeAsync();
        var me = (await api.GetMeAsync()).Data;
        var unknownRole = await api.AddUserAsync(1, Ben(9));
        var added = (await api.AddUserAsync(1, Ben(1))).Data;
        var licence = await api.AssignLicenceToUserAsync(1, added.UserId);
        await api.DisableUserAsync(1, added.UserId);
        await api.UpdateUserAsync(1, added.UserId, new UpdateUserDto { Email = added.Email, UserName = added.UserName, FirstName = "Benjamin", LastName = "Holm", OrganisationRoleIds = new[] { 1 } });
        var found = (await api.GetUsersAsync(1, 0, 1, null, new UserRequestFilter { FreeTextSearch = "HOLM" }, null)).Data;

        Assert.Equal(RequestError.Unauthorized, anonymous.RequestError);
        Assert.Equal((1, "anna.berg"), (me.UserId, me.UserName));
        Assert.Contains("organisationRoleIds", unknownRole.ValidationResults.Errors.Keys);
        Assert.Equal(("Lock user", "Facility staff", false), (added.OrganisationRoles.Single().Name, added.UserGroups.Single().Name, added.IsLicensed));
        Assert.Equal("ben.holm@tellenor.example", server.Mails.Single().To);
        Assert.Equal(RequestError.BadRequest, licence.RequestError);
        var ben = Assert.Single(found.Content);
        Assert.Equal((1, "Benjamin", true, false), (found.Total, ben.FirstName, ben.IsDisabled, ben.IsLicensed));

        Assert.True((await api.DeleteUserAsync(1, added.UserId)).Succeeded);
        Assert.Equal(RequestError.ResourceNotFound, (await api.GetUserAsync(1, added.UserId)).RequestError);
    }

    [Fact]
    public async Task Me_gives_the_user_their_notifications_logs_and_keys_for_their_units_only()
    {
        await using var server = await StandIn.StartAsync();
        var me = new MeApi(server.Communication);
        await new LockAccessLogsApi(server.Communication).AddLockAccessLogAsync(1, new AddLockAccessLogDto { Timestamp = DateTime.UtcNow, Action = LockAccessAction.Unlocked, LockSystemId = StandIn.MainEntrance, AccessRightId = 1, DeviceId = StandIn.DeviceId });

        var user = (await me.GetMeAsync(StandIn.Organisation)).Data;
        var notifications = (await me.GetMyNotificationsAsync(StandIn.Organisation, 0, 10, null, null, null)).Data;
        var logs = (await me.GetMyLockAccessLogsAsync(StandIn.Organisation, 0, 10, null, null, null)).Data;
        var access = (await me.GetMyAccessDataAsync(StandIn.Organisation, new AccessDataRequestDto { AccessControlUnitIds = new() { 2, 3 } })).Data;
        var key = await me.GetMyLockAccessCommandAsync(StandIn.Organisation, new LockAccessRequestDto { LockSystemId = StandIn.BikeStorage, DeviceId = StandIn.DeviceId });
        var refused = await me.GetMyLockAccessCommandAsync(StandIn.Organisation, new LockAccessRequestDto { LockSystemId = StandIn.ServerRoom, DeviceId = StandIn.DeviceId });

        Assert.Equal(("anna.berg", false, "Facility staff"), (user.UserName, user.IsLicensed, user.UserGroups.Single().Name));
        Assert.Equal("Welcome", notifications.Content.Single().Title);
        Assert.Equal(("Front door", "anna.berg"), (logs.Content.Single().Lock.Description, logs.Content.Single().User.UserName));
        var unit = Assert.Single(access);
        Assert.Equal((2, "Bike room gate", 1), (unit.AccessControlUnitId, unit.Locks.Single().Description, unit.Locks.Single().AccessRightId));
        Assert.Equal(1, key.Data.AccessRightId);
        Assert.Equal(RequestError.Forbidden, refused.RequestError);
    }

    [Fact]
    public async Task A_key_is_built_for_the_user_and_device_with_the_units_keys_and_offline_data_holds_the_users_units()
    {
        await using var server = await StandIn.StartAsync();
        var api = new LockAccessApi(server.Communication);

        var key = (await api.RequestKeyAsync(new LockAccessRequestDto { LockSystemId = StandIn.MainEntrance, LockIndex = 0, DeviceId = StandIn.DeviceId })).Data;
        var offline = (await api.RequestOfflineAccessDataAsync()).Data;

        // Each command travels as Command, Flags, Data. SetOfflineParameters' data is encrypted with the
        // unit's installation key; Unlock's command and data with the offline key derived for organisation
        // 1, user 1, the device and this week.
        var crypto = new CryptoService();
        var parameters = crypto.Decrypt(Convert.FromBase64String("eIpT+PE8KrKBHQi5vswAKw=="), new byte[16], key.SetParametersCommand.Skip(2)).ToArray();
        byte[] contractorId = { 1, 0, 0, 0, 0, 0, 0, 0 }, userId = { 1, 0, 0, 0 };
        var dates = new UtcIso8601DateTimeService();
        new LockCommandEncryptor().ComputeDerivedOfflineKey(Convert.FromBase64String("B2sNvJS3CbjGnHEMqepLiA=="), contractorId, userId, StandIn.DeviceId, dates.CurrentWeekNumber, dates.CurrentYear, out var offlineKey);
        var unlock = crypto.Decrypt(offlineKey, new byte[16], key.UnlockCommand.Where((_, i) => i != 1)).ToArray();

        Assert.Equal((0x0B, (byte)LockCommandFlags.InstallEncrypted, (byte)LockCommandFlags.OfflineEncrypted), (key.SetParametersCommand[0], key.SetParametersCommand[1], key.UnlockCommand[1]));
        Assert.Equal(contractorId.Concat(userId).Concat(StandIn.DeviceId), parameters.Take(18));
        Assert.Equal(0x06, unlock[0]);
        Assert.Equal(StandIn.MainEntrance, unlock.Skip(5).Take(8));
        Assert.Equal(new[] { 1, 2 }, offline.Select(u => u.AccessControlUnitId));
    }

    [Fact]
    public async Task A_lock_access_log_names_the_user_lock_and_unit_and_is_found_again()
    {
        await using var server = await StandIn.StartAsync();
        var api = new LockAccessLogsApi(server.Communication);
        AddLockAccessLogDto Log(byte[] systemId) => new() { Timestamp = DateTime.UtcNow, Action = LockAccessAction.Opened, LockSystemId = systemId, AccessRightId = 1, DeviceId = StandIn.DeviceId };

        var added = (await api.AddLockAccessLogAsync(1, Log(StandIn.BikeStorage))).Data;
        var unknownLock = await api.AddLockAccessLogAsync(1, Log(new byte[8]));
        var got = (await api.GetLockAccessLogAsync(1, added.LockAccessLogId)).Data;
        var found = (await api.GetLockAccessLogsAsync(1, 0, 10, null, new LockAccessLogRequestFilter { FreeTextSearch = "bike" }, null)).Data;

        Assert.Equal((LockAccessAction.Opened, "anna.berg", "Bike room gate", "Bike storage"), (got.Action, got.User.UserName, got.Lock.Description, got.AccessControlUnit.Name));
        Assert.Equal(StandIn.DeviceId, got.DeviceId);
        Assert.Equal(StandIn.BikeStorage, got.AccessControlUnit.SystemId);
        Assert.Contains("lockSystemId", unknownLock.ValidationResults.Errors.Keys);
        Assert.Equal(added.LockAccessLogId, found.Content.Single().LockAccessLogId);
    }

    [Fact]
    public async Task A_registered_device_receives_pushes_until_its_token_is_revoked()
    {
        await using var server = await StandIn.StartAsync();
        var api = new DeviceTokensApi(server.Communication);
        var notifications = new NotificationsApi(server.Communication);
        Task<long> PushedAsync() => notifications.SendPushNotificationAsync(1, new PushNotificationDto { Title = "Hi", Message = "Door", UserIds = new[] { 1 } }).ContinueWith(t => t.Result.Data.Success);

        await api.RegisterDeviceAsync(1, new RegisterDeviceDto { DeviceId = StandIn.DeviceId, DeviceToken = "push-1" });
        await api.UpdateTokenAsync(new UpdateDeviceTokenDto { DeviceId = StandIn.DeviceId, DeviceToken = "push-2" });
        var staleRevoke = await api.RevokeTokenAsync(new RevokeDeviceTokenDto { DeviceId = StandIn.DeviceId, DeviceToken = "push-1" });
        var pushedWhileRegistered = await PushedAsync();
        var revoke = await api.RevokeTokenAsync(new RevokeDeviceTokenDto { DeviceId = StandIn.DeviceId, DeviceToken = "push-2" });

        Assert.Equal(RequestError.ResourceNotFound, staleRevoke.RequestError);
        Assert.Equal(1, pushedWhileRegistered);
        Assert.True(revoke.Succeeded);
        Assert.Equal(0, await PushedAsync());
    }
}
