/*
 * Runs the client library against a RecordingListener and checks what it sends: method, path,
 * query string, JSON body and Authorization header. It also checks how it handles token reuse,
 * refresh and clearing, and how it maps error statuses and empty answers onto RequestError and
 * validation results. Most tests sign in first through SignedInAsync, so Requests[0] is the token
 * request and Requests.Last() is the call under test.
 */
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;
using Newtonsoft.Json.Linq;

namespace BackEnd.Tests.ClientLibrary;

public class ClientLibraryTests
{
    /// <summary>
    /// In the expected URLs below, this Guid appears in lowercase, as Guid's default formatting
    /// writes it.
    /// </summary>
    private static readonly Guid Organisation = new("82E07A90-9E87-4B18-6019-08DC435CCCD5");
    private static readonly byte[] DeviceId = { 1, 2, 3, 4, 5, 6 };

    /// <summary>
    /// Builds a sign-in answer whose refresh token is "r-" plus the token. Tests that expect reuse
    /// pass 3600 for expiresIn; tests that expect a refresh pass 240.
    /// </summary>
    private static string Token(string token, int expiresIn) =>
        $"{{\"userName\":\"anna.berg\",\"token\":\"{token}\",\"refreshToken\":\"r-{token}\",\"expiresIn\":{expiresIn},\"accessLevel\":\"User\"}}";

    /// <summary>A CommunicationService whose TokenService is signed in as the seeded user.</summary>
    private static async Task<CommunicationService> SignedInAsync(RecordingListener server)
    {
        // The TokenService is created over the communication and then assigned back to it. This is
        // how later API calls on this communication carry the signed-in token as "Bearer t1".
        var communication = new CommunicationService(server.BaseUrl, null);
        var tokens = new TokenService(communication);
        communication.TokenService = tokens;
        Assert.True((await tokens.AcquireAccessTokenAsync(Organisation, "anna.berg", "Door-2026!", DeviceId)).Success);
        return communication;
    }

    /// <summary>
    /// Every request-token call gets a fresh t1, and any other call gets the test's JSON.
    /// </summary>
    private static (int, string) SignInOr(RecordingListener.Request request, string json) =>
        request.Url.EndsWith("/request-token") ? (200, Token("t1", 3600)) : (200, json);

    [Fact]
    public async Task Sign_in_posts_the_credentials_without_token_and_a_fresh_token_is_reused()
    {
        using var server = new RecordingListener(_ => (200, Token("t1", 3600)));
        // This TokenService is not attached to its CommunicationService, and the sign-in request
        // must go out without an Authorization header.
        var tokens = new TokenService(new CommunicationService(server.BaseUrl, null));

        var signIn = await tokens.AcquireAccessTokenAsync(Organisation, "anna.berg", "Door-2026!", DeviceId);
        var again = await tokens.AcquireAccessTokenSilentlyAsync();

        // The silent call returns t1 again without contacting the server: Assert.Single below
        // shows only the sign-in request was made.
        Assert.Equal(("t1", "User", "t1"), (signIn.AccessToken, signIn.AccessLevel, again.AccessToken));
        var request = Assert.Single(server.Requests);
        Assert.Equal("POST /api/v1/authentication/request-token", $"{request.Method} {request.Url}");
        Assert.Null(request.Authorization);
        var body = JObject.Parse(request.Body);
        // DeviceId bytes 1 to 6 travel as the base64 string "AQIDBAUG", and the organisation goes
        // in the body as OrganisationGuid.
        Assert.Equal(("anna.berg", "Door-2026!", "AQIDBAUG", Organisation), ((string)body["UserNameOrEmail"], (string)body["Password"], (string)body["DeviceId"], (Guid)body["OrganisationGuid"]));
    }

