// Stands in for the access-control server that 003 (DraneTra.ClientLibrary) talks to, which can't be
// had here. Start it with `dotnet run --project stubs/DraneTraServer -- --urls http://127.0.0.1:5080`.
using System.Text.Json.Nodes;

namespace DraneTraServer;

public static class Server
{
    /// <summary>
    /// Builds the server for the given command line (e.g. "--urls", "http://127.0.0.1:0"), with a
    /// fresh store seeded from seed.json. Its <see cref="Store"/> is a service of the application.
    /// </summary>
    public static WebApplication Create(params string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSingleton(new Store(Path.Combine(AppContext.BaseDirectory, "seed.json")));

        var app = builder.Build();
        app.Map("/api/{**path}", HandleAsync);
        return app;
    }

    static Task Main(string[] args) => Create(args).RunAsync();

    static async Task HandleAsync(HttpContext context)
    {
        var store = context.RequestServices.GetRequiredService<Store>();
        var logger = context.RequestServices.GetRequiredService<ILogger<Store>>();
        var text = await new StreamReader(context.Request.Body).ReadToEndAsync();

        int status;
        string json;
        lock (store)
        {
            var mails = store.Mails.Count;
            var result = new Api(store, context.Request, (string)context.GetRouteValue("path"), text).Run();
            status = result.Status;
            json = result.Body?.ToJsonString();
            foreach (var mail in store.Mails.Skip(mails))
            {
                logger.LogInformation("Mail to {To}: {Subject}. {Text}", mail.To, mail.Subject, mail.Text);
            }
        }

        context.Response.StatusCode = status;
        if (json != null)
        {
            context.Response.ContentType = status < 400 ? "application/json; charset=utf-8" : "application/problem+json; charset=utf-8";
            await context.Response.WriteAsync(json);
        }
    }
}

/// <summary>A status and the JSON written with it (none for null).</summary>
sealed record Result(int Status, JsonNode Body);

/// <summary>A request the server refuses as invalid, for one field of it.</summary>
sealed class InvalidRequestException(string field, string message) : Exception(message)
{
    public string Field { get; } = field;
}
