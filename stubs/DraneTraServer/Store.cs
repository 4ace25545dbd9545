// Stands in for the access-control server's database (and its mail server): everything the server
// knows, in memory, seeded from seed.json beside this file.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DraneTraServer;

/// <summary>A signed-in device: the tokens handed out at sign-in and whom they stand for.</summary>
public sealed class Session
{
    public string Token { get; init; }
    public string RefreshToken { get; init; }
    public int UserId { get; init; }
    public int OrganisationId { get; init; }
    public byte[] DeviceId { get; init; }
    public DateTime ExpiresUtc { get; init; }
}

/// <summary>A mail the server sent (invitations, temporary passwords).</summary>
public sealed record Mail(string To, string Subject, string Text);

/// <summary>
/// One list of JSON objects (camelCase, as the server writes them) per collection. An item of an
/// organisation's collection holds that organisation in "organisation"; items without it are the
/// server's own (organisations, server users, privileges, system notifications).
/// </summary>
public sealed class Store
{
    /// <summary>The collections the routes name, with the id property of their items.</summary>
    static readonly Dictionary<string, string> IdNames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["organisations"] = "organisationId", ["serverUsers"] = "userId", ["privileges"] = "privilegeId",
        ["users"] = "userId", ["organisationRoles"] = "organisationRoleId", ["userGroups"] = "userGroupId",
        ["accessControlUnits"] = "accessControlUnitId", ["locks"] = "lockId", ["lockGroups"] = "lockGroupId",
        ["accessRights"] = "accessRightId", ["assets"] = "assetId", ["assetGroups"] = "assetGroupId",
        ["assetAccessRights"] = "assetAccessRightId", ["assetLogs"] = "assetLogId", ["logs"] = "logId",
        ["authenticationCards"] = "authenticationCardId", ["clientSettings"] = "clientSettingId",
        ["connectedAccessControlUnits"] = "systemId", ["notifications"] = "notificationId",
        ["lockAccessLogs"] = "lockAccessLogId", ["deviceTokens"] = "deviceTokenId", ["keyLogs"] = "keyLogId",
        ["userLicences"] = "userLicenceId", ["accessControlUnitLicences"] = "accessControlUnitLicenceId",
    };

    static readonly HashSet<string> ServerWide = new(StringComparer.OrdinalIgnoreCase) { "organisations", "serverUsers", "privileges" };

    readonly Dictionary<string, List<JsonObject>> collections = new(StringComparer.OrdinalIgnoreCase);

    public Dictionary<int, string> Passwords { get; } = new();
    public Dictionary<int, string> TemporaryPasswords { get; } = new();
    public Dictionary<string, Session> Sessions { get; } = new();
    public Dictionary<int, string> ServerTokens { get; } = new();
    public Dictionary<Guid, JsonObject> HardwareChanges { get; } = new();
    public List<Mail> Mails { get; } = new();

    public Store(string seedFile)
    {
        foreach (var (name, items) in JsonNode.Parse(File.ReadAllText(seedFile)).AsObject())
        {
            foreach (JsonObject item in items.AsArray().Select(i => i.DeepClone()))
            {
                if (item["password"] is JsonNode password)
                {
                    Passwords[(int)item["userId"]] = (string)password;
                    item.Remove("password");
                }
                All(name).Add(item);
            }
        }

        var organisation = Summary(All("organisations")[0], "organisationId", "name");
        foreach (var (name, items) in collections.Where(c => !ServerWide.Contains(c.Key)))
        {
            items.ForEach(i => i["organisation"] ??= organisation.DeepClone());
        }
        All("accessControlUnits").ForEach(PlaceLocks);
    }

    public static bool IsCollection(string name) => IdNames.ContainsKey(name);

    public static string IdName(string collection) => IdNames[collection];

    /// <summary>A collection's name as the store spells it; routes may spell it in any case.</summary>
    public static string Canonical(string name) => IdNames.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>The scope a collection's items live in: 0 for the server's own collections.</summary>
    public static int ScopeFor(string collection, int organisationId) => ServerWide.Contains(collection) ? 0 : organisationId;

    public static int ScopeOf(JsonObject item) => (int?)item["organisation"]?["organisationId"] ?? 0;

    public List<JsonObject> All(string collection) =>
        collections.TryGetValue(collection, out var items) ? items : collections[collection] = new List<JsonObject>();

    /// <summary>The items of one organisation (or the server's, for scope 0). Locks are those of its units.</summary>
    public IEnumerable<JsonObject> Items(string collection, int scope) =>
        IsLocks(collection)
            ? Items("accessControlUnits", scope).SelectMany(LocksOf)
            : All(collection).Where(i => ScopeOf(i) == ScopeFor(collection, scope));

    public static bool IsLocks(string collection) => string.Equals(collection, "locks", StringComparison.OrdinalIgnoreCase);

    public static IEnumerable<JsonObject> LocksOf(JsonObject unit) => unit["locks"]?.AsArray().OfType<JsonObject>() ?? [];

    /// <summary>Finds an item by its id; an organisation also by its Guid.</summary>
    public JsonObject Find(string collection, int scope, string id)
    {
        var idName = IdName(collection);
        return Items(collection, scope).FirstOrDefault(i =>
            string.Equals(i[idName]?.ToString(), id, StringComparison.OrdinalIgnoreCase)
            || (Guid.TryParse(id, out var guid) && Guid.TryParse(i["guid"]?.ToString(), out var own) && own == guid));
    }

    public JsonObject Find(string collection, int scope, int id) => Find(collection, scope, id.ToString());

    public int NextId(string collection) =>
        (IsLocks(collection) ? All("accessControlUnits").SelectMany(LocksOf) : All(collection))
        .Select(i => (int?)i[IdName(collection)] ?? 0).DefaultIfEmpty(0).Max() + 1;

    /// <summary>Gives a unit's new locks their ids and lets each lock name its unit.</summary>
    public void PlaceLocks(JsonObject unit)
    {
        var next = Math.Max(NextId("locks"), LocksOf(unit).Select(l => (int?)l["lockId"] ?? 0).DefaultIfEmpty(0).Max() + 1);
        foreach (var item in LocksOf(unit))
        {
            item["lockId"] ??= next++;
            item["accessControlUnit"] = Summary(unit, "accessControlUnitId", "name", "address", "systemId");
        }
    }

    public static JsonObject Summary(JsonObject item, params string[] names) =>
        new(names.Select(n => KeyValuePair.Create(n, item[n]?.DeepClone())));

    /// <summary>A copy of a node with its names in camelCase, as the server stores and writes them.</summary>
    public static JsonNode Camel(JsonNode node) => node switch
    {
        JsonObject o => new JsonObject(o.Select(p => KeyValuePair.Create(JsonNamingPolicy.CamelCase.ConvertName(p.Key), Camel(p.Value)))),
        JsonArray a => new JsonArray(a.Select(Camel).ToArray()),
        _ => node?.DeepClone(),
    };
}
