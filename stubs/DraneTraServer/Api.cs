// Stands in for the access-control server's REST API: the routes that 003's API classes call,
// answered from the store. Collections are served generically (paged lists, get, add, update,
// delete, flags); the rest has its own handler in the Api.*.cs files.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace DraneTraServer;

/// <summary>Answers one request. The caller holds the store's lock.</summary>
sealed partial class Api(Store store, HttpRequest request, string path, string text)
{
    const string LicenceRefused = "The licence server grants no licence.";

    static readonly string[] UserFields = ["userId", "userName", "email", "firstName", "lastName"];

    /// <summary>
    /// Relations that both sides list, each under the other's collection name, and what one side
    /// keeps of the other: a user's groups are the groups that list the user.
    /// </summary>
    static readonly (string Collection, string Other, string[] Summary)[] Mirrored =
    [
        ("users", "userGroups", UserFields),
        ("userGroups", "users", ["userGroupId", "name", "description", "organisationRoles"]),
    ];

    string[] segments = (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
    string[] captured = [];

    string Method => request.Method;

    string Root => $"{request.Scheme}://{request.Host}";

    public Result Run()
    {
        if (segments.Length > 0 && Regex.IsMatch(segments[0], @"^v\d+(\.\d+)?$", RegexOptions.IgnoreCase))
        {
            segments = segments[1..];
        }

        try
        {
            if (Is("GET", "Info")) return Info();
            if (Is("POST", "authentication/request-token")) return RequestToken();
            if (Is("POST", "authentication/refresh-token")) return RefreshToken();
            if (Is("POST", "authentication/forgot-password")) return ForgotPassword();
            if (Is("POST", "authentication/reset-password")) return ResetPassword();
            if (!SignedIn()) return Problem(401, "Unauthorized", "A valid bearer token is required.");
            return Route();
        }
        catch (InvalidRequestException e)
        {
            return Invalid(e.Field, e.Message);
        }
        catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException or ArgumentException)
        {
            return Invalid("body", "The request is not valid: " + e.Message);
        }
        catch (Exception e)
        {
            return Problem(500, "Internal Server Error", e.Message);
        }
    }

    Result Route()
    {
        if (Is("POST", "authentication/change-password")) return ChangePassword();
        if (Is("GET", "users/me")) return Ok(user);
        if (Is("GET", "serverUsers/me")) return Problem(403, "Forbidden", "The signed-in user is no server user.");
        if (Is("GET", "organisationRoles/privileges")) return Ok(new JsonArray(store.Items("privileges", 0).Select(p => p.DeepClone()).ToArray()));
        if (Is("*", "lockaccess/request-key")) return RequestKey(session.OrganisationId);
        if (Is("POST", "lockaccess/request-offline-access-data")) return AccessData(session.OrganisationId, null);
        if (Is("POST", "devicetokens/revoke")) return RevokeDevice();
        if (Is("POST", "devicetokens/update")) return UpdateDevice();
        if (Is("PUT", "serverUsers/*/managedorganisations")) return ManagedOrganisations(captured[0], true);
        if (Is("POST", "serverUsers/*/managedorganisations/remove-multiple")) return ManagedOrganisations(captured[0], false);

        if (segments.Length > 1 && (Eq(segments[0], "organisation")
            || (Eq(segments[0], "organisations") && segments.Length > 2 && Eq(segments[2], "clientSettings"))))
        {
            var organisation = store.Find("organisations", 0, segments[1]);
            if (organisation == null) return NotFound();
            segments = segments[2..];
            return Organisation((int)organisation["organisationId"]);
        }

        return Generic(0);
    }

    /// <summary>Lists, gets, adds, updates, deletes and flags the items of a collection.</summary>
    Result Generic(int scope)
    {
        if (segments.Length == 0 || !Store.IsCollection(segments[0])) return NotFound();
        var collection = Store.Canonical(segments[0]);
        var derived = Store.IsLocks(collection);

        if (segments.Length == 1)
        {
            return Method switch
            {
                "GET" => Page(store.Items(collection, scope)),
                "POST" when !derived => Add(collection, scope),
                _ => NotAllowed(),
            };
        }

        var item = store.Find(collection, scope, segments[1]);
        if (item == null) return NotFound();
        if (segments.Length == 2)
        {
            return Method switch
            {
                "GET" => Ok(item),
                "POST" or "PUT" when !derived => Update(collection, scope, item),
                "DELETE" when !derived => Delete(collection, scope, item),
                _ => NotAllowed(),
            };
        }

        return segments.Length == 3 ? Act(collection, scope, item, segments[2].ToLowerInvariant()) : NotFound();
    }

