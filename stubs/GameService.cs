// Stand-in for the game's web service (the server that Server.cs calls with "?task=..."): a small
// HTTP server on 127.0.0.1 at a free port, keeping its users in memory. The version, the update
// text and the global message come from GAME_SERVICE_VERSION, GAME_SERVICE_UPDATE and
// GAME_SERVICE_MESSAGE. Each request prints "[service] <query>".
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Serves each request on a background loop with plain text built from its query: getVersion gives
/// the version and update as JSON, getGlobalMessage gives the message wrapped in braces, and the
/// user tasks merge every query key except task and name into an in-memory record under name, while
/// updateUser stores that record under newname and then removes the old name. Any other task gets
/// "{unknown task}".
/// </summary>
public class GameService
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Dictionary<string, string>> users = new Dictionary<string, Dictionary<string, string>>();
    readonly string version = Environment.GetEnvironmentVariable("GAME_SERVICE_VERSION") ?? "2.301";
    readonly string update = Environment.GetEnvironmentVariable("GAME_SERVICE_UPDATE") ?? "";
    readonly string message = Environment.GetEnvironmentVariable("GAME_SERVICE_MESSAGE") ?? "";

    /// <summary>The address that Server's baseurl is pointed at.</summary>
    public string BaseUrl { get; private set; }

    public GameService()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        BaseUrl = "http://127.0.0.1:" + port + "/server.php?";
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request));
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    string Answer(HttpListenerRequest request)
    {
        Console.WriteLine("[service] " + request.Url.Query.TrimStart('?'));
        var query = request.QueryString;
        string name = query["name"] ?? query["username"] ?? "";
        lock (users)
        {
            switch (query["task"])
            {
                case "getVersion":
                    return "{\"version\":\"" + Json(version) + "\",\"message\":\"" + Json(update) + "\"}";
                case "getGlobalMessage":
                    return "{" + message + "}";
                case "updateUser":
                    users[query["newname"] ?? ""] = User(name);
                    users.Remove(name);
                    return "{done}";
                case "add":
                case "addUser":
                case "setLastSeen":
                case "setReview":
                    Dictionary<string, string> user = User(name);
                    foreach (string key in query.AllKeys)
                        if (key != "task" && key != "name")
                            user[key] = query[key];
                    users[name] = user;
                    return "{done}";
                default:
                    return "{unknown task}";
            }
        }
    }

    Dictionary<string, string> User(string name) { return users.TryGetValue(name, out var user) ? user : new Dictionary<string, string>(); }

    static string Json(string text) { return text.Replace("\\", "\\\\").Replace("\"", "\\\""); }
}