    [Fact]
    public async Task A_token_within_five_minutes_of_expiry_is_refreshed_and_clear_ends_the_session()
    {
        var issued = 0;
        // ++issued increments before concatenation, so the answers carry t1, then t2. Each is
        // issued with expiresIn 240.
        using var server = new RecordingListener(_ => (200, Token("t" + ++issued, 240)));
        var tokens = new TokenService(new CommunicationService(server.BaseUrl, null));
        await tokens.AcquireAccessTokenAsync("anna.berg", "Door-2026!", DeviceId);

        // t1 was issued with 240, so the silent call posts t1 and r-t1 to refresh-token and gets
        // t2.
        var refreshed = await tokens.AcquireAccessTokenSilentlyAsync();
        await tokens.ClearTokensAsync();
        // After ClearTokensAsync no refresh token is left. The call fails with
        // TokenRefreshUnavailable without contacting the server, which is why the count stays at
        // 2.
        var afterClear = await tokens.AcquireAccessTokenSilentlyAsync();

        Assert.Equal("t2", refreshed.AccessToken);
        Assert.Equal("/api/v1/authentication/refresh-token", server.Requests[1].Url);
        var body = JObject.Parse(server.Requests[1].Body);
        Assert.Equal(("t1", "r-t1"), ((string)body["Token"], (string)body["RefreshToken"]));
        Assert.Equal(TokenServiceError.TokenRefreshUnavailable, afterClear.Error);
        Assert.Equal(2, server.Requests.Count);
    }

    [Fact]
    public async Task A_password_reset_goes_without_the_token_and_refreshes_no_stale_one()
    {
        // Every answer has expiresIn 240, so the token is due for refresh. The count of 2 shows
        // the reset neither refreshed it nor sent it.
        using var server = new RecordingListener(_ => (200, Token("t1", 240)));
        var communication = await SignedInAsync(server);

        var reset = await new AuthenticationApi(communication).ResetPasswordAsync(new ResetPasswordDto { TempPassword = "0A1B2C3D4E", NewPassword = "Reset-2026!" });

        Assert.True(reset.Succeeded);
        Assert.Equal(2, server.Requests.Count);
        Assert.Equal("/api/v1/authentication/reset-password", server.Requests[1].Url);
        Assert.Null(server.Requests[1].Authorization);
    }

    [Fact]
    public async Task A_request_goes_to_the_versioned_resource_with_its_query_and_the_bearer_token()
    {
        using var server = new RecordingListener(r => SignInOr(r, "{\"pageIndex\":0,\"total\":1,\"content\":[{\"userId\":1,\"userName\":\"anna.berg\"}]}"));
        var communication = await SignedInAsync(server);

        var users = await new UsersApi(communication).GetUsersAsync(1, 0, 20, null,
            new UserRequestFilter { FreeTextSearch = "anna b", IsActive = true, CreatedAfter = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc) },
            new[] { new OrderByParameter { PropertyName = "LastName", Direction = OrderByDirection.Descending } });

