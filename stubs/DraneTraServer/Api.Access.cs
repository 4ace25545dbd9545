// Stands in for the access-control server's organisation routes that are more than a collection:
// the signed-in user's own data, lock keys and access data (built with 002), lock access logs,
// lock and unit states, hardware changes, statistics, push notifications and connectors.
using System.Buffers.Binary;
using System.Text.Json.Nodes;
using GALNEREL.BelviDor.Communication;
using GALNEREL.BelviDor.Services;

namespace DraneTraServer;

sealed partial class Api
{
    static readonly string[] KeyNames = ["installationKey", "offlineKey", "onlineKey"];

    readonly LockCommandPacketFactory factory = new();

    readonly LockCommandEncryptor encryptor = new();

    Result Organisation(int scope)
    {
        if (segments.Length > 0 && Eq(segments[0], "me") && scope != session.OrganisationId)
        {
            return Problem(403, "Forbidden", "The signed-in user is no member of this organisation.");
        }

        if (Is("GET", "me")) return Ok(user);
        if (Is("GET", "me/lockaccesslogs")) return Page(store.Items("lockAccessLogs", scope).Where(l => (int?)l["user"]?["userId"] == session.UserId));
        if (Is("GET", "me/notifications")) return Page(store.Items("notifications", scope).Where(n => (bool?)n["allUsersInOrganisation"] == true
            || Ids(n["users"], "userId").Contains(session.UserId)).Concat(store.Items("notifications", 0)));
        if (Is("*", "me/lockaccess/request-key")) return RequestKey(scope);
        if (Is("*", "me/lockaccess/request-access-data")) return AccessData(scope, Body()["accessControlUnitIds"]);
        if (Is("POST", "lockAccessLogs")) return AddLockAccessLog(scope);
        if (Is("POST", "deviceTokens")) return RegisterDevice(scope);
        if (Is("GET", "statistics")) return Statistics(scope);
        if (Is("GET", "userLicences/statistics") || Is("GET", "accessControlUnitLicences/statistics"))
        {
            return Ok(new JsonObject { ["assignedLicenceCount"] = store.Items(segments[0], scope).Count(), ["maximumLicenceCount"] = 0 });
        }
        if (Is("POST", "notifications/sendpushnotification")) return Push(scope);
        if (Is("GET", "connectors/AzureActiveDirectory")) return Ok(Connector(scope));
        if (Is("POST", "connectors/AzureActiveDirectory")) return UpdateConnector(scope);
        if (Is("GET", "accessControlUnits/keyLogs")) return Page(store.Items("keyLogs", scope));
        if (Is("GET", "assetLogs"))
        {
            string assetId = request.Query["assetId"];
            return Page(store.Items("assetLogs", scope).Where(l => assetId == null || l["asset"]?["assetId"]?.ToString() == assetId));
        }
        if (Is("GET", "locks/states")) return Page(store.Items("locks", scope).Select(l => ExtendedState(scope, l)));
        if (Is("GET", "locks/*/state") || Is("GET", "accessControlUnits/*/state"))
        {
            var item = store.Find(Store.Canonical(segments[0]), scope, captured[0]);
            return item == null ? NotFound() : Ok(item["state"] ?? new JsonObject());
        }
        if (Is("PATCH", "locks/*/state") || Is("PATCH", "accessControlUnits/*/state")) return UpdateState(store.Find(Store.Canonical(segments[0]), scope, captured[0]));
        if (Is("PATCH", "accessControlUnits/by-systemid/*/state")) return UpdateState(Unit(scope, captured[0]));
        if (Is("PATCH", "accessControlUnits/by-systemid/*/locks/by-index/*/state"))
        {
            return UpdateState(Store.LocksOf(Unit(scope, captured[0]) ?? new JsonObject()).FirstOrDefault(l => l["index"].ToString() == captured[1]));
        }
        return Generic(scope);
    }

    /// <summary>The locks the signed-in user may open now, through which access right and unit.</summary>
    IEnumerable<(JsonObject Unit, JsonObject Lock, int AccessRightId)> Grants(int scope, DateTime local)
    {
        var groups = Ids(user["userGroups"], "userGroupId");
        foreach (var right in store.Items("accessRights", scope).Where(r => (bool?)r["isDisabled"] != true && InForce(r, local)
            && (Ids(r["users"], "userId").Contains(session.UserId) || Ids(r["userGroups"], "userGroupId").Overlaps(groups))))
        {
            var lockIds = Ids(right["locks"], "lockId");
            lockIds.UnionWith(Ids(right["lockGroups"], "lockGroupId").SelectMany(g => Ids(store.Find("lockGroups", scope, g)?["locks"], "lockId")));
            foreach (var unit in store.Items("accessControlUnits", scope))
            {
                foreach (var item in Store.LocksOf(unit).Where(l => lockIds.Contains((int)l["lockId"])))
                {
                    yield return (unit, item, (int)right["accessRightId"]);
                }
            }
        }
    }

