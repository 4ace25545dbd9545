/*
 * Exercises the lock-side client classes against a StandIn server started afresh for each test:
 * access control units, locks, lock groups and access rights. The seeded data holds three locks:
 * lock 1 "Front door" in "Main entrance", lock 2 "Bike room gate" in "Bike storage", and lock 3
 * "Server room door" in "Server room". New locks therefore get ids from 4 up. Units and locks are
 * addressed by organisation id 1 for management calls, and by StandIn.Organisation for state
 * updates and key logs.
 */
using DraneTra.ClientLibrary.API.v1;

namespace BackEnd.Tests.DraneTraServer;

/// <summary>003's unit, lock, lock group and access right classes against the server stand-in.</summary>
public class LockTests
{
    /// <summary>
    /// Builds a 16-byte key filled with one value, so each key can be told apart by that value.
    /// </summary>
    private static byte[] Key(byte value) => Enumerable.Repeat(value, 16).ToArray();

    [Fact]
    public async Task Units_get_lock_ids_keep_keys_unless_asked_take_configured_keys_and_state()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AccessControlUnitsApi(server.Communication);
        // Without IncludeKeys the unit's key bytes are not part of the answer; the gets below ask
        // for them.
        var keys = new AccessControlUnitRequestOptions { IncludeKeys = true };

        var added = (await api.AddAccessControlUnitAsync(1, new AddAccessControlUnitDto
        {
            Name = "Garage", SystemId = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, InstallationKey = Key(1), OfflineKey = Key(2), OnlineKey = Key(3),
            Locks = { new AddAccessControlUnitDto.LockDto { Index = 0, Description = "Gate" }, new AddAccessControlUnitDto.LockDto { Index = 1, Description = "Side door" } },
        })).Data;
        // With updateKeys false, OfflineKey Key(9) is ignored and Key(2) remains. Listing only
        // lock 4 leaves the unit with the gate alone.
        await api.UpdateAccessControlUnitAsync(1, added.AccessControlUnitId, new UpdateAccessControlUnitDto { Name = "Garage east", OfflineKey = Key(9), Locks = { new() { LockId = 4, Index = 0, Description = "Gate" } } }, updateKeys: false);
        var updated = (await api.GetAccessControlUnitAsync(1, added.AccessControlUnitId, keys)).Data;
        // The installation key must be Key(1), as the unit was added with. Keys 7 and 8 are the
        // new offline and online keys.
        var configuration = (await api.RequestHardwareConfigurationAsync(1, added.AccessControlUnitId, new RequestHardwareConfigurationDataDto { InstallationKey = Key(1), OfflineKey = Key(7), OnlineKey = Key(8), DeviceId = StandIn.DeviceId })).Data;
        // Validating with the returned RequestValidationGuid is what installs keys 7 and 8, as the
        // configured read shows.
        await api.ValidateHardwareChangeAsync(1, added.AccessControlUnitId, new ValidateHardwareChangeDto { RequestGuid = configuration.RequestValidationGuid });
        var configured = (await api.GetAccessControlUnitAsync(1, added.AccessControlUnitId, keys)).Data;
        var keyLogs = (await api.GetAccessControlUnitKeyLogsAsync(StandIn.Organisation, 0, 10, null, null)).Data;
        // The state update is credited to the signed-in user, so UpdatedBy is user 1.
        await api.UpdateAccessControlUnitStateAsync(StandIn.Organisation, added.AccessControlUnitId, new UpdateAccessControlUnitStateDto { Timestamp = DateTime.UtcNow, BatteryLevel = 80 });
        var state = (await api.GetAccessControlUnitStateAsync(StandIn.Organisation, added.AccessControlUnitId)).Data;