    Result Act(string collection, int scope, JsonObject item, string action)
    {
        switch (Method, action)
        {
            case ("POST", "enable" or "disable"):
                item["isDisabled"] = action == "disable";
                return Changed(item);
            case ("POST", "hide" or "unhide"):
                item["isHidden"] = action == "hide";
                return Changed(item);
            case ("POST", "assign-licence" or "revoke-licence" or "import-licence"):
                return Invalid("licence", LicenceRefused);
            case ("POST", "setroles"):
                item["organisationRoles"] = References("organisationRoles", scope, Body()["organisationRoleIds"], "organisationRoleIds");
                return Changed(item);
            case ("POST", "assign-organisation-ownership"):
                foreach (var other in store.Items(collection, scope)) other["isOwner"] = other == item;
                return Changed(item);
            case ("POST", "resend-invitation"):
                SendTemporaryPassword(item, "Invitation");
                return NoContent();
            case ("DELETE", "removefromusers"):
                item["users"] = new JsonArray();
                item["allUsersInOrganisation"] = false;
                return Changed(item);
            case ("POST", "set-servertoken"):
                store.ServerTokens[(int)item["organisationId"]] = Required(Body(), "serverToken");
                return NoContent();
            case ("POST", "revoke-servertoken"):
                store.ServerTokens.Remove((int)item["organisationId"]);
                return NoContent();
            case ("GET", "qrcode"):
                return QrCode(item);
            case ("POST", "request-hardware-configuration"):
                return RequestConfiguration(scope, item);
            case ("POST", "request-hardware-dispose"):
                return RequestDispose(scope, item);
            case ("POST", "validate-hardware-change" or "invalidate-hardware-change"):
                return HardwareChange(scope, item, action == "validate-hardware-change");
            default:
                return NotFound();
        }
    }

    Result Add(string collection, int scope)
    {
        var item = Incoming(collection, scope, store.All(collection).FirstOrDefault());
        foreach (var (name, _) in item.Where(p => p.Value == null).ToList()) item.Remove(name);
        foreach (var (name, value) in Defaults(collection)) item[name] ??= value;
        item[Store.IdName(collection)] = store.NextId(collection);
        if (scope != 0) item["organisation"] = OrganisationSummary(scope);
        item["createdOnUtc"] = Now();
        item["createdBy"] = UserSummary(user);

        switch (collection)
        {
            case "organisations":
                item["guid"] = Guid.NewGuid().ToString();
                break;
            case "notifications":
                item["isSystemNotification"] = scope == 0;
                break;
            case "accessControlUnits":
                store.PlaceLocks(item);
                LogKeys(scope, item, item, manual: true);
                break;
            case "users" when (bool?)item["sendInvitationEmail"] == true:
                SendTemporaryPassword(item, "Invitation");
                break;
        }

        store.All(collection).Add(item);
        Mirror(collection, scope, item);
        return Ok(item);
    }

    Result Update(string collection, int scope, JsonObject item)
    {
        var body = Incoming(collection, scope, item);
        if (collection == "accessControlUnits")
        {
            if (!Eq(request.Query["updateKeys"], "true")) Array.ForEach(KeyNames, k => body.Remove(k));
            LogKeys(scope, item, new JsonObject(KeyNames.Where(k => body[k] != null && body[k].ToString() != item[k]?.ToString())
                .Select(k => KeyValuePair.Create(k, body[k].DeepClone()))), manual: true);
        }

        foreach (var (name, value) in body)
        {
            if (value == null) item.Remove(name);
            else item[name] = value.DeepClone();
        }
        if (collection == "accessControlUnits") store.PlaceLocks(item);
        Track(item);
        Mirror(collection, scope, item);
        return Ok(item);
    }

    Result Delete(string collection, int scope, JsonObject item)
    {
        store.All(collection).Remove(item);
        Mirror(collection, scope, item, deleted: true);
        return NoContent();
    }

