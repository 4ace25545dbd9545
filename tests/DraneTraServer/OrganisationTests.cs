/*
 * Tests that drive the client library's API classes for organisations, roles, user groups, server
 * users, client settings, the directory connector, statistics and notifications against a server
 * started through StandIn. Each test starts and disposes its own seeded server, so records added
 * in one test are never seen by another. The assertions depend on the seed data: organisation 1
 * with the StandIn.Organisation guid, the signed-in user as user 1, user group 1, organisation
 * role 1 and three units.
 */
using System.Text;
using DraneTra.ClientLibrary.API.v1;
using DraneTra.ClientLibrary.Resources;
using Newtonsoft.Json.Linq;

namespace BackEnd.Tests.DraneTraServer;

/// <summary>003's organisation, role, group, setting, notification and statistics classes against the server stand-in.</summary>
public class OrganisationTests
{
    [Fact]
    public async Task Organisations_are_found_by_id_or_guid_added_changed_and_deleted_and_their_qr_code_invites()
    {
        // await using stops and disposes the server when the test ends, including when an
        // assertion throws.
        await using var server = await StandIn.StartAsync();
        var api = new OrganisationsApi(server.Communication);

        var byId = (await api.GetOrganisationAsync(1)).Data;
        var byGuid = (await api.GetOrganisationAsync(StandIn.Organisation)).Data;
        // The QR code arrives as raw bytes; they are decoded as UTF-8 JSON, and the test expects a
        // "guid" property holding the organisation's guid.
        var invitation = JObject.Parse(Encoding.UTF8.GetString((await api.GetQrCodeAsync(StandIn.Organisation)).Data));
        var serverToken = await api.SetServerTokenAsync(1, new PushNotificationServerTokenDto { ServerToken = "server-token" });
        var added = (await api.AddOrganisationAsync(new AddOrganisationDto { Name = "Branch" })).Data;
        await api.UpdateOrganisationAsync(added.OrganisationId, new UpdateOrganisationDto { Name = "Branch office" });
        var page = (await api.GetOrganisationsAsync(0, 10, null, new OrganisationRequestFilter { FreeTextSearch = "office" }, null)).Data;

        // Fetching by id 1 and by guid must reach the same organisation: each result's other key
        // is compared with the known value.
        Assert.Equal((StandIn.Organisation, 1), (byId.Guid, byGuid.OrganisationId));
        Assert.Equal(StandIn.Organisation, (Guid)invitation["guid"]);
        Assert.True(serverToken.Succeeded && (await api.RevokeServerTokenAsync(1)).Succeeded);
        Assert.Equal("Branch office", page.Content.Single().Name);
        // Deletion comes last so that every earlier lookup runs while the organisation still
        // exists.
        Assert.True((await api.DeleteOrganisationAsync(added.OrganisationId)).Succeeded);
    }

    [Fact]
    public async Task Roles_are_made_of_the_servers_privileges()
    {
        await using var server = await StandIn.StartAsync();
        var api = new OrganisationRolesApi(server.Communication);

        var privileges = (await api.GetPrivilegesAsync()).Data;
        var added = (await api.AddOrganisationRoleAsync(1, new AddOrganisationRoleDto { Name = "Keeper", Description = "Keys", Privileges = new[] { Privilege.ViewUsers } })).Data;
        await api.UpdateOrganisationRoleAsync(1, added.OrganisationRoleId, new UpdateOrganisationRoleDto { Name = "Key keeper", Description = "Keys", Privileges = new[] { Privilege.ViewUsers, Privilege.ViewAccessControlUnitKeys } });
        var got = (await api.GetOrganisationRoleAsync(1, added.OrganisationRoleId)).Data;
        var page = (await api.GetOrganisationRolesAsync(1, 0, 10)).Data;

        // The server must list 60 privileges, and the entry whose id is the enum value cast to int
        // must be named exactly like that enum member.
        Assert.Equal((60, "ViewAccessControlUnitKeyHistory"), (privileges.Count, privileges.Single(p => p.PrivilegeId == (int)Privilege.ViewAccessControlUnitKeyHistory).Name));
        Assert.Equal(("Key keeper", 2), (got.Name, got.Privileges.Count));
        // A total of 2 means the seeded role plus the one just added.
        Assert.Equal(2, page.Total);
        Assert.True((await api.DeleteOrganisationRoleAsync(1, added.OrganisationRoleId)).Succeeded);
    }