        Assert.Equal(new[] { 4, 5 }, added.Locks.Select(l => l.LockId));
        Assert.Equal(("Garage east", "Gate"), (updated.Name, updated.Locks.Single().Description));
        Assert.Equal(Key(2), updated.OfflineKey);
        Assert.Equal(Key(7), configured.OfflineKey);
        Assert.Equal(Key(8), configured.OnlineKey);
        Assert.Equal(6, keyLogs.Total);
        Assert.Equal(((byte?)80, (int?)1), (state.BatteryLevel, state.UpdatedBy.UserId));
        Assert.True((await api.DeleteAccessControlUnitAsync(1, added.AccessControlUnitId)).Succeeded);
    }

    [Fact]
    public async Task Locks_are_those_of_the_units_and_keep_the_state_reported_for_them()
    {
        await using var server = await StandIn.StartAsync();
        var api = new LocksApi(server.Communication);

        var locks = (await api.GetLocksAsync(1, 0, 10)).Data;
        var frontDoor = (await api.GetLockAsync(1, 1)).Data;
        // One lock state is addressed by its unit's system id in hex plus the lock's index, the
        // other by lock id.
        await api.UpdateLockStateAsync(StandIn.Organisation, Convert.ToHexString(StandIn.MainEntrance), 0, new UpdateLockStateDto { Timestamp = DateTime.UtcNow, IsOpen = true, IsUnlocked = true });
        await api.UpdateLockStateAsync(StandIn.Organisation, 2, new UpdateLockStateDto { Timestamp = DateTime.UtcNow, IsUnlocked = false });
        // Lock 1 keeps the open and unlocked state set through the main entrance's hex id and
        // index 0.
        var state = (await api.GetLockStateAsync(StandIn.Organisation, 1)).Data;
        // "gate" matches only the bike room gate, which was reported locked.
        var states = (await api.GetExtendedLockStatesAsync(StandIn.Organisation, 0, 10, new ExtendedLockStateRequestFilter { FreeTextSearch = "gate" }, null)).Data;

        Assert.Equal(3, locks.Total);
        Assert.Equal(("Front door", "Main entrance"), (frontDoor.Description, frontDoor.AccessControlUnit.Name));
        Assert.Equal((true, true, "Anna Berg"), (state.IsOpen, state.IsUnlocked, state.UpdatedBy.DisplayName));
        var gate = Assert.Single(states.Content);
        // The unit's system id comes back as the same uppercase hex that Convert.ToHexString
        // gives.
        Assert.Equal((2, Convert.ToHexString(StandIn.BikeStorage), false), (gate.LockId, gate.AccessControlUnitSystemIdHex, gate.IsUnlocked));
    }

    [Fact]
    public async Task Lock_groups_name_their_locks()
    {
        await using var server = await StandIn.StartAsync();
        var api = new LockGroupsApi(server.Communication);

        var added = (await api.AddLockGroupAsync(1, new AddLockGroupDto { Name = "Outside", Description = "Doors to the street", LockIds = new[] { 1, 2 } })).Data;
        await api.UpdateLockGroupAsync(1, added.LockGroupId, new UpdateLockGroupDto { Name = "Outer doors", Description = "Doors to the street", LockIds = new[] { 1 } });
        var found = (await api.GetLockGroupsAsync(1, 0, 10, null, new LockGroupRequestFilter { FreeTextSearch = "outer" }, null)).Data;

        // Locks come back in the order of the LockIds given.
        Assert.Equal(new[] { "Front door", "Bike room gate" }, added.Locks.Select(l => l.Description));
        // After the update the group holds only lock 1, the front door of the main entrance.
        Assert.Equal("Main entrance", found.Content.Single().Locks.Single().AccessControlUnit.Name);
        Assert.True((await api.DeleteLockGroupAsync(1, added.LockGroupId)).Succeeded);
    }

    [Fact]
    public async Task Access_rights_name_their_users_and_locks_and_are_disabled_enabled_found_and_deleted()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AccessRightsApi(server.Communication);
        // CustomOpeningTime 5 is read back as the byte? value 5.
        AddAccessRightDto Right(int lockId) => new() { Name = "Server room", Start = DateTime.UtcNow, End = DateTime.UtcNow.AddDays(1), UserIds = new[] { 1 }, Locks = new[] { new AddAccessRightDto.LockDto { LockId = lockId, CustomOpeningTime = 5 } } };

        var added = (await api.AddAccessRightAsync(1, Right(3))).Data;
        // Lock 999 does not exist, so the add is refused with a validation error under the key
        // "locks".
        var unknownLock = await api.AddAccessRightAsync(1, Right(999));
        await api.DisableAccessRightAsync(1, added.AccessRightId);
        var disabled = (await api.GetAccessRightAsync(1, added.AccessRightId)).Data;
        await api.EnableAccessRightAsync(1, added.AccessRightId);
        // The update sends no disabled flag. The found right is enabled because the enable call
        // comes before it.
        await api.UpdateAccessRightAsync(1, added.AccessRightId, new UpdateAccessRightDto { Name = "Server room, day", Start = added.Start, End = added.End, UserIds = new[] { 1 } });
        var found = (await api.GetAccessRightsAsync(1, 0, 10, null, new AccessRightRequestFilter { FreeTextSearch = "day" }, null)).Data;

        var room = added.Locks.Single();
        Assert.Equal(("anna.berg", "Server room door", "Server room", (byte?)5), (added.Users.Single().UserName, room.Description, room.AccessControlUnit.Name, room.CustomOpeningTime));
        Assert.Contains("locks", unknownLock.ValidationResults.Errors.Keys);
        Assert.True(disabled.IsDisabled);
        Assert.Equal((added.AccessRightId, false), (found.Content.Single().AccessRightId, found.Content.Single().IsDisabled));
        Assert.True((await api.DeleteAccessRightAsync(1, added.AccessRightId)).Succeeded);
    }
}