    static bool InForce(JsonObject right, DateTime local)
    {
        var now = DateTime.UtcNow;
        var from = right["dayStartTime"] == null ? (TimeSpan?)null : TimeSpan.Parse((string)right["dayStartTime"]);
        var to = right["dayEndTime"] == null ? (TimeSpan?)null : TimeSpan.Parse((string)right["dayEndTime"]);
        return !(Date(right["start"]) > now) && !(Date(right["end"]) < now)
            && (bool?)right[$"on{local.DayOfWeek}"] != false
            && !(local.TimeOfDay < from) && !(local.TimeOfDay > to);
    }

    static HashSet<int> Ids(JsonNode list, string idName) =>
        (list?.AsArray() ?? []).OfType<JsonObject>().Select(i => (int)i[idName]).ToHashSet();

    Result RequestKey(int scope)
    {
        var body = Body();
        var systemId = Bytes(body["lockSystemId"]) ?? throw new InvalidRequestException("lockSystemId", "The lockSystemId field is required.");
        var index = (int?)body["lockIndex"] ?? 0;
        var rightId = (int?)body["accessRightId"];
        var deviceId = Bytes(body["deviceId"]) ?? session.DeviceId;

        var unit = UnitOf(scope, systemId);
        if (unit == null || !Store.LocksOf(unit).Any(l => (int)l["index"] == index)) return NotFound();
        var grant = Grants(scope, DateTime.UtcNow.AddSeconds((double?)body["secondsFromUtc"] ?? 0))
            .FirstOrDefault(g => g.Unit == unit && (int)g.Lock["index"] == index && (rightId == null || g.AccessRightId == rightId));
        if (grant.Lock == null) return Problem(403, "Forbidden", "The user has no access right in force for this lock.");

        return Ok(new JsonObject
        {
            ["accessRightId"] = grant.AccessRightId,
            ["setParametersCommand"] = SetParametersCommand(scope, deviceId, Bytes(unit["installationKey"])),
            ["unlockCommand"] = UnlockCommand(scope, deviceId, unit),
        });
    }

    /// <summary>For each unit with locks the user may open (of those asked for, or all), each lock's commands.</summary>
    Result AccessData(int scope, JsonNode unitIds)
    {
        var wanted = unitIds is JsonArray ids ? ids.Select(i => (int)i).ToHashSet() : null;
        var units = new JsonArray();
        foreach (var grants in Grants(scope, DateTime.UtcNow).Where(g => wanted?.Contains((int)g.Unit["accessControlUnitId"]) != false).GroupBy(g => g.Unit))
        {
            var unit = grants.Key;
            var setParameters = SetParametersCommand(scope, session.DeviceId, Bytes(unit["installationKey"]));
            var unlock = UnlockCommand(scope, session.DeviceId, unit);
            units.Add(new JsonObject
            {
                ["accessControlUnitId"] = unit["accessControlUnitId"].DeepClone(),
                ["name"] = unit["name"]?.DeepClone(),
                ["address"] = unit["address"]?.DeepClone(),
                ["systemId"] = unit["systemId"]?.DeepClone(),
                ["locks"] = new JsonArray(grants.DistinctBy(g => g.Lock).Select(g => (JsonNode)new JsonObject
                {
                    ["lockId"] = g.Lock["lockId"].DeepClone(),
                    ["index"] = g.Lock["index"].DeepClone(),
                    ["description"] = g.Lock["description"]?.DeepClone(),
                    ["accessRightId"] = g.AccessRightId,
                    ["setParametersCommand"] = setParameters,
                    ["unlockCommand"] = unlock,
                }).ToArray()),
            });
        }
        return Ok(units);
    }

    /// <summary>SetOfflineParameters for the user and device, install-encrypted; as bytes Command, Flags, Data.</summary>
    string SetParametersCommand(int scope, byte[] deviceId, byte[] installationKey)
    {
        var packet = factory.CreateSetOfflineParametersCommand(ContractorId(scope), UserId(), DeviceId(deviceId));
        return encryptor.InstallEncryptPacket(packet, installationKey)
            ? Packet(packet)
            : throw new InvalidRequestException("installationKey", "There is no installation key of 16 bytes.");
    }

