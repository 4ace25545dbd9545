// Stands in for the access-control server's sign-in: tokens, passwords, the signed-in user, and
// the server information.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace DraneTraServer;

sealed partial class Api
{
    const int ExpiresIn = 3600;

    Session session;

    JsonObject user;

    Result Info() => Ok(new JsonObject
    {
        ["version"] = typeof(Api).Assembly.GetName().Version?.ToString(),
        ["api"] = new JsonObject { ["version"] = "1.0", ["uri"] = Root + "/api" },
        ["hubs"] = new JsonArray(),
    });

    /// <summary>Finds the session of the request's bearer token and its user.</summary>
    bool SignedIn()
    {
        string header = request.Headers.Authorization;
        if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
            || !store.Sessions.TryGetValue(header[7..].Trim(), out session) || session.ExpiresUtc < DateTime.UtcNow)
        {
            return false;
        }

        user = store.Find("users", session.OrganisationId, session.UserId);
        return user != null;
    }

    Result RequestToken()
    {
        var body = Body();
        var name = Required(body, "userNameOrEmail");
        var password = Required(body, "password");
        var deviceId = Bytes(body["deviceId"]);
        if (deviceId != null && deviceId.Length != 6) throw new InvalidRequestException("deviceId", "A device id has 6 bytes.");

        var candidates = store.All("users").Where(u => Eq((string)u["userName"], name) || Eq((string)u["email"], name)).ToList();
        var guid = (string)body["organisationGuid"];
        if (guid != null && !(candidates.Count == 1 && Eq((string)candidates[0]["email"], name)))
        {
            var organisation = store.Find("organisations", 0, guid)
                ?? throw new InvalidRequestException("organisationGuid", "There is no such organisation.");
            candidates = candidates.Where(u => Store.ScopeOf(u) == (int)organisation["organisationId"]).ToList();
            if (candidates.Count == 0) throw new InvalidRequestException("organisationGuid", "The user is no member of this organisation.");
        }

        var found = candidates.Count == 1 ? candidates[0] : null;
        var id = (int?)found?["userId"] ?? 0;
        if (found == null || !(store.Passwords.GetValueOrDefault(id) == password || store.TemporaryPasswords.GetValueOrDefault(id) == password))
        {
            throw new InvalidRequestException("password", "The user name, e-mail or password is wrong.");
        }
        if ((bool?)found["isDisabled"] == true) throw new InvalidRequestException("userNameOrEmail", "The user is disabled.");

        found["isActive"] = true;
        return Ok(Issue(found, deviceId));
    }

    Result RefreshToken()
    {
        var body = Body();
        if (!store.Sessions.TryGetValue(Required(body, "token"), out var old) || old.RefreshToken != Required(body, "refreshToken"))
        {
            throw new InvalidRequestException("refreshToken", "The refresh token is not valid.");
        }

        store.Sessions.Remove(old.Token);
        var signedIn = store.Find("users", old.OrganisationId, old.UserId)
            ?? throw new InvalidRequestException("token", "The user no longer exists.");
        return Ok(Issue(signedIn, old.DeviceId));
    }

    JsonObject Issue(JsonObject signedIn, byte[] deviceId)
    {
        var issued = new Session
        {
            Token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)),
            RefreshToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)),
            UserId = (int)signedIn["userId"],
            OrganisationId = Store.ScopeOf(signedIn),
            DeviceId = deviceId,
            ExpiresUtc = DateTime.UtcNow.AddSeconds(ExpiresIn),
        };
        store.Sessions[issued.Token] = issued;
        return new JsonObject
        {
            ["userName"] = signedIn["userName"]?.DeepClone(),
            ["token"] = issued.Token,
            ["refreshToken"] = issued.RefreshToken,
            ["expiresIn"] = ExpiresIn,
            ["accessLevel"] = "ReadWrite",
        };
    }

    /// <summary>Mails a temporary password to each user with the e-mail; answers alike whether there is one.</summary>
    Result ForgotPassword()
    {
        var body = Body();
        var email = Required(body, "email");
        var guid = (string)body["organisationGuid"];
        var organisation = guid == null ? null : store.Find("organisations", 0, guid);
        foreach (var found in store.All("users").Where(u => Eq((string)u["email"], email)
            && (guid == null || Store.ScopeOf(u) == ((int?)organisation?["organisationId"] ?? -1))).ToList())
        {
            SendTemporaryPassword(found, "Password reset");
        }
        return new Result(200, null);
    }

    /// <summary>Sent signed out: the mailed temporary password tells whose password it resets.</summary>
    Result ResetPassword()
    {
        var body = Body();
        var temporary = Required(body, "tempPassword");
        var userId = store.TemporaryPasswords.FirstOrDefault(p => p.Value == temporary).Key;
        if (store.TemporaryPasswords.GetValueOrDefault(userId) != temporary)
        {
            throw new InvalidRequestException("tempPassword", "The temporary password is wrong.");
        }
        store.Passwords[userId] = Required(body, "newPassword");
        store.TemporaryPasswords.Remove(userId);
        return new Result(200, null);
    }

    /// <summary>The current password may also be the temporary one, as at sign-in; it serves no more afterwards.</summary>
    Result ChangePassword()
    {
        var body = Body();
        var current = Required(body, "currentPassword");
        if (store.Passwords.GetValueOrDefault(session.UserId) != current && store.TemporaryPasswords.GetValueOrDefault(session.UserId) != current)
        {
            throw new InvalidRequestException("currentPassword", "The current password is wrong.");
        }
        store.Passwords[session.UserId] = Required(body, "newPassword");
        store.TemporaryPasswords.Remove(session.UserId);
        return new Result(200, null);
    }

    /// <summary>An invitation or a password reset: a temporary password to sign in with, then to reset.</summary>
    void SendTemporaryPassword(JsonObject recipient, string subject)
    {
        var temporary = Convert.ToHexString(RandomNumberGenerator.GetBytes(5));
        store.TemporaryPasswords[(int)recipient["userId"]] = temporary;
        store.Mails.Add(new Mail((string)recipient["email"], subject,
            $"Sign in as {recipient["userName"]} with the temporary password {temporary}, then choose your own."));
    }

    Result ManagedOrganisations(string id, bool replace)
    {
        var serverUser = store.Find("serverUsers", 0, id);
        if (serverUser == null) return NotFound();

        var given = References("organisations", 0, Body()["organisationIds"], "organisationIds")
            .Select(o => Store.Summary((JsonObject)o, "organisationId", "name")).ToList();
        var managed = replace ? given : (serverUser["managedOrganisations"]?.AsArray() ?? []).OfType<JsonObject>()
            .Where(o => !given.Any(g => g["organisationId"].ToString() == o["organisationId"].ToString()))
            .Select(o => o.DeepClone().AsObject()).ToList();
        serverUser["managedOrganisations"] = new JsonArray(managed.ToArray<JsonNode>());
        return Changed(serverUser);
    }
}