        var request = server.Requests.Last();
        // The query holds paging, then orderBy as Property_desc, then the filter fields. The space
        // becomes %20, and the UTC time is written in round-trip form with each colon escaped as
        // %3A.
        Assert.Equal("/api/v1/organisation/1/users?pageIndex=0&pageSize=20&orderBy=LastName_desc&search=anna%20b&isActive=true&createdAfter=2026-01-02T03%3A04%3A05.0000000Z", request.Url);
        Assert.Equal("Bearer t1", request.Authorization);
        Assert.Equal("anna.berg", users.Data.Content.Single().UserName);
    }

    [Fact]
    public async Task Asset_log_filter_sends_each_action_as_a_repeated_key_and_the_asset_id()
    {
        using var server = new RecordingListener(r => SignInOr(r, "{\"content\":[]}"));
        var communication = await SignedInAsync(server);

        await new AssetLogsApi(communication).GetAssetLogsAsync(1, 0, 10, null,
            new AssetLogRequestFilter { AssetId = 7, Action = new() { AssetAction.Taken, AssetAction.Deposited } }, null);

        // With no ordering, orderBy is present but empty. Each action is its own action= key with
        // its numeric value: Taken 1, Deposited 2.
        Assert.Equal("/api/v1/organisation/1/assetlogs?pageIndex=0&pageSize=10&orderBy=&assetId=7&action=1&action=2", server.Requests.Last().Url);
    }

    [Fact]
    public async Task Access_data_is_posted_for_the_units_and_its_commands_arrive_as_bytes()
    {
        // systemId and the lock commands are base64 in the JSON and must arrive as the byte arrays
        // asserted below.
        using var server = new RecordingListener(r => SignInOr(r,
            "[{\"accessControlUnitId\":1,\"name\":\"Main entrance\",\"systemId\":\"AQIDBAUGBwg=\",\"locks\":[{\"lockId\":1,\"index\":0,\"accessRightId\":1,\"setParametersCommand\":\"BQA=\",\"unlockCommand\":\"BgE=\"}]}]"));
        var communication = await SignedInAsync(server);

        var result = await new MeApi(communication).GetMyAccessDataAsync(Organisation, new AccessDataRequestDto { AccessControlUnitIds = new() { 1, 2 } });

        var request = server.Requests.Last();
        // Access data is requested by POST, with the organisation Guid written into the path in
        // lowercase.
        Assert.Equal("POST /api/v1/organisation/82e07a90-9e87-4b18-6019-08dc435cccd5/me/lockaccess/request-access-data", $"{request.Method} {request.Url}");
        Assert.Equal(new[] { 1, 2 }, JObject.Parse(request.Body)["AccessControlUnitIds"].ToObject<int[]>());
        var unit = Assert.Single(result.Data);
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, unit.SystemId);
        Assert.Equal(new byte[] { 6, 1 }, unit.Locks[0].UnlockCommand);
    }

    [Fact]
    public async Task A_lock_group_added_with_an_empty_answer_is_a_parse_error()
    {
        // A 200 answer with an empty body gives the add call nothing to parse.
        using var server = new RecordingListener(r => SignInOr(r, ""));
        var communication = await SignedInAsync(server);

        var added = await new LockGroupsApi(communication).AddLockGroupAsync(1, new AddLockGroupDto { Name = "Doors" });

        Assert.Equal((false, RequestError.ParseResponseError), (added.Succeeded, added.RequestError));
    }

    [Theory]
    [InlineData(400, true, RequestError.BadRequest)]
    [InlineData(401, true, RequestError.Unauthorized)]
    [InlineData(403, true, RequestError.Forbidden)]
    [InlineData(404, true, RequestError.ResourceNotFound)]
    [InlineData(500, true, RequestError.InternalServerError)]
    [InlineData(409, true, RequestError.Unknown)]
    [InlineData(502, false, RequestError.Unknown)]
    public async Task An_error_answer_maps_to_its_request_error_and_problem_details(int status, bool problemJson, RequestError expected)
    {
        // The JSON answer carries one validation error, on Name. The 502 case answers HTML, which
        // cannot be read as problem details.
        var answer = problemJson ? $"{{\"title\":\"Refused\",\"status\":{status},\"errors\":{{\"Name\":[\"Required\"]}}}}" : "<html>Bad gateway</html>";
        using var server = new RecordingListener(r => r.Url.EndsWith("/request-token") ? (200, Token("t1", 3600)) : (status, answer));
        var communication = await SignedInAsync(server);

        var result = await new MeApi(communication).GetMeAsync(Organisation);

        Assert.Equal("/api/v1/organisation/82e07a90-9e87-4b18-6019-08dc435cccd5/me", server.Requests.Last().Url);
        // Only 400, 401, 403, 404 and 500 map to their own errors here. 409 and 502 both end as
        // Unknown.
        Assert.Equal((false, expected), (result.Succeeded, result.RequestError));
        // ValidationResults is filled only from the JSON answer. For HTML it is null, and ?.
        // yields null.
        Assert.Equal(problemJson ? "Required" : null, result.ValidationResults?.Errors["Name"].Single());
    }
}