    [Fact]
    public async Task User_groups_and_their_users_list_each_other_and_groups_name_their_roles()
    {
        await using var server = await StandIn.StartAsync();
        var api = new UserGroupsApi(server.Communication);
        var users = new UsersApi(server.Communication);
        await users.AddUserAsync(1, new CreateUserDto { Email = "ben.holm@tellenor.example", UserName = "ben.holm", FirstName = "Ben", LastName = "Holm", UserGroupIds = new[] { 1 } });

        var added = (await api.AddUserGroupAsync(1, new AddUserGroupDto { Name = "Night shift", Description = "After six", UserIds = new[] { 1 }, OrganisationRolesIds = new[] { 1 } })).Data;
        // The update sends no OrganisationRolesIds; no later assertion depends on the group's
        // roles after this call.
        await api.UpdateUserGroupAsync(1, added.UserGroupId, new UpdateUserGroupDto { Name = "Late shift", Description = "After six", UserIds = new[] { 1 } });
        var anna = (await users.GetUserAsync(1, 1)).Data;
        var seeded = (await api.GetUserGroupAsync(1, 1)).Data;
        var found = (await api.GetUserGroupsAsync(1, 0, 10, null, new UserGroupRequestFilter { FreeTextSearch = "late" }, null)).Data;

        Assert.Equal(("anna.berg", "Lock user"), (added.Users.Single().UserName, added.OrganisationRoles.Single().Name));
        // Adding user 1 through the group's UserIds must also show up in the user's own group
        // list, beside the seeded group.
        Assert.Equal(new[] { "Facility staff", "Late shift" }, anna.UserGroups.Select(g => g.Name));
        Assert.Equal(new[] { "anna.berg", "ben.holm" }, seeded.Users.Select(u => u.UserName));
        Assert.Equal(added.UserGroupId, found.Content.Single().UserGroupId);
        Assert.True((await api.DeleteUserGroupAsync(1, added.UserGroupId)).Succeeded);
    }

    [Fact]
    public async Task Server_users_manage_organisations_and_are_changed_disabled_and_deleted()
    {
        await using var server = await StandIn.StartAsync();
        var api = new ServerUsersApi(server.Communication);

        var added = (await api.AddServerUserAsync(new CreateServerUserDto { Email = "ops@tellenor.example", UserName = "ops", FirstName = "Olga", LastName = "Ops" })).Data;
        // OrganisationIds is filled with a collection initializer, which adds to the list the DTO
        // already holds.
        await api.SetManagedOrganisationsAsync(added.UserId, new OrganisationIdsDto { OrganisationIds = { 1 } });
        var managing = (await api.GetServerUserAsync(added.UserId)).Data;
        await api.RemoveOrganisationsFromManagerAsync(added.UserId, new OrganisationIdsDto { OrganisationIds = { 1 } });
        await api.DisableServerUserAsync(added.UserId);
        await api.UpdateServerUserAsync(added.UserId, new UpdateServerUserDto { Email = added.Email, UserName = "operator", FirstName = "Olga", LastName = "Ops" });
        // Single requires the server-user list to hold only the user added here.
        var after = (await api.GetServerUsersAsync(0, 10)).Data.Content.Single();

        Assert.Equal("TELLENOR (server stand-in)", managing.ManagedOrganisations.Single().Name);
        Assert.Equal(("operator", true), (after.UserName, after.IsDisabled));
        Assert.Empty(after.ManagedOrganisations);
        Assert.True((await api.DeleteServerUserAsync(added.UserId)).Succeeded);
    }

    [Fact]
    public async Task Client_settings_are_kept_per_organisation()
    {
        await using var server = await StandIn.StartAsync();
        var api = new ClientSettingsApi(server.Communication);

        var added = (await api.AddAsync(1, new AddClientSettingDto { Key = "theme", Value = "dark" })).Data;
        await api.UpdateAsync(1, added.ClientSettingId, new UpdateClientSettingDto { Key = "theme", Value = "light" });
        var page = (await api.GetPageAsync(1, 0, 10)).Data;

        // A single entry after the update shows that the setting was changed in place, not added a
        // second time.
        Assert.Equal(("theme", "light"), (page.Content.Single().Key, page.Content.Single().Value));
        Assert.True((await api.DeleteAsync(1, added.ClientSettingId)).Succeeded);
    }