    /// <summary>Lists the item in each item of the other side that it lists (none once deleted), and in no other.</summary>
    void Mirror(string collection, int scope, JsonObject item, bool deleted = false)
    {
        var idName = Store.IdName(collection);
        foreach (var (_, other, summary) in Mirrored.Where(m => m.Collection == collection))
        {
            var linked = deleted ? new HashSet<int>() : Ids(item[other], Store.IdName(other));
            foreach (var each in store.Items(other, scope))
            {
                var listed = (each[collection]?.AsArray() ?? []).Where(i => (int)i[idName] != (int)item[idName]).Select(i => i.DeepClone()).ToList();
                if (linked.Contains((int)each[Store.IdName(other)])) listed.Add(Store.Summary(item, summary));
                each[collection] = new JsonArray(listed.ToArray());
            }
        }
    }

    /// <summary>
    /// A body as the server keeps it: camelCase, the notification message's title and body in
    /// the item, no licence (only the licence server grants one, and it refuses), and each list
    /// of ids ("userIds") or id ("userId") of another collection joined by the items it names
    /// ("users", "user"). A value of another kind than the same property of
    /// <paramref name="sample"/> is refused. Add and update keep no null: an absent value reads
    /// as the default, also where the item's type has no null. A list of objects named after another
    /// collection (an access right's locks; a unit's locks are its own) holds the stored items they
    /// name by id.
    /// </summary>
    JsonObject Incoming(string collection, int scope, JsonObject sample)
    {
        var body = Body();
        if ((bool?)body["assignLicence"] == true) throw new InvalidRequestException("assignLicence", LicenceRefused);
        foreach (var name in new[] { "assignLicence", "isLicensed", "licence", "organisation", Store.IdName(collection) }) body.Remove(name);
        if (body["notificationMessage"] is JsonObject message)
        {
            foreach (var (name, value) in message) body[name] = value?.DeepClone();
        }

        foreach (var (name, value) in body.ToList())
        {
            if (value != null && sample?[name] is JsonNode old && Kind(old) != Kind(value))
            {
                throw new InvalidRequestException(name, $"The value of {name} is not of the expected kind.");
            }
            if (name.EndsWith("Ids") && new[] { name[..^3] + "s", name[..^3] }.FirstOrDefault(Store.IsCollection) is string listed)
            {
                body[listed] = References(Store.Canonical(listed), scope, value, name);
            }
            else if (name.EndsWith("Id") && value != null && name != "organisationId" && Store.IsCollection(name[..^2] + "s"))
            {
                body[name[..^2]] = Reference(Store.Canonical(name[..^2] + "s"), scope, value, name);
            }
            else if (value is JsonArray items && items.All(i => i is JsonObject) && Store.IsCollection(name) && collection != "accessControlUnits")
            {
                body[name] = new JsonArray(items.Select(i => Joined(Store.Canonical(name), scope, i.AsObject(), name)).ToArray());
            }
        }
        return body;
    }

    /// <summary>The stored item that a sent object names by its id, with what was sent beside the id.</summary>
    JsonNode Joined(string collection, int scope, JsonObject sent, string field)
    {
        var item = Reference(collection, scope, sent[Store.IdName(collection)], field).AsObject();
        foreach (var (name, value) in sent.Where(p => p.Value != null)) item[name] = value.DeepClone();
        return item;
    }

    JsonArray References(string collection, int scope, JsonNode ids, string field) =>
        new((ids?.AsArray() ?? []).Select(id => Reference(collection, scope, id, field)).ToArray());

    JsonNode Reference(string collection, int scope, JsonNode id, string field) =>
        store.Find(collection, scope, id.ToString())?.DeepClone()
        ?? throw new InvalidRequestException(field, $"There is no item {id} in {collection}.");

    static IEnumerable<(string, JsonNode)> Defaults(string collection) => collection switch
    {
        "users" => [("isActive", false), ("isDisabled", false), ("isOwner", false), ("isLicensed", false)],
        "accessControlUnits" => [("isLicensed", false)],
        "assets" => [("isVerified", false)],
        "accessRights" or "assetAccessRights" or "authenticationCards" or "serverUsers" => [("isDisabled", false)],
        _ => [],
    };

    /// <summary>A page of the items, honouring pageIndex, pageSize and the search filter.</summary>
    Result Page(IEnumerable<JsonObject> items)
    {
        var index = QueryInt("pageIndex", 0);
        var size = QueryInt("pageSize", 20);
        if (index < 0) throw new InvalidRequestException("pageIndex", "The page index must not be negative.");
        if (size < 1) throw new InvalidRequestException("pageSize", "The page size must be at least 1.");

        string search = request.Query["search"];
        var found = items.Where(i => string.IsNullOrEmpty(search) || Mentions(i, search)).ToList();
        return Ok(new JsonObject
        {
            ["pageIndex"] = index,
            ["pageSize"] = size,
            ["pageCount"] = (found.Count + size - 1) / size,
            ["total"] = found.Count,
            ["content"] = new JsonArray(found.Skip(index * size).Take(size).Select(i => i.DeepClone()).ToArray()),
        });
    }