    string UnlockCommand(int scope, byte[] deviceId, JsonObject unit) =>
        OfflineEncrypted(factory.CreateUnlockCommand(Bytes(unit["systemId"])), scope, deviceId, Bytes(unit["offlineKey"]));

    /// <summary>A packet encrypted with the offline key derived for the user, device and current week.</summary>
    string OfflineEncrypted(ILockCommandPacket packet, int scope, byte[] deviceId, byte[] offlineKey)
    {
        var dates = new UtcIso8601DateTimeService();
        return encryptor.ComputeDerivedOfflineKey(offlineKey, ContractorId(scope), UserId(), DeviceId(deviceId), dates.CurrentWeekNumber, dates.CurrentYear, out var key)
            && encryptor.OfflineEncryptPacket(packet, key)
                ? Packet(packet)
                : throw new InvalidRequestException("offlineKey", "There is no offline key of 16 bytes.");
    }

    static string Packet(IReadOnlyLockCommandPacket packet) =>
        Convert.ToBase64String(new[] { packet.Command, packet.Flags }.Concat(packet.Data ?? []).ToArray());

    static byte[] ContractorId(int organisationId)
    {
        var bytes = new byte[8];
        BinaryPrimitives.WriteInt64LittleEndian(bytes, organisationId);
        return bytes;
    }

    byte[] UserId()
    {
        var bytes = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(bytes, session.UserId);
        return bytes;
    }

    static byte[] DeviceId(byte[] deviceId) =>
        deviceId?.Length == 6 ? deviceId : throw new InvalidRequestException("deviceId", "A device id of 6 bytes is needed.");

    JsonObject UnitOf(int scope, byte[] systemId) =>
        store.Items("accessControlUnits", scope).FirstOrDefault(u => u["systemId"] != null && Bytes(u["systemId"]).SequenceEqual(systemId));

    JsonObject Unit(int scope, string systemIdHex) => UnitOf(scope, Convert.FromHexString(systemIdHex));

    Result AddLockAccessLog(int scope)
    {
        var body = Body();
        var unit = UnitOf(scope, Bytes(body["lockSystemId"]) ?? [])
            ?? throw new InvalidRequestException("lockSystemId", "There is no access control unit with this system id.");
        var item = Store.LocksOf(unit).FirstOrDefault(l => (int)l["index"] == ((int?)body["lockIndex"] ?? 0))
            ?? throw new InvalidRequestException("lockIndex", "The access control unit has no lock with this index.");
        var log = new JsonObject
        {
            ["lockAccessLogId"] = store.NextId("lockAccessLogs"),
            ["timestamp"] = Date(body["timestamp"])?.ToString("o") ?? Now(),
            ["action"] = body["action"]?.DeepClone() ?? 0,
            ["accessRightId"] = body["accessRightId"]?.DeepClone(),
            ["deviceId"] = body["deviceId"]?.DeepClone(),
            ["user"] = UserSummary(user),
            ["lock"] = Store.Summary(item, "lockId", "index", "description"),
            ["accessControlUnit"] = Store.Summary(unit, "accessControlUnitId", "name", "systemId"),
            ["organisation"] = OrganisationSummary(scope),
        };
        store.All("lockAccessLogs").Add(log);
        return Ok(log);
    }

    Result UpdateState(JsonObject item)
    {
        if (item == null) return NotFound();
        var body = Body();
        var state = item["state"] as JsonObject ?? new JsonObject();
        foreach (var (name, value) in body.Where(p => p.Key != "timestamp" && p.Value != null).ToList()) state[name] = value.DeepClone();
        state["updatedOn"] = Date(body["timestamp"])?.ToString("o") ?? Now();
        state["updatedBy"] = new JsonObject { ["userId"] = session.UserId, ["displayName"] = $"{user["firstName"]} {user["lastName"]}".Trim() };
        item["state"] = state;
        return NoContent();
    }