    [Fact]
    public async Task The_directory_connector_keeps_its_tenant()
    {
        await using var server = await StandIn.StartAsync();
        var api = new ConnectorsApi(server.Communication);
        // A fresh guid ensures the assertion cannot pass on a seeded or default tenant.
        var tenant = Guid.NewGuid();

        await api.UpdateAzureActiveDirectoryConnectorAsync(1, new UpdateAzureActiveDirectoryConnectorDto { TenantId = tenant });
        var connector = (await api.GetAzureActiveDirectoryConnectorAsync(1)).Data;

        Assert.Equal(tenant, connector.TenantId);
    }

    [Fact]
    public async Task Statistics_count_the_organisations_users_units_locks_rights_and_todays_activity()
    {
        await using var server = await StandIn.StartAsync();
        // One log entry stamped now for the Main entrance, with the signed-in device, gives the
        // count of 1 for the last day's activity.
        await new LockAccessLogsApi(server.Communication).AddLockAccessLogAsync(1, new AddLockAccessLogDto { Timestamp = DateTime.UtcNow, LockSystemId = StandIn.MainEntrance, DeviceId = StandIn.DeviceId });

        var statistics = (await new StatisticsApi(server.Communication).GetUsageStatisticsAsync(1)).Data;

        // Expected: 1 user, 1 active user, 3 units and 3 locks (the three seeded units), 1 active
        // and 0 expired access rights, and 1 event in the last day.
        Assert.Equal((1, 1, 3, 3, 1, 0, 1), (statistics.UserCount, statistics.ActiveUserCount, statistics.AccessControlUnitCount, statistics.LockCount, statistics.ActiveAccessRightCount, statistics.ExpiredAccessRightCount, statistics.ActivityLast0To1Days));
    }

    [Fact]
    public async Task Notifications_reach_their_users_until_removed_and_system_notifications_are_kept_apart()
    {
        await using var server = await StandIn.StartAsync();
        var api = new NotificationsApi(server.Communication);
        // The helper changes only the title, so the update differs from the original by title
        // alone.
        AddNotificationDto Note(string title) => new() { NotificationMessage = new NotificationMessageDto { Title = title, Body = "Lift out of order" }, NotificationType = NotificationType.Warning, UserIds = new[] { 1 } };

        var added = (await api.AddNotificationAsync(1, Note("Lift"))).Data;
        await api.UpdateNotificationAsync(1, added.NotificationId, Note("Lift B"));
        // The lowercase "lift b" matching the title "Lift B" requires the free-text search to
        // ignore case.
        var found = (await api.GetNotificationsAsync(1, 0, 10, null, new NotificationsRequestFilter { FreeTextSearch = "lift b" }, null)).Data;
        await api.DeleteFromUsersAsync(1, added.NotificationId);
        // After DeleteFromUsersAsync the notification can still be fetched, but its user list is
        // empty.
        var removed = (await api.GetNotificationAsync(1, added.NotificationId, null)).Data;
        var system = (await api.AddSystemNotificationAsync(new AddSystemNotificationDto { NotificationMessage = new NotificationMessageDto { Title = "Maintenance" } })).Data;
        // Single here shows that the organisation notification is not listed among the system
        // notifications.
        var systemPage = (await api.GetSystemNotificationsAsync(0, 10, null, null, null)).Data;

        Assert.Equal(("Lift", "anna.berg"), (added.Title, added.Users.Single().UserName));
        Assert.Equal(("Lift B", NotificationType.Warning), (found.Content.Single().Title, found.Content.Single().NotificationType));
        Assert.Empty(removed.Users);
        Assert.Equal((true, system.NotificationId), (system.IsSystemNotification, systemPage.Content.Single().NotificationId));
        // The notification is deleted only after its recipients were removed, and the delete must
        // still succeed.
        Assert.True((await api.DeleteNotificationAsync(1, added.NotificationId)).Succeeded);
    }
}
