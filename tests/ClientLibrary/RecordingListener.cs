using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BackEnd.Tests.ClientLibrary;

/// <summary>
/// An HTTP listener on 127.0.0.1 (free port) that records each request and answers it with the
/// status and JSON that the test's function gives.
/// </summary>
internal sealed class RecordingListener : IDisposable
{
    /// <summary>
    /// Authorization is null when the request has no such header.
    /// </summary>
    public record Request(string Method, string Url, string Authorization, string Body);

    private readonly HttpListener listener = new();
    private readonly Func<Request, (int Status, string Body)> answer;

    public RecordingListener(Func<Request, (int Status, string Body)> answer)
    {
        this.answer = answer;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // BaseUrl ends in /api, so client paths arrive as /api/v1/..., as the tests' expected URLs
        // show.
        BaseUrl = $"http://127.0.0.1:{port}/api";
        // The loop runs in the background, and tests only read Requests after awaiting their
        // calls.
        _ = Task.Run(ServeAsync);
    }

    public string BaseUrl { get; }

    public List<Request> Requests { get; } = new();

    private async Task ServeAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // Once Dispose closes the listener, GetContextAsync throws, and the loop returns
            // instead of failing the task.
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }

            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            var request = new Request(context.Request.HttpMethod, context.Request.RawUrl, context.Request.Headers["Authorization"], body);
            // The loop runs on a pool thread while the tests read Requests, so each addition is
            // done under the list's lock.
            lock (Requests) Requests.Add(request);

            var (status, json) = answer(request);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            // A null answer body is sent as an empty one.
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(json ?? ""));
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