    JsonObject ExtendedState(int scope, JsonObject item)
    {
        var unit = store.Find("accessControlUnits", scope, item["accessControlUnit"]["accessControlUnitId"].ToString());
        JsonNode state = item["state"], unitState = unit["state"];
        return new JsonObject
        {
            ["lockId"] = item["lockId"].DeepClone(),
            ["lockIndex"] = item["index"]?.DeepClone(),
            ["lockDescription"] = item["description"]?.DeepClone(),
            ["accessControlUnitId"] = unit["accessControlUnitId"].DeepClone(),
            ["accessControlUnitSystemIdHex"] = unit["systemId"] == null ? null : Convert.ToHexString(Bytes(unit["systemId"])),
            ["accessControlUnitName"] = unit["name"]?.DeepClone(),
            ["accessControlUnitAddress"] = unit["address"]?.DeepClone(),
            ["accessControlUnitBatteryLevel"] = unitState?["batteryLevel"]?.DeepClone(),
            ["accessControlUnitStateUpdatedBy"] = unitState?["updatedBy"]?.DeepClone(),
            ["accessControlUnitStateUpdatedOn"] = unitState?["updatedOn"]?.DeepClone(),
            ["isUnlocked"] = state?["isUnlocked"]?.DeepClone(),
            ["isOpen"] = state?["isOpen"]?.DeepClone(),
            ["updatedBy"] = state?["updatedBy"]?.DeepClone(),
            ["updatedOn"] = state?["updatedOn"]?.DeepClone(),
        };
    }

    Result RequestConfiguration(int scope, JsonObject unit)
    {
        var body = Body();
        var keys = new JsonObject(KeyNames.Select(k => KeyValuePair.Create(k, body[k]?.DeepClone())));
        var packet = factory.CreateConfigureCommand(Bytes(unit["systemId"]), Bytes(keys["onlineKey"]), Bytes(keys["offlineKey"]));
        if (!encryptor.InstallEncryptPacket(packet, Bytes(keys["installationKey"])))
        {
            throw new InvalidRequestException("installationKey", "There is no installation key of 16 bytes.");
        }

        var guid = Guid.NewGuid();
        store.HardwareChanges[guid] = new JsonObject { ["accessControlUnitId"] = unit["accessControlUnitId"].DeepClone(), ["keys"] = keys };
        return Ok(new JsonObject { ["requestValidationGuid"] = guid.ToString(), ["configureCommand"] = Packet(packet) });
    }

    Result RequestDispose(int scope, JsonObject unit)
    {
        var body = Body();
        var installationKey = Bytes(body["installationKey"]);
        var dispose = factory.CreateDisposeCommand(installationKey, Bytes(unit["systemId"]));
        var result = new JsonObject
        {
            ["setParametersCommand"] = SetParametersCommand(scope, Bytes(body["deviceId"]), installationKey),
            ["disposeLockCommand"] = OfflineEncrypted(dispose, scope, Bytes(body["deviceId"]), Bytes(body["offlineKey"])),
        };

        var guid = Guid.NewGuid();
        store.HardwareChanges[guid] = new JsonObject { ["accessControlUnitId"] = unit["accessControlUnitId"].DeepClone(), ["keys"] = null };
        result["requestValidationGuid"] = guid.ToString();
        return Ok(result);
    }

    /// <summary>Takes over the keys of a configuration (or drops them, for a disposal) once the lock did it; or forgets the request.</summary>
    Result HardwareChange(int scope, JsonObject unit, bool validate)
    {
        var guid = Guid.Parse(Required(Body(), "requestGuid"));
        if (!store.HardwareChanges.TryGetValue(guid, out var change) || change["accessControlUnitId"].ToString() != unit["accessControlUnitId"].ToString())
        {
            throw new InvalidRequestException("requestGuid", "There is no such hardware change of this unit.");
        }

        store.HardwareChanges.Remove(guid);
        if (validate)
        {
            var keys = change["keys"] as JsonObject;
            foreach (var name in KeyNames) unit[name] = keys?[name]?.DeepClone();
            if (keys != null) LogKeys(scope, unit, keys, manual: false);
            Track(unit);
        }
        return NoContent();
    }

    void LogKeys(int scope, JsonObject unit, JsonObject keys, bool manual)
    {
        for (var type = 0; type < KeyNames.Length; type++)
        {
            if (keys[KeyNames[type]] == null) continue;
            store.All("keyLogs").Add(new JsonObject
            {
                ["keyLogId"] = store.NextId("keyLogs"),
                ["systemId"] = unit["systemId"] == null ? null : Convert.ToHexString(Bytes(unit["systemId"])),
                ["keyType"] = type,
                ["key"] = Convert.ToHexString(Bytes(keys[KeyNames[type]])),
                ["timestampUtc"] = Now(),
                ["manuallyUpdated"] = manual,
                ["organisation"] = OrganisationSummary(scope),
            });
        }
    }