    static bool Mentions(JsonNode node, string text) => node switch
    {
        JsonObject o => o.Any(p => Mentions(p.Value, text)),
        JsonArray a => a.Any(i => Mentions(i, text)),
        JsonValue v => v.TryGetValue(out string s) && s.Contains(text, StringComparison.OrdinalIgnoreCase),
        _ => false,
    };

    int QueryInt(string name, int fallback)
    {
        string value = request.Query[name];
        if (value == null) return fallback;
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
            ? number
            : throw new InvalidRequestException(name, $"The value '{value}' is not a number.");
    }

    bool Is(string method, string pattern)
    {
        var parts = pattern.Split('/');
        if ((method != "*" && method != Method) || parts.Length != segments.Length) return false;
        if (parts.Where((p, i) => p != "*" && !Eq(p, segments[i])).Any()) return false;
        captured = segments.Where((s, i) => parts[i] == "*").ToArray();
        return true;
    }

    /// <summary>The request's JSON object, in camelCase.</summary>
    JsonObject Body() =>
        Store.Camel(string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text)) as JsonObject
        ?? throw new InvalidRequestException("body", "A JSON object is required.");

    static string Required(JsonObject body, string name) =>
        (string)body[name] is { Length: > 0 } value ? value : throw new InvalidRequestException(name, $"The {name} field is required.");

    void Track(JsonObject item)
    {
        item["updatedOnUtc"] = Now();
        item["updatedBy"] = UserSummary(user);
    }

    Result Changed(JsonObject item)
    {
        Track(item);
        return NoContent();
    }

    /// <summary>What an item keeps of a user it names.</summary>
    static JsonObject UserSummary(JsonObject user) => Store.Summary(user, UserFields);

    JsonObject OrganisationSummary(int organisationId) =>
        Store.Summary(store.Find("organisations", 0, organisationId), "organisationId", "name");

    Result QrCode(JsonObject organisation)
    {
        // Stands in for the QR code image: the bytes it would encode, the organisation's invitation JSON.
        var invitation = new JsonObject
        {
            ["guid"] = organisation["guid"]?.DeepClone(),
            ["name"] = organisation["name"]?.DeepClone(),
            ["apiUrl"] = Root + "/api",
            ["apiRev"] = "1.0",
            ["hubsUrl"] = Root + "/hubs",
            ["organisationName"] = organisation["organisationFullName"]?.DeepClone(),
            ["organisationAddress"] = organisation["organisationAddress"]?.DeepClone(),
            ["organisationEmail"] = organisation["organisationEmail"]?.DeepClone(),
            ["organisationWebsite"] = organisation["organisationWebsite"]?.DeepClone(),
        };
        return Ok(Convert.ToBase64String(Encoding.UTF8.GetBytes(invitation.ToJsonString())));
    }

    static JsonValueKind Kind(JsonNode node) => node.GetValueKind() is JsonValueKind.False ? JsonValueKind.True : node.GetValueKind();

    static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    static JsonNode Now() => DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);

    static byte[] Bytes(JsonNode node) => node == null ? null : Convert.FromBase64String((string)node);

    static DateTime? Date(JsonNode node) => node == null ? null
        : DateTime.Parse((string)node, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

    static Result Ok(JsonNode body) => new(200, body);

    static Result NoContent() => new(204, null);

    Result NotFound() => Problem(404, "Not Found", $"There is nothing at {request.Path}.");

    Result NotAllowed() => Problem(405, "Method Not Allowed", $"{Method} is not served at {request.Path}.");

    Result Invalid(string field, string message) =>
        Problem(400, "One or more validation errors occurred.", message, new JsonObject { [field] = new JsonArray(message) });

    Result Problem(int status, string title, string detail, JsonObject errors = null) => new(status, new JsonObject
    {
        ["type"] = "about:blank",
        ["title"] = title,
        ["status"] = status,
        ["detail"] = detail,
        ["instance"] = request.Path.Value,
        ["errors"] = errors ?? new JsonObject(),
    });
}
