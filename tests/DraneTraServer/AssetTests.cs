/*
 * Exercises the asset-side client classes against a StandIn server started afresh for each test:
 * assets, asset groups, asset access rights, asset logs and authentication cards. Each test adds,
 * changes, reads back or searches, and deletes its own records in organisation 1, with user 1
 * (anna.berg) as the seeded owner. Free-text searches are given in a different case from the
 * stored text, so they also show that matching ignores case.
 */
using DraneTra.ClientLibrary.API.v1;

namespace BackEnd.Tests.DraneTraServer;

/// <summary>003's asset and authentication card classes against the server stand-in.</summary>
public class AssetTests
{
    /// <summary>
    /// params lets Drill() pass an empty group list. Every asset added by these tests has UID 04A1.
    /// </summary>
    private static AddAssetDto Drill(params int[] groupIds) => new() { UID = "04A1", Data = "drill", Name = "Drill", Description = "Cordless", Location = "Shelf 3", AssetGroupIds = groupIds };

    [Fact]
    public async Task Assets_are_verified_found_and_deleted()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AssetsApi(server.Communication);

        var added = (await api.AddAssetAsync(1, Drill())).Data;
        // UpdateAssetDto carries no UID, and the found asset still has 04A1, so the UID set when
        // the asset was added is kept.
        await api.UpdateAssetAsync(1, added.AssetId, new UpdateAssetDto { Data = "drill", Name = "Drill", Description = "Cordless, 18 V", Location = "Shelf 3", IsVerified = true });
        // "18 v" matches the updated description "Cordless, 18 V".
        var found = (await api.GetAssetsAsync(1, 0, 10, null, new AssetRequestFilter { FreeTextSearch = "18 v" }, null)).Data;

        Assert.Equal(("04A1", true), (found.Content.Single().UID, found.Content.Single().IsVerified));
        Assert.True((await api.DeleteAssetAsync(1, added.AssetId)).Succeeded);
    }

    [Fact]
    public async Task Asset_groups_name_their_assets()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AssetGroupsApi(server.Communication);
        var drill = (await new AssetsApi(server.Communication).AddAssetAsync(1, Drill())).Data;

        var added = (await api.AddAssetGroupAsync(1, new AddAssetGroupDto { Name = "Tools", Description = "Power tools", AssetIds = new[] { drill.AssetId } })).Data;
        // The group is renamed and keeps the drill as its only asset.
        await api.UpdateAssetGroupAsync(1, added.AssetGroupId, new UpdateAssetGroupDto { Name = "Power tools", Description = "Power tools", AssetIds = new[] { drill.AssetId } });
        var got = (await api.GetAssetGroupAsync(1, added.AssetGroupId)).Data;

        Assert.Equal(("Power tools", "Drill"), (got.Name, got.Assets.Single().Name));
        Assert.True((await api.DeleteAssetGroupAsync(1, added.AssetGroupId)).Succeeded);
    }

    [Fact]
    public async Task Asset_access_rights_name_their_users_and_assets_and_are_disabled_and_enabled()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AssetAccessRightsApi(server.Communication);
        var drill = (await new AssetsApi(server.Communication).AddAssetAsync(1, Drill())).Data;

        var added = (await api.AddAssetAccessRightAsync(1, new AddAssetAccessRightDto { Name = "Tool users", Start = DateTime.UtcNow, End = DateTime.UtcNow.AddYears(1), UserIds = new[] { 1 }, AssetIds = new[] { drill.AssetId } })).Data;
        await api.DisableAssetAccessRightAsync(1, added.AssetAccessRightId);
        // Read between disable and enable, to see the disabled state.
        var disabled = (await api.GetAssetAccessRightAsync(1, added.AssetAccessRightId)).Data;
        await api.EnableAssetAccessRightdAsync(1, added.AssetAccessRightId);
        // The update sends no disabled flag. The found right is enabled because the enable call
        // comes before it.
        await api.UpdateAssetAccessRightAsync(1, added.AssetAccessRightId, new UpdateAssetAccessRightDto { Name = "Tool keepers", Start = added.Start, End = added.End, UserIds = new[] { 1 } });
        var found = (await api.GetAssetAccessRightsAsync(1, 0, 10, null, new AssetAccessRightRequestFilter { FreeTextSearch = "keepers" }, null)).Data;

        Assert.Equal(("anna.berg", "Drill"), (added.Users.Single().UserName, added.Assets.Single().Name));
        Assert.True(disabled.IsDisabled);
        Assert.False(found.Content.Single().IsDisabled);
        Assert.True((await api.DeleteAssetAccessRightAsync(1, added.AssetAccessRightId)).Succeeded);
    }

    [Fact]
    public async Task The_asset_log_is_read_for_one_asset()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AssetLogsApi(server.Communication);
        // Reads page 0 of up to ten logs for one asset, keeping only the Data page.
        Task<PageDto<AssetLogDto>> LogsOfAsync(int assetId) => api.GetAssetLogsAsync(1, 0, 10, null, new AssetLogRequestFilter { AssetId = assetId }, null).ContinueWith(t => t.Result.Data);

        // Seeded asset 1 has exactly one log: the master key taken by anna.berg. Seeded asset 2
        // has none.
        var log = (await LogsOfAsync(1)).Content.Single();
        var got = (await api.GetAssetLogAsync(1, log.AssetLogId)).Data;

        Assert.Equal(("Master key", AssetAction.Taken, "anna.berg"), (got.Asset.Name, got.Action, got.User.UserName));
        Assert.Empty((await LogsOfAsync(2)).Content);
    }

    [Fact]
    public async Task Authentication_cards_belong_to_a_user_and_are_disabled_changed_and_deleted()
    {
        await using var server = await StandIn.StartAsync();
        var api = new AuthenticationCardsApi(server.Communication);

        // The card belongs to user 1 from the start, as added.User shows.
        var added = (await api.AddAuthenticationCardAsync(1, new AddAuthenticationCardDto { UID = "04B2", Data = "card", Description = "Anna's card", UserId = 1 })).Data;
        await api.DisableAuthenticationCardAsync(1, added.AuthenticationCardId);
        // The update repeats IsDisabled = true, so the card stays disabled while its description
        // becomes "Lost card".
        await api.UpdateAuthenticationCardAsync(1, added.AuthenticationCardId, new UpdateAuthenticationCardDto { Data = "card", Description = "Lost card", UserId = 1, IsDisabled = true });
        // "lost" finds the card by its new description.
        var found = (await api.GetAuthenticationCardsAsync(1, 0, 10, null, new AuthenticationCardRequestFilter { FreeTextSearch = "lost" }, null)).Data;

        Assert.Equal(1, added.User.UserId);
        Assert.Equal(("04B2", true), (found.Content.Single().UID, found.Content.Single().IsDisabled));
        Assert.True((await api.DeleteAuthenticationCardAsync(1, added.AuthenticationCardId)).Succeeded);
    }
}
