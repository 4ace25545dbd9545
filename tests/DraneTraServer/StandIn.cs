using DraneTra.ClientLibrary;
using DraneTraServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace BackEnd.Tests.DraneTraServer;

/// <summary>
/// The server stand-in started for one test on 127.0.0.1 (a free port), and 003's
/// CommunicationService signed in to it as the seeded user through TokenService.
/// </summary>
internal sealed class StandIn : IAsyncDisposable
{
    public static readonly Guid Organisation = new("F78085F0-6192-40A1-B029-9448316E3E2D");
    public static readonly byte[] DeviceId = { 0xA0, 1, 2, 3, 4, 5 };

    /// <summary>System ids of the seeded units: Main entrance and Bike storage (in the user's access right), Server room (not).</summary>
    public static readonly byte[] MainEntrance = Convert.FromBase64String("LqTY8P2jBbE="), BikeStorage = Convert.FromBase64String("nNbUeuqUSnE="), ServerRoom = Convert.FromBase64String("vzjstth2K1g=");

    private readonly WebApplication app;

    private StandIn(WebApplication app, CommunicationService communication)
    {
        this.app = app;
        Communication = communication;
    }

    public CommunicationService Communication { get; }

    public string BaseUrl => Communication.BaseUrl;

    /// <summary>The mails the server sent (invitations, temporary passwords).</summary>
    public List<Mail> Mails => app.Services.GetRequiredService<Store>().Mails;

    public static async Task<StandIn> StartAsync()
    {
        var app = Server.Create("--urls", "http://127.0.0.1:0");
        await app.StartAsync();
        var communication = new CommunicationService(app.Urls.Single() + "/api", null);
        var tokens = new TokenService(communication);
        communication.TokenService = tokens;
        var signIn = await tokens.AcquireAccessTokenAsync(Organisation, "anna.berg", "Door-2026!", DeviceId);
        Assert.True(signIn.Success, signIn.Error.ToString());
        return new StandIn(app, communication);
    }

    public async ValueTask DisposeAsync()
    {
        await app.StopAsync();
        await app.DisposeAsync();
    }
}