    Result Statistics(int scope)
    {
        var now = DateTime.UtcNow;
        var users = store.Items("users", scope).ToList();
        var rights = store.Items("accessRights", scope).ToList();
        var statistics = new JsonObject
        {
            ["userCount"] = users.Count,
            ["activeUserCount"] = users.Count(u => (bool?)u["isActive"] == true && (bool?)u["isDisabled"] != true),
            ["accessControlUnitCount"] = store.Items("accessControlUnits", scope).Count(),
            ["lockCount"] = store.Items("locks", scope).Count(),
            ["activeAccessRightCount"] = rights.Count(r => (bool?)r["isDisabled"] != true && !(Date(r["end"]) < now)),
            ["expiredAccessRightCount"] = rights.Count(r => Date(r["end"]) < now),
        };
        var days = store.Items("lockAccessLogs", scope).Select(l => (int)Math.Floor((now - Date(l["timestamp"]).Value).TotalDays)).ToList();
        for (var day = 0; day < 7; day++) statistics[$"activityLast{day}To{day + 1}Days"] = days.Count(d => d == day);
        return Ok(statistics);
    }

    /// <summary>Hands a push notification to each user's registered devices; users without one fail.</summary>
    Result Push(int scope)
    {
        var failed = new JsonArray();
        var ids = (Body()["userIds"]?.AsArray() ?? []).Select(i => (int)i).ToList();
        foreach (var id in ids)
        {
            var recipient = store.Find("users", scope, id);
            if (recipient == null || !store.Items("deviceTokens", scope).Any(t => (int?)t["user"]?["userId"] == id))
            {
                failed.Add(recipient == null ? new JsonObject { ["userId"] = id } : UserSummary(recipient));
            }
        }
        return Ok(new JsonObject { ["success"] = ids.Count - failed.Count, ["failure"] = failed.Count, ["failedUsers"] = failed });
    }

    JsonNode Connector(int scope) =>
        store.Find("organisations", 0, scope)["azureActiveDirectoryConnector"]
        ?? new JsonObject { ["tenantId"] = null, ["isEnabled"] = false, ["isLicensed"] = false };

    /// <summary>The connector needs a licence to be enabled, which the licence server refuses.</summary>
    Result UpdateConnector(int scope)
    {
        var body = Body();
        if ((bool?)body["isEnabled"] == true) throw new InvalidRequestException("isEnabled", LicenceRefused);
        var connector = new JsonObject { ["tenantId"] = body["tenantId"]?.DeepClone(), ["isEnabled"] = false, ["isLicensed"] = false };
        store.Find("organisations", 0, scope)["azureActiveDirectoryConnector"] = connector;
        return Ok(connector);
    }

    /// <summary>Keeps the device's push token for the signed-in user; a device registered again gets the new token.</summary>
    Result RegisterDevice(int scope)
    {
        var body = Body();
        var token = Required(body, "deviceToken");
        var device = Device(scope, Bytes(body["deviceId"]) ?? throw new InvalidRequestException("deviceId", "The deviceId field is required."));
        if (device == null)
        {
            device = new JsonObject { ["deviceTokenId"] = store.NextId("deviceTokens"), ["deviceId"] = body["deviceId"].DeepClone() };
            device["user"] = UserSummary(user);
            device["organisation"] = OrganisationSummary(scope);
            store.All("deviceTokens").Add(device);
        }
        device["deviceToken"] = token;
        return new Result(200, null);
    }

    Result RevokeDevice()
    {
        var body = Body();
        var device = Device(session.OrganisationId, Bytes(body["deviceId"]) ?? []);
        if (device == null || (string)device["deviceToken"] != Required(body, "deviceToken")) return NotFound();
        store.All("deviceTokens").Remove(device);
        return new Result(200, null);
    }

    Result UpdateDevice()
    {
        var body = Body();
        var token = Required(body, "deviceToken");
        var device = Device(session.OrganisationId, Bytes(body["deviceId"]) ?? []);
        if (device == null) return NotFound();
        device["deviceToken"] = token;
        return new Result(200, null);
    }

    /// <summary>The signed-in user's registered device with this id.</summary>
    JsonObject Device(int scope, byte[] deviceId) =>
        store.Items("deviceTokens", scope).FirstOrDefault(d => (int?)d["user"]?["userId"] == session.UserId && Bytes(d["deviceId"]).SequenceEqual(deviceId));
}
